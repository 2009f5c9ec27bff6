/*
 * Models one retrieved-data event as named fields in a HybridDictionary, reached through typed
 * override properties, a string indexer and the raw Properties view. Plain getters return the
 * stored value when the key exists and the NullValues default otherwise. Ten codec-backed getters
 * first ask the CodecLazyParser whether raw data is pending for their name and, if it is, have it
 * parsed before looking. A static Hashtable, built once per type, records the CLR type, attribute
 * name and code string for each field name. The parameterless constructor must run first so the
 * parser exists, and the presence of ReferenceID drives the IReferenceable pair.
 */
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Voice.Protocols.Internal;

    /// <summary>
    /// Holds the fields of one retrieved-data event in a name-keyed dictionary. Fields whose wire
    /// form needs a codec are decoded only on first read. A field that was never stored reads as
    /// the default from NullValues for its type.
    /// </summary>
    [System.Serializable]
    internal sealed class EventRetrievedData : EventRetrieved, Commons.Protocols.Internal.IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, Commons.Protocols.IUpdatableProtocolId, IReferenceable
    {
        #region IMessageObjectModel
        /// <summary>
        /// This table is shared by every instance and filled once in the static constructor. The
        /// keys must match, character for character, the strings used in the properties dictionary
        /// and in the accessors. A key that differs in spelling or case is never paired with its
        /// metadata.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Set once per instance in the constructor and never replaced. The codec-backed getters
        /// and the indexer rely on it being non-null.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// CustomPackagers hands this out as is, with no copy, so a caller that changes the list
        /// changes this event's list. Unlike properties and lazyParser, it is not readonly and can
        /// be reassigned inside the class.
        /// </summary>
        private ArrayList packagers;
        /// <summary>
        /// Returns the parser built in the parameterless constructor. The codec-backed getters, the
        /// indexer getter and Contains all query this same instance. Any state a caller changes
        /// through this reference therefore affects which names those members later find pending.
        /// </summary>
        public CodecLazyParser LazyParser{get{return this.lazyParser;}}
        /// <summary>
        /// Passes the enum type and the integer value to TServerEnumDescription and returns its
        /// answer unchanged. Nothing here checks that val is defined in enumType, so how an unknown
        /// value is described depends entirely on that helper.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val){return TServerEnumDescription.GetDescription(enumType, val);}
        #endregion IMessageObjectModel
        
        /// <summary>
        /// A HybridDictionary keeps few entries in a list and switches to a hashtable as it grows.
        /// Its keys are compared case-sensitively by default, so "ConnID" and "ConnId" are separate
        /// entries. Presence of a key is what makes a getter skip its default, even when the stored
        /// value is null.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary(); 

        /// <summary>
        /// Every other constructor chains here, so the lazy parser exists before any property is
        /// read or written.
        /// </summary>
        public EventRetrievedData(){
            // The parser receives this event as its constructor argument. Instance field
            // initializers, including the one that creates the properties dictionary, run before
            // this body. Both other constructors reach this line through this() before they store
            // anything, so their writes happen only after the parser exists.
            this.lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores every argument under its name, including nulls and zero values. After this,
        /// Contains reports true for all of these names, and getters return the stored value rather
        /// than the NullValues default. ReferenceID is not among the arguments, so it stays absent
        /// until set through its property, the indexer or UpdateReference.
        /// </summary>
        public EventRetrievedData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
            : this()
        {
            // Each key here must be the same string the matching property and the static table
            // use. A value stored under a mistyped key is never read back by the typed property.
            this.properties["AccessNumber"] = accessNumber;
            // The parameter types fix the boxed types. An int argument boxes as int, which is
            // exactly what the (int) unboxing in getters such as AddressInfoStatus, CallID or
            // SessionID expects. Values stored by this constructor cannot trip those casts.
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
            // Storing Capabilities here, even as a default EventMask value, puts the key in the
            // dictionary. From then on the Capabilities getter's Contains test fails the parse
            // condition, so this instance never asks the lazy parser for it.
            this.properties["Capabilities"] = capabilities;
            this.properties["Cause"] = cause;
            this.properties["ClientID"] = clientID;
            this.properties["CollectedDigits"] = collectedDigits;
            // The same holds for ConnID and the four other connection-id keys below. Once stored
            // here, including as null, their getters return this argument and never reach
            // HasAttribute or Parse for this instance.
            this.properties["ConnID"] = connID;
            this.properties["CustomerID"] = customerID;
            this.properties["DNIS"] = dNIS;
            this.properties["ErrorCode"] = errorCode;
            this.properties["ErrorMessage"] = errorMessage;
            // Extensions, Reasons, TreatmentParameters and UserData are stored exactly as passed.
            // A null argument becomes a present key with a null value, so the matching getter
            // returns that null rather than the NullValues default for KeyValueCollection.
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
            // NetworkCallID is declared long in the table and the property. It must be boxed as a
            // long here, because the getter unboxes with (long), and a boxed int would throw
            // InvalidCastException.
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
            // RegistrationCode is typed ServerRole, the same enum as the ServerRole argument two
            // lines below. The two values go to separate keys, so passing different roles for them
            // keeps both, and setting one later never changes the other.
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
            // XReferenceID is stored like any other int field. ReferenceID is not, so a
            // constructor-built event reports no reference from RetrieveReference even when
            // xReferenceID is nonzero.
            this.properties["XReferenceID"] = xReferenceID;
            this.properties["CallUuid"] = callUuid;
            this.properties["NewCallUuid"] = newCallUuid;
            this.properties["OriginalCallUuid"] = originalCallUuid;
            this.properties["PartyUuid"] = partyUuid;
            this.properties["RefCallUuid"] = refCallUuid;
            this.properties["Reliability"] = reliability;
            // ServerStartTime and EventSequenceNumber are longs. Like NetworkCallID, they must
            // stay boxed as long for their getters to unbox them.
            this.properties["ServerStartTime"] = serverStartTime;
            this.properties["EventSequenceNumber"] = eventSequenceNumber;
            this.properties["MediaType"] = mediaType;
            this.properties["LocalCallType"] = localCallType;
            this.properties["PropagatedCallType"] = propagatedCallType;
            this.properties["SubscriptionID"] = subscriptionID;
            // CallHistory and Time are stored here by name, the same as the wire attributes,
            // although their table entries carry an empty code.
            this.properties["CallHistory"] = callHistory;
            // Time is the one key that the single-argument constructor also writes. An event built
            // either way has Time present, so its getter never needs the NullValues fallback
            // unless the key is later removed through Properties.
            this.properties["Time"] = time;

        }

        /// <summary>
        /// Builds the per-type attribute table once, before the first instance or static member is
        /// used. Entries built as CodecAttributeInfo name a codec type. These are the same fields
        /// whose getters call the lazy parser, so the two lists must change together.
        /// </summary>
        static EventRetrievedData() 
        {
            // The static constructor runs once, before the type is first used, and is the only
            // place that writes entries here. Instances created afterwards all see the complete
            // table without building their own copy.
            attrsInfo = new Hashtable ();
            // Each entry records the CLR type, the attribute name and the code string. The stored
            // value for a name must be of the listed type, or the typed getter's unboxing cast
            // fails.
            attrsInfo["AccessNumber"] = new AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
            // Plain entries use the seven-argument AttributeInfo overload with the same four flag
            // values. The first argument is the type the typed getter unboxes to, here int for
            // AddressInfoStatus, and the stored value must match it.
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
            // The codec-backed entries are Capabilities, ConnID, Extensions, FirstTransferConnID,
            // LastTransferConnID, PreviousConnID, Reasons, TransferConnID, TreatmentParameters and
            // UserData. Each has a getter that triggers lazy parsing.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
            attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
            // The generic argument names the codec, and the first argument is the type the decoded
            // value must have. ConnectionIdCodec is paired with ConnectionId for all five
            // connection-id fields, which is the type their getters cast to after parsing.
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
            // KeyValueCodec backs four entries here: Extensions, Reasons, TreatmentParameters and
            // UserData. All four are typed KeyValueCollection, matching the casts in their getters
            // and indexer branches.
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
            // Declared long, while nearby NetworkNodeID, TransferredNetworkCallID and
            // TransferredNetworkNodeID are int. The getters and indexer branches follow the same
            // split, so a value must be boxed with the width listed here.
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
            // ReferenceID has metadata and a property, but no constructor argument. It is present
            // in the dictionary only after an explicit set.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            // RegistrationCode reuses the ServerRole enum that is also listed for ServerRole. The
            // two names still keep separate entries here and separate keys in the dictionary.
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
            // LocalCallType and PropagatedCallType share the CallType enum with CallType itself.
            // These are three names with one type and three independent keys, so a value written
            // to one is never seen through another.
            attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
            attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
            // These two entries use the shorter AttributeInfo overload with an empty code string
            // and different flags. Unlike the other entries, they are not prefixed with
            // "Attribute".
            attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
            attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);

        }


        /// <summary>
        /// Creates an event carrying only Time. Every other field reads as its NullValues default
        /// until it is set or lazily parsed.
        /// </summary>
        public EventRetrievedData(TimeStamp time)
            : this() 
        {
            this.properties["Time"] = time;

        }
        /// <summary>
        /// Plain stored field: no lazy parsing. It returns the stored string, which may be null if
        /// null was stored, or the NullValues default for string when the key is absent.
        /// </summary>
        public override string AccessNumber
        {
            get 
            {                             
                // The check is Contains, not a null test. A key stored with null returns null
                // rather than the default.
                if (properties.Contains("AccessNumber"))
                    return (string)properties["AccessNumber"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                // Setting always adds or overwrites the key, so later reads never fall back to the
                // default.
                properties["AccessNumber"] = value;

            }
        }
    
        /// <summary>
        /// Value-typed field. If the key holds null, for example one written through the Properties
        /// dictionary, the (int) unboxing throws NullReferenceException rather than returning the
        /// default.
        /// </summary>
        public override int AddressInfoStatus
        {
            // Example: on an event built with only a TimeStamp, the key is absent, so this returns
            // the NullValues default for int. After AddressInfoStatus = 7, the key is present and
            // the getter unboxes and returns 7.
            get 
            {                             
                if (properties.Contains("AddressInfoStatus"))
                    return (int)properties["AddressInfoStatus"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            // Boxing the int argument keeps the stored type in step with the getter's (int) cast.
            // A value written through this setter therefore always reads back without an
            // exception.
            set
            {
                properties["AddressInfoStatus"] = value;

            }
        }
    
        /// <summary>
        /// Enum getter. The setter, the full constructor and the indexer branch all store an
        /// AddressInfoType, so values written through them pass this cast. Only a write through
        /// Properties can place some other object under this key.
        /// </summary>
        public override AddressInfoType AddressInfoType
        {
            get 
            {                             
                if (properties.Contains("AddressInfoType"))
                    return (AddressInfoType)properties["AddressInfoType"];
                else
                    return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
            }
            set
            {
                properties["AddressInfoType"] = value;

            }
        }
    
        /// <summary>
        /// Like AddressInfoType, this getter chooses between the stored enum and the NullValues
        /// default by whether the key exists, not by what value it holds. A stored zero-valued enum
        /// is returned as stored.
        /// </summary>
        public override AddressType AddressType
        {
            get 
            {                             
                if (properties.Contains("AddressType"))
                    return (AddressType)properties["AddressType"];
                else
                    return (AddressType)NullValues.GetDefault(typeof(AddressType));
            }
            set
            {
                properties["AddressType"] = value;

            }
        }
    
        /// <summary>
        /// A stored non-string object, possible only through Properties, makes the (string) cast
        /// throw InvalidCastException. A stored null passes the cast and comes back as null.
        /// </summary>
        public override string AgentID
        {
            get 
            {                             
                if (properties.Contains("AgentID"))
                    return (string)properties["AgentID"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["AgentID"] = value;

            }
        }
    
        /// <summary>
        /// The fallback asks NullValues with typeof(AgentWorkMode) and casts the result back. The
        /// default for an absent key is decided there, not in this class, and the same holds for
        /// every other plain getter.
        /// </summary>
        public override AgentWorkMode AgentWorkMode
        {
            get 
            {                             
                if (properties.Contains("AgentWorkMode"))
                    return (AgentWorkMode)properties["AgentWorkMode"];
                else
                    return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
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
                if (properties.Contains("ANI"))
                    return (string)properties["ANI"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            // No validation or trimming happens on write. The exact string, null included, is what
            // ANI later returns, and the indexer's ANI branch behaves the same way.
            set
            {
                properties["ANI"] = value;

            }
        }
    
        public override string ApplicationName
        {
            get 
            {                             
                if (properties.Contains("ApplicationName"))
                    return (string)properties["ApplicationName"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ApplicationName"] = value;

            }
        }
    
        /// <summary>
        /// Lookup uses the exact key "CallID". A value placed under "CallId" through Properties is
        /// a separate entry that this getter never sees, so CallID still reports the default.
        /// </summary>
        public override int CallID
        {
            get 
            {                             
                if (properties.Contains("CallID"))
                    return (int)properties["CallID"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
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
                if (properties.Contains("CallInfoType"))
                    return (CallInfoType)properties["CallInfoType"];
                else
                    return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
            }
            set
            {
                properties["CallInfoType"] = value;

            }
        }
    
        /// <summary>
        /// CallState is typed int, not an enum, and its table entry is typeof(int) as well. The
        /// getter returns the stored number as is, with no mapping to named states.
        /// </summary>
        public override int CallState
        {
            get 
            {                             
                if (properties.Contains("CallState"))
                    return (int)properties["CallState"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["CallState"] = value;

            }
        }
    
        /// <summary>
        /// One of three CallType-typed fields, along with LocalCallType and PropagatedCallType.
        /// Each reads only its own key, so a call type stored for one is never returned by the
        /// others.
        /// </summary>
        public override CallType CallType
        {
            get 
            {                             
                if (properties.Contains("CallType"))
                    return (CallType)properties["CallType"];
                else
                    return (CallType)NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["CallType"] = value;

            }
        }
    
        /// <summary>
        /// Codec-backed field. The raw attribute is decoded into the properties dictionary on the
        /// first read, and later reads use the stored result.
        /// </summary>
        public override EventMask Capabilities
        {
            get 
            {                             
                // Parsing is skipped when the key is already present. A value assigned through the
                // setter is therefore never overwritten by the raw wire data, and decoding happens
                // at most once per successful parse.
                if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
                    lazyParser.Parse("Capabilities");
                // If the parser holds nothing for this name, or parsing stores nothing, the
                // NullValues default for EventMask is returned.
                if (properties.Contains("Capabilities"))
                    return (EventMask)properties["Capabilities"];
                else
                    return (EventMask)NullValues.GetDefault(typeof(EventMask));
            }
            set
            {
                // Storing a value here makes later reads bypass the raw attribute entirely.
                properties["Capabilities"] = value;

            }
        }
    
        public override Cause Cause
        {
            get 
            {                             
                if (properties.Contains("Cause"))
                    return (Cause)properties["Cause"];
                else
                    return (Cause)NullValues.GetDefault(typeof(Cause));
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
                if (properties.Contains("ClientID"))
                    return (int)properties["ClientID"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ClientID"] = value;

            }
        }
    
        /// <summary>
        /// CollectedDigits is a string and LastCollectedDigit is an int. Despite the similar names,
        /// their keys, types and casts differ, and a string written to LastCollectedDigit through
        /// Properties makes that getter throw.
        /// </summary>
        public override string CollectedDigits
        {
            get 
            {                             
                if (properties.Contains("CollectedDigits"))
                    return (string)properties["CollectedDigits"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CollectedDigits"] = value;

            }
        }
    
        /// <summary>
        /// Same lazy pattern as Capabilities: parse on first read only if the raw attribute exists
        /// and no value has been stored.
        /// </summary>
        public override ConnectionId ConnID
        {
            get 
            {                             
                // The order matters. The key is checked first, so a connection id set locally wins
                // over the one carried on the wire.
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                    lazyParser.Parse("ConnID");
                // The dictionary is checked again after the optional Parse instead of assuming it
                // succeeded. When parsing leaves nothing under ConnID, the ConnectionId default is
                // returned rather than a missing key being read.
                if (properties.Contains("ConnID"))
                    return (ConnectionId)properties["ConnID"];
                else
                    return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            // Assigning null still adds the key. From then on the getter skips the parser and
            // reads the stored null, so the wire value for ConnID can no longer be reached through
            // this property.
            set
            {
                properties["ConnID"] = value;

            }
        }
    
        public override string CustomerID
        {
            get 
            {                             
                if (properties.Contains("CustomerID"))
                    return (string)properties["CustomerID"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("DNIS"))
                    return (string)properties["DNIS"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["DNIS"] = value;

            }
        }
    
        /// <summary>
        /// ErrorCode and ErrorMessage are independent keys. One can be present while the other
        /// reads as its default, so a caller cannot infer one from the presence of the other.
        /// </summary>
        public override int ErrorCode
        {
            get 
            {                             
                if (properties.Contains("ErrorCode"))
                    return (int)properties["ErrorCode"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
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
                if (properties.Contains("ErrorMessage"))
                    return (string)properties["ErrorMessage"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ErrorMessage"] = value;

            }
        }
    
        /// <summary>
        /// Lazily decoded key-value collection. The object returned is the one held in the
        /// dictionary, so changes made to it by the caller are seen by later reads.
        /// </summary>
        public override KeyValueCollection Extensions
        {
            get 
            {                             
                // Decoding is deferred so events that never touch Extensions skip the codec work.
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                    lazyParser.Parse("Extensions");
                // A collection that Parse leaves in the dictionary is read here. Later reads of
                // Extensions find the key and return that stored object without calling Parse
                // again.
                if (properties.Contains("Extensions"))
                    return (KeyValueCollection)properties["Extensions"];
                else
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }
            // Replacing the collection swaps the stored object. A collection obtained from an
            // earlier read is no longer the one this event holds, and changes made to it no longer
            // show up through Extensions.
            set
            {
                properties["Extensions"] = value;

            }
        }
    
        public override int FileHandle
        {
            get 
            {                             
                if (properties.Contains("FileHandle"))
                    return (int)properties["FileHandle"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["FileHandle"] = value;

            }
        }
    
        /// <summary>
        /// Lazily decoded connection id, following the same rule as ConnID.
        /// </summary>
        public override ConnectionId FirstTransferConnID
        {
            get 
            {                             
                // Both conditions are needed. HasAttribute avoids calling Parse for a name the
                // parser does not hold, and the Contains test avoids decoding when a value is
                // already stored, whether it came from an earlier parse or a setter.
                if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
                    lazyParser.Parse("FirstTransferConnID");
                if (properties.Contains("FirstTransferConnID"))
                    return (ConnectionId)properties["FirstTransferConnID"];
                else
                    return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
                if (properties.Contains("ForwardMode"))
                    return (ForwardMode)properties["ForwardMode"];
                else
                    return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
            }
            set
            {
                properties["ForwardMode"] = value;

            }
        }
    
        /// <summary>
        /// HomeLocation and Location are separate string keys. Nothing here copies one into the
        /// other, so either can be present alone and the other reads as its default.
        /// </summary>
        public override string HomeLocation
        {
            get 
            {                             
                if (properties.Contains("HomeLocation"))
                    return (string)properties["HomeLocation"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("LastCollectedDigit"))
                    return (int)properties["LastCollectedDigit"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["LastCollectedDigit"] = value;

            }
        }
    
        /// <summary>
        /// Lazily decoded connection id, following the same rule as ConnID.
        /// </summary>
        public override ConnectionId LastTransferConnID
        {
            get 
            {                             
                // Example: on an event whose parser holds LastTransferConnID, the first read runs
                // Parse. A read after LastTransferConnID has been assigned runs no Parse, whatever
                // the parser still holds for that name.
                if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
                    lazyParser.Parse("LastTransferConnID");
                if (properties.Contains("LastTransferConnID"))
                    return (ConnectionId)properties["LastTransferConnID"];
                else
                    return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
                if (properties.Contains("Location"))
                    return (string)properties["Location"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("LocationInfoType"))
                    return (LocationInfoType)properties["LocationInfoType"];
                else
                    return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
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
                if (properties.Contains("MakeCallType"))
                    return (MakeCallType)properties["MakeCallType"];
                else
                    return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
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
                if (properties.Contains("MonitorNextCallType"))
                    return (MonitorNextCallType)properties["MonitorNextCallType"];
                else
                    return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
            }
            set
            {
                properties["MonitorNextCallType"] = value;

            }
        }
    
        /// <summary>
        /// Reads back as long. Writes through the indexer are cast with (long), so a boxed int
        /// passed there throws InvalidCastException.
        /// </summary>
        public override long NetworkCallID
        {
            // Example: NetworkCallID = 5 compiles because the int literal widens to long before
            // boxing, so this (long) unbox succeeds. Writing (object)5 into
            // Properties["NetworkCallID"] stores a boxed int instead, and this getter then throws
            // InvalidCastException.
            get 
            {                             
                if (properties.Contains("NetworkCallID"))
                    return (long)properties["NetworkCallID"];
                else
                    return (long)NullValues.GetDefault(typeof(long));
            }
            // The property takes a long, so an int argument widens before boxing and the stored
            // box is always long. The mismatched box described above can only come from a direct
            // write to Properties.
            set
            {
                properties["NetworkCallID"] = value;

            }
        }
    
        public override NetworkCallState NetworkCallState
        {
            get 
            {                             
                if (properties.Contains("NetworkCallState"))
                    return (NetworkCallState)properties["NetworkCallState"];
                else
                    return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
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
                if (properties.Contains("NetworkDestDN"))
                    return (string)properties["NetworkDestDN"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("NetworkDestState"))
                    return (NetworkDestState)properties["NetworkDestState"];
                else
                    return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
            }
            set
            {
                properties["NetworkDestState"] = value;

            }
        }
    
        /// <summary>
        /// Typed int, although NetworkCallID is long. Copying a long into this key through
        /// Properties makes this (int) unbox throw InvalidCastException, even when the number would
        /// fit in an int.
        /// </summary>
        public override int NetworkNodeID
        {
            get 
            {                             
                if (properties.Contains("NetworkNodeID"))
                    return (int)properties["NetworkNodeID"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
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
                if (properties.Contains("NetworkOrigDN"))
                    return (string)properties["NetworkOrigDN"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("NetworkPartyRole"))
                    return (NetworkPartyRole)properties["NetworkPartyRole"];
                else
                    return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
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
                if (properties.Contains("OtherDN"))
                    return (string)properties["OtherDN"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OtherDN"] = value;

            }
        }
    
        /// <summary>
        /// OtherDNRole, ThirdPartyDNRole and ThisDNRole all use DNRole but live under their own
        /// keys. A role stored for one party is never read back for another.
        /// </summary>
        public override DNRole OtherDNRole
        {
            get 
            {                             
                if (properties.Contains("OtherDNRole"))
                    return (DNRole)properties["OtherDNRole"];
                else
                    return (DNRole)NullValues.GetDefault(typeof(DNRole));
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
                if (properties.Contains("OtherQueue"))
                    return (string)properties["OtherQueue"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["OtherQueue"] = value;

            }
        }
    
        /// <summary>
        /// OtherTrunk, ThirdPartyTrunk and ThisTrunk are ints. The indexer casts each with (int),
        /// so a trunk given as a string is rejected there with InvalidCastException rather than
        /// parsed into a number.
        /// </summary>
        public override int OtherTrunk
        {
            get 
            {                             
                if (properties.Contains("OtherTrunk"))
                    return (int)properties["OtherTrunk"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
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
                if (properties.Contains("Place"))
                    return (string)properties["Place"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["Place"] = value;

            }
        }
    
        /// <summary>
        /// Lazily decoded connection id, following the same rule as ConnID.
        /// </summary>
        public override ConnectionId PreviousConnID
        {
            get 
            {                             
                // The getter passes only its own name to HasAttribute and Parse and reads only its
                // own key afterwards. A stored ConnID has no effect on what PreviousConnID
                // returns.
                if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
                    lazyParser.Parse("PreviousConnID");
                if (properties.Contains("PreviousConnID"))
                    return (ConnectionId)properties["PreviousConnID"];
                else
                    return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
                if (properties.Contains("PrivateMsgID"))
                    return (int)properties["PrivateMsgID"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["PrivateMsgID"] = value;

            }
        }
    
        /// <summary>
        /// Lazily decoded key-value collection, following the same rule as Extensions.
        /// </summary>
        public override KeyValueCollection Reasons
        {
            get 
            {                             
                // Reasons keeps its own key even though its codec and type match Extensions.
                // Setting Reasons = null stores a null entry, which this getter then returns
                // instead of parsing.
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                    lazyParser.Parse("Reasons");
                if (properties.Contains("Reasons"))
                    return (KeyValueCollection)properties["Reasons"];
                else
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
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
                if (properties.Contains("RemoteDN"))
                    return (string)properties["RemoteDN"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["RemoteDN"] = value;

            }
        }
    
        /// <summary>
        /// Backs the IReferenceable methods below. It is absent from the dictionary until something
        /// sets it.
        /// </summary>
        public override int ReferenceID
        {
            // This fallback is why ReferenceID can read as a number while RetrieveReference still
            // returns null. The property uses the NullValues default for an absent key, but
            // RetrieveReference checks for the key first.
            get 
            {                             
                if (properties.Contains("ReferenceID"))
                    return (int)properties["ReferenceID"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            // Setting 0 still creates the key, so RetrieveReference then returns a boxed 0 instead
            // of null. Presence, not value, is what signals a reference.
            set
            {
                properties["ReferenceID"] = value;

            }
        }
    
        public override ServerRole RegistrationCode
        {
            get 
            {                             
                if (properties.Contains("RegistrationCode"))
                    return (ServerRole)properties["RegistrationCode"];
                else
                    return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
            }
            set
            {
                properties["RegistrationCode"] = value;

            }
        }
    
        /// <summary>
        /// Nothing in the getters consults the attrsInfo table at read time. The cast in each
        /// getter, such as this (RouteType), is what enforces the stored type when a value is read.
        /// </summary>
        public override RouteType RouteType
        {
            get 
            {                             
                if (properties.Contains("RouteType"))
                    return (RouteType)properties["RouteType"];
                else
                    return (RouteType)NullValues.GetDefault(typeof(RouteType));
            }
            set
            {
                properties["RouteType"] = value;

            }
        }
    
        /// <summary>
        /// Shares the ServerRole enum with RegistrationCode, but this getter looks up only
        /// "ServerRole". A value written to RegistrationCode is never returned here.
        /// </summary>
        public override ServerRole ServerRole
        {
            get 
            {                             
                if (properties.Contains("ServerRole"))
                    return (ServerRole)properties["ServerRole"];
                else
                    return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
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
                if (properties.Contains("ServerVersion"))
                    return (string)properties["ServerVersion"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["ServerVersion"] = value;

            }
        }
    
        /// <summary>
        /// ServerXCapabilities is a plain stored string with no link to the codec-backed
        /// Capabilities field. It is never lazily parsed and never consults the parser.
        /// </summary>
        public override string ServerXCapabilities
        {
            get 
            {                             
                if (properties.Contains("ServerXCapabilities"))
                    return (string)properties["ServerXCapabilities"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("SessionID"))
                    return (int)properties["SessionID"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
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
                if (properties.Contains("ThirdPartyDN"))
                    return (string)properties["ThirdPartyDN"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("ThirdPartyDNRole"))
                    return (DNRole)properties["ThirdPartyDNRole"];
                else
                    return (DNRole)NullValues.GetDefault(typeof(DNRole));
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
                if (properties.Contains("ThirdPartyQueue"))
                    return (string)properties["ThirdPartyQueue"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("ThirdPartyTrunk"))
                    return (int)properties["ThirdPartyTrunk"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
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
                if (properties.Contains("ThisDN"))
                    return (string)properties["ThisDN"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("ThisDNRole"))
                    return (DNRole)properties["ThisDNRole"];
                else
                    return (DNRole)NullValues.GetDefault(typeof(DNRole));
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
                if (properties.Contains("ThisQueue"))
                    return (string)properties["ThisQueue"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("ThisTrunk"))
                    return (int)properties["ThisTrunk"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["ThisTrunk"] = value;

            }
        }
    
        /// <summary>
        /// Timeout is stored and returned as a raw int. No unit conversion or range check is
        /// applied on read or write, so negative or zero values are returned as stored.
        /// </summary>
        public override int Timeout
        {
            get 
            {                             
                if (properties.Contains("Timeout"))
                    return (int)properties["Timeout"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["Timeout"] = value;

            }
        }
    
        /// <summary>
        /// Lazily decoded connection id, following the same rule as ConnID.
        /// </summary>
        public override ConnectionId TransferConnID
        {
            get 
            {                             
                // TransferConnID, FirstTransferConnID and LastTransferConnID are three separate
                // lazy keys. Each getter passes only its own name to HasAttribute and Parse, so
                // reading one does not make the others present in the dictionary by its own
                // lookups.
                if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
                    lazyParser.Parse("TransferConnID");
                if (properties.Contains("TransferConnID"))
                    return (ConnectionId)properties["TransferConnID"];
                else
                    return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
            }
            set
            {
                properties["TransferConnID"] = value;

            }
        }
    
        /// <summary>
        /// Typed int, while NetworkCallID is long. The indexer branch for this name casts with
        /// (int), so a boxed long copied from NetworkCallID is rejected with InvalidCastException.
        /// </summary>
        public override int TransferredNetworkCallID
        {
            get 
            {                             
                if (properties.Contains("TransferredNetworkCallID"))
                    return (int)properties["TransferredNetworkCallID"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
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
                if (properties.Contains("TransferredNetworkNodeID"))
                    return (int)properties["TransferredNetworkNodeID"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["TransferredNetworkNodeID"] = value;

            }
        }
    
        /// <summary>
        /// Lazily decoded key-value collection, following the same rule as Extensions.
        /// </summary>
        public override KeyValueCollection TreatmentParameters
        {
            get 
            {                             
                // TreatmentParameters is decoded lazily, but TreatmentType is a plain stored enum.
                // Reading the type never calls the parser, and reading the parameters never
                // touches the type's key.
                if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
                    lazyParser.Parse("TreatmentParameters");
                if (properties.Contains("TreatmentParameters"))
                    return (KeyValueCollection)properties["TreatmentParameters"];
                else
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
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
                if (properties.Contains("TreatmentType"))
                    return (TreatmentType)properties["TreatmentType"];
                else
                    return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
            }
            set
            {
                properties["TreatmentType"] = value;

            }
        }
    
        /// <summary>
        /// Lazily decoded key-value collection. The instance returned is the stored one, so changes
        /// made to it by the caller persist on the event.
        /// </summary>
        public override KeyValueCollection UserData
        {
            get 
            {                             
                // Example: with UserData pending in the parser and absent from the dictionary, the
                // first read calls Parse("UserData"), and later reads skip it.
                // Contains("UserData") is true both before and after that first read, from the
                // parser side first and then from the dictionary.
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
                    lazyParser.Parse("UserData");
                if (properties.Contains("UserData"))
                    return (KeyValueCollection)properties["UserData"];
                else
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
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
                if (properties.Contains("UserEvent"))
                    return (int)properties["UserEvent"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
            }
            set
            {
                properties["UserEvent"] = value;

            }
        }
    
        /// <summary>
        /// XReferenceID is separate from ReferenceID. RetrieveReference and UpdateReference read
        /// and write only ReferenceID, so setting XReferenceID leaves them unaffected.
        /// </summary>
        public override int XReferenceID
        {
            get 
            {                             
                if (properties.Contains("XReferenceID"))
                    return (int)properties["XReferenceID"];
                else
                    return (int)NullValues.GetDefault(typeof(int));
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
                if (properties.Contains("CallUuid"))
                    return (string)properties["CallUuid"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["CallUuid"] = value;

            }
        }
    
        /// <summary>
        /// The five uuid fields, CallUuid, NewCallUuid, OriginalCallUuid, PartyUuid and
        /// RefCallUuid, are plain strings. No format check applies on read or write, so whatever
        /// string was stored is returned.
        /// </summary>
        public override string NewCallUuid
        {
            get 
            {                             
                if (properties.Contains("NewCallUuid"))
                    return (string)properties["NewCallUuid"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("OriginalCallUuid"))
                    return (string)properties["OriginalCallUuid"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("PartyUuid"))
                    return (string)properties["PartyUuid"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("RefCallUuid"))
                    return (string)properties["RefCallUuid"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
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
                if (properties.Contains("Reliability"))
                    return (Reliability)properties["Reliability"];
                else
                    return (Reliability)NullValues.GetDefault(typeof(Reliability));
            }
            set
            {
                properties["Reliability"] = value;

            }
        }
    
        /// <summary>
        /// Typed long, so the full constructor, this setter and the indexer branch all box a long.
        /// A boxed int stored through Properties makes this getter throw InvalidCastException.
        /// </summary>
        public override long ServerStartTime
        {
            get 
            {                             
                if (properties.Contains("ServerStartTime"))
                    return (long)properties["ServerStartTime"];
                else
                    return (long)NullValues.GetDefault(typeof(long));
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
                if (properties.Contains("EventSequenceNumber"))
                    return (long)properties["EventSequenceNumber"];
                else
                    return (long)NullValues.GetDefault(typeof(long));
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
                if (properties.Contains("MediaType"))
                    return (MediaType)properties["MediaType"];
                else
                    return (MediaType)NullValues.GetDefault(typeof(MediaType));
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
                if (properties.Contains("LocalCallType"))
                    return (CallType)properties["LocalCallType"];
                else
                    return (CallType)NullValues.GetDefault(typeof(CallType));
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
                if (properties.Contains("PropagatedCallType"))
                    return (CallType)properties["PropagatedCallType"];
                else
                    return (CallType)NullValues.GetDefault(typeof(CallType));
            }
            set
            {
                properties["PropagatedCallType"] = value;

            }
        }
    
        /// <summary>
        /// SubscriptionID is the last name in the indexer setter's chain of comparisons. Names that
        /// come after it in this class, CallHistory and Time, have no branch there.
        /// </summary>
        public override string SubscriptionID
        {
            get 
            {                             
                if (properties.Contains("SubscriptionID"))
                    return (string)properties["SubscriptionID"];
                else
                    return (string)NullValues.GetDefault(typeof(string));
            }
            set
            {
                properties["SubscriptionID"] = value;

            }
        }
    
        /// <summary>
        /// Not covered by the indexer setter. It can be written through this property, the full
        /// constructor or the Properties dictionary.
        /// </summary>
        public override CallHistoryInfo CallHistory
        {
            // Reads work through this getter and also through the indexer getter, which checks the
            // dictionary for any name. Only the indexer setter lacks a branch for CallHistory.
            get 
            {                             
                if (properties.Contains("CallHistory"))
                    return (CallHistoryInfo)properties["CallHistory"];
                else
                    return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
            }
            set
            {
                properties["CallHistory"] = value;

            }
        }
    
        /// <summary>
        /// Not covered by the indexer setter. It can be written through this property, a
        /// constructor or the Properties dictionary.
        /// </summary>
        public override TimeStamp Time
        {
            // Time is never lazily parsed. If the key is absent, every read yields the NullValues
            // default for TimeStamp, and the parser is not consulted.
            get 
            {                             
                if (properties.Contains("Time"))
                    return (TimeStamp)properties["Time"];
                else
                    return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
            }
            set
            {
                properties["Time"] = value;

            }
        }

        /// <summary>
        /// Exposes the live backing dictionary, not a copy. Writes here skip the type casts the
        /// indexer applies, so a wrongly typed value surfaces later as an exception in the typed
        /// getter. Codec-backed fields that have not been read yet are not in this dictionary.
        /// </summary>
        public IDictionary Properties {get{ return this.properties; }}

        /// <summary>
        /// Returns the shared static table. Changes made through it affect every instance.
        /// </summary>
        public IDictionary AttrsInfo { get { return attrsInfo; } }
        #region IEndpointSupport
        /// <summary>
        /// Reads go through the inherited Endpoint property, while writes go to the end_point
        /// field.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        { 
            // Inside the class, this.Endpoint resolves to the inherited member, not this explicit
            // interface implementation. The getter therefore does not call itself recursively.
            get{return this.Endpoint;}
            // The setter assigns the inherited end_point field directly instead of going through a
            // property. Reads through this interface then use the inherited Endpoint property.
            set{this.end_point = value;}
        }
        #endregion IEndpointSupport

        #region IProtocolDescriptionSupport
        /// <summary>
        /// Stores the description in the inherited protocolDescr field. A later call replaces the
        /// earlier one, and null is stored without a check.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd){this.protocolDescr=pd;}
        #endregion IProtocolDescriptionSupport

        #region IUpdatableProtocolId
        /// <summary>
        /// Stores the id in the inherited protId field. Repeated calls overwrite it, and any int,
        /// including zero or a negative value, is accepted.
        /// </summary>
        public void SetProtocolId(int prot_id){this.protId = prot_id;}
        #endregion IUpdatableProtocolId

        #region ICustomDataModel
        /// <summary>
        /// Returns the packagers field itself, not a copy. When the field holds a list, a caller
        /// that changes it changes what this event reports.
        /// </summary>
        public IList CustomPackagers { get { return this.packagers; } }
        #endregion ICustomDataModel
        
        #region IReferenceable
        /// <summary>
        /// Returns null when ReferenceID was never stored, so callers can tell "no reference" from
        /// a stored zero.
        /// </summary>
        public object RetrieveReference() 
        {
            // Example: an event built with only a TimeStamp returns null here. After
            // UpdateReference(42), it returns a boxed 42, and after ReferenceID = 0 it returns a
            // boxed 0.
            if (!this.properties.Contains("ReferenceID"))
                return null;
            // The int is boxed on return. UpdateReference expects the same boxed int back.
            return this.ReferenceID;
        }
        

        /// <summary>
        /// A null reference is ignored and leaves any existing ReferenceID as it is.
        /// </summary>
        public void UpdateReference(object reference) 
        {
            // The null test runs before the cast, so a null reference never reaches the (int)
            // unboxing, which would otherwise throw NullReferenceException.
            if (reference == null)
                return;
            // The unboxing cast requires a boxed int. Any other type, including long, throws
            // InvalidCastException.
            this.ReferenceID = (int) reference;
        }
        #endregion IReferenceable

        /// <summary>
        /// Untyped access by field name, used by generic code such as ToStringHelper.
        /// </summary>
        public override object this[string name] 
        { 
            // Example: this["UserData"] on an event with UserData pending first misses the
            // dictionary, then calls Parse("UserData"), then reads the key again.
            // this["NoSuchField"] runs neither step and returns null. A null name makes
            // HybridDictionary.Contains throw ArgumentNullException before anything else runs.
            get 
            { 
                // A stored value, including a stored null, is returned before the parser is
                // consulted, so a locally set value takes precedence over the wire data.
                if (properties.Contains(name))
                    return properties[name];
                // Only names the parser still holds are decoded. For other names nothing is
                // parsed.
                if(lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);                
                // For a name that is neither stored nor parsed, the HybridDictionary indexer
                // returns null. Unlike the typed getters, this path never applies the NullValues
                // default.
                return properties[name];
            }
            // Each branch casts to the field's declared type before storing. A value of the wrong
            // type throws InvalidCastException and leaves the dictionary unchanged. A null value
            // for a value-typed field throws NullReferenceException.
            set
            {
                // string.Compare here is case-sensitive, so "accessnumber" does not match. The
                // first matching branch stores the value and returns.
                if(string.Compare(name, "AccessNumber")==0){
                    // String branches accept null, because casting null to string succeeds.
                    // this["AccessNumber"] = null therefore stores the key with a null value, and
                    // the AccessNumber getter returns null.
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "AddressInfoStatus")==0){
                    // Example: this["AddressInfoStatus"] = 3 boxes an int and passes.
                    // this["AddressInfoStatus"] = (short)3 fails the unbox with
                    // InvalidCastException even though the number fits.
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "AddressInfoType")==0){
                    // Enum branches unbox to the target enum, so a null value throws and an enum
                    // field cannot be cleared through the indexer. Removing its key through
                    // Properties returns it to the NullValues default.
                    properties[name] = (AddressInfoType)value;
                    return;
                }
                if(string.Compare(name, "AddressType")==0){
                    properties[name] = (AddressType)value;
                    return;
                }
                if(string.Compare(name, "AgentID")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "AgentWorkMode")==0){
                    properties[name] = (AgentWorkMode)value;
                    return;
                }
                if(string.Compare(name, "ANI")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "ApplicationName")==0){
                    properties[name] = (string)value;
                    return;
                }
                // Casts to int. A boxed long or another numeric type is rejected rather than
                // converted.
                if(string.Compare(name, "CallID")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "CallInfoType")==0){
                    properties[name] = (CallInfoType)value;
                    return;
                }
                if(string.Compare(name, "CallState")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "CallType")==0){
                    properties[name] = (CallType)value;
                    return;
                }
                // Writing a codec-backed field here stores the value directly. Later reads of the
                // field then bypass the lazy parser.
                if(string.Compare(name, "Capabilities")==0){
                    properties[name] = (EventMask)value;
                    return;
                }
                if(string.Compare(name, "Cause")==0){
                    properties[name] = (Cause)value;
                    return;
                }
                if(string.Compare(name, "ClientID")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "CollectedDigits")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "ConnID")==0){
                    // Storing ConnID here keeps the lazy parse of ConnID off for this instance
                    // unless the key is later removed through Properties. The ConnID getter's
                    // Contains check then always succeeds first.
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if(string.Compare(name, "CustomerID")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "DNIS")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "ErrorCode")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "ErrorMessage")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "Extensions")==0){
                    // Stores the collection it receives under Extensions. A later Extensions read
                    // returns this object without decoding, whatever the parser still holds for
                    // that name.
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
                if(string.Compare(name, "FileHandle")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "FirstTransferConnID")==0){
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if(string.Compare(name, "ForwardMode")==0){
                    properties[name] = (ForwardMode)value;
                    return;
                }
                if(string.Compare(name, "HomeLocation")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "LastCollectedDigit")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "LastTransferConnID")==0){
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if(string.Compare(name, "Location")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "LocationInfoType")==0){
                    properties[name] = (LocationInfoType)value;
                    return;
                }
                if(string.Compare(name, "MakeCallType")==0){
                    properties[name] = (MakeCallType)value;
                    return;
                }
                if(string.Compare(name, "MonitorNextCallType")==0){
                    properties[name] = (MonitorNextCallType)value;
                    return;
                }
                // This field and the two other long fields need a boxed long. An int literal
                // passed as object fails the cast.
                if(string.Compare(name, "NetworkCallID")==0){
                    properties[name] = (long)value;
                    return;
                }
                if(string.Compare(name, "NetworkCallState")==0){
                    properties[name] = (NetworkCallState)value;
                    return;
                }
                if(string.Compare(name, "NetworkDestDN")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "NetworkDestState")==0){
                    properties[name] = (NetworkDestState)value;
                    return;
                }
                if(string.Compare(name, "NetworkNodeID")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "NetworkOrigDN")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "NetworkPartyRole")==0){
                    properties[name] = (NetworkPartyRole)value;
                    return;
                }
                if(string.Compare(name, "OtherDN")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "OtherDNRole")==0){
                    properties[name] = (DNRole)value;
                    return;
                }
                if(string.Compare(name, "OtherQueue")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "OtherTrunk")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "Place")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "PreviousConnID")==0){
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if(string.Compare(name, "PrivateMsgID")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "Reasons")==0){
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
                if(string.Compare(name, "RemoteDN")==0){
                    properties[name] = (string)value;
                    return;
                }
                // ReferenceID can also be set here, which makes RetrieveReference start returning
                // it.
                if(string.Compare(name, "ReferenceID")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "RegistrationCode")==0){
                    // RegistrationCode is matched before the ServerRole branch. Both cast to
                    // ServerRole, but each stores under its own name, because the key written is
                    // name itself.
                    properties[name] = (ServerRole)value;
                    return;
                }
                if(string.Compare(name, "RouteType")==0){
                    properties[name] = (RouteType)value;
                    return;
                }
                if(string.Compare(name, "ServerRole")==0){
                    properties[name] = (ServerRole)value;
                    return;
                }
                if(string.Compare(name, "ServerVersion")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "ServerXCapabilities")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "SessionID")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "ThirdPartyDN")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "ThirdPartyDNRole")==0){
                    properties[name] = (DNRole)value;
                    return;
                }
                if(string.Compare(name, "ThirdPartyQueue")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "ThirdPartyTrunk")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "ThisDN")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "ThisDNRole")==0){
                    properties[name] = (DNRole)value;
                    return;
                }
                if(string.Compare(name, "ThisQueue")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "ThisTrunk")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "Timeout")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "TransferConnID")==0){
                    properties[name] = (ConnectionId)value;
                    return;
                }
                if(string.Compare(name, "TransferredNetworkCallID")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "TransferredNetworkNodeID")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "TreatmentParameters")==0){
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
                if(string.Compare(name, "TreatmentType")==0){
                    properties[name] = (TreatmentType)value;
                    return;
                }
                if(string.Compare(name, "UserData")==0){
                    // After this write, Contains("UserData") is true on the dictionary side
                    // whatever the parser holds, and the UserData getter returns this value
                    // instead of parsing.
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
                if(string.Compare(name, "UserEvent")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "XReferenceID")==0){
                    properties[name] = (int)value;
                    return;
                }
                if(string.Compare(name, "CallUuid")==0){
                    // Like the other string branches, CallUuid accepts any string, null included.
                    // No length or format check guards the uuid names on this path.
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "NewCallUuid")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "OriginalCallUuid")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "PartyUuid")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "RefCallUuid")==0){
                    properties[name] = (string)value;
                    return;
                }
                if(string.Compare(name, "Reliability")==0){
                    properties[name] = (Reliability)value;
                    return;
                }
                if(string.Compare(name, "ServerStartTime")==0){
                    // ServerStartTime and EventSequenceNumber unbox with (long), like
                    // NetworkCallID. this["ServerStartTime"] = 1000 fails because the literal
                    // boxes as int, while 1000L succeeds.
                    properties[name] = (long)value;
                    return;
                }
                if(string.Compare(name, "EventSequenceNumber")==0){
                    properties[name] = (long)value;
                    return;
                }
                if(string.Compare(name, "MediaType")==0){
                    properties[name] = (MediaType)value;
                    return;
                }
                if(string.Compare(name, "LocalCallType")==0){
                    properties[name] = (CallType)value;
                    return;
                }
                if(string.Compare(name, "PropagatedCallType")==0){
                    properties[name] = (CallType)value;
                    return;
                }
                // A name that matches no branch falls through with no store and no exception. The
                // write is silently dropped.
                if(string.Compare(name, "SubscriptionID")==0){
                    // The names are matched by a linear chain of comparisons, so this last name is
                    // compared against every earlier name first. A null name matches nothing,
                    // because string.Compare orders null before any string, so it falls through
                    // without a store.
                    properties[name] = (string)value;
                    return;
                }
            }
        }
        /// <summary>
        /// True if the field is stored or is still pending in the lazy parser. A field that is
        /// still pending counts as present before it has been decoded.
        /// </summary>
        public override bool Contains(string name) 
        {
            // This does not trigger parsing, so checking presence stays cheap.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }
        
        /// <summary>
        /// Formatting is delegated. Here hide and truncate are only passed through, and nothing in
        /// this class acts on them.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            // Passes this event and both flags to ToStringHelper and returns its string as is.
            // This override adds no text of its own and does no work before or after the call.
            return ToStringHelper.ToString(this, hide, truncate);
        }

        

    }

}
