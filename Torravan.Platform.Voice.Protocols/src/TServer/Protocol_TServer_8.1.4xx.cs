/*
 * Holds the attribute values of one DN out-of-service event in a string-keyed dictionary and
 * exposes them through typed property overrides, a name indexer and a raw Properties view. Values
 * come from the constructors, the setters and the indexer, which write the dictionary directly, or
 * from CodecLazyParser. The parser is asked only when a lazy getter or the indexer reads a key
 * that is not yet stored. The same key strings tie the dictionary, the static attrsInfo table, the
 * indexer branches and the parser calls together. Extra members let outside code set a reference
 * number, an endpoint, a protocol description and a protocol id on the instance.
 */
using System;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.TServer
{
    namespace Events
    {
        #region Event class EventDNOutOfServiceData

        /// <summary>
        /// Instances keep two sources for an attribute: the properties dictionary, filled by
        /// constructors, setters and the indexer, and lazyParser, which can supply codec-backed
        /// attributes on demand. A stored entry always wins over the parser, because the lazy
        /// getters parse only when the key is absent. Contains reports either source, while
        /// RetrieveReference and the plain getters look only at the dictionary. Which check a
        /// caller uses therefore decides whether an attribute that has not been parsed yet counts
        /// as present.
        /// </summary>
        [Serializable]
        internal sealed class EventDNOutOfServiceData : EventDNOutOfService, Torravan.Platform.Commons.Protocols.Internal.IDataSupport, Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IReferenceable
        {
            #region Initialization
            
            /// <summary>
            /// Hands out the same parser instance that the parameterless constructor built and
            /// bound to this object. Whatever state outside code gives it is what the ten
            /// codec-backed getters and the indexer later draw on. The backing field is readonly,
            /// so the instance returned here cannot be swapped for another after construction.
            /// </summary>
            public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
            {
                get { return lazyParser; }
            }

            /// <summary>
            /// Passes the enum type and its raw integer straight to
            /// TServerEnumDescription.GetDescription and returns its result unchanged. A caller
            /// holding a typed value converts it to int first, for example (int)AgentWorkMode, so
            /// the lookup works from the number rather than from the boxed enum.
            /// </summary>
            public string GetEnumDescription(Type enumType, int val)
            {
                return TServerEnumDescription.GetDescription(enumType, val);
            }

            /// <summary>
            /// The single store for every attribute value of the instance. The typed setters, the
            /// indexer setter, the constructors and the Properties view all write here, and every
            /// getter reads here first. HybridDictionary keeps a small list while few keys exist
            /// and switches to a hashtable as the count grows. That suits both the sparse Time-only
            /// constructor and the full constructor, which fills dozens of keys. Keys are the plain
            /// attribute names, so a misspelt key anywhere silently creates a separate entry.
            /// </summary>
            private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
            /// <summary>
            /// Created once, in the parameterless constructor, with this object passed to the
            /// parser. Both other instance constructors chain to that one, so the field is set
            /// before any of their assignments run and before any getter can use it. Being
            /// readonly, the reference cannot be replaced later.
            /// </summary>
            private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
            private System.Collections.ArrayList packagers;

            /// <summary>
            /// Leaves properties empty. Until something is set, each lazy getter returns what
            /// lazyParser produces for its key or else the NullValues default, and each plain
            /// getter returns the NullValues default for its type. Both other instance constructors
            /// call this one first, which is what guarantees lazyParser exists before they store
            /// anything.
            /// </summary>
            public EventDNOutOfServiceData()
            {
                lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
            }

            /// <summary>
            /// Stores every argument under its attribute key, including null references and zero or
            /// default enum values, so afterwards properties contains each of these keys. This has
            /// three consequences. The lazy getters never call Parse for these keys, because the
            /// key is already present. Contains returns true for them. A null passed here comes
            /// back as null from the getter instead of the NullValues default. ReferenceID is not
            /// among the parameters, so RetrieveReference returns null on such an instance until
            /// UpdateReference, the indexer or the ReferenceID setter stores one.
            /// </summary>
            public EventDNOutOfServiceData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
                : this()
            {
                // The key strings written here must match, character for character, the keys the
                // getters read, the attrsInfo entries and the indexer branches. On a mismatch the
                // value lands under a key that nothing reads back, and the property keeps
                // returning its default.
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
                // A null connID still creates the ConnID entry. The ConnID getter parses only when
                // the key is absent, so passing null here hides any ConnID the parser could
                // supply, and the getter returns null rather than the ConnectionId default from
                // NullValues.
                properties["ConnID"] = connID;
                properties["CustomerID"] = customerID;
                properties["DNIS"] = dNIS;
                properties["ErrorCode"] = errorCode;
                properties["ErrorMessage"] = errorMessage;
                // The collection is stored by reference, not copied. Later changes a caller makes
                // to the same KeyValueCollection object are visible through the Extensions getter,
                // and reasons, treatmentParameters and userData below behave the same way.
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
                // networkCallID is a long and is boxed as a long, which matches the long cast in
                // the NetworkCallID getter and the typeof(long) entry in attrsInfo.
                // TransferredNetworkCallID, by contrast, is kept as an int all the way through.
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
                // registrationCode has the ServerRole type but is stored under its own
                // RegistrationCode key, separate from the ServerRole key set below. The two values
                // are therefore read and changed independently, even though they share one enum.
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
                // xReferenceID is stored under XReferenceID, a different key from ReferenceID.
                // Only the ReferenceID key feeds RetrieveReference and UpdateReference, so this
                // value plays no part in them.
                properties["XReferenceID"] = xReferenceID;
                properties["CallUuid"] = callUuid;
                properties["NewCallUuid"] = newCallUuid;
                properties["OriginalCallUuid"] = originalCallUuid;
                properties["PartyUuid"] = partyUuid;
                properties["RefCallUuid"] = refCallUuid;
                properties["Reliability"] = reliability;
                // ServerStartTime and EventSequenceNumber are stored as boxed longs. Their getters
                // unbox with a long cast, so a value placed under these keys by any other route
                // must also be a long; a boxed int would fail that cast with InvalidCastException.
                properties["ServerStartTime"] = serverStartTime;
                properties["EventSequenceNumber"] = eventSequenceNumber;
                properties["MediaType"] = mediaType;
                properties["LocalCallType"] = localCallType;
                properties["PropagatedCallType"] = propagatedCallType;
                properties["SubscriptionID"] = subscriptionID;
                // CallHistory and Time are stored like the other arguments. Their attrsInfo
                // entries, however, are built with the shorter AttributeInfo overload, so their
                // metadata has a different form from that of the numbered attributes.
                properties["CallHistory"] = callHistory;
                properties["Time"] = time;
            }

            /// <summary>
            /// Metadata table keyed by the same attribute names as properties. It is static, so one
            /// table is shared by all instances. The static constructor fills it once, and
            /// AttrsInfo returns it directly, so a change made through that property is seen by
            /// every instance of this class.
            /// </summary>
            private static readonly System.Collections.Hashtable attrsInfo = new System.Collections.Hashtable();

            /// <summary>
            /// The runtime runs this once, before the first instance is created or any static
            /// member is used, so attrsInfo is complete by the time any constructor runs. Plain
            /// values get an AttributeInfo. The ten attributes that need special encoding get a
            /// CodecAttributeInfo whose type argument names the codec, and those ten are exactly
            /// the attributes whose getters call lazyParser.
            /// </summary>
            static EventDNOutOfServiceData()
            {
                // Each entry records the CLR type that the property casts to, the attribute name,
                // a numeric identifier held as a string, and four flags. The flags are false,
                // false, true, false for every numbered entry in this table. The CLR type must
                // agree with the getter and indexer casts for the same key; changing one without
                // the others makes reads or indexer writes throw InvalidCastException.
                attrsInfo["AccessNumber"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
                attrsInfo["AddressInfoStatus"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
                attrsInfo["AddressInfoType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
                attrsInfo["AddressType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
                attrsInfo["AgentID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
                attrsInfo["AgentWorkMode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
                attrsInfo["ANI"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false);
                attrsInfo["ApplicationName"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false);
                attrsInfo["CallID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
                attrsInfo["CallInfoType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
                attrsInfo["CallState"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
                attrsInfo["CallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
                // Capabilities is the only entry that uses EventMaskCodec. Its getter is also the
                // first of the lazily parsed properties in the class.
                attrsInfo["Capabilities"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
                attrsInfo["Cause"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
                attrsInfo["ClientID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
                attrsInfo["CollectedDigits"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
                // ConnectionIdCodec serves five keys: ConnID, FirstTransferConnID,
                // LastTransferConnID, PreviousConnID and TransferConnID. All five are typed
                // ConnectionId and all five are read through lazyParser.
                attrsInfo["ConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
                attrsInfo["CustomerID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
                attrsInfo["DNIS"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
                attrsInfo["ErrorCode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
                attrsInfo["ErrorMessage"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
                // KeyValueCodec serves the four KeyValueCollection attributes, Extensions,
                // Reasons, TreatmentParameters and UserData. Each of these is parsed on its first
                // read when it is not already stored.
                attrsInfo["Extensions"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
                attrsInfo["FileHandle"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
                attrsInfo["FirstTransferConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
                attrsInfo["ForwardMode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
                attrsInfo["HomeLocation"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
                attrsInfo["LastCollectedDigit"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
                attrsInfo["LastTransferConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
                attrsInfo["Location"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
                attrsInfo["LocationInfoType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
                attrsInfo["MakeCallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
                attrsInfo["MonitorNextCallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
                attrsInfo["NetworkCallID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeNetworkCallID", "5", false, false, true, false);
                attrsInfo["NetworkCallState"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
                attrsInfo["NetworkDestDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNetworkDestDN", "140", false, false, true, false);
                attrsInfo["NetworkDestState"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
                attrsInfo["NetworkNodeID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeNetworkNodeID", "6", false, false, true, false);
                attrsInfo["NetworkOrigDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNetworkOrigDN", "139", false, false, true, false);
                attrsInfo["NetworkPartyRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
                attrsInfo["OtherDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
                attrsInfo["OtherDNRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
                attrsInfo["OtherQueue"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOtherQueue", "25", false, false, true, false);
                attrsInfo["OtherTrunk"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeOtherTrunk", "26", false, false, true, false);
                attrsInfo["Place"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributePlace", "92", false, false, true, false);
                attrsInfo["PreviousConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
                attrsInfo["PrivateMsgID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
                attrsInfo["Reasons"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
                attrsInfo["RemoteDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
                // ReferenceID has metadata and a property but no constructor argument. It is
                // stored only through its setter, the indexer or UpdateReference.
                attrsInfo["ReferenceID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
                attrsInfo["RegistrationCode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
                attrsInfo["RouteType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
                attrsInfo["ServerRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
                attrsInfo["ServerVersion"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false);
                attrsInfo["ServerXCapabilities"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeServerXCapabilities", "135", false, false, true, false);
                attrsInfo["SessionID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeSessionID", "108", false, false, true, false);
                attrsInfo["ThirdPartyDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThirdPartyDN", "28", false, false, true, false);
                attrsInfo["ThirdPartyDNRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
                attrsInfo["ThirdPartyQueue"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThirdPartyQueue", "29", false, false, true, false);
                attrsInfo["ThirdPartyTrunk"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", "30", false, false, true, false);
                attrsInfo["ThisDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
                attrsInfo["ThisDNRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
                attrsInfo["ThisQueue"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
                attrsInfo["ThisTrunk"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeThisTrunk", "22", false, false, true, false);
                attrsInfo["Timeout"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTimeout", "42", false, false, true, false);
                attrsInfo["TransferConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
                // TransferredNetworkCallID is declared int here, unlike NetworkCallID, which is
                // long. The getter and indexer casts for this key follow the int declaration.
                attrsInfo["TransferredNetworkCallID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
                attrsInfo["TransferredNetworkNodeID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
                attrsInfo["TreatmentParameters"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
                attrsInfo["TreatmentType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
                attrsInfo["UserData"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
                attrsInfo["UserEvent"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false);
                attrsInfo["XReferenceID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false);
                attrsInfo["CallUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false);
                attrsInfo["NewCallUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false);
                attrsInfo["OriginalCallUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false);
                attrsInfo["PartyUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false);
                attrsInfo["RefCallUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false);
                attrsInfo["Reliability"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
                attrsInfo["ServerStartTime"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
                attrsInfo["EventSequenceNumber"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
                attrsInfo["MediaType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
                attrsInfo["LocalCallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
                attrsInfo["PropagatedCallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
                attrsInfo["SubscriptionID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
                // CallHistory uses the five-argument AttributeInfo overload and passes the bare
                // name CallHistory rather than an Attribute-prefixed name, with flags that differ
                // from the numbered entries. Time below takes the same form.
                attrsInfo["CallHistory"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
                attrsInfo["Time"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
            }
            #endregion

            /// <summary>
            /// Creates an instance holding only the Time key. Every lazy getter falls back to
            /// lazyParser and then to the NullValues default, every plain getter goes straight to
            /// its default, and Contains is true for Time plus whatever keys the parser reports.
            /// </summary>
            public EventDNOutOfServiceData(TimeStamp time) : this()
            {
                properties["Time"] = time;
            }

            /// <summary>
            /// This getter shows the pattern shared by the plain getters. The Contains test comes
            /// first, so a stored null is returned as null, and only an absent key reaches
            /// NullValues.GetDefault. These getters never consult lazyParser, whereas the indexer
            /// does. The setter writes straight into properties with no checks.
            /// </summary>
            public override string AccessNumber
            {
                get
                {
                    if (this.properties.Contains("AccessNumber"))
                    {
                        return ((string)this.properties["AccessNumber"]);
                    }
                    else
                    {
                        // The default comes from NullValues for typeof(string) and is cast back to
                        // string. Whatever GetDefault returns must therefore be a string or null
                        // for this read to succeed.
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["AccessNumber"] = value;
                }
            }

            /// <summary>
            /// Unboxing with the int cast succeeds only when the stored object is a boxed int. For
            /// example, putting the boxed long 5L into Properties under AddressInfoStatus makes
            /// this getter throw InvalidCastException. The typed setter and the indexer both store
            /// a genuine int.
            /// </summary>
            public override int AddressInfoStatus
            {
                get
                {
                    if (this.properties.Contains("AddressInfoStatus"))
                    {
                        return ((int)this.properties["AddressInfoStatus"]);
                    }
                    else
                    {
                        // GetDefault(typeof(int)) must return a boxed int for this line to work.
                        // Unboxing null into int throws NullReferenceException, and unboxing
                        // another boxed type throws InvalidCastException.
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["AddressInfoStatus"] = value;
                }
            }

            /// <summary>
            /// Enum getters unbox to the enum type. The runtime also allows this when the stored
            /// object is a boxed value of the enum's underlying integer type; any other type throws
            /// InvalidCastException.
            /// </summary>
            public override AddressInfoType AddressInfoType
            {
                get
                {
                    if (this.properties.Contains("AddressInfoType"))
                    {
                        return ((AddressInfoType)this.properties["AddressInfoType"]);
                    }
                    else
                    {
                        return ((AddressInfoType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(AddressInfoType)));
                    }
                }
                set
                {
                    this.properties["AddressInfoType"] = value;
                }
            }

            /// <summary>
            /// Assigning stores the value for good, because no property setter removes a key.
            /// Getting the default behaviour back requires Properties.Remove("AddressType").
            /// </summary>
            public override AddressType AddressType
            {
                get
                {
                    if (this.properties.Contains("AddressType"))
                    {
                        return ((AddressType)this.properties["AddressType"]);
                    }
                    else
                    {
                        return ((AddressType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(AddressType)));
                    }
                }
                set
                {
                    this.properties["AddressType"] = value;
                }
            }

            /// <summary>
            /// Setting AgentID to null keeps the key present. Later reads return null and
            /// Contains("AgentID") stays true, which differs from an instance that never had
            /// AgentID set.
            /// </summary>
            public override string AgentID
            {
                get
                {
                    if (this.properties.Contains("AgentID"))
                    {
                        return ((string)this.properties["AgentID"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["AgentID"] = value;
                }
            }

            /// <summary>
            /// The enum value is boxed on set. The indexer branch for the same key casts with
            /// (AgentWorkMode)value, so both routes store the boxed type that this getter unboxes.
            /// </summary>
            public override AgentWorkMode AgentWorkMode
            {
                get
                {
                    if (this.properties.Contains("AgentWorkMode"))
                    {
                        return ((AgentWorkMode)this.properties["AgentWorkMode"]);
                    }
                    else
                    {
                        return ((AgentWorkMode)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(AgentWorkMode)));
                    }
                }
                set
                {
                    this.properties["AgentWorkMode"] = value;
                }
            }

            public override string ANI
            {
                get
                {
                    if (this.properties.Contains("ANI"))
                    {
                        return ((string)this.properties["ANI"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["ANI"] = value;
                }
            }

            public override string ApplicationName
            {
                get
                {
                    if (this.properties.Contains("ApplicationName"))
                    {
                        return ((string)this.properties["ApplicationName"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["ApplicationName"] = value;
                }
            }

            /// <summary>
            /// CallID is an int here and in attrsInfo. The indexer accepts only a boxed int for
            /// this key, so a caller holding a long must convert it before assigning by name.
            /// </summary>
            public override int CallID
            {
                get
                {
                    if (this.properties.Contains("CallID"))
                    {
                        return ((int)this.properties["CallID"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["CallID"] = value;
                }
            }

            public override CallInfoType CallInfoType
            {
                get
                {
                    if (this.properties.Contains("CallInfoType"))
                    {
                        return ((CallInfoType)this.properties["CallInfoType"]);
                    }
                    else
                    {
                        return ((CallInfoType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallInfoType)));
                    }
                }
                set
                {
                    this.properties["CallInfoType"] = value;
                }
            }

            /// <summary>
            /// CallState is kept as a plain int, not an enum, in the getter, the setter, the
            /// indexer branch and attrsInfo alike.
            /// </summary>
            public override int CallState
            {
                get
                {
                    if (this.properties.Contains("CallState"))
                    {
                        return ((int)this.properties["CallState"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["CallState"] = value;
                }
            }

            public override CallType CallType
            {
                get
                {
                    if (this.properties.Contains("CallType"))
                    {
                        return ((CallType)this.properties["CallType"]);
                    }
                    else
                    {
                        return ((CallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType)));
                    }
                }
                set
                {
                    this.properties["CallType"] = value;
                }
            }

            /// <summary>
            /// This getter shows the lazy pattern shared by the ten codec-backed attributes. If the
            /// parser has Capabilities and no value is stored yet, Parse is asked for it, and the
            /// stored-value check that follows decides what is returned. Trace on a fresh instance
            /// whose parser has Capabilities: the first read calls Parse, and the mask is returned
            /// if Parse created the entry. A second read finds the key and skips Parse.
            /// </summary>
            public override EventMask Capabilities
            {
                get
                {
                    // Both halves of the condition matter. HasAttribute avoids asking the parser
                    // for something it does not report. The !Contains test keeps a value set
                    // through the setter, a constructor or the indexer from being replaced by
                    // parsed data.
                    if (this.lazyParser.HasAttribute("Capabilities") && !this.properties.Contains("Capabilities"))
                    {
                        this.lazyParser.Parse("Capabilities");
                    }
                    // Checked again after the parse attempt, because no entry may exist yet: the
                    // parser may not report the key, or Parse may not have stored it. In either
                    // case the getter falls through to the EventMask default instead of failing.
                    if (this.properties.Contains("Capabilities"))
                    {
                        return ((EventMask)this.properties["Capabilities"]);
                    }
                    else
                    {
                        return ((EventMask)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(EventMask)));
                    }
                }
                // Assigning Capabilities before its first read means the parser's copy is never
                // parsed, since the getter then finds the key already stored.
                set
                {
                    this.properties["Capabilities"] = value;
                }
            }

            public override Cause Cause
            {
                get
                {
                    if (this.properties.Contains("Cause"))
                    {
                        return ((Cause)this.properties["Cause"]);
                    }
                    else
                    {
                        return ((Cause)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Cause)));
                    }
                }
                set
                {
                    this.properties["Cause"] = value;
                }
            }

            public override int ClientID
            {
                get
                {
                    if (this.properties.Contains("ClientID"))
                    {
                        return ((int)this.properties["ClientID"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["ClientID"] = value;
                }
            }

            public override string CollectedDigits
            {
                get
                {
                    if (this.properties.Contains("CollectedDigits"))
                    {
                        return ((string)this.properties["CollectedDigits"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["CollectedDigits"] = value;
                }
            }

            /// <summary>
            /// Example: an instance built with the parameterless constructor, whose parser holds
            /// ConnID, calls Parse on the first read of ConnID through this property or through the
            /// indexer. Once an entry exists, later reads are served from properties alone.
            /// </summary>
            public override ConnectionId ConnID
            {
                get
                {
                    if (this.lazyParser.HasAttribute("ConnID") && !this.properties.Contains("ConnID"))
                    {
                        this.lazyParser.Parse("ConnID");
                    }
                    if (this.properties.Contains("ConnID"))
                    {
                        return ((ConnectionId)this.properties["ConnID"]);
                    }
                    else
                    {
                        return ((ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId)));
                    }
                }
                // Null is stored as an entry like any other value. ConnID = null therefore
                // suppresses parsing, and the getter returns null rather than the ConnectionId
                // default.
                set
                {
                    this.properties["ConnID"] = value;
                }
            }

            public override string CustomerID
            {
                get
                {
                    if (this.properties.Contains("CustomerID"))
                    {
                        return ((string)this.properties["CustomerID"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["CustomerID"] = value;
                }
            }

            public override string DNIS
            {
                get
                {
                    if (this.properties.Contains("DNIS"))
                    {
                        return ((string)this.properties["DNIS"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["DNIS"] = value;
                }
            }

            /// <summary>
            /// ErrorCode and ErrorMessage are independent entries. Nothing in this class keeps them
            /// consistent, so setting one leaves the other as it was.
            /// </summary>
            public override int ErrorCode
            {
                get
                {
                    if (this.properties.Contains("ErrorCode"))
                    {
                        return ((int)this.properties["ErrorCode"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["ErrorCode"] = value;
                }
            }

            public override string ErrorMessage
            {
                get
                {
                    if (this.properties.Contains("ErrorMessage"))
                    {
                        return ((string)this.properties["ErrorMessage"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["ErrorMessage"] = value;
                }
            }

            /// <summary>
            /// Returns the stored collection object itself. Adding or removing pairs on the result
            /// changes the event's Extensions in place, so a caller who needs an independent copy
            /// must make one.
            /// </summary>
            public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
            {
                get
                {
                    if (this.lazyParser.HasAttribute("Extensions") && !this.properties.Contains("Extensions"))
                    {
                        this.lazyParser.Parse("Extensions");
                    }
                    if (this.properties.Contains("Extensions"))
                    {
                        return ((Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["Extensions"]);
                    }
                    else
                    {
                        return ((Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)));
                    }
                }
                set
                {
                    this.properties["Extensions"] = value;
                }
            }

            public override int FileHandle
            {
                get
                {
                    if (this.properties.Contains("FileHandle"))
                    {
                        return ((int)this.properties["FileHandle"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["FileHandle"] = value;
                }
            }

            /// <summary>
            /// Contains("FirstTransferConnID") can be true before this getter ever runs, because
            /// Contains also asks the parser. The entry appears in properties only after a read
            /// reaches Parse.
            /// </summary>
            public override ConnectionId FirstTransferConnID
            {
                get
                {
                    if (this.lazyParser.HasAttribute("FirstTransferConnID") && !this.properties.Contains("FirstTransferConnID"))
                    {
                        this.lazyParser.Parse("FirstTransferConnID");
                    }
                    if (this.properties.Contains("FirstTransferConnID"))
                    {
                        return ((ConnectionId)this.properties["FirstTransferConnID"]);
                    }
                    else
                    {
                        return ((ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId)));
                    }
                }
                set
                {
                    this.properties["FirstTransferConnID"] = value;
                }
            }

            public override ForwardMode ForwardMode
            {
                get
                {
                    if (this.properties.Contains("ForwardMode"))
                    {
                        return ((ForwardMode)this.properties["ForwardMode"]);
                    }
                    else
                    {
                        return ((ForwardMode)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ForwardMode)));
                    }
                }
                set
                {
                    this.properties["ForwardMode"] = value;
                }
            }

            public override string HomeLocation
            {
                get
                {
                    if (this.properties.Contains("HomeLocation"))
                    {
                        return ((string)this.properties["HomeLocation"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["HomeLocation"] = value;
                }
            }

            public override int LastCollectedDigit
            {
                get
                {
                    if (this.properties.Contains("LastCollectedDigit"))
                    {
                        return ((int)this.properties["LastCollectedDigit"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["LastCollectedDigit"] = value;
                }
            }

            /// <summary>
            /// The same literal is passed to HasAttribute, to Parse and to the dictionary lookups.
            /// If these differed, a parsed value could land under one key while the getter reads
            /// another, and the read would return the default.
            /// </summary>
            public override ConnectionId LastTransferConnID
            {
                get
                {
                    if (this.lazyParser.HasAttribute("LastTransferConnID") && !this.properties.Contains("LastTransferConnID"))
                    {
                        this.lazyParser.Parse("LastTransferConnID");
                    }
                    if (this.properties.Contains("LastTransferConnID"))
                    {
                        return ((ConnectionId)this.properties["LastTransferConnID"]);
                    }
                    else
                    {
                        return ((ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId)));
                    }
                }
                set
                {
                    this.properties["LastTransferConnID"] = value;
                }
            }

            public override string Location
            {
                get
                {
                    if (this.properties.Contains("Location"))
                    {
                        return ((string)this.properties["Location"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["Location"] = value;
                }
            }

            public override LocationInfoType LocationInfoType
            {
                get
                {
                    if (this.properties.Contains("LocationInfoType"))
                    {
                        return ((LocationInfoType)this.properties["LocationInfoType"]);
                    }
                    else
                    {
                        return ((LocationInfoType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(LocationInfoType)));
                    }
                }
                set
                {
                    this.properties["LocationInfoType"] = value;
                }
            }

            public override MakeCallType MakeCallType
            {
                get
                {
                    if (this.properties.Contains("MakeCallType"))
                    {
                        return ((MakeCallType)this.properties["MakeCallType"]);
                    }
                    else
                    {
                        return ((MakeCallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(MakeCallType)));
                    }
                }
                set
                {
                    this.properties["MakeCallType"] = value;
                }
            }

            public override MonitorNextCallType MonitorNextCallType
            {
                get
                {
                    if (this.properties.Contains("MonitorNextCallType"))
                    {
                        return ((MonitorNextCallType)this.properties["MonitorNextCallType"]);
                    }
                    else
                    {
                        return ((MonitorNextCallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(MonitorNextCallType)));
                    }
                }
                set
                {
                    this.properties["MonitorNextCallType"] = value;
                }
            }

            public override long NetworkCallID
            {
                // Unboxes as a long. A boxed int stored under this key, for instance through
                // Properties, makes the read throw InvalidCastException, even though int widens to
                // long in ordinary assignments.
                get
                {
                    if (this.properties.Contains("NetworkCallID"))
                    {
                        return ((long)this.properties["NetworkCallID"]);
                    }
                    else
                    {
                        return ((long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long)));
                    }
                }
                set
                {
                    this.properties["NetworkCallID"] = value;
                }
            }

            public override NetworkCallState NetworkCallState
            {
                get
                {
                    if (this.properties.Contains("NetworkCallState"))
                    {
                        return ((NetworkCallState)this.properties["NetworkCallState"]);
                    }
                    else
                    {
                        return ((NetworkCallState)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkCallState)));
                    }
                }
                set
                {
                    this.properties["NetworkCallState"] = value;
                }
            }

            public override string NetworkDestDN
            {
                get
                {
                    if (this.properties.Contains("NetworkDestDN"))
                    {
                        return ((string)this.properties["NetworkDestDN"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["NetworkDestDN"] = value;
                }
            }

            public override NetworkDestState NetworkDestState
            {
                get
                {
                    if (this.properties.Contains("NetworkDestState"))
                    {
                        return ((NetworkDestState)this.properties["NetworkDestState"]);
                    }
                    else
                    {
                        return ((NetworkDestState)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkDestState)));
                    }
                }
                set
                {
                    this.properties["NetworkDestState"] = value;
                }
            }

            public override int NetworkNodeID
            {
                get
                {
                    if (this.properties.Contains("NetworkNodeID"))
                    {
                        return ((int)this.properties["NetworkNodeID"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["NetworkNodeID"] = value;
                }
            }

            public override string NetworkOrigDN
            {
                get
                {
                    if (this.properties.Contains("NetworkOrigDN"))
                    {
                        return ((string)this.properties["NetworkOrigDN"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["NetworkOrigDN"] = value;
                }
            }

            public override NetworkPartyRole NetworkPartyRole
            {
                get
                {
                    if (this.properties.Contains("NetworkPartyRole"))
                    {
                        return ((NetworkPartyRole)this.properties["NetworkPartyRole"]);
                    }
                    else
                    {
                        return ((NetworkPartyRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkPartyRole)));
                    }
                }
                set
                {
                    this.properties["NetworkPartyRole"] = value;
                }
            }

            public override string OtherDN
            {
                get
                {
                    if (this.properties.Contains("OtherDN"))
                    {
                        return ((string)this.properties["OtherDN"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["OtherDN"] = value;
                }
            }

            public override DNRole OtherDNRole
            {
                get
                {
                    if (this.properties.Contains("OtherDNRole"))
                    {
                        return ((DNRole)this.properties["OtherDNRole"]);
                    }
                    else
                    {
                        return ((DNRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole)));
                    }
                }
                set
                {
                    this.properties["OtherDNRole"] = value;
                }
            }

            public override string OtherQueue
            {
                get
                {
                    if (this.properties.Contains("OtherQueue"))
                    {
                        return ((string)this.properties["OtherQueue"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["OtherQueue"] = value;
                }
            }

            public override int OtherTrunk
            {
                get
                {
                    if (this.properties.Contains("OtherTrunk"))
                    {
                        return ((int)this.properties["OtherTrunk"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["OtherTrunk"] = value;
                }
            }

            public override string Place
            {
                get
                {
                    if (this.properties.Contains("Place"))
                    {
                        return ((string)this.properties["Place"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["Place"] = value;
                }
            }

            /// <summary>
            /// While the key is absent, every read calls HasAttribute again, and it calls Parse
            /// again whenever the parser reports the attribute. Once an entry exists, only the
            /// dictionary is consulted.
            /// </summary>
            public override ConnectionId PreviousConnID
            {
                get
                {
                    if (this.lazyParser.HasAttribute("PreviousConnID") && !this.properties.Contains("PreviousConnID"))
                    {
                        this.lazyParser.Parse("PreviousConnID");
                    }
                    if (this.properties.Contains("PreviousConnID"))
                    {
                        return ((ConnectionId)this.properties["PreviousConnID"]);
                    }
                    else
                    {
                        return ((ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId)));
                    }
                }
                set
                {
                    this.properties["PreviousConnID"] = value;
                }
            }

            public override int PrivateMsgID
            {
                get
                {
                    if (this.properties.Contains("PrivateMsgID"))
                    {
                        return ((int)this.properties["PrivateMsgID"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["PrivateMsgID"] = value;
                }
            }

            /// <summary>
            /// Reasons shares the KeyValueCodec path with Extensions, TreatmentParameters and
            /// UserData. Setting it to a new collection replaces the whole entry, not individual
            /// pairs.
            /// </summary>
            public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
            {
                get
                {
                    if (this.lazyParser.HasAttribute("Reasons") && !this.properties.Contains("Reasons"))
                    {
                        this.lazyParser.Parse("Reasons");
                    }
                    if (this.properties.Contains("Reasons"))
                    {
                        return ((Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["Reasons"]);
                    }
                    else
                    {
                        return ((Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)));
                    }
                }
                set
                {
                    this.properties["Reasons"] = value;
                }
            }

            public override string RemoteDN
            {
                get
                {
                    if (this.properties.Contains("RemoteDN"))
                    {
                        return ((string)this.properties["RemoteDN"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["RemoteDN"] = value;
                }
            }

            /// <summary>
            /// Backing property for the reference methods. RetrieveReference reads it only after
            /// confirming the key exists, and UpdateReference writes it. On a fresh instance this
            /// getter yields the int default while RetrieveReference yields null.
            /// </summary>
            public override int ReferenceID
            {
                get
                {
                    if (this.properties.Contains("ReferenceID"))
                    {
                        return ((int)this.properties["ReferenceID"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["ReferenceID"] = value;
                }
            }

            public override ServerRole RegistrationCode
            {
                get
                {
                    if (this.properties.Contains("RegistrationCode"))
                    {
                        return ((ServerRole)this.properties["RegistrationCode"]);
                    }
                    else
                    {
                        return ((ServerRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ServerRole)));
                    }
                }
                set
                {
                    this.properties["RegistrationCode"] = value;
                }
            }

            public override RouteType RouteType
            {
                get
                {
                    if (this.properties.Contains("RouteType"))
                    {
                        return ((RouteType)this.properties["RouteType"]);
                    }
                    else
                    {
                        return ((RouteType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(RouteType)));
                    }
                }
                set
                {
                    this.properties["RouteType"] = value;
                }
            }

            public override ServerRole ServerRole
            {
                get
                {
                    if (this.properties.Contains("ServerRole"))
                    {
                        return ((ServerRole)this.properties["ServerRole"]);
                    }
                    else
                    {
                        return ((ServerRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ServerRole)));
                    }
                }
                set
                {
                    this.properties["ServerRole"] = value;
                }
            }

            public override string ServerVersion
            {
                get
                {
                    if (this.properties.Contains("ServerVersion"))
                    {
                        return ((string)this.properties["ServerVersion"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["ServerVersion"] = value;
                }
            }

            public override string ServerXCapabilities
            {
                get
                {
                    if (this.properties.Contains("ServerXCapabilities"))
                    {
                        return ((string)this.properties["ServerXCapabilities"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["ServerXCapabilities"] = value;
                }
            }

            public override int SessionID
            {
                get
                {
                    if (this.properties.Contains("SessionID"))
                    {
                        return ((int)this.properties["SessionID"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["SessionID"] = value;
                }
            }

            public override string ThirdPartyDN
            {
                get
                {
                    if (this.properties.Contains("ThirdPartyDN"))
                    {
                        return ((string)this.properties["ThirdPartyDN"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["ThirdPartyDN"] = value;
                }
            }

            public override DNRole ThirdPartyDNRole
            {
                get
                {
                    if (this.properties.Contains("ThirdPartyDNRole"))
                    {
                        return ((DNRole)this.properties["ThirdPartyDNRole"]);
                    }
                    else
                    {
                        return ((DNRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole)));
                    }
                }
                set
                {
                    this.properties["ThirdPartyDNRole"] = value;
                }
            }

            public override string ThirdPartyQueue
            {
                get
                {
                    if (this.properties.Contains("ThirdPartyQueue"))
                    {
                        return ((string)this.properties["ThirdPartyQueue"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["ThirdPartyQueue"] = value;
                }
            }

            public override int ThirdPartyTrunk
            {
                get
                {
                    if (this.properties.Contains("ThirdPartyTrunk"))
                    {
                        return ((int)this.properties["ThirdPartyTrunk"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["ThirdPartyTrunk"] = value;
                }
            }

            /// <summary>
            /// ThisDN, ThisDNRole, ThisQueue and ThisTrunk form a group alongside the Other and
            /// ThirdParty groups, and each group uses the same types: string, DNRole, string and
            /// int. The groups share no storage, so each field is set separately.
            /// </summary>
            public override string ThisDN
            {
                get
                {
                    if (this.properties.Contains("ThisDN"))
                    {
                        return ((string)this.properties["ThisDN"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["ThisDN"] = value;
                }
            }

            public override DNRole ThisDNRole
            {
                get
                {
                    if (this.properties.Contains("ThisDNRole"))
                    {
                        return ((DNRole)this.properties["ThisDNRole"]);
                    }
                    else
                    {
                        return ((DNRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole)));
                    }
                }
                set
                {
                    this.properties["ThisDNRole"] = value;
                }
            }

            public override string ThisQueue
            {
                get
                {
                    if (this.properties.Contains("ThisQueue"))
                    {
                        return ((string)this.properties["ThisQueue"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["ThisQueue"] = value;
                }
            }

            public override int ThisTrunk
            {
                get
                {
                    if (this.properties.Contains("ThisTrunk"))
                    {
                        return ((int)this.properties["ThisTrunk"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["ThisTrunk"] = value;
                }
            }

            public override int Timeout
            {
                get
                {
                    if (this.properties.Contains("Timeout"))
                    {
                        return ((int)this.properties["Timeout"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["Timeout"] = value;
                }
            }

            /// <summary>
            /// The getter passes only its own key to Parse and afterwards checks only that key, so
            /// whether TransferConnID is present is decided independently of the other connection
            /// ids.
            /// </summary>
            public override ConnectionId TransferConnID
            {
                get
                {
                    if (this.lazyParser.HasAttribute("TransferConnID") && !this.properties.Contains("TransferConnID"))
                    {
                        this.lazyParser.Parse("TransferConnID");
                    }
                    if (this.properties.Contains("TransferConnID"))
                    {
                        return ((ConnectionId)this.properties["TransferConnID"]);
                    }
                    else
                    {
                        return ((ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId)));
                    }
                }
                set
                {
                    this.properties["TransferConnID"] = value;
                }
            }

            public override int TransferredNetworkCallID
            {
                get
                {
                    if (this.properties.Contains("TransferredNetworkCallID"))
                    {
                        return ((int)this.properties["TransferredNetworkCallID"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["TransferredNetworkCallID"] = value;
                }
            }

            public override int TransferredNetworkNodeID
            {
                get
                {
                    if (this.properties.Contains("TransferredNetworkNodeID"))
                    {
                        return ((int)this.properties["TransferredNetworkNodeID"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["TransferredNetworkNodeID"] = value;
                }
            }

            /// <summary>
            /// When the parser lacks TreatmentParameters and nothing is stored, the result is
            /// whatever NullValues supplies for KeyValueCollection. A caller that needs a
            /// collection to add to should check Contains first or assign a new collection.
            /// </summary>
            public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
            {
                get
                {
                    if (this.lazyParser.HasAttribute("TreatmentParameters") && !this.properties.Contains("TreatmentParameters"))
                    {
                        this.lazyParser.Parse("TreatmentParameters");
                    }
                    if (this.properties.Contains("TreatmentParameters"))
                    {
                        return ((Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["TreatmentParameters"]);
                    }
                    else
                    {
                        return ((Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)));
                    }
                }
                set
                {
                    this.properties["TreatmentParameters"] = value;
                }
            }

            public override TreatmentType TreatmentType
            {
                get
                {
                    if (this.properties.Contains("TreatmentType"))
                    {
                        return ((TreatmentType)this.properties["TreatmentType"]);
                    }
                    else
                    {
                        return ((TreatmentType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(TreatmentType)));
                    }
                }
                set
                {
                    this.properties["TreatmentType"] = value;
                }
            }

            /// <summary>
            /// Assigning a collection takes precedence over any lazily available UserData. Because
            /// the parser is not consulted once the key exists, the assigned collection is what
            /// later reads and the indexer return.
            /// </summary>
            public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
            {
                get
                {
                    if (this.lazyParser.HasAttribute("UserData") && !this.properties.Contains("UserData"))
                    {
                        this.lazyParser.Parse("UserData");
                    }
                    if (this.properties.Contains("UserData"))
                    {
                        return ((Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["UserData"]);
                    }
                    else
                    {
                        return ((Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)));
                    }
                }
                set
                {
                    this.properties["UserData"] = value;
                }
            }

            public override int UserEvent
            {
                get
                {
                    if (this.properties.Contains("UserEvent"))
                    {
                        return ((int)this.properties["UserEvent"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["UserEvent"] = value;
                }
            }

            public override int XReferenceID
            {
                get
                {
                    if (this.properties.Contains("XReferenceID"))
                    {
                        return ((int)this.properties["XReferenceID"]);
                    }
                    else
                    {
                        return ((int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int)));
                    }
                }
                set
                {
                    this.properties["XReferenceID"] = value;
                }
            }

            /// <summary>
            /// CallUuid, NewCallUuid, OriginalCallUuid, PartyUuid and RefCallUuid are five separate
            /// string keys. This class applies no format check, so any string, including an empty
            /// one, is stored and returned exactly as given.
            /// </summary>
            public override string CallUuid
            {
                get
                {
                    if (this.properties.Contains("CallUuid"))
                    {
                        return ((string)this.properties["CallUuid"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["CallUuid"] = value;
                }
            }

            public override string NewCallUuid
            {
                get
                {
                    if (this.properties.Contains("NewCallUuid"))
                    {
                        return ((string)this.properties["NewCallUuid"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["NewCallUuid"] = value;
                }
            }

            public override string OriginalCallUuid
            {
                get
                {
                    if (this.properties.Contains("OriginalCallUuid"))
                    {
                        return ((string)this.properties["OriginalCallUuid"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["OriginalCallUuid"] = value;
                }
            }

            public override string PartyUuid
            {
                get
                {
                    if (this.properties.Contains("PartyUuid"))
                    {
                        return ((string)this.properties["PartyUuid"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["PartyUuid"] = value;
                }
            }

            public override string RefCallUuid
            {
                get
                {
                    if (this.properties.Contains("RefCallUuid"))
                    {
                        return ((string)this.properties["RefCallUuid"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["RefCallUuid"] = value;
                }
            }

            public override Reliability Reliability
            {
                get
                {
                    if (this.properties.Contains("Reliability"))
                    {
                        return ((Reliability)this.properties["Reliability"]);
                    }
                    else
                    {
                        return ((Reliability)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Reliability)));
                    }
                }
                set
                {
                    this.properties["Reliability"] = value;
                }
            }

            public override long ServerStartTime
            {
                get
                {
                    if (this.properties.Contains("ServerStartTime"))
                    {
                        return ((long)this.properties["ServerStartTime"]);
                    }
                    else
                    {
                        return ((long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long)));
                    }
                }
                set
                {
                    this.properties["ServerStartTime"] = value;
                }
            }

            /// <summary>
            /// Stored and returned as a long, with no ordering logic in this class. Any comparison
            /// between events is left to the caller.
            /// </summary>
            public override long EventSequenceNumber
            {
                get
                {
                    if (this.properties.Contains("EventSequenceNumber"))
                    {
                        return ((long)this.properties["EventSequenceNumber"]);
                    }
                    else
                    {
                        return ((long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long)));
                    }
                }
                set
                {
                    this.properties["EventSequenceNumber"] = value;
                }
            }

            public override MediaType MediaType
            {
                get
                {
                    if (this.properties.Contains("MediaType"))
                    {
                        return ((MediaType)this.properties["MediaType"]);
                    }
                    else
                    {
                        return ((MediaType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(MediaType)));
                    }
                }
                set
                {
                    this.properties["MediaType"] = value;
                }
            }

            /// <summary>
            /// LocalCallType and PropagatedCallType reuse the CallType enum under keys of their
            /// own. CallType, LocalCallType and PropagatedCallType can therefore hold three
            /// different values at once.
            /// </summary>
            public override CallType LocalCallType
            {
                get
                {
                    if (this.properties.Contains("LocalCallType"))
                    {
                        return ((CallType)this.properties["LocalCallType"]);
                    }
                    else
                    {
                        return ((CallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType)));
                    }
                }
                set
                {
                    this.properties["LocalCallType"] = value;
                }
            }

            public override CallType PropagatedCallType
            {
                get
                {
                    if (this.properties.Contains("PropagatedCallType"))
                    {
                        return ((CallType)this.properties["PropagatedCallType"]);
                    }
                    else
                    {
                        return ((CallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType)));
                    }
                }
                set
                {
                    this.properties["PropagatedCallType"] = value;
                }
            }

            public override string SubscriptionID
            {
                get
                {
                    if (this.properties.Contains("SubscriptionID"))
                    {
                        return ((string)this.properties["SubscriptionID"]);
                    }
                    else
                    {
                        return ((string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string)));
                    }
                }
                set
                {
                    this.properties["SubscriptionID"] = value;
                }
            }

            /// <summary>
            /// CallHistory has no codec entry, so this getter never calls the parser. The indexer
            /// setter has no branch for it, so it is set through this property, the full
            /// constructor or Properties.
            /// </summary>
            public override CallHistoryInfo CallHistory
            {
                get
                {
                    if (this.properties.Contains("CallHistory"))
                    {
                        return ((CallHistoryInfo)this.properties["CallHistory"]);
                    }
                    else
                    {
                        return ((CallHistoryInfo)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallHistoryInfo)));
                    }
                }
                set
                {
                    this.properties["CallHistory"] = value;
                }
            }

            /// <summary>
            /// Time is filled by both constructors that take arguments. It has no indexer-setter
            /// branch, so assigning this["Time"] leaves the stored value as it was; use this
            /// property instead.
            /// </summary>
            public override TimeStamp Time
            {
                get
                {
                    if (this.properties.Contains("Time"))
                    {
                        return ((TimeStamp)this.properties["Time"]);
                    }
                    else
                    {
                        return ((TimeStamp)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(TimeStamp)));
                    }
                }
                set
                {
                    this.properties["Time"] = value;
                }
            }

            /// <summary>
            /// Returns the live dictionary, not a copy. Writes made through it bypass the typed
            /// setters and the indexer's casts, so a value of the wrong boxed type only shows up
            /// later, when a typed getter unboxes it.
            /// </summary>
            public System.Collections.IDictionary Properties
            {
                get
                {
                    return this.properties;
                }
            }

            /// <summary>
            /// Returns the static table itself. Because it is shared, every instance hands back the
            /// same object here.
            /// </summary>
            public System.Collections.IDictionary AttrsInfo
            {
                get
                {
                    return attrsInfo;
                }
            }

            #region Protocol support implementation (Internal use only)
            /// <summary>
            /// Explicit interface implementation, reachable only through an IEndpointSupport
            /// reference. The getter returns the Endpoint member and the setter assigns end_point,
            /// so these are two distinct members.
            /// </summary>
            Torravan.Platform.Commons.Protocols.Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
            {
                get
                {
                    return Endpoint;
                }

                set
                {
                    end_point = value;
                }
            }

            /// <summary>
            /// Stores the description in protocolDescr with no null check. A later call replaces
            /// the earlier value.
            /// </summary>
            public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
            {
                protocolDescr = pd;
            }

            /// <summary>
            /// Stores prot_id in protId with no range check. A later call overwrites it.
            /// </summary>
            public void SetProtocolId(int prot_id)
            {
                protId = prot_id;
            }

            public System.Collections.IList CustomPackagers
            {
                get
                {
                    return packagers;
                }
            }

            /// <summary>
            /// Returns null when ReferenceID was never stored, and otherwise the stored id boxed as
            /// an object. Example: after UpdateReference(17) this returns 17. On an instance built
            /// by either constructor that takes arguments, it returns null until an id is stored.
            /// </summary>
            public object RetrieveReference()
            {
                if (!this.properties.Contains("ReferenceID"))
                {
                    return null;
                }
                // The getter cannot fall back to a default here, because the key has just been
                // confirmed present. The int cast then boxes the value again for the object
                // return.
                return ((int)this.ReferenceID);
            }

            /// <summary>
            /// Ignores null and leaves any existing ReferenceID untouched. Any other argument must
            /// be a boxed int: the unboxing cast throws InvalidCastException for a boxed long or
            /// for a string such as "17".
            /// </summary>
            public void UpdateReference(object reference)
            {
                if (reference == null)
                {
                    return;
                }
                this.ReferenceID = (int)reference;
            }
            #endregion

            /// <summary>
            /// The getter differs from the typed getters in two ways. It works for any name, and
            /// for a key that is still missing it returns the dictionary's result for an absent
            /// key, which is null, rather than a NullValues default. Example: on a fresh instance
            /// whose parser lacks CallID, this["CallID"] gives null, while the CallID property
            /// gives the int default.
            /// </summary>
            public override object this[string name]
            {
                get
                {
                    if (this.properties.Contains(name))
                    {
                        return (this.properties[name]);
                    }
                    // Reached only when the key is not stored. Unlike the typed getters, this path
                    // offers any name to the parser, not just the codec-backed ones.
                    if (this.lazyParser.HasAttribute(name))
                    {
                        this.lazyParser.Parse(name);
                    }
                    // The dictionary is read again after the parse attempt. If Parse stored the
                    // value, it is returned; otherwise the lookup yields null, including for names
                    // that are not attributes of this event at all.
                    return (this.properties[name]);
                }
                // Each branch casts value to the type its typed property uses before storing, so a
                // wrong type throws before the dictionary changes. Example: this["CallID"] = 5L
                // throws InvalidCastException, this["CallID"] = null throws
                // NullReferenceException, and this["ANI"] = null stores a null string. A name that
                // matches no branch leaves the dictionary unchanged and raises nothing.
                set
                {
                    // string.Compare with two arguments is case-sensitive and culture-sensitive,
                    // so "accessnumber" matches no branch. A null name compares less than every
                    // literal, so it matches none either.
                    if (string.Compare(name, "AccessNumber") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "AddressInfoStatus") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "AddressInfoType") == 0)
                    {
                        this.properties[name] = ((AddressInfoType)value);
                    }
                    else if (string.Compare(name, "AddressType") == 0)
                    {
                        this.properties[name] = ((AddressType)value);
                    }
                    else if (string.Compare(name, "AgentID") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "AgentWorkMode") == 0)
                    {
                        this.properties[name] = ((AgentWorkMode)value);
                    }
                    else if (string.Compare(name, "ANI") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "ApplicationName") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "CallID") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "CallInfoType") == 0)
                    {
                        this.properties[name] = ((CallInfoType)value);
                    }
                    else if (string.Compare(name, "CallState") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "CallType") == 0)
                    {
                        this.properties[name] = ((CallType)value);
                    }
                    else if (string.Compare(name, "Capabilities") == 0)
                    {
                        // Storing Capabilities here has the same effect as the property setter:
                        // the key becomes present, and the Capabilities getter stops consulting
                        // the parser.
                        this.properties[name] = ((EventMask)value);
                    }
                    else if (string.Compare(name, "Cause") == 0)
                    {
                        this.properties[name] = ((Cause)value);
                    }
                    else if (string.Compare(name, "ClientID") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "CollectedDigits") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "ConnID") == 0)
                    {
                        this.properties[name] = ((ConnectionId)value);
                    }
                    else if (string.Compare(name, "CustomerID") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "DNIS") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "ErrorCode") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "ErrorMessage") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "Extensions") == 0)
                    {
                        // Extensions is stored by reference after the cast. A value of another
                        // collection type throws InvalidCastException here, rather than later in
                        // the getter.
                        this.properties[name] = ((Torravan.Platform.Commons.Collections.KeyValueCollection)value);
                    }
                    else if (string.Compare(name, "FileHandle") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "FirstTransferConnID") == 0)
                    {
                        this.properties[name] = ((ConnectionId)value);
                    }
                    else if (string.Compare(name, "ForwardMode") == 0)
                    {
                        this.properties[name] = ((ForwardMode)value);
                    }
                    else if (string.Compare(name, "HomeLocation") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "LastCollectedDigit") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "LastTransferConnID") == 0)
                    {
                        this.properties[name] = ((ConnectionId)value);
                    }
                    else if (string.Compare(name, "Location") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "LocationInfoType") == 0)
                    {
                        this.properties[name] = ((LocationInfoType)value);
                    }
                    else if (string.Compare(name, "MakeCallType") == 0)
                    {
                        this.properties[name] = ((MakeCallType)value);
                    }
                    else if (string.Compare(name, "MonitorNextCallType") == 0)
                    {
                        this.properties[name] = ((MonitorNextCallType)value);
                    }
                    else if (string.Compare(name, "NetworkCallID") == 0)
                    {
                        // NetworkCallID needs a boxed long. this["NetworkCallID"] = 5 passes a
                        // boxed int and throws InvalidCastException, while 5L is accepted.
                        this.properties[name] = ((long)value);
                    }
                    else if (string.Compare(name, "NetworkCallState") == 0)
                    {
                        this.properties[name] = ((NetworkCallState)value);
                    }
                    else if (string.Compare(name, "NetworkDestDN") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "NetworkDestState") == 0)
                    {
                        this.properties[name] = ((NetworkDestState)value);
                    }
                    else if (string.Compare(name, "NetworkNodeID") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "NetworkOrigDN") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "NetworkPartyRole") == 0)
                    {
                        this.properties[name] = ((NetworkPartyRole)value);
                    }
                    else if (string.Compare(name, "OtherDN") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "OtherDNRole") == 0)
                    {
                        this.properties[name] = ((DNRole)value);
                    }
                    else if (string.Compare(name, "OtherQueue") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "OtherTrunk") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "Place") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "PreviousConnID") == 0)
                    {
                        this.properties[name] = ((ConnectionId)value);
                    }
                    else if (string.Compare(name, "PrivateMsgID") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "Reasons") == 0)
                    {
                        this.properties[name] = ((Torravan.Platform.Commons.Collections.KeyValueCollection)value);
                    }
                    else if (string.Compare(name, "RemoteDN") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "ReferenceID") == 0)
                    {
                        // Writes the same entry that RetrieveReference checks. Unlike
                        // UpdateReference, a null value here throws during unboxing instead of
                        // being ignored.
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "RegistrationCode") == 0)
                    {
                        this.properties[name] = ((ServerRole)value);
                    }
                    else if (string.Compare(name, "RouteType") == 0)
                    {
                        this.properties[name] = ((RouteType)value);
                    }
                    else if (string.Compare(name, "ServerRole") == 0)
                    {
                        this.properties[name] = ((ServerRole)value);
                    }
                    else if (string.Compare(name, "ServerVersion") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "ServerXCapabilities") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "SessionID") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "ThirdPartyDN") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "ThirdPartyDNRole") == 0)
                    {
                        this.properties[name] = ((DNRole)value);
                    }
                    else if (string.Compare(name, "ThirdPartyQueue") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "ThirdPartyTrunk") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "ThisDN") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "ThisDNRole") == 0)
                    {
                        this.properties[name] = ((DNRole)value);
                    }
                    else if (string.Compare(name, "ThisQueue") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "ThisTrunk") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "Timeout") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "TransferConnID") == 0)
                    {
                        this.properties[name] = ((ConnectionId)value);
                    }
                    else if (string.Compare(name, "TransferredNetworkCallID") == 0)
                    {
                        // TransferredNetworkCallID takes a boxed int, whereas NetworkCallID takes
                        // a long. Passing the same variable to both works only when its boxed type
                        // suits each one.
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "TransferredNetworkNodeID") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "TreatmentParameters") == 0)
                    {
                        this.properties[name] = ((Torravan.Platform.Commons.Collections.KeyValueCollection)value);
                    }
                    else if (string.Compare(name, "TreatmentType") == 0)
                    {
                        this.properties[name] = ((TreatmentType)value);
                    }
                    else if (string.Compare(name, "UserData") == 0)
                    {
                        this.properties[name] = ((Torravan.Platform.Commons.Collections.KeyValueCollection)value);
                    }
                    else if (string.Compare(name, "UserEvent") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "XReferenceID") == 0)
                    {
                        this.properties[name] = ((int)value);
                    }
                    else if (string.Compare(name, "CallUuid") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "NewCallUuid") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "OriginalCallUuid") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "PartyUuid") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "RefCallUuid") == 0)
                    {
                        this.properties[name] = ((string)value);
                    }
                    else if (string.Compare(name, "Reliability") == 0)
                    {
                        this.properties[name] = ((Reliability)value);
                    }
                    else if (string.Compare(name, "ServerStartTime") == 0)
                    {
                        // ServerStartTime and EventSequenceNumber both need boxed longs here,
                        // matching their long getters; a boxed int throws InvalidCastException.
                        this.properties[name] = ((long)value);
                    }
                    else if (string.Compare(name, "EventSequenceNumber") == 0)
                    {
                        this.properties[name] = ((long)value);
                    }
                    else if (string.Compare(name, "MediaType") == 0)
                    {
                        this.properties[name] = ((MediaType)value);
                    }
                    else if (string.Compare(name, "LocalCallType") == 0)
                    {
                        this.properties[name] = ((CallType)value);
                    }
                    else if (string.Compare(name, "PropagatedCallType") == 0)
                    {
                        this.properties[name] = ((CallType)value);
                    }
                    else if (string.Compare(name, "SubscriptionID") == 0)
                    {
                        // This is the last branch, and names not listed in the chain fall through
                        // with no effect. To make a new attribute settable by name, it needs its
                        // own branch here as well as a property and an attrsInfo entry.
                        this.properties[name] = ((string)value);
                    }
                }
            }

            /// <summary>
            /// Returns true when the value is stored or when the parser says it can supply it, and
            /// answers without triggering Parse. A key stored as null counts as present. A key that
            /// was never stored, such as ReferenceID after the full constructor, counts only if the
            /// parser reports it.
            /// </summary>
            public override bool Contains(string name)
            {
                return (this.properties.Contains(name) || this.lazyParser.HasAttribute(name));
            }

            /// <summary>
            /// Hands this object and both flags unchanged to ToStringHelper, which decides what the
            /// flags do to the text.
            /// </summary>
            public override string ToString(bool hide, bool truncate)
            {
                return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
            }
        }
        #endregion Event class EventDNOutOfServiceData
    }
}
