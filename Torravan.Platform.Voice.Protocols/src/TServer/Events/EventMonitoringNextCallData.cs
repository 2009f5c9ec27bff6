/*
 * Holds the data of one monitoring-next-call event as a name-keyed dictionary of attribute values,
 * with a typed property per attribute and a static table describing how each attribute is typed
 * and encoded. Values enter through the constructors, the typed setters or the string indexer, and
 * all of them land in one per-instance HybridDictionary under the attribute's name. Ten attributes
 * whose table entries carry a codec (the EventMask, ConnectionId and KeyValueCollection ones) can
 * also come from a CodecLazyParser: their getters, the indexer getter and Contains consult the
 * parser when the dictionary has no entry yet. An absent attribute read through a typed property
 * yields NullValues.GetDefault for its type, while the indexer yields null. The remaining members
 * give the framework interfaces access to protocol metadata, the reference id, the endpoint and
 * the string form.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// Sealed and marked Serializable; every typed property below overrides a member of
    /// EventMonitoringNextCall, and the interfaces listed here are served by the members in the
    /// Interface implementation region, the dictionaries exposed through Properties and AttrsInfo,
    /// and the lazy parser.
    /// </summary>
    [Serializable]
    internal sealed class EventMonitoringNextCallData : EventMonitoringNextCall, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        #region Additional implementation of IDataSupport interface

        /// <summary>
        /// Returns the parser built in the parameterless constructor; since the other two
        /// constructors chain to that one, the parser exists once any constructor in this class has
        /// finished.
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        /// <summary>
        /// Delegates to TServerEnumDescription with the enum type and raw integer value, so the
        /// text for any enum member of this event comes from that shared lookup rather than from
        /// this class.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Bound to this instance at construction and never replaced (readonly); the codec-backed
        /// getters, the indexer getter and Contains all query it for attributes that have not yet
        /// been decoded into the dictionary.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// One table for all instances of this class, filled once by the static constructor and
        /// keyed by the same names the properties dictionary uses.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        #endregion

        /// <summary>
        /// Base constructor of the class: the field initializer has already created the empty
        /// properties dictionary, so the parser is handed an instance whose dictionary exists but
        /// holds nothing.
        /// </summary>
        public EventMonitoringNextCallData()
        {
            // Passes this before any chained constructor body has run, so at this point the parser
            // sees an instance with no stored attributes.
            this.lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Chains to this() first, so the parser and empty dictionary exist before any assignment
        /// below; then stores every argument, including nulls and zero values, under its attribute
        /// name. Because each key becomes present, Contains and the typed getters report stored
        /// values and the lazy-parse branch is skipped for all of them. ReferenceID is not among
        /// the parameters, so it stays absent and RetrieveReference returns null until it is set.
        /// </summary>
        public EventMonitoringNextCallData(
                string accessNumber
            ,   int addressInfoStatus
            ,   AddressInfoType addressInfoType
            ,   AddressType addressType
            ,   string agentID
            ,   AgentWorkMode agentWorkMode
            ,   string aNI
            ,   string applicationName
            ,   int callID
            ,   CallInfoType callInfoType
            ,   int callState
            ,   CallType callType
            ,   EventMask capabilities
            ,   Cause cause
            ,   int clientID
            ,   string collectedDigits
            ,   ConnectionId connID
            ,   string customerID
            ,   string dNIS
            ,   int errorCode
            ,   string errorMessage
            ,   KeyValueCollection extensions
            ,   int fileHandle
            ,   ConnectionId firstTransferConnID
            ,   ForwardMode forwardMode
            ,   string homeLocation
            ,   int lastCollectedDigit
            ,   ConnectionId lastTransferConnID
            ,   string location
            ,   LocationInfoType locationInfoType
            ,   MakeCallType makeCallType
            ,   MonitorNextCallType monitorNextCallType
            ,   long networkCallID
            ,   NetworkCallState networkCallState
            ,   string networkDestDN
            ,   NetworkDestState networkDestState
            ,   int networkNodeID
            ,   string networkOrigDN
            ,   NetworkPartyRole networkPartyRole
            ,   string otherDN
            ,   DNRole otherDNRole
            ,   string otherQueue
            ,   int otherTrunk
            ,   string place
            ,   ConnectionId previousConnID
            ,   int privateMsgID
            ,   KeyValueCollection reasons
            ,   string remoteDN
            ,   ServerRole registrationCode
            ,   RouteType routeType
            ,   ServerRole serverRole
            ,   string serverVersion
            ,   string serverXCapabilities
            ,   int sessionID
            ,   string thirdPartyDN
            ,   DNRole thirdPartyDNRole
            ,   string thirdPartyQueue
            ,   int thirdPartyTrunk
            ,   string thisDN
            ,   DNRole thisDNRole
            ,   string thisQueue
            ,   int thisTrunk
            ,   int timeout
            ,   ConnectionId transferConnID
            ,   int transferredNetworkCallID
            ,   int transferredNetworkNodeID
            ,   KeyValueCollection treatmentParameters
            ,   TreatmentType treatmentType
            ,   KeyValueCollection userData
            ,   int userEvent
            ,   int xReferenceID
            ,   string callUuid
            ,   string newCallUuid
            ,   string originalCallUuid
            ,   string partyUuid
            ,   string refCallUuid
            ,   Reliability reliability
            ,   long serverStartTime
            ,   long eventSequenceNumber
            ,   MediaType mediaType
            ,   CallType localCallType
            ,   CallType propagatedCallType
            ,   string subscriptionID
            ,   CallHistoryInfo callHistory
            ,   TimeStamp time
            )
            : this()
        {
            // Storing a null string still creates the key, so a later AccessNumber read returns
            // that null instead of falling back to NullValues.GetDefault; presence of the key, not
            // the value, decides the branch.
            properties["AccessNumber"] = accessNumber;
            // Value-type arguments are boxed as their exact parameter type here, which matches the
            // unboxing casts in the getters, so these entries read back without an
            // InvalidCastException.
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
            // Once Capabilities is stored here, the getter's HasAttribute check is bypassed
            // because the key is already present, so any raw value the parser might hold for this
            // name is never decoded.
            properties["Capabilities"] = capabilities;
            properties["Cause"] = cause;
            properties["ClientID"] = clientID;
            properties["CollectedDigits"] = collectedDigits;
            // Same effect for the connection-id attributes: passing null for connID stores a null
            // entry, and the ConnID getter returns null rather than trying the parser or the
            // default.
            properties["ConnID"] = connID;
            properties["CustomerID"] = customerID;
            properties["DNIS"] = dNIS;
            properties["ErrorCode"] = errorCode;
            properties["ErrorMessage"] = errorMessage;
            // The KeyValueCollection arguments are stored by reference; the getter later hands
            // back this same object, so changes a caller makes to the collection after
            // construction are visible through the event.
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
            // NetworkCallID is a long parameter and is boxed as Int64, matching the (long)
            // unboxing in its getter and the Int64 type declared for it in the attribute table.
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
            // RegistrationCode takes a ServerRole just like serverRole two lines below, but the
            // two are stored under separate keys and never affect each other.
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
            // ServerStartTime and EventSequenceNumber are stored as boxed Int64 values, in line
            // with their long getters.
            properties["ServerStartTime"] = serverStartTime;
            properties["EventSequenceNumber"] = eventSequenceNumber;
            properties["MediaType"] = mediaType;
            properties["LocalCallType"] = localCallType;
            properties["PropagatedCallType"] = propagatedCallType;
            properties["SubscriptionID"] = subscriptionID;
            // CallHistory and Time are set here and through their typed setters; the indexer
            // setter has no branch for either name, so writing them through this[name] stores
            // nothing.
            properties["CallHistory"] = callHistory;
            properties["Time"] = time;
        }

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used, and builds
        /// the per-attribute descriptors shared by all instances through AttrsInfo. A new attribute
        /// needs a matching key here, in the typed property, in the indexer setter and, if it is to
        /// be a constructor argument, in the full constructor.
        /// </summary>
        static EventMonitoringNextCallData()
        {
            // Hashtable keys are the dictionary key names; the order of the assignments below has
            // no effect on lookups.
            attrsInfo = new Hashtable();
            // Each plain entry records the CLR type of the value, the protocol attribute name, and
            // a numeric string passed as the third AttributeInfo argument; no two entries in this
            // table share the same numeric string.
            attrsInfo["AccessNumber"] = new AttributeInfo(typeof(String), "AttributeAccessNumber", "90");
            attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(Int32), "AttributeAddressInfoStatus", "57");
            attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56");
            attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47");
            attrsInfo["AgentID"] = new AttributeInfo(typeof(String), "AttributeAgentID", "14");
            attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16");
            attrsInfo["ANI"] = new AttributeInfo(typeof(String), "AttributeANI", "19");
            attrsInfo["ApplicationName"] = new AttributeInfo(typeof(String), "AttributeApplicationName", "64");
            attrsInfo["CallID"] = new AttributeInfo(typeof(Int32), "AttributeCallID", "3");
            attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74");
            attrsInfo["CallState"] = new AttributeInfo(typeof(Int32), "AttributeCallState", "13");
            attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54");
            // The codec-generic form names the codec type for the value; exactly the ten
            // attributes built with CodecAttributeInfo are the ones whose getters consult the lazy
            // parser before reading the dictionary.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63");
            attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114");
            attrsInfo["ClientID"] = new AttributeInfo(typeof(Int32), "AttributeClientID", "102");
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(String), "AttributeCollectedDigits", "43");
            // ConnectionId attributes (ConnID, FirstTransferConnID, LastTransferConnID,
            // PreviousConnID, TransferConnID) all use ConnectionIdCodec.
            attrsInfo["ConnID"] = new CodecAttributeInfo<Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9");
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(String), "AttributeCustomerID", "76");
            attrsInfo["DNIS"] = new AttributeInfo(typeof(String), "AttributeDNIS", "18");
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(Int32), "AttributeErrorCode", "46");
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(String), "AttributeErrorMessage", "1");
            // KeyValueCollection attributes (Extensions, Reasons, TreatmentParameters, UserData)
            // use the KeyValueCodec from the Commons internal namespace.
            attrsInfo["Extensions"] = new CodecAttributeInfo<Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53");
            attrsInfo["FileHandle"] = new AttributeInfo(typeof(Int32), "AttributeFileHandle", "34");
            attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106");
            attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67");
            attrsInfo["HomeLocation"] = new AttributeInfo(typeof(String), "AttributeHomeLocation", "75");
            attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(Int32), "AttributeLastCollectedDigit", "44");
            attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107");
            attrsInfo["Location"] = new AttributeInfo(typeof(String), "AttributeLocation", "69");
            attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98");
            attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73");
            attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101");
            // Declared as Int64, unlike the Int32 NetworkNodeID entry below; the type here matches
            // the long NetworkCallID property.
            attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(Int64), "AttributeNetworkCallID", "5");
            attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136");
            attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(String), "AttributeNetworkDestDN", "140");
            attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137");
            attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(Int32), "AttributeNetworkNodeID", "6");
            attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(String), "AttributeNetworkOrigDN", "139");
            attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138");
            attrsInfo["OtherDN"] = new AttributeInfo(typeof(String), "AttributeOtherDN", "24");
            attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27");
            attrsInfo["OtherQueue"] = new AttributeInfo(typeof(String), "AttributeOtherQueue", "25");
            attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(Int32), "AttributeOtherTrunk", "26");
            attrsInfo["Place"] = new AttributeInfo(typeof(String), "AttributePlace", "92");
            attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10");
            attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(Int32), "AttributePrivateMsgID", "105");
            attrsInfo["Reasons"] = new CodecAttributeInfo<Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17");
            attrsInfo["RemoteDN"] = new AttributeInfo(typeof(String), "AttributeRemoteDN", "72");
            // ReferenceID has a descriptor here and a typed property, but it is absent from the
            // full constructor's parameter list and is written only through its setter, the
            // indexer or UpdateReference.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2");
            // RegistrationCode is described with the ServerRole type, the same type as the
            // ServerRole entry two lines down.
            attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95");
            attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60");
            attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62");
            attrsInfo["ServerVersion"] = new AttributeInfo(typeof(String), "AttributeServerVersion", "61");
            attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(String), "AttributeServerXCapabilities", "135");
            attrsInfo["SessionID"] = new AttributeInfo(typeof(Int32), "AttributeSessionID", "108");
            attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(String), "AttributeThirdPartyDN", "28");
            attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31");
            attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(String), "AttributeThirdPartyQueue", "29");
            attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(Int32), "AttributeThirdPartyTrunk", "30");
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(String), "AttributeThisDN", "20");
            attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23");
            attrsInfo["ThisQueue"] = new AttributeInfo(typeof(String), "AttributeThisQueue", "21");
            attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(Int32), "AttributeThisTrunk", "22");
            attrsInfo["Timeout"] = new AttributeInfo(typeof(Int32), "AttributeTimeout", "42");
            attrsInfo["TransferConnID"] = new CodecAttributeInfo<Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11");
            // TransferredNetworkCallID is Int32 here, whereas NetworkCallID above is Int64; the
            // getters unbox with the matching type for each.
            attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(Int32), "AttributeTransferredNetworkCallID", "7");
            attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(Int32), "AttributeTransferredNetworkNodeID", "8");
            attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84");
            attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83");
            attrsInfo["UserData"] = new CodecAttributeInfo<Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51");
            attrsInfo["UserEvent"] = new AttributeInfo(typeof(Int32), "AttributeUserEvent", "58");
            attrsInfo["XReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeXReferenceID", "91");
            attrsInfo["CallUuid"] = new AttributeInfo(typeof(String), "AttributeCallUuid", "141");
            attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(String), "AttributeNewCallUuid", "142");
            attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(String), "AttributeOriginalCallUuid", "143");
            attrsInfo["PartyUuid"] = new AttributeInfo(typeof(String), "AttributePartyUuid", "145");
            attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(String), "AttributeRefCallUuid", "144");
            attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119");
            // ServerStartTime and EventSequenceNumber are the other Int64 entries besides
            // NetworkCallID.
            attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(Int64), "AttributeServerStartTime", "147");
            attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(Int64), "AttributeEventSequenceNumber", "148");
            attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97");
            // LocalCallType and PropagatedCallType reuse the CallType enum but are separate
            // attributes with their own keys and numeric strings.
            attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151");
            attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152");
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(String), "AttributeSubscriptionID", "150");
            // CallHistory and Time are the only entries built with the five-argument AttributeInfo
            // form: an attribute name without the Attribute prefix, an empty third argument and
            // two boolean flags whose handling lies inside AttributeInfo.
            attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
            attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
        }
        
        /// <summary>
        /// Sets only Time; every other attribute stays absent, so typed getters return NullValues
        /// defaults and the indexer returns null until a value is assigned or, for the codec-backed
        /// ones, supplied by the parser.
        /// </summary>
        public EventMonitoringNextCallData(TimeStamp time) : this ()
        {
            properties["Time"] = time;
        }

        #region Properties

        /// <summary>
        /// Plain attribute: a stored entry wins, otherwise the NullValues default for string is
        /// returned; nothing is parsed lazily for this name.
        /// </summary>
        public override string AccessNumber
        {
            get
            {
                // Tests key presence rather than a null value, so an explicitly stored null and a
                // missing attribute are distinguishable through Contains and the indexer.
                if (properties.Contains("AccessNumber"))
                {
                    return (string)properties["AccessNumber"];
                }
                else
                {
                    // Only reached when the key is missing, e.g. on an instance made with the
                    // TimeStamp constructor; the result is whatever NullValues supplies for
                    // string, cast back to string.
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            // Stores the value as given without checks; assigning null creates a key holding null,
            // which the getter then returns directly.
            set { properties["AccessNumber"] = value; }
        }
        
        /// <summary>
        /// Integer attribute; the getter unboxes with (int), so an entry written as another boxed
        /// type through the Properties dictionary would throw InvalidCastException here.
        /// </summary>
        public override int AddressInfoStatus
        {
            get
            {
                if (properties.Contains("AddressInfoStatus"))
                {
                    return (int)properties["AddressInfoStatus"];
                }
                else
                {
                    // For a missing AddressInfoStatus the NullValues default for Int32 is
                    // returned; a caller cannot tell that apart from a stored value equal to it
                    // except through Contains.
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["AddressInfoStatus"] = value; }
        }
        
        /// <summary>
        /// Enum attributes follow the same pattern: the boxed enum is unboxed with its own type,
        /// and the fallback is NullValues' default for that enum type.
        /// </summary>
        public override AddressInfoType AddressInfoType
        {
            get
            {
                if (properties.Contains("AddressInfoType"))
                {
                    return (AddressInfoType)properties["AddressInfoType"];
                }
                else
                {
                    return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
                }
            }
            set { properties["AddressInfoType"] = value; }
        }
        
        public override AddressType AddressType
        {
            get
            {
                if (properties.Contains("AddressType"))
                {
                    return (AddressType)properties["AddressType"];
                }
                else
                {
                    return (AddressType)NullValues.GetDefault(typeof(AddressType));
                }
            }
            set { properties["AddressType"] = value; }
        }
        
        public override string AgentID
        {
            get
            {
                if (properties.Contains("AgentID"))
                {
                    return (string)properties["AgentID"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["AgentID"] = value; }
        }
        
        public override AgentWorkMode AgentWorkMode
        {
            get
            {
                if (properties.Contains("AgentWorkMode"))
                {
                    return (AgentWorkMode)properties["AgentWorkMode"];
                }
                else
                {
                    return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
                }
            }
            set { properties["AgentWorkMode"] = value; }
        }
        
        /// <summary>
        /// String attributes such as ANI hold whatever text was stored; no trimming or length limit
        /// is applied on set or get.
        /// </summary>
        public override string ANI
        {
            get
            {
                if (properties.Contains("ANI"))
                {
                    return (string)properties["ANI"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["ANI"] = value; }
        }
        
        public override string ApplicationName
        {
            get
            {
                if (properties.Contains("ApplicationName"))
                {
                    return (string)properties["ApplicationName"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["ApplicationName"] = value; }
        }
        
        /// <summary>
        /// CallID is a plain Int32 attribute; unlike ConnID it has no codec and is never produced
        /// by the lazy parser.
        /// </summary>
        public override int CallID
        {
            get
            {
                if (properties.Contains("CallID"))
                {
                    return (int)properties["CallID"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["CallID"] = value; }
        }
        
        public override CallInfoType CallInfoType
        {
            get
            {
                if (properties.Contains("CallInfoType"))
                {
                    return (CallInfoType)properties["CallInfoType"];
                }
                else
                {
                    return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
                }
            }
            set { properties["CallInfoType"] = value; }
        }
        
        public override int CallState
        {
            get
            {
                if (properties.Contains("CallState"))
                {
                    return (int)properties["CallState"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["CallState"] = value; }
        }
        
        public override CallType CallType
        {
            get
            {
                if (properties.Contains("CallType"))
                {
                    return (CallType)properties["CallType"];
                }
                else
                {
                    return (CallType)NullValues.GetDefault(typeof(CallType));
                }
            }
            set { properties["CallType"] = value; }
        }
        
        /// <summary>
        /// Codec-backed attribute: the first read may decode the raw value held by the parser,
        /// after which reads come straight from the dictionary.
        /// </summary>
        public override EventMask Capabilities
        {
            get
            {
                // Both conditions matter: the parser is called only when it holds this attribute
                // and no value has been stored yet, so an assigned value always wins over the raw
                // one and a stored parse result is not decoded a second time.
                if ((lazyParser.HasAttribute("Capabilities")) && (!properties.Contains("Capabilities")))
                {
                    // Expected to place the decoded EventMask into the properties dictionary; the
                    // next check reads it from there rather than from a return value.
                    lazyParser.Parse("Capabilities");
                }

                // Re-checked after the parse: if the parser held nothing for this name, or stored
                // nothing, the NullValues default is returned instead.
                if (properties.Contains("Capabilities"))
                {
                    return (EventMask)properties["Capabilities"];
                }
                else
                {
                    return (EventMask)NullValues.GetDefault(typeof(EventMask));
                }
            }
            // Writes only to the dictionary; the parser is left untouched, but because the key now
            // exists, its raw Capabilities value is no longer consulted by this getter, the
            // indexer or Contains' first clause.
            set { properties["Capabilities"] = value; }
        }
        
        public override Cause Cause
        {
            get
            {
                if (properties.Contains("Cause"))
                {
                    return (Cause)properties["Cause"];
                }
                else
                {
                    return (Cause)NullValues.GetDefault(typeof(Cause));
                }
            }
            set { properties["Cause"] = value; }
        }
        
        public override int ClientID
        {
            get
            {
                if (properties.Contains("ClientID"))
                {
                    return (int)properties["ClientID"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["ClientID"] = value; }
        }
        
        public override string CollectedDigits
        {
            get
            {
                if (properties.Contains("CollectedDigits"))
                {
                    return (string)properties["CollectedDigits"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["CollectedDigits"] = value; }
        }
        
        /// <summary>
        /// First of the five ConnectionId attributes that go through the lazy parser on their first
        /// read.
        /// </summary>
        public override ConnectionId ConnID
        {
            get
            {
                // Skipped when ConnID was stored by the constructor or a setter, even if that
                // stored value is null.
                if ((lazyParser.HasAttribute("ConnID")) && (!properties.Contains("ConnID")))
                {
                    lazyParser.Parse("ConnID");
                }

                if (properties.Contains("ConnID"))
                {
                    return (ConnectionId)properties["ConnID"];
                }
                else
                {
                    return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
                }
            }
            set { properties["ConnID"] = value; }
        }
        
        public override string CustomerID
        {
            get
            {
                if (properties.Contains("CustomerID"))
                {
                    return (string)properties["CustomerID"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["CustomerID"] = value; }
        }
        
        public override string DNIS
        {
            get
            {
                if (properties.Contains("DNIS"))
                {
                    return (string)properties["DNIS"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["DNIS"] = value; }
        }
        
        public override int ErrorCode
        {
            get
            {
                if (properties.Contains("ErrorCode"))
                {
                    return (int)properties["ErrorCode"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["ErrorCode"] = value; }
        }
        
        public override string ErrorMessage
        {
            get
            {
                if (properties.Contains("ErrorMessage"))
                {
                    return (string)properties["ErrorMessage"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["ErrorMessage"] = value; }
        }
        
        /// <summary>
        /// Returns the stored collection object itself, so changes made to it by a caller alter
        /// this event's Extensions without another set.
        /// </summary>
        public override KeyValueCollection Extensions
        {
            get
            {
                // On an instance built from received data, this is where Extensions is first
                // decoded by the KeyValueCodec path described in the attribute table.
                if ((lazyParser.HasAttribute("Extensions")) && (!properties.Contains("Extensions")))
                {
                    lazyParser.Parse("Extensions");
                }

                if (properties.Contains("Extensions"))
                {
                    return (KeyValueCollection)properties["Extensions"];
                }
                else
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                }
            }
            set { properties["Extensions"] = value; }
        }
        
        public override int FileHandle
        {
            get
            {
                if (properties.Contains("FileHandle"))
                {
                    return (int)properties["FileHandle"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["FileHandle"] = value; }
        }
        
        /// <summary>
        /// FirstTransferConnID, like LastTransferConnID and TransferConnID, is decoded on demand
        /// and cached in the dictionary thereafter.
        /// </summary>
        public override ConnectionId FirstTransferConnID
        {
            get
            {
                if ((lazyParser.HasAttribute("FirstTransferConnID")) && (!properties.Contains("FirstTransferConnID")))
                {
                    lazyParser.Parse("FirstTransferConnID");
                }

                if (properties.Contains("FirstTransferConnID"))
                {
                    return (ConnectionId)properties["FirstTransferConnID"];
                }
                else
                {
                    return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
                }
            }
            set { properties["FirstTransferConnID"] = value; }
        }
        
        public override ForwardMode ForwardMode
        {
            get
            {
                if (properties.Contains("ForwardMode"))
                {
                    return (ForwardMode)properties["ForwardMode"];
                }
                else
                {
                    return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
                }
            }
            set { properties["ForwardMode"] = value; }
        }
        
        public override string HomeLocation
        {
            get
            {
                if (properties.Contains("HomeLocation"))
                {
                    return (string)properties["HomeLocation"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["HomeLocation"] = value; }
        }
        
        public override int LastCollectedDigit
        {
            get
            {
                if (properties.Contains("LastCollectedDigit"))
                {
                    return (int)properties["LastCollectedDigit"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["LastCollectedDigit"] = value; }
        }
        
        /// <summary>
        /// Same lazy-read sequence as ConnID: parse only when the parser has the name and the
        /// dictionary does not.
        /// </summary>
        public override ConnectionId LastTransferConnID
        {
            get
            {
                if ((lazyParser.HasAttribute("LastTransferConnID")) && (!properties.Contains("LastTransferConnID")))
                {
                    lazyParser.Parse("LastTransferConnID");
                }

                if (properties.Contains("LastTransferConnID"))
                {
                    return (ConnectionId)properties["LastTransferConnID"];
                }
                else
                {
                    return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
                }
            }
            set { properties["LastTransferConnID"] = value; }
        }
        
        public override string Location
        {
            get
            {
                if (properties.Contains("Location"))
                {
                    return (string)properties["Location"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["Location"] = value; }
        }
        
        public override LocationInfoType LocationInfoType
        {
            get
            {
                if (properties.Contains("LocationInfoType"))
                {
                    return (LocationInfoType)properties["LocationInfoType"];
                }
                else
                {
                    return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
                }
            }
            set { properties["LocationInfoType"] = value; }
        }
        
        public override MakeCallType MakeCallType
        {
            get
            {
                if (properties.Contains("MakeCallType"))
                {
                    return (MakeCallType)properties["MakeCallType"];
                }
                else
                {
                    return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
                }
            }
            set { properties["MakeCallType"] = value; }
        }
        
        public override MonitorNextCallType MonitorNextCallType
        {
            get
            {
                if (properties.Contains("MonitorNextCallType"))
                {
                    return (MonitorNextCallType)properties["MonitorNextCallType"];
                }
                else
                {
                    return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
                }
            }
            set { properties["MonitorNextCallType"] = value; }
        }
        
        /// <summary>
        /// Long attribute: the getter unboxes with (long), so the stored object must be a boxed
        /// Int64; the typed setter and the long cast in the indexer keep it that way.
        /// </summary>
        public override long NetworkCallID
        {
            get
            {
                if (properties.Contains("NetworkCallID"))
                {
                    return (long)properties["NetworkCallID"];
                }
                else
                {
                    return (long)NullValues.GetDefault(typeof(long));
                }
            }
            set { properties["NetworkCallID"] = value; }
        }
        
        public override NetworkCallState NetworkCallState
        {
            get
            {
                if (properties.Contains("NetworkCallState"))
                {
                    return (NetworkCallState)properties["NetworkCallState"];
                }
                else
                {
                    return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
                }
            }
            set { properties["NetworkCallState"] = value; }
        }
        
        public override string NetworkDestDN
        {
            get
            {
                if (properties.Contains("NetworkDestDN"))
                {
                    return (string)properties["NetworkDestDN"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["NetworkDestDN"] = value; }
        }
        
        public override NetworkDestState NetworkDestState
        {
            get
            {
                if (properties.Contains("NetworkDestState"))
                {
                    return (NetworkDestState)properties["NetworkDestState"];
                }
                else
                {
                    return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
                }
            }
            set { properties["NetworkDestState"] = value; }
        }
        
        /// <summary>
        /// NetworkNodeID is Int32, in contrast to the Int64 NetworkCallID just above.
        /// </summary>
        public override int NetworkNodeID
        {
            get
            {
                if (properties.Contains("NetworkNodeID"))
                {
                    return (int)properties["NetworkNodeID"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["NetworkNodeID"] = value; }
        }
        
        public override string NetworkOrigDN
        {
            get
            {
                if (properties.Contains("NetworkOrigDN"))
                {
                    return (string)properties["NetworkOrigDN"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["NetworkOrigDN"] = value; }
        }
        
        public override NetworkPartyRole NetworkPartyRole
        {
            get
            {
                if (properties.Contains("NetworkPartyRole"))
                {
                    return (NetworkPartyRole)properties["NetworkPartyRole"];
                }
                else
                {
                    return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
                }
            }
            set { properties["NetworkPartyRole"] = value; }
        }
        
        public override string OtherDN
        {
            get
            {
                if (properties.Contains("OtherDN"))
                {
                    return (string)properties["OtherDN"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["OtherDN"] = value; }
        }
        
        public override DNRole OtherDNRole
        {
            get
            {
                if (properties.Contains("OtherDNRole"))
                {
                    return (DNRole)properties["OtherDNRole"];
                }
                else
                {
                    return (DNRole)NullValues.GetDefault(typeof(DNRole));
                }
            }
            set { properties["OtherDNRole"] = value; }
        }
        
        public override string OtherQueue
        {
            get
            {
                if (properties.Contains("OtherQueue"))
                {
                    return (string)properties["OtherQueue"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["OtherQueue"] = value; }
        }
        
        public override int OtherTrunk
        {
            get
            {
                if (properties.Contains("OtherTrunk"))
                {
                    return (int)properties["OtherTrunk"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["OtherTrunk"] = value; }
        }
        
        public override string Place
        {
            get
            {
                if (properties.Contains("Place"))
                {
                    return (string)properties["Place"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["Place"] = value; }
        }
        
        /// <summary>
        /// PreviousConnID is lazily decoded like the other ConnectionId attributes.
        /// </summary>
        public override ConnectionId PreviousConnID
        {
            get
            {
                if ((lazyParser.HasAttribute("PreviousConnID")) && (!properties.Contains("PreviousConnID")))
                {
                    lazyParser.Parse("PreviousConnID");
                }

                if (properties.Contains("PreviousConnID"))
                {
                    return (ConnectionId)properties["PreviousConnID"];
                }
                else
                {
                    return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
                }
            }
            set { properties["PreviousConnID"] = value; }
        }
        
        public override int PrivateMsgID
        {
            get
            {
                if (properties.Contains("PrivateMsgID"))
                {
                    return (int)properties["PrivateMsgID"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["PrivateMsgID"] = value; }
        }
        
        /// <summary>
        /// Reasons is decoded on demand; the returned KeyValueCollection is the stored instance,
        /// not a copy.
        /// </summary>
        public override KeyValueCollection Reasons
        {
            get
            {
                if ((lazyParser.HasAttribute("Reasons")) && (!properties.Contains("Reasons")))
                {
                    lazyParser.Parse("Reasons");
                }

                if (properties.Contains("Reasons"))
                {
                    return (KeyValueCollection)properties["Reasons"];
                }
                else
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                }
            }
            set { properties["Reasons"] = value; }
        }
        
        public override string RemoteDN
        {
            get
            {
                if (properties.Contains("RemoteDN"))
                {
                    return (string)properties["RemoteDN"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["RemoteDN"] = value; }
        }
        
        /// <summary>
        /// ReferenceID backs the IReferenceable members: RetrieveReference reads it when present,
        /// and UpdateReference writes it through this setter.
        /// </summary>
        public override int ReferenceID
        {
            get
            {
                if (properties.Contains("ReferenceID"))
                {
                    return (int)properties["ReferenceID"];
                }
                else
                {
                    // A missing ReferenceID yields the Int32 default here, but RetrieveReference
                    // checks the key first and returns null in that case instead of reading this
                    // getter.
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["ReferenceID"] = value; }
        }
        
        /// <summary>
        /// Typed as ServerRole, the same enum as ServerRole, yet stored and read under its own key.
        /// </summary>
        public override ServerRole RegistrationCode
        {
            get
            {
                if (properties.Contains("RegistrationCode"))
                {
                    return (ServerRole)properties["RegistrationCode"];
                }
                else
                {
                    return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
                }
            }
            set { properties["RegistrationCode"] = value; }
        }
        
        public override RouteType RouteType
        {
            get
            {
                if (properties.Contains("RouteType"))
                {
                    return (RouteType)properties["RouteType"];
                }
                else
                {
                    return (RouteType)NullValues.GetDefault(typeof(RouteType));
                }
            }
            set { properties["RouteType"] = value; }
        }
        
        public override ServerRole ServerRole
        {
            get
            {
                if (properties.Contains("ServerRole"))
                {
                    return (ServerRole)properties["ServerRole"];
                }
                else
                {
                    return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
                }
            }
            set { properties["ServerRole"] = value; }
        }
        
        public override string ServerVersion
        {
            get
            {
                if (properties.Contains("ServerVersion"))
                {
                    return (string)properties["ServerVersion"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["ServerVersion"] = value; }
        }
        
        public override string ServerXCapabilities
        {
            get
            {
                if (properties.Contains("ServerXCapabilities"))
                {
                    return (string)properties["ServerXCapabilities"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["ServerXCapabilities"] = value; }
        }
        
        public override int SessionID
        {
            get
            {
                if (properties.Contains("SessionID"))
                {
                    return (int)properties["SessionID"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["SessionID"] = value; }
        }
        
        public override string ThirdPartyDN
        {
            get
            {
                if (properties.Contains("ThirdPartyDN"))
                {
                    return (string)properties["ThirdPartyDN"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["ThirdPartyDN"] = value; }
        }
        
        public override DNRole ThirdPartyDNRole
        {
            get
            {
                if (properties.Contains("ThirdPartyDNRole"))
                {
                    return (DNRole)properties["ThirdPartyDNRole"];
                }
                else
                {
                    return (DNRole)NullValues.GetDefault(typeof(DNRole));
                }
            }
            set { properties["ThirdPartyDNRole"] = value; }
        }
        
        public override string ThirdPartyQueue
        {
            get
            {
                if (properties.Contains("ThirdPartyQueue"))
                {
                    return (string)properties["ThirdPartyQueue"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["ThirdPartyQueue"] = value; }
        }
        
        public override int ThirdPartyTrunk
        {
            get
            {
                if (properties.Contains("ThirdPartyTrunk"))
                {
                    return (int)properties["ThirdPartyTrunk"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["ThirdPartyTrunk"] = value; }
        }
        
        public override string ThisDN
        {
            get
            {
                if (properties.Contains("ThisDN"))
                {
                    return (string)properties["ThisDN"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["ThisDN"] = value; }
        }
        
        public override DNRole ThisDNRole
        {
            get
            {
                if (properties.Contains("ThisDNRole"))
                {
                    return (DNRole)properties["ThisDNRole"];
                }
                else
                {
                    return (DNRole)NullValues.GetDefault(typeof(DNRole));
                }
            }
            set { properties["ThisDNRole"] = value; }
        }
        
        public override string ThisQueue
        {
            get
            {
                if (properties.Contains("ThisQueue"))
                {
                    return (string)properties["ThisQueue"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["ThisQueue"] = value; }
        }
        
        public override int ThisTrunk
        {
            get
            {
                if (properties.Contains("ThisTrunk"))
                {
                    return (int)properties["ThisTrunk"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["ThisTrunk"] = value; }
        }
        
        public override int Timeout
        {
            get
            {
                if (properties.Contains("Timeout"))
                {
                    return (int)properties["Timeout"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["Timeout"] = value; }
        }
        
        /// <summary>
        /// TransferConnID is the last of the five ConnectionId attributes routed through the lazy
        /// parser.
        /// </summary>
        public override ConnectionId TransferConnID
        {
            get
            {
                if ((lazyParser.HasAttribute("TransferConnID")) && (!properties.Contains("TransferConnID")))
                {
                    lazyParser.Parse("TransferConnID");
                }

                if (properties.Contains("TransferConnID"))
                {
                    return (ConnectionId)properties["TransferConnID"];
                }
                else
                {
                    return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
                }
            }
            set { properties["TransferConnID"] = value; }
        }
        
        public override int TransferredNetworkCallID
        {
            get
            {
                if (properties.Contains("TransferredNetworkCallID"))
                {
                    return (int)properties["TransferredNetworkCallID"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["TransferredNetworkCallID"] = value; }
        }
        
        public override int TransferredNetworkNodeID
        {
            get
            {
                if (properties.Contains("TransferredNetworkNodeID"))
                {
                    return (int)properties["TransferredNetworkNodeID"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["TransferredNetworkNodeID"] = value; }
        }
        
        /// <summary>
        /// TreatmentParameters is decoded on demand, the same way as Extensions and Reasons.
        /// </summary>
        public override KeyValueCollection TreatmentParameters
        {
            get
            {
                if ((lazyParser.HasAttribute("TreatmentParameters")) && (!properties.Contains("TreatmentParameters")))
                {
                    lazyParser.Parse("TreatmentParameters");
                }

                if (properties.Contains("TreatmentParameters"))
                {
                    return (KeyValueCollection)properties["TreatmentParameters"];
                }
                else
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                }
            }
            set { properties["TreatmentParameters"] = value; }
        }
        
        public override TreatmentType TreatmentType
        {
            get
            {
                if (properties.Contains("TreatmentType"))
                {
                    return (TreatmentType)properties["TreatmentType"];
                }
                else
                {
                    return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
                }
            }
            set { properties["TreatmentType"] = value; }
        }
        
        /// <summary>
        /// UserData is the last of the ten codec-backed attributes; every other typed getter reads
        /// the dictionary only.
        /// </summary>
        public override KeyValueCollection UserData
        {
            get
            {
                // A raw UserData held by the parser is decoded here only if no UserData was set
                // earlier, so a value assigned by the constructor or setter hides it.
                if ((lazyParser.HasAttribute("UserData")) && (!properties.Contains("UserData")))
                {
                    lazyParser.Parse("UserData");
                }

                if (properties.Contains("UserData"))
                {
                    return (KeyValueCollection)properties["UserData"];
                }
                else
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                }
            }
            set { properties["UserData"] = value; }
        }
        
        public override int UserEvent
        {
            get
            {
                if (properties.Contains("UserEvent"))
                {
                    return (int)properties["UserEvent"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["UserEvent"] = value; }
        }
        
        public override int XReferenceID
        {
            get
            {
                if (properties.Contains("XReferenceID"))
                {
                    return (int)properties["XReferenceID"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["XReferenceID"] = value; }
        }
        
        public override string CallUuid
        {
            get
            {
                if (properties.Contains("CallUuid"))
                {
                    return (string)properties["CallUuid"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["CallUuid"] = value; }
        }
        
        public override string NewCallUuid
        {
            get
            {
                if (properties.Contains("NewCallUuid"))
                {
                    return (string)properties["NewCallUuid"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["NewCallUuid"] = value; }
        }
        
        public override string OriginalCallUuid
        {
            get
            {
                if (properties.Contains("OriginalCallUuid"))
                {
                    return (string)properties["OriginalCallUuid"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["OriginalCallUuid"] = value; }
        }
        
        public override string PartyUuid
        {
            get
            {
                if (properties.Contains("PartyUuid"))
                {
                    return (string)properties["PartyUuid"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["PartyUuid"] = value; }
        }
        
        public override string RefCallUuid
        {
            get
            {
                if (properties.Contains("RefCallUuid"))
                {
                    return (string)properties["RefCallUuid"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["RefCallUuid"] = value; }
        }
        
        public override Reliability Reliability
        {
            get
            {
                if (properties.Contains("Reliability"))
                {
                    return (Reliability)properties["Reliability"];
                }
                else
                {
                    return (Reliability)NullValues.GetDefault(typeof(Reliability));
                }
            }
            set { properties["Reliability"] = value; }
        }
        
        /// <summary>
        /// Another Int64 attribute; setting it through the indexer requires a boxed long, since
        /// unboxing a boxed int to long throws InvalidCastException.
        /// </summary>
        public override long ServerStartTime
        {
            get
            {
                if (properties.Contains("ServerStartTime"))
                {
                    return (long)properties["ServerStartTime"];
                }
                else
                {
                    return (long)NullValues.GetDefault(typeof(long));
                }
            }
            set { properties["ServerStartTime"] = value; }
        }
        
        public override long EventSequenceNumber
        {
            get
            {
                if (properties.Contains("EventSequenceNumber"))
                {
                    return (long)properties["EventSequenceNumber"];
                }
                else
                {
                    return (long)NullValues.GetDefault(typeof(long));
                }
            }
            set { properties["EventSequenceNumber"] = value; }
        }
        
        public override MediaType MediaType
        {
            get
            {
                if (properties.Contains("MediaType"))
                {
                    return (MediaType)properties["MediaType"];
                }
                else
                {
                    return (MediaType)NullValues.GetDefault(typeof(MediaType));
                }
            }
            set { properties["MediaType"] = value; }
        }
        
        /// <summary>
        /// LocalCallType and PropagatedCallType share the CallType enum with CallType but are
        /// independent entries; setting one leaves the others unchanged.
        /// </summary>
        public override CallType LocalCallType
        {
            get
            {
                if (properties.Contains("LocalCallType"))
                {
                    return (CallType)properties["LocalCallType"];
                }
                else
                {
                    return (CallType)NullValues.GetDefault(typeof(CallType));
                }
            }
            set { properties["LocalCallType"] = value; }
        }
        
        public override CallType PropagatedCallType
        {
            get
            {
                if (properties.Contains("PropagatedCallType"))
                {
                    return (CallType)properties["PropagatedCallType"];
                }
                else
                {
                    return (CallType)NullValues.GetDefault(typeof(CallType));
                }
            }
            set { properties["PropagatedCallType"] = value; }
        }
        
        public override string SubscriptionID
        {
            get
            {
                if (properties.Contains("SubscriptionID"))
                {
                    return (string)properties["SubscriptionID"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["SubscriptionID"] = value; }
        }
        
        /// <summary>
        /// CallHistory has an attribute-table entry but no codec, so its getter never calls the
        /// parser and reads only the dictionary.
        /// </summary>
        public override CallHistoryInfo CallHistory
        {
            get
            {
                if (properties.Contains("CallHistory"))
                {
                    return (CallHistoryInfo)properties["CallHistory"];
                }
                else
                {
                    return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
                }
            }
            set { properties["CallHistory"] = value; }
        }
        
        /// <summary>
        /// Time is set by the TimeStamp constructor; the indexer setter has no branch for it, so
        /// only this setter and the constructors write it.
        /// </summary>
        public override TimeStamp Time
        {
            get
            {
                if (properties.Contains("Time"))
                {
                    return (TimeStamp)properties["Time"];
                }
                else
                {
                    return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
                }
            }
            set { properties["Time"] = value; }
        }
        
        /// <summary>
        /// Returns the live per-instance dictionary, not a copy; writes made through it bypass the
        /// casts in the indexer setter, so a value of the wrong boxed type makes the matching typed
        /// getter throw.
        /// </summary>
        public IDictionary Properties
        {
            get
            {
                return properties;
            }
        }

        /// <summary>
        /// Exposes the static table shared by every instance; a change made through this reference
        /// is seen by all EventMonitoringNextCallData objects.
        /// </summary>
        public IDictionary AttrsInfo
        {
            get
            {
                return attrsInfo;
            }
        }

        /// <summary>
        /// Explicit implementation, reachable only through an IEndpointSupport reference; the
        /// getter reads the Endpoint member while the setter writes the end_point field, both
        /// declared outside this class.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get { return Endpoint; }
            set { end_point = value; }
        }

        /// <summary>
        /// HybridDictionary with its default constructor compares keys case-sensitively, so
        /// "connid" and "ConnID" are different entries. The field initializer runs before any
        /// constructor body, including the parser's creation.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        #endregion

        #region Interface implementation

        /// <summary>
        /// Stores the description in protocolDescr, a field declared outside this class; nothing
        /// here reads it back.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        /// <summary>
        /// Stores the protocol id in protId, also declared outside this class, so the id can be
        /// updated after construction.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        /// <summary>
        /// Returns the packagers field reference as it is, with no copy made.
        /// </summary>
        public IList CustomPackagers
        {
            get { return packagers; }
        }

        private IList packagers;

        /// <summary>
        /// Returns the ReferenceID as a boxed int when the key exists, otherwise null. Example:
        /// after UpdateReference(7) this returns a boxed 7; on an instance from the full
        /// constructor it returns null, since that constructor does not set ReferenceID.
        /// </summary>
        public object RetrieveReference()
        {
            // Checks the key directly instead of reading the property, so a missing id comes back
            // as null rather than as the NullValues default for Int32.
            if (!properties.Contains("ReferenceID"))
                return null;
            // Reads through the typed getter and boxes the int result into the object return
            // value.
            return ReferenceID;
        }

        /// <summary>
        /// Takes the object produced by RetrieveReference or supplied by the framework and writes
        /// it as ReferenceID.
        /// </summary>
        public void UpdateReference(object reference)
        {
            // A null reference leaves any existing ReferenceID in place instead of clearing it.
            if (reference == null)
                return;
            // Unboxes to int, so the argument must be a boxed Int32; a boxed long such as 7L
            // throws InvalidCastException here.
            ReferenceID = (int) reference;
        }

        #endregion

        #region Indexer

        /// <summary>
        /// Name-based access to any attribute; the getter accepts every name, while the setter
        /// stores only names that have a branch below.
        /// </summary>
        public override object this[string name]
        {
            get
            {
                // A stored entry, even a null one, is returned first, so the parser is not
                // consulted for a name that already has a value.
                if (properties.Contains(name))
                    return properties[name];

                // For a name not yet stored, the parser is asked whether it holds raw data; a
                // parse is expected to leave the decoded value in the dictionary.
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);

                // HybridDictionary returns null for a missing key, so an unknown or absent
                // attribute reads as null here, unlike the typed properties, which fall back to
                // NullValues defaults.
                return properties[name];
            }
            // A chain of exact, case-sensitive comparisons picks the branch; each branch casts
            // value to the attribute's type before storing and returns at once. Names with no
            // branch (CallHistory, Time, any misspelling or a null name) fall through every test
            // and the value is dropped without error.
            set
            {
                // string.Compare returns 0 only for an equal string, so "accessnumber" does not
                // match this branch.
                if (string.Compare(name, "AccessNumber") == 0)
                {
                    // A string cast accepts null and stores a null entry; a non-string value
                    // throws InvalidCastException before anything is stored.
                    properties[name] = (string)value;
                    return;
                }
                
                if (string.Compare(name, "AddressInfoStatus") == 0)
                {
                    // Unboxing to int: a null value throws NullReferenceException and a boxed long
                    // or short throws InvalidCastException, so a failed set never leaves a partial
                    // entry.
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
                    properties[name] = (int)value;
                    return;
                }
                
                if (string.Compare(name, "CallType") == 0)
                {
                    properties[name] = (CallType)value;
                    return;
                }
                
                if (string.Compare(name, "Capabilities") == 0)
                {
                    // Writing Capabilities here has the same effect as the typed setter: the raw
                    // parser value for this name is no longer used by the getter.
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
                
                if (string.Compare(name, "ConnID") == 0)
                {
                    // The ConnectionId cast checks type only; a null value is stored as a null
                    // entry and later reads return null instead of consulting the parser.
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
                
                if (string.Compare(name, "NetworkCallID") == 0)
                {
                    // Requires a boxed Int64: this[“NetworkCallID”] = 5 throws
                    // InvalidCastException, while 5L is stored.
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
                
                // Setting ReferenceID here makes RetrieveReference return it, because that method
                // only checks for the key.
                if (string.Compare(name, "ReferenceID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                
                if (string.Compare(name, "RegistrationCode") == 0)
                {
                    // RegistrationCode is cast to ServerRole, the same type as its typed property
                    // and attribute-table entry.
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
                    // ServerStartTime and EventSequenceNumber, like NetworkCallID, need a boxed
                    // long to pass the cast.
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
                
                // Last branch; a name matching none of the tests reaches the end of the setter
                // with nothing stored.
                if (string.Compare(name, "SubscriptionID") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
            }
        }

        #endregion

        #region Standard methods

        /// <summary>
        /// True when a value is stored or the parser still holds raw data for the name, so a
        /// codec-backed attribute counts as present before its first decode; this check never
        /// triggers a parse itself.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

		#endregion

		/// <summary>
		/// Delegates formatting to ToStringHelper with this instance viewed as an IMessage, passing
		/// the hide and truncate flags through unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString((IMessage)this, hide, truncate);
		}
	}
}
