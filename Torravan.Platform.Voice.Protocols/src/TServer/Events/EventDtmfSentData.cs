/*
 * Holds the attributes of one DTMF-sent event in a per-instance HybridDictionary keyed by
 * attribute name, alongside a static table that records each attribute's runtime type, an
 * attribute name and a tag string. The typed properties and the string indexer read and write that
 * dictionary. An absent key falls back to NullValues.GetDefault for the property type. For the ten
 * attributes registered with a codec, a getter first asks the CodecLazyParser to parse a value
 * that is pending and not yet stored. Every constructor chains to the default one, so the parser
 * exists before any value is stored. Reference handling goes through the ReferenceID key, and the
 * endpoint, protocol description and id setters write inherited fields.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    #region EventDtmfSentData

    /// <summary>
    /// Description template for 'DtmfSent'.
    /// </summary>
    /// <exclude/>
    [Serializable]
    internal sealed class EventDtmfSentData : EventDtmfSent, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport,
                                              IUpdatableProtocolId, IReferenceable
    {
        #region Data implementation

        /// <summary>
        /// Built once in the static constructor and shared by every instance. It maps each
        /// attribute key to an AttributeInfo, or to a CodecAttributeInfo for codec-backed values.
        /// AttrsInfo returns this same Hashtable, so a change made through it is seen by all
        /// instances. Lookups are by exact string, so each key here must be spelled exactly like
        /// the key used by the dictionary, the typed property and the indexer branch.
        /// </summary>
        private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Gets the CodecLazyParser instance.
        /// </summary>
        public CodecLazyParser LazyParser
        {
            // Returns the parser built in the default constructor. It is the same object that the
            // codec-backed getters, Contains and the indexer getter ask about pending attributes,
            // so anything done through this reference is visible to them.
            get { return lazyParser; }
        }

        /// <summary>
        /// Gets the description for the given enum.
        /// </summary>
        /// <param name="enumType">Type of the enum.</param>
        /// <param name="val">Index of enum's value.</param>
        /// <returns>Human-readable description of the given enum value.</returns>
        public string GetEnumDescription(Type enumType, int val)
        {
            // Passes the enum type and the integer value straight to
            // TServerEnumDescription.GetDescription; this class adds no lookup or caching of its
            // own.
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Holds every value that has been set, constructed or parsed, keyed by the attribute name.
        /// A HybridDictionary built with its default constructor compares keys case-sensitively, so
        /// "connid" and "ConnID" are separate entries. Whether a key is present, not what its value
        /// is, decides what a getter does: a key stored with null still counts as present, so it
        /// blocks both the NullValues fallback and lazy parsing.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
        /// <summary>
        /// Readonly and assigned only in the default constructor, which is why both parameterized
        /// constructors chain to it. The parser is handed this instance, and the codec-backed
        /// getters dereference it on every read.
        /// </summary>
        private readonly CodecLazyParser lazyParser;


        /// <summary>
        /// CustomPackagers returns this field itself, so a caller holds the same list reference
        /// that is stored here.
        /// </summary>
        private ArrayList packagers;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EventDtmfSentData()
        {
            // Because the other constructors chain here with :this(), this runs before any of
            // their assignments. If it were skipped, the first read of a codec-backed attribute,
            // of Contains, or of an unknown name through the indexer would dereference a null
            // parser.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Constructor with argument values taken from another instance
        /// of protocol object.
        /// </summary>
        public EventDtmfSentData(string dtmfDigits, string accessNumber, int addressInfoStatus,
                                 AddressInfoType addressInfoType, AddressType addressType, string agentID,
                                 AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID,
                                 CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities,
                                 Cause cause, int clientID, string collectedDigits, ConnectionId connID,
                                 string customerID, string dNIS, int errorCode, string errorMessage,
                                 KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID,
                                 ForwardMode forwardMode, string homeLocation, int lastCollectedDigit,
                                 ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType,
                                 MakeCallType makeCallType, MonitorNextCallType monitorNextCallType,
                                 long networkCallID, NetworkCallState networkCallState, string networkDestDN,
                                 NetworkDestState networkDestState, int networkNodeID, string networkOrigDN,
                                 NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole,
                                 string otherQueue, int otherTrunk, string place, ConnectionId previousConnID,
                                 int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode,
                                 RouteType routeType, ServerRole serverRole, string serverVersion,
                                 string serverXCapabilities, int sessionID, string thirdPartyDN,
                                 DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN,
                                 DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout,
                                 ConnectionId transferConnID, int transferredNetworkCallID,
                                 int transferredNetworkNodeID, KeyValueCollection treatmentParameters,
                                 TreatmentType treatmentType, KeyValueCollection userData, int userEvent,
                                 int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid,
                                 string partyUuid, string refCallUuid, Reliability reliability,
                                 long serverStartTime, long eventSequenceNumber, MediaType mediaType,
                                 CallType localCallType, CallType propagatedCallType, string subscriptionID,
                                 CallHistoryInfo callHistory, TimeStamp time):this()
        {
            // Stores every argument under its attribute key, null arguments included. Afterwards
            // each of these keys is present, so each typed getter returns exactly the argument
            // passed, never the NullValues fallback, and the codec-backed getters skip the parser
            // for these keys. ReferenceID is not among the parameters, so it stays absent and
            // RetrieveReference returns null until it is set.
            properties["DtmfDigits"] = dtmfDigits;
            properties["AccessNumber"] = accessNumber;
            // An int argument is boxed as Int32 here, which matches the (System.Int32) unboxing in
            // the AddressInfoStatus getter. A value written straight into Properties as a long
            // would instead throw InvalidCastException on read.
            properties["AddressInfoStatus"] = addressInfoStatus;
            properties["AddressInfoType"] = addressInfoType;
            properties["AddressType"] = addressType;
            properties["AgentID"] = agentID;
            properties["AgentWorkMode"] = agentWorkMode;
            properties["ANI"] = aNI;
            properties["ApplicationName"] = applicationName;
            // callID is boxed as Int32. For example, passing 7 stores a boxed 7, and CallID then
            // returns 7 without consulting NullValues.
            properties["CallID"] = callID;
            properties["CallInfoType"] = callInfoType;
            properties["CallState"] = callState;
            properties["CallType"] = callType;
            // Capabilities is codec-backed, but because the key now exists, its getter returns
            // this argument and never calls lazyParser.Parse for it.
            properties["Capabilities"] = capabilities;
            properties["Cause"] = cause;
            properties["ClientID"] = clientID;
            properties["CollectedDigits"] = collectedDigits;
            // Once this key is stored, the ConnID getter skips the lazy parser, even when the
            // argument is null.
            properties["ConnID"] = connID;
            properties["CustomerID"] = customerID;
            properties["DNIS"] = dNIS;
            properties["ErrorCode"] = errorCode;
            properties["ErrorMessage"] = errorMessage;
            // Extensions, Reasons, TreatmentParameters and UserData are all stored as the
            // KeyValueCollection references passed in.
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
            // networkCallID is a long, so this entry is a boxed Int64. That matches the Int64
            // table entry, the getter's unboxing and the indexer branch.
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
            // registrationCode has the ServerRole type, the same enum as serverRole stored a
            // couple of entries later, and the table describes both with typeof(ServerRole).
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
            // Unlike networkCallID, transferredNetworkCallID is an int, so this entry is a boxed
            // Int32, and its getter unboxes it as Int32.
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
            // serverStartTime and the eventSequenceNumber that follows are longs and are stored as
            // boxed Int64, matching their Int64 getters.
            properties["ServerStartTime"] = serverStartTime;
            properties["EventSequenceNumber"] = eventSequenceNumber;
            properties["MediaType"] = mediaType;
            // localCallType and propagatedCallType reuse the CallType enum under their own keys,
            // separate from the CallType key.
            properties["LocalCallType"] = localCallType;
            properties["PropagatedCallType"] = propagatedCallType;
            properties["SubscriptionID"] = subscriptionID;
            // CallHistory and Time are stored here like the rest. The indexer setter has no branch
            // for either, so later changes to them go through their typed properties or the
            // Properties dictionary.
            properties["CallHistory"] = callHistory;
            properties["Time"] = time;
        }

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, so
        /// attrsInfo is full before any AttrsInfo read. Every seven-argument entry passes the key's
        /// runtime type, the key prefixed with "Attribute", a tag string and four booleans. The
        /// last two entries use a shorter form.
        /// </summary>
        static EventDtmfSentData()
        {
            // A Hashtable built with no arguments compares its string keys case-sensitively, the
            // same as the instance dictionary.
            attrsInfo = new Hashtable();

            // In this table, only this entry passes true as its first boolean argument. Every
            // other seven-argument entry passes false, false, true, false.
            attrsInfo["DtmfDigits"] = new AttributeInfo(typeof (System.String), "AttributeDtmfDigits",
                                                        "68",
                                                        true,
                                                        false,
                                                        true,
                                                        false);
            // The typeof argument for a string attribute must stay System.String to match the
            // (System.String) casts in the getter and the indexer branch.
            attrsInfo["AccessNumber"] = new AttributeInfo(typeof (System.String), "AttributeAccessNumber",
                                                          "90",
                                                          false,
                                                          false,
                                                          true,
                                                          false);
            // The Int32 type given here matches the unboxing cast in the AddressInfoStatus getter
            // and its indexer branch. Changing one without the others makes reads or indexer
            // writes throw InvalidCastException.
            attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof (System.Int32), "AttributeAddressInfoStatus",
                                                               "57",
                                                               false,
                                                               false,
                                                               true,
                                                               false);
            // Enum attributes are described by the enum type itself, so the getter and the indexer
            // branch cast to the same enum.
            attrsInfo["AddressInfoType"] = new AttributeInfo(typeof (AddressInfoType), "AttributeAddressInfoType",
                                                             "56",
                                                             false,
                                                             false,
                                                             true,
                                                             false);
            attrsInfo["AddressType"] = new AttributeInfo(typeof (AddressType), "AttributeAddressType",
                                                         "47",
                                                         false,
                                                         false,
                                                         true,
                                                         false);
            attrsInfo["AgentID"] = new AttributeInfo(typeof (System.String), "AttributeAgentID",
                                                     "14",
                                                     false,
                                                     false,
                                                     true,
                                                     false);
            // AgentWorkMode is a plain AttributeInfo entry, so its getter reads only the
            // dictionary and never consults the parser.
            attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof (AgentWorkMode), "AttributeAgentWorkMode",
                                                           "16",
                                                           false,
                                                           false,
                                                           true,
                                                           false);
            attrsInfo["ANI"] = new AttributeInfo(typeof (System.String), "AttributeANI",
                                                 "19",
                                                 false,
                                                 false,
                                                 true,
                                                 false);
            attrsInfo["ApplicationName"] = new AttributeInfo(typeof (System.String), "AttributeApplicationName",
                                                             "64",
                                                             false,
                                                             false,
                                                             true,
                                                             false);
            // CallID is registered as Int32, matching the int parameter of the long constructor
            // and the int property type.
            attrsInfo["CallID"] = new AttributeInfo(typeof (System.Int32), "AttributeCallID",
                                                    "3",
                                                    false,
                                                    false,
                                                    true,
                                                    false);
            attrsInfo["CallInfoType"] = new AttributeInfo(typeof (CallInfoType), "AttributeCallInfoType",
                                                          "74",
                                                          false,
                                                          false,
                                                          true,
                                                          false);
            attrsInfo["CallState"] = new AttributeInfo(typeof (System.Int32), "AttributeCallState",
                                                       "13",
                                                       false,
                                                       false,
                                                       true,
                                                       false);
            attrsInfo["CallType"] = new AttributeInfo(typeof (CallType), "AttributeCallType",
                                                      "54",
                                                      false,
                                                      false,
                                                      true,
                                                      false);
            // One of the ten entries registered through CodecAttributeInfo, here with
            // EventMaskCodec. Exactly these ten attributes have getters that ask lazyParser to
            // parse a pending value before reading the dictionary.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<Voice.Protocols.Internal.EventMaskCodec>(typeof (EventMask), "AttributeCapabilities",
                                                              "63",
                                                              false,
                                                              false,
                                                              true,
                                                              false);
            // Cause uses a plain AttributeInfo, so no lazy parsing happens for it.
            attrsInfo["Cause"] = new AttributeInfo(typeof (Cause), "AttributeCause",
                                                   "114",
                                                   false,
                                                   false,
                                                   true,
                                                   false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof (System.Int32), "AttributeClientID",
                                                      "102",
                                                      false,
                                                      false,
                                                      true,
                                                      false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof (System.String), "AttributeCollectedDigits",
                                                             "43",
                                                             false,
                                                             false,
                                                             true,
                                                             false);
            // ConnectionIdCodec also backs the FirstTransferConnID, LastTransferConnID,
            // PreviousConnID and TransferConnID entries, and each of the five has a lazy-parsing
            // getter.
            attrsInfo["ConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof (ConnectionId), "AttributeConnID",
                                                      "9",
                                                      false,
                                                      false,
                                                      true,
                                                      false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof (System.String), "AttributeCustomerID",
                                                        "76",
                                                        false,
                                                        false,
                                                        true,
                                                        false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof (System.String), "AttributeDNIS",
                                                  "18",
                                                  false,
                                                  false,
                                                  true,
                                                  false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof (System.Int32), "AttributeErrorCode",
                                                       "46",
                                                       false,
                                                       false,
                                                       true,
                                                       false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof (System.String), "AttributeErrorMessage",
                                                          "1",
                                                          false,
                                                          false,
                                                          true,
                                                          false);
            // KeyValueCodec also backs Reasons, TreatmentParameters and UserData, so these four
            // KeyValueCollection attributes all take the lazy path.
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "AttributeExtensions",
                                                      "53",
                                                      false,
                                                      false,
                                                      true,
                                                      false);
            attrsInfo["FileHandle"] = new AttributeInfo(typeof (System.Int32), "AttributeFileHandle",
                                                        "34",
                                                        false,
                                                        false,
                                                        true,
                                                        false);
            // Codec-backed like ConnID. Its getter follows the same parse-if-pending sequence.
            attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof (ConnectionId), "AttributeFirstTransferConnID",
                                                               "106",
                                                               false,
                                                               false,
                                                               true,
                                                               false);
            attrsInfo["ForwardMode"] = new AttributeInfo(typeof (ForwardMode), "AttributeForwardMode",
                                                         "67",
                                                         false,
                                                         false,
                                                         true,
                                                         false);
            attrsInfo["HomeLocation"] = new AttributeInfo(typeof (System.String), "AttributeHomeLocation",
                                                          "75",
                                                          false,
                                                          false,
                                                          true,
                                                          false);
            attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof (System.Int32), "AttributeLastCollectedDigit",
                                                                "44",
                                                                false,
                                                                false,
                                                                true,
                                                                false);
            // Codec-backed. Setting this property before the first read stores the value and
            // prevents any parse of the pending one.
            attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof (ConnectionId), "AttributeLastTransferConnID",
                                                               "107",
                                                               false,
                                                               false,
                                                               true,
                                                               false);
            attrsInfo["Location"] = new AttributeInfo(typeof (System.String), "AttributeLocation",
                                                      "69",
                                                      false,
                                                      false,
                                                      true,
                                                      false);
            attrsInfo["LocationInfoType"] = new AttributeInfo(typeof (LocationInfoType), "AttributeLocationInfoType",
                                                              "98",
                                                              false,
                                                              false,
                                                              true,
                                                              false);
            attrsInfo["MakeCallType"] = new AttributeInfo(typeof (MakeCallType), "AttributeMakeCallType",
                                                          "73",
                                                          false,
                                                          false,
                                                          true,
                                                          false);
            attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof (MonitorNextCallType), "AttributeMonitorNextCallType",
                                                                 "101",
                                                                 false,
                                                                 false,
                                                                 true,
                                                                 false);
            // Registered as Int64. Example: an indexer write of "NetworkCallID" with a boxed int 5
            // throws InvalidCastException, because that branch unboxes to Int64. A boxed 5L is
            // accepted.
            attrsInfo["NetworkCallID"] = new AttributeInfo(typeof (System.Int64), "AttributeNetworkCallID",
                                                           "5",
                                                           false,
                                                           false,
                                                           true,
                                                           false);
            // NetworkCallState, NetworkDestState and NetworkPartyRole each have their own enum
            // type here and in their getters.
            attrsInfo["NetworkCallState"] = new AttributeInfo(typeof (NetworkCallState), "AttributeNetworkCallState",
                                                              "136",
                                                              false,
                                                              false,
                                                              true,
                                                              false);
            attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof (System.String), "AttributeNetworkDestDN",
                                                           "140",
                                                           false,
                                                           false,
                                                           true,
                                                           false);
            attrsInfo["NetworkDestState"] = new AttributeInfo(typeof (NetworkDestState), "AttributeNetworkDestState",
                                                              "137",
                                                              false,
                                                              false,
                                                              true,
                                                              false);
            // NetworkNodeID is an Int32, unlike NetworkCallID.
            attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof (System.Int32), "AttributeNetworkNodeID",
                                                           "6",
                                                           false,
                                                           false,
                                                           true,
                                                           false);
            attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof (System.String), "AttributeNetworkOrigDN",
                                                           "139",
                                                           false,
                                                           false,
                                                           true,
                                                           false);
            attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof (NetworkPartyRole), "AttributeNetworkPartyRole",
                                                              "138",
                                                              false,
                                                              false,
                                                              true,
                                                              false);
            attrsInfo["OtherDN"] = new AttributeInfo(typeof (System.String), "AttributeOtherDN",
                                                     "24",
                                                     false,
                                                     false,
                                                     true,
                                                     false);
            // OtherDNRole, ThirdPartyDNRole and ThisDNRole all use the DNRole enum under different
            // keys.
            attrsInfo["OtherDNRole"] = new AttributeInfo(typeof (DNRole), "AttributeOtherDNRole",
                                                         "27",
                                                         false,
                                                         false,
                                                         true,
                                                         false);
            attrsInfo["OtherQueue"] = new AttributeInfo(typeof (System.String), "AttributeOtherQueue",
                                                        "25",
                                                        false,
                                                        false,
                                                        true,
                                                        false);
            attrsInfo["OtherTrunk"] = new AttributeInfo(typeof (System.Int32), "AttributeOtherTrunk",
                                                        "26",
                                                        false,
                                                        false,
                                                        true,
                                                        false);
            attrsInfo["Place"] = new AttributeInfo(typeof (System.String), "AttributePlace",
                                                   "92",
                                                   false,
                                                   false,
                                                   true,
                                                   false);
            // Codec-backed ConnectionId entry, read lazily like ConnID.
            attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof (ConnectionId), "AttributePreviousConnID",
                                                          "10",
                                                          false,
                                                          false,
                                                          true,
                                                          false);
            attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof (System.Int32), "AttributePrivateMsgID",
                                                          "105",
                                                          false,
                                                          false,
                                                          true,
                                                          false);
            // Codec-backed KeyValueCollection entry, read lazily like Extensions.
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "AttributeReasons",
                                                      "17",
                                                      false,
                                                      false,
                                                      true,
                                                      false);
            attrsInfo["RemoteDN"] = new AttributeInfo(typeof (System.String), "AttributeRemoteDN",
                                                      "72",
                                                      false,
                                                      false,
                                                      true,
                                                      false);
            // ReferenceID appears in this table, in the typed property and in the indexer setter,
            // but not in the long constructor's parameters. RetrieveReference and UpdateReference
            // work through this key.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof (System.Int32), "AttributeReferenceID",
                                                         "2",
                                                         false,
                                                         false,
                                                         true,
                                                         false);
            // Described with typeof(ServerRole), the same enum as the ServerRole entry below,
            // matching the property type.
            attrsInfo["RegistrationCode"] = new AttributeInfo(typeof (ServerRole), "AttributeRegistrationCode",
                                                              "95",
                                                              false,
                                                              false,
                                                              true,
                                                              false);
            attrsInfo["RouteType"] = new AttributeInfo(typeof (RouteType), "AttributeRouteType",
                                                       "60",
                                                       false,
                                                       false,
                                                       true,
                                                       false);
            attrsInfo["ServerRole"] = new AttributeInfo(typeof (ServerRole), "AttributeServerRole",
                                                        "62",
                                                        false,
                                                        false,
                                                        true,
                                                        false);
            attrsInfo["ServerVersion"] = new AttributeInfo(typeof (System.String), "AttributeServerVersion",
                                                           "61",
                                                           false,
                                                           false,
                                                           true,
                                                           false);
            attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof (System.String), "AttributeServerXCapabilities",
                                                                 "135",
                                                                 false,
                                                                 false,
                                                                 true,
                                                                 false);
            attrsInfo["SessionID"] = new AttributeInfo(typeof (System.Int32), "AttributeSessionID",
                                                       "108",
                                                       false,
                                                       false,
                                                       true,
                                                       false);
            attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof (System.String), "AttributeThirdPartyDN",
                                                          "28",
                                                          false,
                                                          false,
                                                          true,
                                                          false);
            attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof (DNRole), "AttributeThirdPartyDNRole",
                                                              "31",
                                                              false,
                                                              false,
                                                              true,
                                                              false);
            attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof (System.String), "AttributeThirdPartyQueue",
                                                             "29",
                                                             false,
                                                             false,
                                                             true,
                                                             false);
            attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof (System.Int32), "AttributeThirdPartyTrunk",
                                                             "30",
                                                             false,
                                                             false,
                                                             true,
                                                             false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof (System.String), "AttributeThisDN",
                                                    "20",
                                                    false,
                                                    false,
                                                    true,
                                                    false);
            attrsInfo["ThisDNRole"] = new AttributeInfo(typeof (DNRole), "AttributeThisDNRole",
                                                        "23",
                                                        false,
                                                        false,
                                                        true,
                                                        false);
            attrsInfo["ThisQueue"] = new AttributeInfo(typeof (System.String), "AttributeThisQueue",
                                                       "21",
                                                       false,
                                                       false,
                                                       true,
                                                       false);
            attrsInfo["ThisTrunk"] = new AttributeInfo(typeof (System.Int32), "AttributeThisTrunk",
                                                       "22",
                                                       false,
                                                       false,
                                                       true,
                                                       false);
            attrsInfo["Timeout"] = new AttributeInfo(typeof (System.Int32), "AttributeTimeout",
                                                     "42",
                                                     false,
                                                     false,
                                                     true,
                                                     false);
            // Codec-backed ConnectionId entry, read lazily.
            attrsInfo["TransferConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof (ConnectionId), "AttributeTransferConnID",
                                                          "11",
                                                          false,
                                                          false,
                                                          true,
                                                          false);
            // Registered as Int32. Unlike NetworkCallID, an indexer write here needs a boxed int,
            // not a long.
            attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof (System.Int32), "AttributeTransferredNetworkCallID",
                                                                      "7",
                                                                      false,
                                                                      false,
                                                                      true,
                                                                      false);
            attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof (System.Int32), "AttributeTransferredNetworkNodeID",
                                                                      "8",
                                                                      false,
                                                                      false,
                                                                      true,
                                                                      false);
            // Codec-backed KeyValueCollection entry, read lazily.
            attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "AttributeTreatmentParameters",
                                                               "84",
                                                               false,
                                                               false,
                                                               true,
                                                               false);
            attrsInfo["TreatmentType"] = new AttributeInfo(typeof (TreatmentType), "AttributeTreatmentType",
                                                           "83",
                                                           false,
                                                           false,
                                                           true,
                                                           false);
            // Codec-backed KeyValueCollection entry, read lazily like Extensions and Reasons.
            attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "AttributeUserData",
                                                    "51",
                                                    false,
                                                    false,
                                                    true,
                                                    false);
            attrsInfo["UserEvent"] = new AttributeInfo(typeof (System.Int32), "AttributeUserEvent",
                                                       "58",
                                                       false,
                                                       false,
                                                       true,
                                                       false);
            attrsInfo["XReferenceID"] = new AttributeInfo(typeof (System.Int32), "AttributeXReferenceID",
                                                          "91",
                                                          false,
                                                          false,
                                                          true,
                                                          false);
            attrsInfo["CallUuid"] = new AttributeInfo(typeof (System.String), "AttributeCallUuid",
                                                      "141",
                                                      false,
                                                      false,
                                                      true,
                                                      false);
            attrsInfo["NewCallUuid"] = new AttributeInfo(typeof (System.String), "AttributeNewCallUuid",
                                                         "142",
                                                         false,
                                                         false,
                                                         true,
                                                         false);
            attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof (System.String), "AttributeOriginalCallUuid",
                                                              "143",
                                                              false,
                                                              false,
                                                              true,
                                                              false);
            attrsInfo["PartyUuid"] = new AttributeInfo(typeof (System.String), "AttributePartyUuid",
                                                       "145",
                                                       false,
                                                       false,
                                                       true,
                                                       false);
            attrsInfo["RefCallUuid"] = new AttributeInfo(typeof (System.String), "AttributeRefCallUuid",
                                                         "144",
                                                         false,
                                                         false,
                                                         true,
                                                         false);
            attrsInfo["Reliability"] = new AttributeInfo(typeof (Reliability), "AttributeReliability",
                                                         "119",
                                                         false,
                                                         false,
                                                         true,
                                                         false);
            // ServerStartTime and EventSequenceNumber are Int64 entries. Their getters and indexer
            // branches unbox as Int64.
            attrsInfo["ServerStartTime"] = new AttributeInfo(typeof (System.Int64), "AttributeServerStartTime",
                                                             "147",
                                                             false,
                                                             false,
                                                             true,
                                                             false);
            attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof (System.Int64), "AttributeEventSequenceNumber",
                                                                 "148",
                                                                 false,
                                                                 false,
                                                                 true,
                                                                 false);
            attrsInfo["MediaType"] = new AttributeInfo(typeof (MediaType), "AttributeMediaType",
                                                       "97",
                                                       false,
                                                       false,
                                                       true,
                                                       false);
            // LocalCallType and PropagatedCallType both name typeof(CallType), matching their
            // CallType properties.
            attrsInfo["LocalCallType"] = new AttributeInfo(typeof (CallType), "AttributeLocalCallType",
                                                           "151",
                                                           false,
                                                           false,
                                                           true,
                                                           false);
            attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof (CallType), "AttributePropagatedCallType",
                                                                "152",
                                                                false,
                                                                false,
                                                                true,
                                                                false);
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof (System.String), "AttributeSubscriptionID",
                                                            "150",
                                                            false,
                                                            false,
                                                            true,
                                                            false);
            // Only CallHistory and Time use this five-argument form, with a null tag and the flags
            // false, true. Neither has a codec, and neither has an indexer setter branch.
            attrsInfo["CallHistory"] = new AttributeInfo(typeof (CallHistoryInfo), "CallHistory", null,
                                                         false,
                                                         true);
            // Time uses the same short form as CallHistory, with its own name and a null tag.
            attrsInfo["Time"] = new AttributeInfo(typeof (TimeStamp), "Time", null,
                                                  false,
                                                  true);
        }

        /// <summary>
        /// Constructor with argument values taken from another instance
        /// of protocol object.
        /// </summary>
        public EventDtmfSentData(TimeStamp time) : this()
        {
            // Only the Time key is stored. Every other typed getter falls back to its NullValues
            // default, except a codec-backed attribute that the parser reports as pending, which
            // is parsed on first read.
            properties["Time"] = time;
        }

        /// <summary>
        /// Gets the value of attribute DtmfDigits
        /// </summary>
        public override string DtmfDigits
        {
            // Reads only the dictionary. A present key returns whatever was stored, null included,
            // and only an absent key reaches NullValues.GetDefault.
            get
            {
                if (properties.Contains("DtmfDigits"))
                {
                    return (System.String) properties["DtmfDigits"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            // Writes straight into the dictionary without the casts the indexer applies.
            // Afterwards the key counts as present even when the value is null.
            set { properties["DtmfDigits"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute AccessNumber
        /// </summary>
        public override string AccessNumber
        {
            // Same read rule as DtmfDigits: a stored entry wins over the string default.
            get
            {
                if (properties.Contains("AccessNumber"))
                {
                    return (System.String) properties["AccessNumber"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["AccessNumber"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute AddressInfoStatus
        /// </summary>
        public override int AddressInfoStatus
        {
            // Unboxes as Int32, so an entry written through Properties as any other boxed numeric
            // type throws InvalidCastException here.
            get
            {
                if (properties.Contains("AddressInfoStatus"))
                {
                    return (System.Int32) properties["AddressInfoStatus"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["AddressInfoStatus"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute AddressInfoType
        /// </summary>
        public override AddressInfoType AddressInfoType
        {
            // Casts the stored object to AddressInfoType, so it needs an entry stored as that
            // enum.
            get
            {
                if (properties.Contains("AddressInfoType"))
                {
                    return (AddressInfoType) properties["AddressInfoType"];
                }
                return (AddressInfoType) NullValues.GetDefault(typeof (AddressInfoType));
            }
            set { properties["AddressInfoType"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute AddressType
        /// </summary>
        public override AddressType AddressType
        {
            // Reads the AddressType key, which is separate from AddressInfoType despite the
            // similar name.
            get
            {
                if (properties.Contains("AddressType"))
                {
                    return (AddressType) properties["AddressType"];
                }
                return (AddressType) NullValues.GetDefault(typeof (AddressType));
            }
            set { properties["AddressType"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute AgentID
        /// </summary>
        public override string AgentID
        {
            // A string getter: a present key returns the stored string or null, and an absent key
            // returns the default for System.String.
            get
            {
                if (properties.Contains("AgentID"))
                {
                    return (System.String) properties["AgentID"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["AgentID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute AgentWorkMode
        /// </summary>
        public override AgentWorkMode AgentWorkMode
        {
            // An enum getter on a plain entry: no parser involvement, and an absent key falls back
            // to the AgentWorkMode default.
            get
            {
                if (properties.Contains("AgentWorkMode"))
                {
                    return (AgentWorkMode) properties["AgentWorkMode"];
                }
                return (AgentWorkMode) NullValues.GetDefault(typeof (AgentWorkMode));
            }
            set { properties["AgentWorkMode"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ANI
        /// </summary>
        public override string ANI
        {
            // Same string rule as AgentID, keyed on the upper-case name "ANI".
            get
            {
                if (properties.Contains("ANI"))
                {
                    return (System.String) properties["ANI"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["ANI"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ApplicationName
        /// </summary>
        public override string ApplicationName
        {
            // Stored as a string. The long constructor always sets this key, even when the
            // argument is null.
            get
            {
                if (properties.Contains("ApplicationName"))
                {
                    return (System.String) properties["ApplicationName"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["ApplicationName"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute CallID
        /// </summary>
        public override int CallID
        {
            // Unboxes as Int32. An instance built with only a TimeStamp has no CallID key and
            // returns the Int32 default.
            get
            {
                if (properties.Contains("CallID"))
                {
                    return (System.Int32) properties["CallID"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["CallID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute CallInfoType
        /// </summary>
        public override CallInfoType CallInfoType
        {
            // Enum read with no lazy parsing.
            get
            {
                if (properties.Contains("CallInfoType"))
                {
                    return (CallInfoType) properties["CallInfoType"];
                }
                return (CallInfoType) NullValues.GetDefault(typeof (CallInfoType));
            }
            set { properties["CallInfoType"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute CallState
        /// </summary>
        public override int CallState
        {
            // CallState is an Int32 key rather than an enum, so the getter unboxes an int.
            get
            {
                if (properties.Contains("CallState"))
                {
                    return (System.Int32) properties["CallState"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["CallState"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute CallType
        /// </summary>
        public override CallType CallType
        {
            // CallType is read under its own key, separate from LocalCallType and
            // PropagatedCallType, which share the enum.
            get
            {
                if (properties.Contains("CallType"))
                {
                    return (CallType) properties["CallType"];
                }
                return (CallType) NullValues.GetDefault(typeof (CallType));
            }
            set { properties["CallType"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute Capabilities
        /// </summary>
        public override EventMask Capabilities
        {
            // Codec-backed getter. The parser is asked only when it reports the attribute and the
            // dictionary has no entry yet, so a value already set or parsed is never parsed again.
            get
            {
                // Both conditions matter: without the Contains check, a value assigned through the
                // setter would be parsed over. The parser is skipped for attributes it does not
                // hold.
                if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
                {
                    lazyParser.Parse("Capabilities");
                }
                // Checks again after parsing, so a value counts as present only if Parse stored it
                // under this key. Otherwise the NullValues default is returned.
                if (properties.Contains("Capabilities"))
                {
                    return (EventMask) properties["Capabilities"];
                }
                return (EventMask) NullValues.GetDefault(typeof (EventMask));
            }
            set { properties["Capabilities"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute Cause
        /// </summary>
        public override Cause Cause
        {
            // Plain enum read. Cause is never lazily parsed.
            get
            {
                if (properties.Contains("Cause"))
                {
                    return (Cause) properties["Cause"];
                }
                return (Cause) NullValues.GetDefault(typeof (Cause));
            }
            set { properties["Cause"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ClientID
        /// </summary>
        public override int ClientID
        {
            // Int32 read with the usual unboxing rule.
            get
            {
                if (properties.Contains("ClientID"))
                {
                    return (System.Int32) properties["ClientID"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["ClientID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute CollectedDigits
        /// </summary>
        public override string CollectedDigits
        {
            // String read under the CollectedDigits key, independent of LastCollectedDigit, which
            // is an Int32.
            get
            {
                if (properties.Contains("CollectedDigits"))
                {
                    return (System.String) properties["CollectedDigits"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["CollectedDigits"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ConnID
        /// </summary>
        public override ConnectionId ConnID
        {
            // Example: if ConnID is still pending in a decoded message, the first read finds no
            // key, calls Parse("ConnID") and returns what was stored. A second read finds the key
            // and skips the parser. A ConnID assigned before any read is returned as assigned, and
            // the pending one is never parsed.
            get
            {
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                {
                    lazyParser.Parse("ConnID");
                }
                if (properties.Contains("ConnID"))
                {
                    return (ConnectionId) properties["ConnID"];
                }
                return (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
            }
            set { properties["ConnID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute CustomerID
        /// </summary>
        public override string CustomerID
        {
            // Plain string read.
            get
            {
                if (properties.Contains("CustomerID"))
                {
                    return (System.String) properties["CustomerID"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["CustomerID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute DNIS
        /// </summary>
        public override string DNIS
        {
            // Plain string read keyed "DNIS".
            get
            {
                if (properties.Contains("DNIS"))
                {
                    return (System.String) properties["DNIS"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["DNIS"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ErrorCode
        /// </summary>
        public override int ErrorCode
        {
            // Int32 read. An absent ErrorCode yields the Int32 default from NullValues, not an
            // exception.
            get
            {
                if (properties.Contains("ErrorCode"))
                {
                    return (System.Int32) properties["ErrorCode"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["ErrorCode"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ErrorMessage
        /// </summary>
        public override string ErrorMessage
        {
            // Plain string read, paired with ErrorCode.
            get
            {
                if (properties.Contains("ErrorMessage"))
                {
                    return (System.String) properties["ErrorMessage"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["ErrorMessage"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute Extensions
        /// </summary>
        public override KeyValueCollection Extensions
        {
            // Codec-backed KeyValueCollection getter following the same parse-if-pending sequence
            // as Capabilities.
            get
            {
                // Skips parsing when a collection is already stored, so the collection returned is
                // the one held in the dictionary.
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                {
                    lazyParser.Parse("Extensions");
                }
                if (properties.Contains("Extensions"))
                {
                    return (KeyValueCollection) properties["Extensions"];
                }
                return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
            }
            set { properties["Extensions"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute FileHandle
        /// </summary>
        public override int FileHandle
        {
            // Int32 read with the usual unboxing rule.
            get
            {
                if (properties.Contains("FileHandle"))
                {
                    return (System.Int32) properties["FileHandle"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["FileHandle"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute FirstTransferConnID
        /// </summary>
        public override ConnectionId FirstTransferConnID
        {
            // Codec-backed ConnectionId getter. It parses only when pending and not yet stored.
            get
            {
                if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
                {
                    lazyParser.Parse("FirstTransferConnID");
                }
                if (properties.Contains("FirstTransferConnID"))
                {
                    return (ConnectionId) properties["FirstTransferConnID"];
                }
                return (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
            }
            set { properties["FirstTransferConnID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ForwardMode
        /// </summary>
        public override ForwardMode ForwardMode
        {
            // Plain enum read.
            get
            {
                if (properties.Contains("ForwardMode"))
                {
                    return (ForwardMode) properties["ForwardMode"];
                }
                return (ForwardMode) NullValues.GetDefault(typeof (ForwardMode));
            }
            set { properties["ForwardMode"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute HomeLocation
        /// </summary>
        public override string HomeLocation
        {
            // Plain string read.
            get
            {
                if (properties.Contains("HomeLocation"))
                {
                    return (System.String) properties["HomeLocation"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["HomeLocation"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute LastCollectedDigit
        /// </summary>
        public override int LastCollectedDigit
        {
            // Int32 read, separate from the string CollectedDigits.
            get
            {
                if (properties.Contains("LastCollectedDigit"))
                {
                    return (System.Int32) properties["LastCollectedDigit"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["LastCollectedDigit"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute LastTransferConnID
        /// </summary>
        public override ConnectionId LastTransferConnID
        {
            // Codec-backed ConnectionId getter with the same lazy sequence as ConnID.
            get
            {
                if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
                {
                    lazyParser.Parse("LastTransferConnID");
                }
                if (properties.Contains("LastTransferConnID"))
                {
                    return (ConnectionId) properties["LastTransferConnID"];
                }
                return (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
            }
            set { properties["LastTransferConnID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute Location
        /// </summary>
        public override string Location
        {
            // Plain string read under "Location", separate from HomeLocation.
            get
            {
                if (properties.Contains("Location"))
                {
                    return (System.String) properties["Location"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["Location"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute LocationInfoType
        /// </summary>
        public override LocationInfoType LocationInfoType
        {
            // Plain enum read.
            get
            {
                if (properties.Contains("LocationInfoType"))
                {
                    return (LocationInfoType) properties["LocationInfoType"];
                }
                return (LocationInfoType) NullValues.GetDefault(typeof (LocationInfoType));
            }
            set { properties["LocationInfoType"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute MakeCallType
        /// </summary>
        public override MakeCallType MakeCallType
        {
            // Plain enum read.
            get
            {
                if (properties.Contains("MakeCallType"))
                {
                    return (MakeCallType) properties["MakeCallType"];
                }
                return (MakeCallType) NullValues.GetDefault(typeof (MakeCallType));
            }
            set { properties["MakeCallType"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute MonitorNextCallType
        /// </summary>
        public override MonitorNextCallType MonitorNextCallType
        {
            // Plain enum read.
            get
            {
                if (properties.Contains("MonitorNextCallType"))
                {
                    return (MonitorNextCallType) properties["MonitorNextCallType"];
                }
                return (MonitorNextCallType) NullValues.GetDefault(typeof (MonitorNextCallType));
            }
            set { properties["MonitorNextCallType"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute NetworkCallID
        /// </summary>
        public override long NetworkCallID
        {
            // Unboxes as Int64. A boxed Int32 stored through Properties under this key would throw
            // InvalidCastException.
            get
            {
                if (properties.Contains("NetworkCallID"))
                {
                    return (System.Int64) properties["NetworkCallID"];
                }
                return (System.Int64) NullValues.GetDefault(typeof (System.Int64));
            }
            set { properties["NetworkCallID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute NetworkCallState
        /// </summary>
        public override NetworkCallState NetworkCallState
        {
            // Plain enum read.
            get
            {
                if (properties.Contains("NetworkCallState"))
                {
                    return (NetworkCallState) properties["NetworkCallState"];
                }
                return (NetworkCallState) NullValues.GetDefault(typeof (NetworkCallState));
            }
            set { properties["NetworkCallState"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute NetworkDestDN
        /// </summary>
        public override string NetworkDestDN
        {
            // Plain string read.
            get
            {
                if (properties.Contains("NetworkDestDN"))
                {
                    return (System.String) properties["NetworkDestDN"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["NetworkDestDN"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute NetworkDestState
        /// </summary>
        public override NetworkDestState NetworkDestState
        {
            // Plain enum read.
            get
            {
                if (properties.Contains("NetworkDestState"))
                {
                    return (NetworkDestState) properties["NetworkDestState"];
                }
                return (NetworkDestState) NullValues.GetDefault(typeof (NetworkDestState));
            }
            set { properties["NetworkDestState"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute NetworkNodeID
        /// </summary>
        public override int NetworkNodeID
        {
            // Int32 read, unlike the Int64 NetworkCallID.
            get
            {
                if (properties.Contains("NetworkNodeID"))
                {
                    return (System.Int32) properties["NetworkNodeID"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["NetworkNodeID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute NetworkOrigDN
        /// </summary>
        public override string NetworkOrigDN
        {
            // Plain string read.
            get
            {
                if (properties.Contains("NetworkOrigDN"))
                {
                    return (System.String) properties["NetworkOrigDN"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["NetworkOrigDN"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute NetworkPartyRole
        /// </summary>
        public override NetworkPartyRole NetworkPartyRole
        {
            // Plain enum read.
            get
            {
                if (properties.Contains("NetworkPartyRole"))
                {
                    return (NetworkPartyRole) properties["NetworkPartyRole"];
                }
                return (NetworkPartyRole) NullValues.GetDefault(typeof (NetworkPartyRole));
            }
            set { properties["NetworkPartyRole"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute OtherDN
        /// </summary>
        public override string OtherDN
        {
            // Plain string read.
            get
            {
                if (properties.Contains("OtherDN"))
                {
                    return (System.String) properties["OtherDN"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["OtherDN"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute OtherDNRole
        /// </summary>
        public override DNRole OtherDNRole
        {
            // DNRole read under the OtherDNRole key.
            get
            {
                if (properties.Contains("OtherDNRole"))
                {
                    return (DNRole) properties["OtherDNRole"];
                }
                return (DNRole) NullValues.GetDefault(typeof (DNRole));
            }
            set { properties["OtherDNRole"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute OtherQueue
        /// </summary>
        public override string OtherQueue
        {
            // Plain string read.
            get
            {
                if (properties.Contains("OtherQueue"))
                {
                    return (System.String) properties["OtherQueue"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["OtherQueue"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute OtherTrunk
        /// </summary>
        public override int OtherTrunk
        {
            // Int32 read.
            get
            {
                if (properties.Contains("OtherTrunk"))
                {
                    return (System.Int32) properties["OtherTrunk"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["OtherTrunk"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute Place
        /// </summary>
        public override string Place
        {
            // Plain string read.
            get
            {
                if (properties.Contains("Place"))
                {
                    return (System.String) properties["Place"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["Place"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute PreviousConnID
        /// </summary>
        public override ConnectionId PreviousConnID
        {
            // Codec-backed ConnectionId getter. It parses only when pending and not yet stored.
            get
            {
                if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
                {
                    lazyParser.Parse("PreviousConnID");
                }
                if (properties.Contains("PreviousConnID"))
                {
                    return (ConnectionId) properties["PreviousConnID"];
                }
                return (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
            }
            set { properties["PreviousConnID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute PrivateMsgID
        /// </summary>
        public override int PrivateMsgID
        {
            // Int32 read.
            get
            {
                if (properties.Contains("PrivateMsgID"))
                {
                    return (System.Int32) properties["PrivateMsgID"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["PrivateMsgID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute Reasons
        /// </summary>
        public override KeyValueCollection Reasons
        {
            // Codec-backed KeyValueCollection getter with the lazy sequence.
            get
            {
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                {
                    lazyParser.Parse("Reasons");
                }
                if (properties.Contains("Reasons"))
                {
                    return (KeyValueCollection) properties["Reasons"];
                }
                return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
            }
            set { properties["Reasons"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute RemoteDN
        /// </summary>
        public override string RemoteDN
        {
            // Plain string read.
            get
            {
                if (properties.Contains("RemoteDN"))
                {
                    return (System.String) properties["RemoteDN"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["RemoteDN"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ReferenceID
        /// </summary>
        public override int ReferenceID
        {
            // Int32 read of the key that RetrieveReference checks for presence. An absent key
            // returns the NullValues default here, which is why RetrieveReference tests Contains
            // itself first.
            get
            {
                if (properties.Contains("ReferenceID"))
                {
                    return (System.Int32) properties["ReferenceID"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            // UpdateReference writes through this setter, so a reference update lands in the same
            // dictionary entry that the indexer and Properties expose.
            set { properties["ReferenceID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute RegistrationCode
        /// </summary>
        public override ServerRole RegistrationCode
        {
            // Reads ServerRole values stored under RegistrationCode, which is independent of the
            // ServerRole key.
            get
            {
                if (properties.Contains("RegistrationCode"))
                {
                    return (ServerRole) properties["RegistrationCode"];
                }
                return (ServerRole) NullValues.GetDefault(typeof (ServerRole));
            }
            set { properties["RegistrationCode"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute RouteType
        /// </summary>
        public override RouteType RouteType
        {
            // Plain enum read.
            get
            {
                if (properties.Contains("RouteType"))
                {
                    return (RouteType) properties["RouteType"];
                }
                return (RouteType) NullValues.GetDefault(typeof (RouteType));
            }
            set { properties["RouteType"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ServerRole
        /// </summary>
        public override ServerRole ServerRole
        {
            // Plain enum read under the ServerRole key.
            get
            {
                if (properties.Contains("ServerRole"))
                {
                    return (ServerRole) properties["ServerRole"];
                }
                return (ServerRole) NullValues.GetDefault(typeof (ServerRole));
            }
            set { properties["ServerRole"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ServerVersion
        /// </summary>
        public override string ServerVersion
        {
            // Plain string read.
            get
            {
                if (properties.Contains("ServerVersion"))
                {
                    return (System.String) properties["ServerVersion"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["ServerVersion"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ServerXCapabilities
        /// </summary>
        public override string ServerXCapabilities
        {
            // Plain string read.
            get
            {
                if (properties.Contains("ServerXCapabilities"))
                {
                    return (System.String) properties["ServerXCapabilities"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["ServerXCapabilities"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute SessionID
        /// </summary>
        public override int SessionID
        {
            // Int32 read.
            get
            {
                if (properties.Contains("SessionID"))
                {
                    return (System.Int32) properties["SessionID"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["SessionID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ThirdPartyDN
        /// </summary>
        public override string ThirdPartyDN
        {
            // Plain string read.
            get
            {
                if (properties.Contains("ThirdPartyDN"))
                {
                    return (System.String) properties["ThirdPartyDN"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["ThirdPartyDN"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ThirdPartyDNRole
        /// </summary>
        public override DNRole ThirdPartyDNRole
        {
            // DNRole read under ThirdPartyDNRole.
            get
            {
                if (properties.Contains("ThirdPartyDNRole"))
                {
                    return (DNRole) properties["ThirdPartyDNRole"];
                }
                return (DNRole) NullValues.GetDefault(typeof (DNRole));
            }
            set { properties["ThirdPartyDNRole"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ThirdPartyQueue
        /// </summary>
        public override string ThirdPartyQueue
        {
            // Plain string read.
            get
            {
                if (properties.Contains("ThirdPartyQueue"))
                {
                    return (System.String) properties["ThirdPartyQueue"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["ThirdPartyQueue"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ThirdPartyTrunk
        /// </summary>
        public override int ThirdPartyTrunk
        {
            // Int32 read.
            get
            {
                if (properties.Contains("ThirdPartyTrunk"))
                {
                    return (System.Int32) properties["ThirdPartyTrunk"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["ThirdPartyTrunk"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ThisDN
        /// </summary>
        public override string ThisDN
        {
            // Plain string read.
            get
            {
                if (properties.Contains("ThisDN"))
                {
                    return (System.String) properties["ThisDN"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["ThisDN"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ThisDNRole
        /// </summary>
        public override DNRole ThisDNRole
        {
            // DNRole read under ThisDNRole.
            get
            {
                if (properties.Contains("ThisDNRole"))
                {
                    return (DNRole) properties["ThisDNRole"];
                }
                return (DNRole) NullValues.GetDefault(typeof (DNRole));
            }
            set { properties["ThisDNRole"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ThisQueue
        /// </summary>
        public override string ThisQueue
        {
            // Plain string read.
            get
            {
                if (properties.Contains("ThisQueue"))
                {
                    return (System.String) properties["ThisQueue"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["ThisQueue"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ThisTrunk
        /// </summary>
        public override int ThisTrunk
        {
            // Int32 read.
            get
            {
                if (properties.Contains("ThisTrunk"))
                {
                    return (System.Int32) properties["ThisTrunk"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["ThisTrunk"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute Timeout
        /// </summary>
        public override int Timeout
        {
            // Int32 read. Timeout has no special range handling here, so the stored number is
            // returned as is.
            get
            {
                if (properties.Contains("Timeout"))
                {
                    return (System.Int32) properties["Timeout"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["Timeout"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute TransferConnID
        /// </summary>
        public override ConnectionId TransferConnID
        {
            // Codec-backed ConnectionId getter with the lazy sequence.
            get
            {
                if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
                {
                    lazyParser.Parse("TransferConnID");
                }
                if (properties.Contains("TransferConnID"))
                {
                    return (ConnectionId) properties["TransferConnID"];
                }
                return (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
            }
            set { properties["TransferConnID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute TransferredNetworkCallID
        /// </summary>
        public override int TransferredNetworkCallID
        {
            // Int32 read, unlike the Int64 NetworkCallID.
            get
            {
                if (properties.Contains("TransferredNetworkCallID"))
                {
                    return (System.Int32) properties["TransferredNetworkCallID"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["TransferredNetworkCallID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute TransferredNetworkNodeID
        /// </summary>
        public override int TransferredNetworkNodeID
        {
            // Int32 read.
            get
            {
                if (properties.Contains("TransferredNetworkNodeID"))
                {
                    return (System.Int32) properties["TransferredNetworkNodeID"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["TransferredNetworkNodeID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute TreatmentParameters
        /// </summary>
        public override KeyValueCollection TreatmentParameters
        {
            // Codec-backed KeyValueCollection getter with the lazy sequence.
            get
            {
                if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
                {
                    lazyParser.Parse("TreatmentParameters");
                }
                if (properties.Contains("TreatmentParameters"))
                {
                    return (KeyValueCollection) properties["TreatmentParameters"];
                }
                return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
            }
            set { properties["TreatmentParameters"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute TreatmentType
        /// </summary>
        public override TreatmentType TreatmentType
        {
            // Plain enum read.
            get
            {
                if (properties.Contains("TreatmentType"))
                {
                    return (TreatmentType) properties["TreatmentType"];
                }
                return (TreatmentType) NullValues.GetDefault(typeof (TreatmentType));
            }
            set { properties["TreatmentType"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute UserData
        /// </summary>
        public override KeyValueCollection UserData
        {
            // Codec-backed KeyValueCollection getter. A pending UserData is parsed on first read
            // only if nothing was stored under the key first.
            get
            {
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
                {
                    lazyParser.Parse("UserData");
                }
                if (properties.Contains("UserData"))
                {
                    return (KeyValueCollection) properties["UserData"];
                }
                return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
            }
            set { properties["UserData"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute UserEvent
        /// </summary>
        public override int UserEvent
        {
            // Int32 read.
            get
            {
                if (properties.Contains("UserEvent"))
                {
                    return (System.Int32) properties["UserEvent"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["UserEvent"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute XReferenceID
        /// </summary>
        public override int XReferenceID
        {
            // Int32 read, independent of ReferenceID.
            get
            {
                if (properties.Contains("XReferenceID"))
                {
                    return (System.Int32) properties["XReferenceID"];
                }
                return (System.Int32) NullValues.GetDefault(typeof (System.Int32));
            }
            set { properties["XReferenceID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute CallUuid
        /// </summary>
        public override string CallUuid
        {
            // Plain string read.
            get
            {
                if (properties.Contains("CallUuid"))
                {
                    return (System.String) properties["CallUuid"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["CallUuid"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute NewCallUuid
        /// </summary>
        public override string NewCallUuid
        {
            // Plain string read.
            get
            {
                if (properties.Contains("NewCallUuid"))
                {
                    return (System.String) properties["NewCallUuid"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["NewCallUuid"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute OriginalCallUuid
        /// </summary>
        public override string OriginalCallUuid
        {
            // Plain string read.
            get
            {
                if (properties.Contains("OriginalCallUuid"))
                {
                    return (System.String) properties["OriginalCallUuid"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["OriginalCallUuid"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute PartyUuid
        /// </summary>
        public override string PartyUuid
        {
            // Plain string read.
            get
            {
                if (properties.Contains("PartyUuid"))
                {
                    return (System.String) properties["PartyUuid"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["PartyUuid"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute RefCallUuid
        /// </summary>
        public override string RefCallUuid
        {
            // Plain string read.
            get
            {
                if (properties.Contains("RefCallUuid"))
                {
                    return (System.String) properties["RefCallUuid"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["RefCallUuid"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute Reliability
        /// </summary>
        public override Reliability Reliability
        {
            // Plain enum read.
            get
            {
                if (properties.Contains("Reliability"))
                {
                    return (Reliability) properties["Reliability"];
                }
                return (Reliability) NullValues.GetDefault(typeof (Reliability));
            }
            set { properties["Reliability"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute ServerStartTime
        /// </summary>
        public override long ServerStartTime
        {
            // Int64 read.
            get
            {
                if (properties.Contains("ServerStartTime"))
                {
                    return (System.Int64) properties["ServerStartTime"];
                }
                return (System.Int64) NullValues.GetDefault(typeof (System.Int64));
            }
            set { properties["ServerStartTime"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute EventSequenceNumber
        /// </summary>
        public override long EventSequenceNumber
        {
            // Int64 read, matching the long constructor parameter.
            get
            {
                if (properties.Contains("EventSequenceNumber"))
                {
                    return (System.Int64) properties["EventSequenceNumber"];
                }
                return (System.Int64) NullValues.GetDefault(typeof (System.Int64));
            }
            set { properties["EventSequenceNumber"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute MediaType
        /// </summary>
        public override MediaType MediaType
        {
            // Plain enum read.
            get
            {
                if (properties.Contains("MediaType"))
                {
                    return (MediaType) properties["MediaType"];
                }
                return (MediaType) NullValues.GetDefault(typeof (MediaType));
            }
            set { properties["MediaType"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute LocalCallType
        /// </summary>
        public override CallType LocalCallType
        {
            // CallType read under LocalCallType.
            get
            {
                if (properties.Contains("LocalCallType"))
                {
                    return (CallType) properties["LocalCallType"];
                }
                return (CallType) NullValues.GetDefault(typeof (CallType));
            }
            set { properties["LocalCallType"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute PropagatedCallType
        /// </summary>
        public override CallType PropagatedCallType
        {
            // CallType read under PropagatedCallType.
            get
            {
                if (properties.Contains("PropagatedCallType"))
                {
                    return (CallType) properties["PropagatedCallType"];
                }
                return (CallType) NullValues.GetDefault(typeof (CallType));
            }
            set { properties["PropagatedCallType"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute SubscriptionID
        /// </summary>
        public override string SubscriptionID
        {
            // Plain string read.
            get
            {
                if (properties.Contains("SubscriptionID"))
                {
                    return (System.String) properties["SubscriptionID"];
                }
                return (System.String) NullValues.GetDefault(typeof (System.String));
            }
            set { properties["SubscriptionID"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute CallHistory
        /// </summary>
        public override CallHistoryInfo CallHistory
        {
            // A CallHistoryInfo read with no lazy parsing. Because the indexer setter has no
            // branch for this key, this setter, the constructor and Properties are the ways to
            // store it.
            get
            {
                if (properties.Contains("CallHistory"))
                {
                    return (CallHistoryInfo) properties["CallHistory"];
                }
                return (CallHistoryInfo) NullValues.GetDefault(typeof (CallHistoryInfo));
            }
            // Writes the key directly. An indexer write of "CallHistory" would be ignored, so use
            // this property instead.
            set { properties["CallHistory"] = value; }
        }

        /// <summary>
        /// Gets the value of attribute Time
        /// </summary>
        public override TimeStamp Time
        {
            // A TimeStamp read. The TimeStamp-only constructor guarantees this key is present.
            get
            {
                if (properties.Contains("Time"))
                {
                    return (TimeStamp) properties["Time"];
                }
                return (TimeStamp) NullValues.GetDefault(typeof (TimeStamp));
            }
            // The indexer setter has no branch for Time either, so changing it after construction
            // goes through this property or Properties.
            set { properties["Time"] = value; }
        }

        /// <summary>
        /// Gets the 'properties' (read-only) holding key/value pairs
        /// instance that implements the IDictionary interface
        /// to get access to the message's attributes.
        /// </summary>
        public IDictionary Properties
        {
            // Returns the live dictionary, not a copy. Writes through it skip the indexer's casts
            // and can store values of any type, which the typed getters then unbox and may reject.
            get { return properties; }
        }

        /// <summary>
        /// Gets the 'attrsInfo' (read-only) holding AttributeInfo instances
        /// associated with message attribute key.
        /// </summary>
        public IDictionary AttrsInfo
        {
            // Returns the shared static table, so every instance hands out the same object.
            get { return attrsInfo; }
        }

        #endregion

        #region IEndpointSupport and IProtocolDescriptionSupport implementation

        /// <summary>
        /// Gets or sets the endpoint.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            // Reads through the inherited Endpoint property, while the setter writes the inherited
            // end_point field directly.
            get { return base.Endpoint; }
            // Assigns the inherited field, so a later Endpoint read through the base property sees
            // this value only as far as that property reads end_point.
            set { end_point = value; }
        }

        /// <summary>
        /// Sets a protocol description.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            // Stores the description in the inherited protocolDescr field, replacing any earlier
            // one. A null argument is stored as given.
            protocolDescr = pd;
        }

        /// <summary>
        /// Sets the protocol's unique identifier.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            // Stores the id in the inherited protId field, overwriting any previous id.
            protId = prot_id;
        }

        #endregion

        #region CustomPackagers implementation

        /// <summary>
        /// Gets the CustomPackagers for this protocol message.
        /// </summary>
        public IList CustomPackagers
        {
            // Hands back the packagers field itself.
            get { return packagers; }
        }

        #endregion

        #region IReferenceable Management

        /// <summary>
        /// Retrieve Reference instance.
        /// </summary>
        /// <returns></returns>
        public object RetrieveReference()
        {
            // Checks the dictionary directly, because the ReferenceID getter would return a
            // NullValues default for an absent key, and a real stored id could not be told apart
            // from that default. Pending lazy attributes are not consulted.
            if (!properties.Contains("ReferenceID"))
                return null;

            // Returns the stored int boxed as an object. Example: after UpdateReference(42), this
            // returns a boxed 42.
            return ReferenceID;
        }

        /// <summary>
        /// Update Reference.
        /// </summary>
        /// <param name="reference"></param>
        public void UpdateReference(object reference)
        {
            // A null reference is ignored, so a previously stored ReferenceID stays unchanged.
            if (reference == null)
                return;

            // Unboxes to int, so any other boxed type, such as a long, throws
            // InvalidCastException. The value then goes through the ReferenceID setter into the
            // dictionary.
            ReferenceID = (int) reference;
        }

        #endregion

        /// <summary>
        /// Provides access to a value of an associated  protocol object's attribute
        /// (and to its key/value pairs if the object holds them).
        /// </summary>
        public override object this[string name]
        {
            // Unlike the typed properties, this getter never falls back to NullValues. An absent,
            // unparsed or unknown name yields null.
            get
            {
                // A stored entry wins immediately, even when its value is null, so a pending
                // parser value is never consulted once the key exists.
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                // Parses on demand for any name the parser reports, not only for the ten
                // codec-backed keys.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                // The non-generic HybridDictionary indexer returns null for a missing key instead
                // of throwing, so an unknown name, or a parse that stored nothing, gives null
                // here.
                return properties[name];
            }
            // Matches the name against a fixed chain of 85 names with string.Compare, which is
            // case-sensitive. Each branch casts the value to the attribute's type before storing
            // it. A name matching no branch, including Time, CallHistory or any misspelling, is
            // ignored without storing anything and without an exception.
            set
            {
                if (string.Compare(name, "DtmfDigits") == 0)
                {
                    // A cast to System.String accepts null and stores it as a present key. Any
                    // non-string value throws InvalidCastException before anything is stored.
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "AccessNumber") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "AddressInfoStatus") == 0)
                {
                    // Unboxing to Int32 requires a boxed int. A boxed long or short throws
                    // InvalidCastException, and null throws NullReferenceException, leaving the
                    // dictionary unchanged.
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "AddressInfoType") == 0)
                {
                    // The value is cast to the enum type before it is stored, so the typed
                    // getter's cast matches what is held.
                    properties[name] = (AddressInfoType) value;
                }
                else if (string.Compare(name, "AddressType") == 0)
                {
                    properties[name] = (AddressType) value;
                }
                else if (string.Compare(name, "AgentID") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "AgentWorkMode") == 0)
                {
                    properties[name] = (AgentWorkMode) value;
                }
                else if (string.Compare(name, "ANI") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "ApplicationName") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "CallID") == 0)
                {
                    // Needs a boxed int, for example a boxed 7. A boxed 7L is rejected by the
                    // unboxing cast.
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "CallInfoType") == 0)
                {
                    properties[name] = (CallInfoType) value;
                }
                else if (string.Compare(name, "CallState") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "CallType") == 0)
                {
                    properties[name] = (CallType) value;
                }
                else if (string.Compare(name, "Capabilities") == 0)
                {
                    // Storing a Capabilities value here makes the key present, so the codec-backed
                    // getter will no longer ask the parser.
                    properties[name] = (EventMask) value;
                }
                else if (string.Compare(name, "Cause") == 0)
                {
                    properties[name] = (Cause) value;
                }
                else if (string.Compare(name, "ClientID") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "CollectedDigits") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "ConnID") == 0)
                {
                    // A ConnectionId written here replaces any pending lazy value for ConnID,
                    // because the getter checks the dictionary before parsing.
                    properties[name] = (ConnectionId) value;
                }
                else if (string.Compare(name, "CustomerID") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "DNIS") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "ErrorCode") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "ErrorMessage") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "Extensions") == 0)
                {
                    // Writes the collection under Extensions, which likewise stops later lazy
                    // parsing of that key.
                    properties[name] = (KeyValueCollection) value;
                }
                else if (string.Compare(name, "FileHandle") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "FirstTransferConnID") == 0)
                {
                    properties[name] = (ConnectionId) value;
                }
                else if (string.Compare(name, "ForwardMode") == 0)
                {
                    properties[name] = (ForwardMode) value;
                }
                else if (string.Compare(name, "HomeLocation") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "LastCollectedDigit") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "LastTransferConnID") == 0)
                {
                    properties[name] = (ConnectionId) value;
                }
                else if (string.Compare(name, "Location") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "LocationInfoType") == 0)
                {
                    properties[name] = (LocationInfoType) value;
                }
                else if (string.Compare(name, "MakeCallType") == 0)
                {
                    properties[name] = (MakeCallType) value;
                }
                else if (string.Compare(name, "MonitorNextCallType") == 0)
                {
                    properties[name] = (MonitorNextCallType) value;
                }
                else if (string.Compare(name, "NetworkCallID") == 0)
                {
                    // The only branch so far that unboxes to Int64. A boxed int passed for
                    // NetworkCallID throws InvalidCastException.
                    properties[name] = (System.Int64) value;
                }
                else if (string.Compare(name, "NetworkCallState") == 0)
                {
                    properties[name] = (NetworkCallState) value;
                }
                else if (string.Compare(name, "NetworkDestDN") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "NetworkDestState") == 0)
                {
                    properties[name] = (NetworkDestState) value;
                }
                else if (string.Compare(name, "NetworkNodeID") == 0)
                {
                    // NetworkNodeID expects a boxed int, unlike NetworkCallID.
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "NetworkOrigDN") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "NetworkPartyRole") == 0)
                {
                    properties[name] = (NetworkPartyRole) value;
                }
                else if (string.Compare(name, "OtherDN") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "OtherDNRole") == 0)
                {
                    properties[name] = (DNRole) value;
                }
                else if (string.Compare(name, "OtherQueue") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "OtherTrunk") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "Place") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "PreviousConnID") == 0)
                {
                    properties[name] = (ConnectionId) value;
                }
                else if (string.Compare(name, "PrivateMsgID") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "Reasons") == 0)
                {
                    properties[name] = (KeyValueCollection) value;
                }
                else if (string.Compare(name, "RemoteDN") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "ReferenceID") == 0)
                {
                    // ReferenceID can be set by name here as well as through UpdateReference. Both
                    // routes end in the same dictionary key.
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "RegistrationCode") == 0)
                {
                    // RegistrationCode takes a ServerRole value, like the ServerRole branch.
                    properties[name] = (ServerRole) value;
                }
                else if (string.Compare(name, "RouteType") == 0)
                {
                    properties[name] = (RouteType) value;
                }
                else if (string.Compare(name, "ServerRole") == 0)
                {
                    properties[name] = (ServerRole) value;
                }
                else if (string.Compare(name, "ServerVersion") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "ServerXCapabilities") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "SessionID") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "ThirdPartyDN") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "ThirdPartyDNRole") == 0)
                {
                    properties[name] = (DNRole) value;
                }
                else if (string.Compare(name, "ThirdPartyQueue") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "ThirdPartyTrunk") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "ThisDN") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "ThisDNRole") == 0)
                {
                    properties[name] = (DNRole) value;
                }
                else if (string.Compare(name, "ThisQueue") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "ThisTrunk") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "Timeout") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "TransferConnID") == 0)
                {
                    // Setting TransferConnID by name also blocks later lazy parsing of it.
                    properties[name] = (ConnectionId) value;
                }
                else if (string.Compare(name, "TransferredNetworkCallID") == 0)
                {
                    // Expects a boxed int. A long is rejected even though NetworkCallID accepts
                    // only longs.
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "TransferredNetworkNodeID") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "TreatmentParameters") == 0)
                {
                    properties[name] = (KeyValueCollection) value;
                }
                else if (string.Compare(name, "TreatmentType") == 0)
                {
                    properties[name] = (TreatmentType) value;
                }
                else if (string.Compare(name, "UserData") == 0)
                {
                    // Setting UserData by name makes its key present, so the lazy getter will not
                    // parse a pending value over it.
                    properties[name] = (KeyValueCollection) value;
                }
                else if (string.Compare(name, "UserEvent") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "XReferenceID") == 0)
                {
                    properties[name] = (System.Int32) value;
                }
                else if (string.Compare(name, "CallUuid") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "NewCallUuid") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "OriginalCallUuid") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "PartyUuid") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "RefCallUuid") == 0)
                {
                    properties[name] = (System.String) value;
                }
                else if (string.Compare(name, "Reliability") == 0)
                {
                    properties[name] = (Reliability) value;
                }
                else if (string.Compare(name, "ServerStartTime") == 0)
                {
                    // ServerStartTime and EventSequenceNumber require boxed longs.
                    properties[name] = (System.Int64) value;
                }
                else if (string.Compare(name, "EventSequenceNumber") == 0)
                {
                    properties[name] = (System.Int64) value;
                }
                else if (string.Compare(name, "MediaType") == 0)
                {
                    properties[name] = (MediaType) value;
                }
                else if (string.Compare(name, "LocalCallType") == 0)
                {
                    // LocalCallType and PropagatedCallType both unbox to CallType.
                    properties[name] = (CallType) value;
                }
                else if (string.Compare(name, "PropagatedCallType") == 0)
                {
                    properties[name] = (CallType) value;
                }
                else if (string.Compare(name, "SubscriptionID") == 0)
                {
                    // The last branch: a SubscriptionID write is matched only after 84 failed
                    // comparisons. A name that fails this one too leaves the dictionary unchanged.
                    properties[name] = (System.String) value;
                }
            }
        }

        /// <summary>
        /// Returns True if attribute with specified name is in collection.
        /// </summary>
        /// <param name="name">The attribute's name</param>
        public override bool Contains(string name)
        {
            // Reports true for a stored key or a pending parser attribute without parsing, so a
            // true result does not mean the value has been decoded yet, and it stays true for a
            // key stored with null.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        /// <param name="hide">
        /// <code>false</code> (default) to print original values of attributes that contain
        /// sensitive data for this instance. Otherwise, hides sensitive data from the output
        /// by printing the asterisk symbol in place of each character.
        /// </param>
        /// <param name="truncate">
        /// <code>true</code> (default) to limit the length of possibly long-size attributes.
        /// Otherwise, prints original values of the attributes of the instance.
        /// </param>
        /// <returns>Multi-line string representation of the instance.</returns>
        public override string ToString(bool hide, bool truncate)
        {
            // Delegates formatting, including the hide and truncate choices, to ToStringHelper.
            // This class passes itself so the helper can read its attributes.
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }

    #endregion
}
