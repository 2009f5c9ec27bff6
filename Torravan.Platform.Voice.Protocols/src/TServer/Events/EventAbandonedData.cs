/*
 * Holds the attribute values of an abandoned-call event in one name-keyed dictionary and serves
 * them through typed overrides, a string indexer, and the reference, endpoint and protocol-id
 * hooks the message framework calls. Values reach the dictionary in one of three ways: from a
 * constructor, from a setter, or on first read from a CodecLazyParser that the parameterless
 * constructor binds to this instance. A group of codec-backed attributes is decoded only when a
 * getter or the indexer asks for a name the dictionary lacks but the parser reports. The static
 * attrsInfo table is built once per type, describes every attribute key with its CLR type, and is
 * shared by all instances. Typed reads of an absent key fall back to NullValues.GetDefault for the
 * property's type, while the indexer getter returns whatever the dictionary yields.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// Sealed, serializable event class that keeps every attribute in one per-instance dictionary
    /// instead of backing fields. The typed properties, the string indexer, Contains and the
    /// Properties view therefore all see the same data. A value written through any of them is
    /// visible at once through the others under the same key, and the key strings must match
    /// exactly across all of these paths.
    /// </summary>
    [Serializable]
    sealed class EventAbandonedData : EventAbandoned, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Per-type table mapping each attribute key to its AttributeInfo. The static constructor
        /// fills it once, and the field is readonly, so it is never replaced. Every instance
        /// returns this same object from AttrsInfo, so a change made through that view is seen by
        /// all instances, not only the one it was reached through.
        /// </summary>
        private readonly static Hashtable attrsInfo;
        /// <summary>
        /// Created in the parameterless constructor with a reference to this event. Every other
        /// constructor chains to that one, so each instance the constructors produce has a parser.
        /// The lazy typed getters call it without a null check, while the indexer and Contains
        /// still test it for null before use.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// Private list handed out unchanged through CustomPackagers. This class only reads the
        /// field and never builds or copies the list.
        /// </summary>
        private System.Collections.ArrayList packagers;

        /// <summary>  
        /// Gets lazy parser.
        /// </summary>  
        public CodecLazyParser LazyParser
        {
            // Returns the same parser object the lazy getters, the indexer and Contains consult
            // through HasAttribute and Parse, so outside code works with the very instance this
            // event relies on.
            get { return this.lazyParser; }
        }
   
        /// <summary>  
        /// Gets enum value description.
        /// </summary>  
        public string GetEnumDescription(Type enumType, int val)
        { return TServerEnumDescription.GetDescription(enumType, val); }
        
        /// <summary>  
        ///  Storage for common properties.
        /// </summary>  
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        /// <summary>
        /// EventAbandoned default constructor 
        /// </summary>
        public EventAbandonedData()
        {
            // Field initializers run before this body, so the properties dictionary already exists
            // when the parser receives this. The parser is the only state set here, which leaves
            // the dictionary empty until a setter, another constructor body or a parse adds keys.
            lazyParser = new CodecLazyParser(this);
        }


        /// <summary>
        /// Value constructor that stores every argument under its own key, even when the argument
        /// is null or zero. Afterwards Contains and the typed getters find those keys directly, and
        /// the lazy getters skip the parser for them because the key is already present.
        /// ReferenceID has no parameter, so RetrieveReference returns null until it is set by other
        /// means. The parameterless constructor runs first through this(), so the parser exists
        /// before any value is stored.
        /// </summary>
        public EventAbandonedData(string accessNumber
			, int addressInfoStatus
			, AddressInfoType addressInfoType
			, AddressType addressType
			, string agentID
			, AgentWorkMode agentWorkMode
			, string aNI
			, string applicationName
			, int callID
			, CallInfoType callInfoType
			, int callState
			, CallType callType
			, EventMask capabilities
			, Cause cause
			, int clientID
			, string collectedDigits
			, ConnectionId connID
			, string customerID
			, string dNIS
			, int errorCode
			, string errorMessage
			, KeyValueCollection extensions
			, int fileHandle
			, ConnectionId firstTransferConnID
			, ForwardMode forwardMode
			, string homeLocation
			, int lastCollectedDigit
			, ConnectionId lastTransferConnID
			, string location
			, LocationInfoType locationInfoType
			, MakeCallType makeCallType
			, MonitorNextCallType monitorNextCallType
			, long networkCallID
			, NetworkCallState networkCallState
			, string networkDestDN
			, NetworkDestState networkDestState
			, int networkNodeID
			, string networkOrigDN
			, NetworkPartyRole networkPartyRole
			, string otherDN
			, DNRole otherDNRole
			, string otherQueue
			, int otherTrunk
			, string place
			, ConnectionId previousConnID
			, int privateMsgID
			, KeyValueCollection reasons
			, string remoteDN
			, ServerRole registrationCode
			, RouteType routeType
			, ServerRole serverRole
			, string serverVersion
			, string serverXCapabilities
			, int sessionID
			, string thirdPartyDN
			, DNRole thirdPartyDNRole
			, string thirdPartyQueue
			, int thirdPartyTrunk
			, string thisDN
			, DNRole thisDNRole
			, string thisQueue
			, int thisTrunk
			, int timeout
			, ConnectionId transferConnID
			, int transferredNetworkCallID
			, int transferredNetworkNodeID
			, KeyValueCollection treatmentParameters
			, TreatmentType treatmentType
			, KeyValueCollection userData
			, int userEvent
			, int xReferenceID
			, string callUuid
			, string newCallUuid
			, string originalCallUuid
			, string partyUuid
			, string refCallUuid
			, Reliability reliability
			, long serverStartTime
			, long eventSequenceNumber
			, MediaType mediaType
			, CallType localCallType
			, CallType propagatedCallType
			, string subscriptionID
			, CallHistoryInfo callHistory
			, TimeStamp time) : this()
        {
            // Strings are stored as passed. A null argument is kept as a key with a null value,
            // and the AccessNumber getter then returns null, because the key is present and the
            // type default is never looked up.
            properties["AccessNumber"] = accessNumber;
            properties["AddressInfoStatus"] = addressInfoStatus;
            properties["AddressInfoType"] = addressInfoType;
            properties["AddressType"] = addressType;
            properties["AgentID"] = agentID;
            properties["AgentWorkMode"] = agentWorkMode;
            properties["ANI"] = aNI;
            properties["ApplicationName"] = applicationName;
            // Value-type arguments are boxed into the dictionary. For example, callID 42 is stored
            // as a boxed Int32, and the CallID getter unboxes it back to 42 without any
            // conversion.
            properties["CallID"] = callID;
            properties["CallInfoType"] = callInfoType;
            properties["CallState"] = callState;
            properties["CallType"] = callType;
            properties["Capabilities"] = capabilities;
            properties["Cause"] = cause;
            properties["ClientID"] = clientID;
            properties["CollectedDigits"] = collectedDigits;
            // Storing connID here, null or not, means the ConnID getter always finds the key. It
            // therefore never asks the parser to decode ConnID for this instance, unless the key
            // is later removed through Properties.
            properties["ConnID"] = connID;
            properties["CustomerID"] = customerID;
            properties["DNIS"] = dNIS;
            properties["ErrorCode"] = errorCode;
            properties["ErrorMessage"] = errorMessage;
            // KeyValueCollection arguments are stored by reference. The caller and this event
            // therefore share one collection object, and edits made through either one show up in
            // the other.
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
            // networkCallID is a long and lands as a boxed Int64. This matches the Int64 cast in
            // the NetworkCallID getter, so the value reads back unchanged.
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
            // registrationCode has the ServerRole type, the same enum as serverRole, but the two
            // values live under separate keys and never affect each other.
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
            // serverStartTime and eventSequenceNumber are long values. Each is kept under its own
            // key as a boxed Int64, matching the Int64 casts used by their properties and by the
            // indexer.
            properties["ServerStartTime"] = serverStartTime;
            properties["EventSequenceNumber"] = eventSequenceNumber;
            properties["MediaType"] = mediaType;
            properties["LocalCallType"] = localCallType;
            properties["PropagatedCallType"] = propagatedCallType;
            properties["SubscriptionID"] = subscriptionID;
            // CallHistory and Time are stored here like every other argument. The string indexer's
            // setter has no branch for either name, so after construction they change only through
            // their typed properties or the Properties dictionary.
            properties["CallHistory"] = callHistory;
			// Time is stored last. The TimeStamp-only constructor stores just this one key and
			// leaves every other attribute absent.
			properties["Time"] = time;
        }



        /// <summary>
        /// Runs once per type, before the first instance is created or a static member is used.
        /// This means attrsInfo is complete before any instance can return it from AttrsInfo.
        /// </summary>
        static EventAbandonedData()
        {
                     // The keys here are the same strings the instance dictionary uses, so a name
                     // found in properties can be matched to its entry in this table. The table
                     // also holds ReferenceID, which the value constructor does not set.
                     attrsInfo = new Hashtable();
            // Each plain entry passes AttributeInfo the attribute's CLR type, a name with the
            // Attribute prefix, a per-entry string, and four flags. What the string and the flags
            // mean is decided inside AttributeInfo, not here. Every entry from AccessNumber
            // through SubscriptionID passes the same four flag values.
            attrsInfo["AccessNumber"] = new AttributeInfo(typeof(String), "AttributeAccessNumber", "90", false, false, true, false);
            attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(Int32), "AttributeAddressInfoStatus", "57", false, false, true, false);
            attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
            attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
            attrsInfo["AgentID"] = new AttributeInfo(typeof(String), "AttributeAgentID", "14", false, false, true, false);
            attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
            attrsInfo["ANI"] = new AttributeInfo(typeof(String), "AttributeANI", "19", false, false, true, false);
            attrsInfo["ApplicationName"] = new AttributeInfo(typeof(String), "AttributeApplicationName", "64", false, false, true, false);
            attrsInfo["CallID"] = new AttributeInfo(typeof(Int32), "AttributeCallID", "3", false, false, true, false);
            attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
            attrsInfo["CallState"] = new AttributeInfo(typeof(Int32), "AttributeCallState", "13", false, false, true, false);
            attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
            // Capabilities is registered with CodecAttributeInfo and EventMaskCodec. The names
            // registered with CodecAttributeInfo are exactly the ones whose typed getters ask the
            // lazy parser before reading the dictionary.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
            attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof(Int32), "AttributeClientID", "102", false, false, true, false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(String), "AttributeCollectedDigits", "43", false, false, true, false);
            // ConnectionIdCodec is shared by ConnID, FirstTransferConnID, LastTransferConnID,
            // PreviousConnID and TransferConnID. All five are typed ConnectionId, and all five
            // have lazy getters.
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(String), "AttributeCustomerID", "76", false, false, true, false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof(String), "AttributeDNIS", "18", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(Int32), "AttributeErrorCode", "46", false, false, true, false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(String), "AttributeErrorMessage", "1", false, false, true, false);
            // KeyValueCodec serves the four KeyValueCollection attributes: Extensions, Reasons,
            // TreatmentParameters and UserData. Each of them is decoded on first read by its typed
            // getter.
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
            attrsInfo["FileHandle"] = new AttributeInfo(typeof(Int32), "AttributeFileHandle", "34", false, false, true, false);
            attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
            attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
            attrsInfo["HomeLocation"] = new AttributeInfo(typeof(String), "AttributeHomeLocation", "75", false, false, true, false);
            attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(Int32), "AttributeLastCollectedDigit", "44", false, false, true, false);
            attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
            attrsInfo["Location"] = new AttributeInfo(typeof(String), "AttributeLocation", "69", false, false, true, false);
            attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
            attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
            attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
            // NetworkCallID is registered as Int64, while TransferredNetworkCallID is Int32. The
            // typed properties and the indexer casts follow the same split, so each attribute must
            // be given a value of its own width.
            attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(Int64), "AttributeNetworkCallID", "5", false, false, true, false);
            attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
            attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(String), "AttributeNetworkDestDN", "140", false, false, true, false);
            attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
            attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(Int32), "AttributeNetworkNodeID", "6", false, false, true, false);
            attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(String), "AttributeNetworkOrigDN", "139", false, false, true, false);
            attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
            attrsInfo["OtherDN"] = new AttributeInfo(typeof(String), "AttributeOtherDN", "24", false, false, true, false);
            attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
            attrsInfo["OtherQueue"] = new AttributeInfo(typeof(String), "AttributeOtherQueue", "25", false, false, true, false);
            attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(Int32), "AttributeOtherTrunk", "26", false, false, true, false);
            attrsInfo["Place"] = new AttributeInfo(typeof(String), "AttributePlace", "92", false, false, true, false);
            attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
            attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(Int32), "AttributePrivateMsgID", "105", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["RemoteDN"] = new AttributeInfo(typeof(String), "AttributeRemoteDN", "72", false, false, true, false);
            // ReferenceID is described here and has a typed property and an indexer branch, but no
            // constructor parameter. It enters the dictionary only through those setters, through
            // UpdateReference, or through direct Properties access.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2", false, false, true, false);
            // RegistrationCode reuses the ServerRole enum type, the same as its typed property and
            // its indexer branch.
            attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
            attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
            attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
            attrsInfo["ServerVersion"] = new AttributeInfo(typeof(String), "AttributeServerVersion", "61", false, false, true, false);
            attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(String), "AttributeServerXCapabilities", "135", false, false, true, false);
            attrsInfo["SessionID"] = new AttributeInfo(typeof(Int32), "AttributeSessionID", "108", false, false, true, false);
            attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(String), "AttributeThirdPartyDN", "28", false, false, true, false);
            attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
            attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(String), "AttributeThirdPartyQueue", "29", false, false, true, false);
            attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(String), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
            attrsInfo["ThisQueue"] = new AttributeInfo(typeof(String), "AttributeThisQueue", "21", false, false, true, false);
            attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(Int32), "AttributeThisTrunk", "22", false, false, true, false);
            attrsInfo["Timeout"] = new AttributeInfo(typeof(Int32), "AttributeTimeout", "42", false, false, true, false);
            attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
            attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
            attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
            attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
            attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
            attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
            attrsInfo["UserEvent"] = new AttributeInfo(typeof(Int32), "AttributeUserEvent", "58", false, false, true, false);
            attrsInfo["XReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeXReferenceID", "91", false, false, true, false);
            attrsInfo["CallUuid"] = new AttributeInfo(typeof(String), "AttributeCallUuid", "141", false, false, true, false);
            attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(String), "AttributeNewCallUuid", "142", false, false, true, false);
            attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(String), "AttributeOriginalCallUuid", "143", false, false, true, false);
            attrsInfo["PartyUuid"] = new AttributeInfo(typeof(String), "AttributePartyUuid", "145", false, false, true, false);
            attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(String), "AttributeRefCallUuid", "144", false, false, true, false);
            attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
            attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(Int64), "AttributeServerStartTime", "147", false, false, true, false);
            attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(Int64), "AttributeEventSequenceNumber", "148", false, false, true, false);
            attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
            // LocalCallType and PropagatedCallType both reuse the CallType enum, like CallType
            // itself. Each is kept under its own key.
            attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
            attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(String), "AttributeSubscriptionID", "150", false, false, true, false);
            // CallHistory and Time use the shorter AttributeInfo overload. The name has no
            // Attribute prefix, the string is empty and only two flags are passed, which sets
            // these two entries apart from all the ones above.
            attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
            attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
        }
	/// <summary>
        /// Fast constructor to override generic Time.
        /// </summary>
        public EventAbandonedData(TimeStamp time) : this()
        {
            // Only Time is stored. Every other typed getter on this instance returns its type
            // default or, for the codec-backed names, whatever the parser can supply.
            properties["Time"] = time;
        }

        /// <summary>  
        /// AccessNumber property.
        /// </summary>  
        public override String AccessNumber
        {
            get
            { 
                // Contains is checked first, so an absent key yields NullValues.GetDefault for
                // String. A key present with a null value returns null rather than that default.
                // The cast then turns the stored object back into a String.
                object res = properties.Contains("AccessNumber") ? properties["AccessNumber"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["AccessNumber"] = (String)value;
            }
        }

        /// <summary>  
        /// AddressInfoStatus property.
        /// </summary>  
        public override Int32 AddressInfoStatus
        {
            get
            { 
                // For value types the fallback comes from NullValues.GetDefault(typeof(Int32)) and
                // is unboxed by the cast. The setter's (Int32) cast on an Int32 value only boxes
                // it into the dictionary under the property name.
                object res = properties.Contains("AddressInfoStatus") ? properties["AddressInfoStatus"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["AddressInfoStatus"] = (Int32)value;
            }
        }

        /// <summary>  
        /// AddressInfoType property.
        /// </summary>  
        public override AddressInfoType AddressInfoType
        {
            get
            { 
                object res = properties.Contains("AddressInfoType") ? properties["AddressInfoType"] : NullValues.GetDefault(typeof(AddressInfoType));
                return (AddressInfoType)res;
            }
            set
            {
                properties["AddressInfoType"] = (AddressInfoType)value;
            }
        }

        /// <summary>  
        /// AddressType property.
        /// </summary>  
        public override AddressType AddressType
        {
            get
            { 
                object res = properties.Contains("AddressType") ? properties["AddressType"] : NullValues.GetDefault(typeof(AddressType));
                return (AddressType)res;
            }
            set
            {
                properties["AddressType"] = (AddressType)value;
            }
        }

        /// <summary>  
        /// AgentID property.
        /// </summary>  
        public override String AgentID
        {
            get
            { 
                object res = properties.Contains("AgentID") ? properties["AgentID"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["AgentID"] = (String)value;
            }
        }

        /// <summary>  
        /// AgentWorkMode property.
        /// </summary>  
        public override AgentWorkMode AgentWorkMode
        {
            get
            { 
                object res = properties.Contains("AgentWorkMode") ? properties["AgentWorkMode"] : NullValues.GetDefault(typeof(AgentWorkMode));
                return (AgentWorkMode)res;
            }
            set
            {
                properties["AgentWorkMode"] = (AgentWorkMode)value;
            }
        }

        /// <summary>  
        /// ANI property.
        /// </summary>  
        public override String ANI
        {
            get
            { 
                object res = properties.Contains("ANI") ? properties["ANI"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["ANI"] = (String)value;
            }
        }

        /// <summary>  
        /// ApplicationName property.
        /// </summary>  
        public override String ApplicationName
        {
            get
            { 
                object res = properties.Contains("ApplicationName") ? properties["ApplicationName"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["ApplicationName"] = (String)value;
            }
        }

        /// <summary>  
        /// CallID property.
        /// </summary>  
        public override Int32 CallID
        {
            get
            { 
                object res = properties.Contains("CallID") ? properties["CallID"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["CallID"] = (Int32)value;
            }
        }

        /// <summary>  
        /// CallInfoType property.
        /// </summary>  
        public override CallInfoType CallInfoType
        {
            get
            { 
                object res = properties.Contains("CallInfoType") ? properties["CallInfoType"] : NullValues.GetDefault(typeof(CallInfoType));
                return (CallInfoType)res;
            }
            set
            {
                properties["CallInfoType"] = (CallInfoType)value;
            }
        }

        /// <summary>  
        /// CallState property.
        /// </summary>  
        public override Int32 CallState
        {
            get
            { 
                object res = properties.Contains("CallState") ? properties["CallState"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["CallState"] = (Int32)value;
            }
        }

        /// <summary>  
        /// CallType property.
        /// </summary>  
        public override CallType CallType
        {
            get
            { 
                object res = properties.Contains("CallType") ? properties["CallType"] : NullValues.GetDefault(typeof(CallType));
                return (CallType)res;
            }
            set
            {
                properties["CallType"] = (CallType)value;
            }
        }

        /// <summary>  
        /// Capabilities property.
        /// </summary>  
        public override EventMask Capabilities
        {
            get
            { 
              // Lazy path: the parser is asked only when it reports Capabilities and the
              // dictionary does not yet hold it. A value stored earlier, by a constructor or a
              // setter, therefore always wins over the encoded one. A second read skips Parse
              // whenever the first one left a Capabilities entry behind.
              if (this.LazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
              {
                // The result of Parse is not used here. The following line checks the dictionary
                // again, so the getter returns whatever entry exists after Parse, or the EventMask
                // default if there is none.
                this.LazyParser.Parse("Capabilities");
              }
              // This second read decides the result. An entry stored by Parse or set earlier is
              // returned; an absent one falls back to NullValues.GetDefault(typeof(EventMask)).
              object res = properties.Contains("Capabilities") ? properties["Capabilities"] : NullValues.GetDefault(typeof(EventMask));
                return (EventMask)res;
            }
            set
            {
                properties["Capabilities"] = (EventMask)value;
            }
        }

        /// <summary>  
        /// Cause property.
        /// </summary>  
        public override Cause Cause
        {
            get
            { 
                object res = properties.Contains("Cause") ? properties["Cause"] : NullValues.GetDefault(typeof(Cause));
                return (Cause)res;
            }
            set
            {
                properties["Cause"] = (Cause)value;
            }
        }

        /// <summary>  
        /// ClientID property.
        /// </summary>  
        public override Int32 ClientID
        {
            get
            { 
                object res = properties.Contains("ClientID") ? properties["ClientID"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["ClientID"] = (Int32)value;
            }
        }

        /// <summary>  
        /// CollectedDigits property.
        /// </summary>  
        public override String CollectedDigits
        {
            get
            { 
                object res = properties.Contains("CollectedDigits") ? properties["CollectedDigits"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["CollectedDigits"] = (String)value;
            }
        }

        /// <summary>  
        /// ConnID property.
        /// </summary>  
        public override ConnectionId ConnID
        {
            get
            { 
              // Same lazy pattern for ConnID. If a constructor stored a ConnID entry, even a null
              // one, Contains is true and the parser is never consulted. A null argument to the
              // value constructor therefore keeps this getter from ever seeing an encoded ConnID.
              if (this.LazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
              {
                this.LazyParser.Parse("ConnID");
              }
              object res = properties.Contains("ConnID") ? properties["ConnID"] : NullValues.GetDefault(typeof(ConnectionId));
                return (ConnectionId)res;
            }
            set
            {
                properties["ConnID"] = (ConnectionId)value;
            }
        }

        /// <summary>  
        /// CustomerID property.
        /// </summary>  
        public override String CustomerID
        {
            get
            { 
                object res = properties.Contains("CustomerID") ? properties["CustomerID"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["CustomerID"] = (String)value;
            }
        }

        /// <summary>  
        /// DNIS property.
        /// </summary>  
        public override String DNIS
        {
            get
            { 
                object res = properties.Contains("DNIS") ? properties["DNIS"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["DNIS"] = (String)value;
            }
        }

        /// <summary>  
        /// ErrorCode property.
        /// </summary>  
        public override Int32 ErrorCode
        {
            get
            { 
                object res = properties.Contains("ErrorCode") ? properties["ErrorCode"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["ErrorCode"] = (Int32)value;
            }
        }

        /// <summary>  
        /// ErrorMessage property.
        /// </summary>  
        public override String ErrorMessage
        {
            get
            { 
                object res = properties.Contains("ErrorMessage") ? properties["ErrorMessage"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["ErrorMessage"] = (String)value;
            }
        }

        /// <summary>  
        /// Extensions property.
        /// </summary>  
        public override KeyValueCollection Extensions
        {
            get
            { 
              // Extensions follows the same order: check, then parse, then read again. If the
              // dictionary read came before Parse, the first access would return the default and
              // only later accesses would see the decoded collection.
              if (this.LazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
              {
                this.LazyParser.Parse("Extensions");
              }
              object res = properties.Contains("Extensions") ? properties["Extensions"] : NullValues.GetDefault(typeof(KeyValueCollection));
                return (KeyValueCollection)res;
            }
            set
            {
                properties["Extensions"] = (KeyValueCollection)value;
            }
        }

        /// <summary>  
        /// FileHandle property.
        /// </summary>  
        public override Int32 FileHandle
        {
            get
            { 
                object res = properties.Contains("FileHandle") ? properties["FileHandle"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["FileHandle"] = (Int32)value;
            }
        }

        /// <summary>  
        /// FirstTransferConnID property.
        /// </summary>  
        public override ConnectionId FirstTransferConnID
        {
            get
            { 
              // FirstTransferConnID is decoded on demand. A parsed event whose FirstTransferConnID
              // has not been read yet shows no such key in Properties, even though Contains
              // reports true through the parser.
              if (this.LazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
              {
                this.LazyParser.Parse("FirstTransferConnID");
              }
              object res = properties.Contains("FirstTransferConnID") ? properties["FirstTransferConnID"] : NullValues.GetDefault(typeof(ConnectionId));
                return (ConnectionId)res;
            }
            set
            {
                properties["FirstTransferConnID"] = (ConnectionId)value;
            }
        }

        /// <summary>  
        /// ForwardMode property.
        /// </summary>  
        public override ForwardMode ForwardMode
        {
            get
            { 
                object res = properties.Contains("ForwardMode") ? properties["ForwardMode"] : NullValues.GetDefault(typeof(ForwardMode));
                return (ForwardMode)res;
            }
            set
            {
                properties["ForwardMode"] = (ForwardMode)value;
            }
        }

        /// <summary>  
        /// HomeLocation property.
        /// </summary>  
        public override String HomeLocation
        {
            get
            { 
                object res = properties.Contains("HomeLocation") ? properties["HomeLocation"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["HomeLocation"] = (String)value;
            }
        }

        /// <summary>  
        /// LastCollectedDigit property.
        /// </summary>  
        public override Int32 LastCollectedDigit
        {
            get
            { 
                object res = properties.Contains("LastCollectedDigit") ? properties["LastCollectedDigit"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["LastCollectedDigit"] = (Int32)value;
            }
        }

        /// <summary>  
        /// LastTransferConnID property.
        /// </summary>  
        public override ConnectionId LastTransferConnID
        {
            get
            { 
              if (this.LazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
              {
                this.LazyParser.Parse("LastTransferConnID");
              }
              object res = properties.Contains("LastTransferConnID") ? properties["LastTransferConnID"] : NullValues.GetDefault(typeof(ConnectionId));
                return (ConnectionId)res;
            }
            set
            {
                properties["LastTransferConnID"] = (ConnectionId)value;
            }
        }

        /// <summary>  
        /// Location property.
        /// </summary>  
        public override String Location
        {
            get
            { 
                object res = properties.Contains("Location") ? properties["Location"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["Location"] = (String)value;
            }
        }

        /// <summary>  
        /// LocationInfoType property.
        /// </summary>  
        public override LocationInfoType LocationInfoType
        {
            get
            { 
                object res = properties.Contains("LocationInfoType") ? properties["LocationInfoType"] : NullValues.GetDefault(typeof(LocationInfoType));
                return (LocationInfoType)res;
            }
            set
            {
                properties["LocationInfoType"] = (LocationInfoType)value;
            }
        }

        /// <summary>  
        /// MakeCallType property.
        /// </summary>  
        public override MakeCallType MakeCallType
        {
            get
            { 
                object res = properties.Contains("MakeCallType") ? properties["MakeCallType"] : NullValues.GetDefault(typeof(MakeCallType));
                return (MakeCallType)res;
            }
            set
            {
                properties["MakeCallType"] = (MakeCallType)value;
            }
        }

        /// <summary>  
        /// MonitorNextCallType property.
        /// </summary>  
        public override MonitorNextCallType MonitorNextCallType
        {
            get
            { 
                object res = properties.Contains("MonitorNextCallType") ? properties["MonitorNextCallType"] : NullValues.GetDefault(typeof(MonitorNextCallType));
                return (MonitorNextCallType)res;
            }
            set
            {
                properties["MonitorNextCallType"] = (MonitorNextCallType)value;
            }
        }

        /// <summary>  
        /// NetworkCallID property.
        /// </summary>  
        public override Int64 NetworkCallID
        {
            get
            { 
                // An absent NetworkCallID falls back to the NullValues default for Int64, so the
                // cast below unboxes a long. A value of another width placed directly into
                // Properties under this key would fail this cast when read.
                object res = properties.Contains("NetworkCallID") ? properties["NetworkCallID"] : NullValues.GetDefault(typeof(Int64));
                return (Int64)res;
            }
            set
            {
                properties["NetworkCallID"] = (Int64)value;
            }
        }

        /// <summary>  
        /// NetworkCallState property.
        /// </summary>  
        public override NetworkCallState NetworkCallState
        {
            get
            { 
                object res = properties.Contains("NetworkCallState") ? properties["NetworkCallState"] : NullValues.GetDefault(typeof(NetworkCallState));
                return (NetworkCallState)res;
            }
            set
            {
                properties["NetworkCallState"] = (NetworkCallState)value;
            }
        }

        /// <summary>  
        /// NetworkDestDN property.
        /// </summary>  
        public override String NetworkDestDN
        {
            get
            { 
                object res = properties.Contains("NetworkDestDN") ? properties["NetworkDestDN"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["NetworkDestDN"] = (String)value;
            }
        }

        /// <summary>  
        /// NetworkDestState property.
        /// </summary>  
        public override NetworkDestState NetworkDestState
        {
            get
            { 
                object res = properties.Contains("NetworkDestState") ? properties["NetworkDestState"] : NullValues.GetDefault(typeof(NetworkDestState));
                return (NetworkDestState)res;
            }
            set
            {
                properties["NetworkDestState"] = (NetworkDestState)value;
            }
        }

        /// <summary>  
        /// NetworkNodeID property.
        /// </summary>  
        public override Int32 NetworkNodeID
        {
            get
            { 
                object res = properties.Contains("NetworkNodeID") ? properties["NetworkNodeID"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["NetworkNodeID"] = (Int32)value;
            }
        }

        /// <summary>  
        /// NetworkOrigDN property.
        /// </summary>  
        public override String NetworkOrigDN
        {
            get
            { 
                object res = properties.Contains("NetworkOrigDN") ? properties["NetworkOrigDN"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["NetworkOrigDN"] = (String)value;
            }
        }

        /// <summary>  
        /// NetworkPartyRole property.
        /// </summary>  
        public override NetworkPartyRole NetworkPartyRole
        {
            get
            { 
                object res = properties.Contains("NetworkPartyRole") ? properties["NetworkPartyRole"] : NullValues.GetDefault(typeof(NetworkPartyRole));
                return (NetworkPartyRole)res;
            }
            set
            {
                properties["NetworkPartyRole"] = (NetworkPartyRole)value;
            }
        }

        /// <summary>  
        /// OtherDN property.
        /// </summary>  
        public override String OtherDN
        {
            get
            { 
                object res = properties.Contains("OtherDN") ? properties["OtherDN"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["OtherDN"] = (String)value;
            }
        }

        /// <summary>  
        /// OtherDNRole property.
        /// </summary>  
        public override DNRole OtherDNRole
        {
            get
            { 
                object res = properties.Contains("OtherDNRole") ? properties["OtherDNRole"] : NullValues.GetDefault(typeof(DNRole));
                return (DNRole)res;
            }
            set
            {
                properties["OtherDNRole"] = (DNRole)value;
            }
        }

        /// <summary>  
        /// OtherQueue property.
        /// </summary>  
        public override String OtherQueue
        {
            get
            { 
                object res = properties.Contains("OtherQueue") ? properties["OtherQueue"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["OtherQueue"] = (String)value;
            }
        }

        /// <summary>  
        /// OtherTrunk property.
        /// </summary>  
        public override Int32 OtherTrunk
        {
            get
            { 
                object res = properties.Contains("OtherTrunk") ? properties["OtherTrunk"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["OtherTrunk"] = (Int32)value;
            }
        }

        /// <summary>  
        /// Place property.
        /// </summary>  
        public override String Place
        {
            get
            { 
                object res = properties.Contains("Place") ? properties["Place"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["Place"] = (String)value;
            }
        }

        /// <summary>  
        /// PreviousConnID property.
        /// </summary>  
        public override ConnectionId PreviousConnID
        {
            get
            { 
              // PreviousConnID uses the same guard. The setter below stores directly and never
              // touches the parser, so assigning null records a null entry that stops any later
              // decode of this attribute.
              if (this.LazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
              {
                this.LazyParser.Parse("PreviousConnID");
              }
              object res = properties.Contains("PreviousConnID") ? properties["PreviousConnID"] : NullValues.GetDefault(typeof(ConnectionId));
                return (ConnectionId)res;
            }
            set
            {
                properties["PreviousConnID"] = (ConnectionId)value;
            }
        }

        /// <summary>  
        /// PrivateMsgID property.
        /// </summary>  
        public override Int32 PrivateMsgID
        {
            get
            { 
                object res = properties.Contains("PrivateMsgID") ? properties["PrivateMsgID"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["PrivateMsgID"] = (Int32)value;
            }
        }

        /// <summary>  
        /// Reasons property.
        /// </summary>  
        public override KeyValueCollection Reasons
        {
            get
            { 
              // Reasons is decoded on first read, like UserData and Extensions. Because
              // KeyValueCollection is a reference type, the collection returned here is the very
              // object held in the dictionary, so changes made to it are seen by later reads.
              if (this.LazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
              {
                this.LazyParser.Parse("Reasons");
              }
              object res = properties.Contains("Reasons") ? properties["Reasons"] : NullValues.GetDefault(typeof(KeyValueCollection));
                return (KeyValueCollection)res;
            }
            set
            {
                properties["Reasons"] = (KeyValueCollection)value;
            }
        }

        /// <summary>  
        /// RemoteDN property.
        /// </summary>  
        public override String RemoteDN
        {
            get
            { 
                object res = properties.Contains("RemoteDN") ? properties["RemoteDN"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["RemoteDN"] = (String)value;
            }
        }

        /// <summary>  
        /// ReferenceID property.
        /// </summary>  
        public override Int32 ReferenceID
        {
            get
            { 
                // ReferenceID has no lazy path. Unless a setter, the indexer or UpdateReference
                // stored it, this returns the Int32 default, while RetrieveReference returns null
                // in the same situation.
                object res = properties.Contains("ReferenceID") ? properties["ReferenceID"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["ReferenceID"] = (Int32)value;
            }
        }

        /// <summary>  
        /// RegistrationCode property.
        /// </summary>  
        public override ServerRole RegistrationCode
        {
            get
            { 
                // RegistrationCode is read and cast as ServerRole. Its fallback default is the one
                // NullValues gives for that enum, the same default ServerRole itself uses.
                object res = properties.Contains("RegistrationCode") ? properties["RegistrationCode"] : NullValues.GetDefault(typeof(ServerRole));
                return (ServerRole)res;
            }
            set
            {
                properties["RegistrationCode"] = (ServerRole)value;
            }
        }

        /// <summary>  
        /// RouteType property.
        /// </summary>  
        public override RouteType RouteType
        {
            get
            { 
                object res = properties.Contains("RouteType") ? properties["RouteType"] : NullValues.GetDefault(typeof(RouteType));
                return (RouteType)res;
            }
            set
            {
                properties["RouteType"] = (RouteType)value;
            }
        }

        /// <summary>  
        /// ServerRole property.
        /// </summary>  
        public override ServerRole ServerRole
        {
            get
            { 
                object res = properties.Contains("ServerRole") ? properties["ServerRole"] : NullValues.GetDefault(typeof(ServerRole));
                return (ServerRole)res;
            }
            set
            {
                properties["ServerRole"] = (ServerRole)value;
            }
        }

        /// <summary>  
        /// ServerVersion property.
        /// </summary>  
        public override String ServerVersion
        {
            get
            { 
                object res = properties.Contains("ServerVersion") ? properties["ServerVersion"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["ServerVersion"] = (String)value;
            }
        }

        /// <summary>  
        /// ServerXCapabilities property.
        /// </summary>  
        public override String ServerXCapabilities
        {
            get
            { 
                object res = properties.Contains("ServerXCapabilities") ? properties["ServerXCapabilities"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["ServerXCapabilities"] = (String)value;
            }
        }

        /// <summary>  
        /// SessionID property.
        /// </summary>  
        public override Int32 SessionID
        {
            get
            { 
                object res = properties.Contains("SessionID") ? properties["SessionID"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["SessionID"] = (Int32)value;
            }
        }

        /// <summary>  
        /// ThirdPartyDN property.
        /// </summary>  
        public override String ThirdPartyDN
        {
            get
            { 
                object res = properties.Contains("ThirdPartyDN") ? properties["ThirdPartyDN"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["ThirdPartyDN"] = (String)value;
            }
        }

        /// <summary>  
        /// ThirdPartyDNRole property.
        /// </summary>  
        public override DNRole ThirdPartyDNRole
        {
            get
            { 
                object res = properties.Contains("ThirdPartyDNRole") ? properties["ThirdPartyDNRole"] : NullValues.GetDefault(typeof(DNRole));
                return (DNRole)res;
            }
            set
            {
                properties["ThirdPartyDNRole"] = (DNRole)value;
            }
        }

        /// <summary>  
        /// ThirdPartyQueue property.
        /// </summary>  
        public override String ThirdPartyQueue
        {
            get
            { 
                object res = properties.Contains("ThirdPartyQueue") ? properties["ThirdPartyQueue"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["ThirdPartyQueue"] = (String)value;
            }
        }

        /// <summary>  
        /// ThirdPartyTrunk property.
        /// </summary>  
        public override Int32 ThirdPartyTrunk
        {
            get
            { 
                object res = properties.Contains("ThirdPartyTrunk") ? properties["ThirdPartyTrunk"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["ThirdPartyTrunk"] = (Int32)value;
            }
        }

        /// <summary>  
        /// ThisDN property.
        /// </summary>  
        public override String ThisDN
        {
            get
            { 
                object res = properties.Contains("ThisDN") ? properties["ThisDN"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["ThisDN"] = (String)value;
            }
        }

        /// <summary>  
        /// ThisDNRole property.
        /// </summary>  
        public override DNRole ThisDNRole
        {
            get
            { 
                object res = properties.Contains("ThisDNRole") ? properties["ThisDNRole"] : NullValues.GetDefault(typeof(DNRole));
                return (DNRole)res;
            }
            set
            {
                properties["ThisDNRole"] = (DNRole)value;
            }
        }

        /// <summary>  
        /// ThisQueue property.
        /// </summary>  
        public override String ThisQueue
        {
            get
            { 
                object res = properties.Contains("ThisQueue") ? properties["ThisQueue"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["ThisQueue"] = (String)value;
            }
        }

        /// <summary>  
        /// ThisTrunk property.
        /// </summary>  
        public override Int32 ThisTrunk
        {
            get
            { 
                object res = properties.Contains("ThisTrunk") ? properties["ThisTrunk"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["ThisTrunk"] = (Int32)value;
            }
        }

        /// <summary>  
        /// Timeout property.
        /// </summary>  
        public override Int32 Timeout
        {
            get
            { 
                object res = properties.Contains("Timeout") ? properties["Timeout"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["Timeout"] = (Int32)value;
            }
        }

        /// <summary>  
        /// TransferConnID property.
        /// </summary>  
        public override ConnectionId TransferConnID
        {
            get
            { 
              // TransferConnID follows the lazy pattern. HasAttribute is called on every read
              // until an entry exists, so repeated reads of an attribute that is neither stored
              // nor encoded keep consulting the parser each time.
              if (this.LazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
              {
                this.LazyParser.Parse("TransferConnID");
              }
              object res = properties.Contains("TransferConnID") ? properties["TransferConnID"] : NullValues.GetDefault(typeof(ConnectionId));
                return (ConnectionId)res;
            }
            set
            {
                properties["TransferConnID"] = (ConnectionId)value;
            }
        }

        /// <summary>  
        /// TransferredNetworkCallID property.
        /// </summary>  
        public override Int32 TransferredNetworkCallID
        {
            get
            { 
                object res = properties.Contains("TransferredNetworkCallID") ? properties["TransferredNetworkCallID"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["TransferredNetworkCallID"] = (Int32)value;
            }
        }

        /// <summary>  
        /// TransferredNetworkNodeID property.
        /// </summary>  
        public override Int32 TransferredNetworkNodeID
        {
            get
            { 
                object res = properties.Contains("TransferredNetworkNodeID") ? properties["TransferredNetworkNodeID"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["TransferredNetworkNodeID"] = (Int32)value;
            }
        }

        /// <summary>  
        /// TreatmentParameters property.
        /// </summary>  
        public override KeyValueCollection TreatmentParameters
        {
            get
            { 
              // Only TreatmentParameters is decoded lazily. TreatmentType below is a plain stored
              // value and reads straight from the dictionary.
              if (this.LazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
              {
                this.LazyParser.Parse("TreatmentParameters");
              }
              object res = properties.Contains("TreatmentParameters") ? properties["TreatmentParameters"] : NullValues.GetDefault(typeof(KeyValueCollection));
                return (KeyValueCollection)res;
            }
            set
            {
                properties["TreatmentParameters"] = (KeyValueCollection)value;
            }
        }

        /// <summary>  
        /// TreatmentType property.
        /// </summary>  
        public override TreatmentType TreatmentType
        {
            get
            { 
                object res = properties.Contains("TreatmentType") ? properties["TreatmentType"] : NullValues.GetDefault(typeof(TreatmentType));
                return (TreatmentType)res;
            }
            set
            {
                properties["TreatmentType"] = (TreatmentType)value;
            }
        }

        /// <summary>  
        /// UserData property.
        /// </summary>  
        public override KeyValueCollection UserData
        {
            get
            { 
              // UserData is decoded on first access. Reading it through this getter or through
              // this["UserData"] takes the same HasAttribute-then-Parse route before the
              // dictionary is read.
              if (this.LazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
              {
                this.LazyParser.Parse("UserData");
              }
              object res = properties.Contains("UserData") ? properties["UserData"] : NullValues.GetDefault(typeof(KeyValueCollection));
                return (KeyValueCollection)res;
            }
            set
            {
                properties["UserData"] = (KeyValueCollection)value;
            }
        }

        /// <summary>  
        /// UserEvent property.
        /// </summary>  
        public override Int32 UserEvent
        {
            get
            { 
                object res = properties.Contains("UserEvent") ? properties["UserEvent"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["UserEvent"] = (Int32)value;
            }
        }

        /// <summary>  
        /// XReferenceID property.
        /// </summary>  
        public override Int32 XReferenceID
        {
            get
            { 
                object res = properties.Contains("XReferenceID") ? properties["XReferenceID"] : NullValues.GetDefault(typeof(Int32));
                return (Int32)res;
            }
            set
            {
                properties["XReferenceID"] = (Int32)value;
            }
        }

        /// <summary>  
        /// CallUuid property.
        /// </summary>  
        public override String CallUuid
        {
            get
            { 
                object res = properties.Contains("CallUuid") ? properties["CallUuid"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["CallUuid"] = (String)value;
            }
        }

        /// <summary>  
        /// NewCallUuid property.
        /// </summary>  
        public override String NewCallUuid
        {
            get
            { 
                object res = properties.Contains("NewCallUuid") ? properties["NewCallUuid"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["NewCallUuid"] = (String)value;
            }
        }

        /// <summary>  
        /// OriginalCallUuid property.
        /// </summary>  
        public override String OriginalCallUuid
        {
            get
            { 
                object res = properties.Contains("OriginalCallUuid") ? properties["OriginalCallUuid"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["OriginalCallUuid"] = (String)value;
            }
        }

        /// <summary>  
        /// PartyUuid property.
        /// </summary>  
        public override String PartyUuid
        {
            get
            { 
                object res = properties.Contains("PartyUuid") ? properties["PartyUuid"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["PartyUuid"] = (String)value;
            }
        }

        /// <summary>  
        /// RefCallUuid property.
        /// </summary>  
        public override String RefCallUuid
        {
            get
            { 
                object res = properties.Contains("RefCallUuid") ? properties["RefCallUuid"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["RefCallUuid"] = (String)value;
            }
        }

        /// <summary>  
        /// Reliability property.
        /// </summary>  
        public override Reliability Reliability
        {
            get
            { 
                object res = properties.Contains("Reliability") ? properties["Reliability"] : NullValues.GetDefault(typeof(Reliability));
                return (Reliability)res;
            }
            set
            {
                properties["Reliability"] = (Reliability)value;
            }
        }

        /// <summary>  
        /// ServerStartTime property.
        /// </summary>  
        public override Int64 ServerStartTime
        {
            get
            { 
                object res = properties.Contains("ServerStartTime") ? properties["ServerStartTime"] : NullValues.GetDefault(typeof(Int64));
                return (Int64)res;
            }
            set
            {
                properties["ServerStartTime"] = (Int64)value;
            }
        }

        /// <summary>  
        /// EventSequenceNumber property.
        /// </summary>  
        public override Int64 EventSequenceNumber
        {
            get
            { 
                object res = properties.Contains("EventSequenceNumber") ? properties["EventSequenceNumber"] : NullValues.GetDefault(typeof(Int64));
                return (Int64)res;
            }
            set
            {
                properties["EventSequenceNumber"] = (Int64)value;
            }
        }

        /// <summary>  
        /// MediaType property.
        /// </summary>  
        public override MediaType MediaType
        {
            get
            { 
                object res = properties.Contains("MediaType") ? properties["MediaType"] : NullValues.GetDefault(typeof(MediaType));
                return (MediaType)res;
            }
            set
            {
                properties["MediaType"] = (MediaType)value;
            }
        }

        /// <summary>  
        /// LocalCallType property.
        /// </summary>  
        public override CallType LocalCallType
        {
            get
            { 
                object res = properties.Contains("LocalCallType") ? properties["LocalCallType"] : NullValues.GetDefault(typeof(CallType));
                return (CallType)res;
            }
            set
            {
                properties["LocalCallType"] = (CallType)value;
            }
        }

        /// <summary>  
        /// PropagatedCallType property.
        /// </summary>  
        public override CallType PropagatedCallType
        {
            get
            { 
                object res = properties.Contains("PropagatedCallType") ? properties["PropagatedCallType"] : NullValues.GetDefault(typeof(CallType));
                return (CallType)res;
            }
            set
            {
                properties["PropagatedCallType"] = (CallType)value;
            }
        }

        /// <summary>  
        /// SubscriptionID property.
        /// </summary>  
        public override String SubscriptionID
        {
            get
            { 
                object res = properties.Contains("SubscriptionID") ? properties["SubscriptionID"] : NullValues.GetDefault(typeof(String));
                return (String)res;
            }
            set
            {
                properties["SubscriptionID"] = (String)value;
            }
        }

        /// <summary>  
        /// CallHistory property.
        /// </summary>  
        public override CallHistoryInfo CallHistory
        {
            get
            { 
                // CallHistory is a plain stored value with no lazy path, although attrsInfo lists
                // it. It is set by the value constructor, by this setter or through Properties,
                // but never by the string indexer.
                object res = properties.Contains("CallHistory") ? properties["CallHistory"] : NullValues.GetDefault(typeof(CallHistoryInfo));
                return (CallHistoryInfo)res;
            }
            set
            {
                properties["CallHistory"] = (CallHistoryInfo)value;
            }
        }

        /// <summary>  
        /// Time property.
        /// </summary>  
        public override TimeStamp Time
        {
            get
            { 
                // Time reads like any plain attribute. It is stored by the TimeStamp-only
                // constructor and by the value constructor, so a default-constructed event returns
                // the NullValues default for TimeStamp.
                object res = properties.Contains("Time") ? properties["Time"] : NullValues.GetDefault(typeof(TimeStamp));
                return (TimeStamp)res;
            }
            set
            {
                properties["Time"] = (TimeStamp)value;
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. Callers can add, replace or remove entries, and
        /// those changes bypass the typed casts. For example, a boxed long stored under CallID here
        /// makes the CallID getter throw InvalidCastException on its next read.
        /// </summary>
        public IDictionary Properties
        {
            get
            {
                return properties;
            }
        }

        /// <summary>
        /// Returns the static table shared by every EventAbandonedData instance. An edit made
        /// through one instance's AttrsInfo changes the metadata seen through all of them.
        /// </summary>
        public IDictionary AttrsInfo
        {
            get          
            {
                return attrsInfo;
            }
        }

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an IEndpointSupport
        /// reference. Reads delegate to base.Endpoint, and writes assign the inherited end_point
        /// field directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                 return base.Endpoint;
            }
            set
            {
                end_point = value;
            }
        }

        /// <summary>
        /// Stores the description in the inherited protocolDescr field as given. pd is not checked,
        /// so null is stored too.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        /// <summary>
        /// Stores the id in the inherited protId field as given, with no range check.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        /// <summary>
        /// Returns the private packagers list itself, so every caller shares that one instance
        /// rather than receiving a copy.
        /// </summary>
        public System.Collections.IList CustomPackagers
        {
            get
            {
                return this.packagers;
            }
        }

        /// <summary>
        /// Reference hook: returns null when no ReferenceID entry exists, rather than the Int32
        /// default. This lets callers tell an unset reference from a stored 0. For example, after
        /// ReferenceID = 7 it returns a boxed 7.
        /// </summary>
        public object RetrieveReference()
        {
            // Checks the dictionary only and never asks the parser. A ReferenceID carried solely
            // in encoded data that was never stored in properties is therefore reported as null.
            if (!properties.Contains("ReferenceID"))
                return null;

            // Reads through the typed property, so the stored object is unboxed to Int32 and boxed
            // again as the object return value.
            return ReferenceID;
        }

        /// <summary>
        /// Counterpart of RetrieveReference. A null reference is ignored and leaves any existing
        /// entry in place. Otherwise the object is unboxed to Int32: a boxed Int32 such as 12 is
        /// stored, while a boxed long 12L or a string throws InvalidCastException and nothing
        /// changes.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if (null == reference)
                return;

            ReferenceID = (Int32)reference;
        }

        /// <summary>
        /// String indexer over the same dictionary. The getter returns a stored entry first, then
        /// tries the parser, and finally returns whatever the dictionary yields for the name. The
        /// setter accepts only the names it lists and casts each value to that attribute's type
        /// before storing it.
        /// </summary>
        public override object this[String name]
        {
            get
            {
                // A stored entry wins even when its value is null, matching the typed getters, so
                // the parser is never consulted for names the constructors filled.
                if (properties.Contains(name))
                    return properties[name];

                // Unlike the typed lazy getters, this path checks LazyParser for null. It also
                // applies to any name the parser reports, not only the codec-backed ones.
                if (null != LazyParser && LazyParser.HasAttribute(name))
                {
                    LazyParser.Parse(name);
                }

                // Read again after a possible Parse. For example, this["ConnID"] on a decoded
                // event with no ConnID entry calls Parse("ConnID") and then returns whatever entry
                // it finds. A name that is neither stored nor known to the parser yields null, not
                // a type default.
                return properties[name];
            }

            // Matches name against each attribute with string.Compare, which is case-sensitive, so
            // "connid" matches no branch. The first match casts the value, stores it and returns.
            // A name with no branch, such as CallHistory, Time or an unknown key, is ignored, and
            // the dictionary is left unchanged.
            set
            {
                if (0 == string.Compare(name, "AccessNumber"))
                {
                    // The cast enforces the attribute's type. A non-string object throws
                    // InvalidCastException and nothing is stored, while null passes the cast and
                    // is stored as a null entry.
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "AddressInfoStatus"))
                {
                    // Unboxing needs a boxed Int32. Passing null throws NullReferenceException,
                    // and passing a boxed long throws InvalidCastException; in both cases the
                    // exception comes before the dictionary changes.
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "AddressInfoType"))
                {
                    properties[name] = (AddressInfoType)value;
                    return;
                }

                if (0 == string.Compare(name, "AddressType"))
                {
                    properties[name] = (AddressType)value;
                    return;
                }

                if (0 == string.Compare(name, "AgentID"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "AgentWorkMode"))
                {
                    properties[name] = (AgentWorkMode)value;
                    return;
                }

                if (0 == string.Compare(name, "ANI"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "ApplicationName"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "CallID"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "CallInfoType"))
                {
                    properties[name] = (CallInfoType)value;
                    return;
                }

                if (0 == string.Compare(name, "CallState"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "CallType"))
                {
                    properties[name] = (CallType)value;
                    return;
                }

                // Setting Capabilities here stores the value directly. Because the entry now
                // exists, the lazy getter will not decode the encoded Capabilities afterwards.
                if (0 == string.Compare(name, "Capabilities"))
                {
                    properties[name] = (EventMask)value;
                    return;
                }

                if (0 == string.Compare(name, "Cause"))
                {
                    properties[name] = (Cause)value;
                    return;
                }

                if (0 == string.Compare(name, "ClientID"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "CollectedDigits"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "ConnID"))
                {
                    // Storing a ConnectionId here also stops later lazy decoding of ConnID, just
                    // as the typed setter does.
                    properties[name] = (ConnectionId)value;
                    return;
                }

                if (0 == string.Compare(name, "CustomerID"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "DNIS"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "ErrorCode"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "ErrorMessage"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "Extensions"))
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }

                if (0 == string.Compare(name, "FileHandle"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "FirstTransferConnID"))
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }

                if (0 == string.Compare(name, "ForwardMode"))
                {
                    properties[name] = (ForwardMode)value;
                    return;
                }

                if (0 == string.Compare(name, "HomeLocation"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "LastCollectedDigit"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "LastTransferConnID"))
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }

                if (0 == string.Compare(name, "Location"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "LocationInfoType"))
                {
                    properties[name] = (LocationInfoType)value;
                    return;
                }

                if (0 == string.Compare(name, "MakeCallType"))
                {
                    properties[name] = (MakeCallType)value;
                    return;
                }

                if (0 == string.Compare(name, "MonitorNextCallType"))
                {
                    properties[name] = (MonitorNextCallType)value;
                    return;
                }

                if (0 == string.Compare(name, "NetworkCallID"))
                {
                    // NetworkCallID needs a boxed Int64. this["NetworkCallID"] = 5 passes a boxed
                    // Int32 and throws InvalidCastException, while 5L is stored and read back as 5
                    // by the typed getter.
                    properties[name] = (Int64)value;
                    return;
                }

                if (0 == string.Compare(name, "NetworkCallState"))
                {
                    properties[name] = (NetworkCallState)value;
                    return;
                }

                if (0 == string.Compare(name, "NetworkDestDN"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "NetworkDestState"))
                {
                    properties[name] = (NetworkDestState)value;
                    return;
                }

                if (0 == string.Compare(name, "NetworkNodeID"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "NetworkOrigDN"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "NetworkPartyRole"))
                {
                    properties[name] = (NetworkPartyRole)value;
                    return;
                }

                if (0 == string.Compare(name, "OtherDN"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "OtherDNRole"))
                {
                    properties[name] = (DNRole)value;
                    return;
                }

                if (0 == string.Compare(name, "OtherQueue"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "OtherTrunk"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "Place"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "PreviousConnID"))
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }

                if (0 == string.Compare(name, "PrivateMsgID"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "Reasons"))
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }

                if (0 == string.Compare(name, "RemoteDN"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "ReferenceID"))
                {
                    // ReferenceID can be set here as well as through UpdateReference. Either way,
                    // RetrieveReference starts returning the value from then on.
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "RegistrationCode"))
                {
                    // RegistrationCode is cast to ServerRole, the same enum used by the ServerRole
                    // branch below.
                    properties[name] = (ServerRole)value;
                    return;
                }

                if (0 == string.Compare(name, "RouteType"))
                {
                    properties[name] = (RouteType)value;
                    return;
                }

                if (0 == string.Compare(name, "ServerRole"))
                {
                    properties[name] = (ServerRole)value;
                    return;
                }

                if (0 == string.Compare(name, "ServerVersion"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "ServerXCapabilities"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "SessionID"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "ThirdPartyDN"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "ThirdPartyDNRole"))
                {
                    properties[name] = (DNRole)value;
                    return;
                }

                if (0 == string.Compare(name, "ThirdPartyQueue"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "ThirdPartyTrunk"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "ThisDN"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "ThisDNRole"))
                {
                    properties[name] = (DNRole)value;
                    return;
                }

                if (0 == string.Compare(name, "ThisQueue"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "ThisTrunk"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "Timeout"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "TransferConnID"))
                {
                    properties[name] = (ConnectionId)value;
                    return;
                }

                if (0 == string.Compare(name, "TransferredNetworkCallID"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "TransferredNetworkNodeID"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "TreatmentParameters"))
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }

                if (0 == string.Compare(name, "TreatmentType"))
                {
                    properties[name] = (TreatmentType)value;
                    return;
                }

                if (0 == string.Compare(name, "UserData"))
                {
                    // Setting UserData here replaces any encoded value for good, since the lazy
                    // getter parses only when the key is absent.
                    properties[name] = (KeyValueCollection)value;
                    return;
                }

                if (0 == string.Compare(name, "UserEvent"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "XReferenceID"))
                {
                    properties[name] = (Int32)value;
                    return;
                }

                if (0 == string.Compare(name, "CallUuid"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "NewCallUuid"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "OriginalCallUuid"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "PartyUuid"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "RefCallUuid"))
                {
                    properties[name] = (String)value;
                    return;
                }

                if (0 == string.Compare(name, "Reliability"))
                {
                    properties[name] = (Reliability)value;
                    return;
                }

                if (0 == string.Compare(name, "ServerStartTime"))
                {
                    // ServerStartTime and EventSequenceNumber, like NetworkCallID, take Int64
                    // values, so an int literal fails the cast.
                    properties[name] = (Int64)value;
                    return;
                }

                if (0 == string.Compare(name, "EventSequenceNumber"))
                {
                    properties[name] = (Int64)value;
                    return;
                }

                if (0 == string.Compare(name, "MediaType"))
                {
                    properties[name] = (MediaType)value;
                    return;
                }

                if (0 == string.Compare(name, "LocalCallType"))
                {
                    properties[name] = (CallType)value;
                    return;
                }

                if (0 == string.Compare(name, "PropagatedCallType"))
                {
                    properties[name] = (CallType)value;
                    return;
                }

                if (0 == string.Compare(name, "SubscriptionID"))
                {
                    // SubscriptionID is the last branch. After it the setter ends without storing
                    // anything, which is what happens for every unlisted name.
                    properties[name] = (String)value;
                    return;
                }

            }

        }

        /// <summary>
        /// Reports true for a stored key, including one holding null, or for a name the parser says
        /// it carries even if that name has not been decoded yet. So Contains can be true while
        /// Properties still lacks the key.
        /// </summary>
        public override bool Contains(String name)
        {
            return properties.Contains(name) || (null != LazyParser && LazyParser.HasAttribute(name));
        }

        /// <summary>
        /// Returns a string that represents the current message(type, id, reference)
        /// with overridable message content truncating option
        /// and hiding option for sensitive data
        /// </summary>
        /// <param name="hide">true to hide encoded content</param>
        /// <param name="truncate">true to truncate encoded content</param>
        /// <returns>A string that represents the current message.</returns>
        public override string ToString(bool hide, bool truncate)
        {
            // Formatting is delegated to ToStringHelper, with this event and both flags passed
            // through unchanged.
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate); 
        }


    }
}
