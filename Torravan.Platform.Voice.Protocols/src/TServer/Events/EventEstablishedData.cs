using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    ///  <b>Event</b> sent to an agent's configured DN when the agent has answered a call. It indicates that the party
    /// successfully entered a talking state.
    ///  
    ///  <para> Available for both single-step and two-step transfers. For two-step transfers, this message indicates that the
    /// call is reconnected to the transferee.</para>
    /// </summary>
    /// 	/// <seealso cref="TServer.RequestAnswerCall"/>
    ///	/// <seealso cref="Events.EventConnectionCleared"/>
    ///	/// <seealso cref="Events.EventRinging"/>
    ///	/// <seealso cref="Events.EventQueued"/>
    ///	/// <seealso cref="Events.EventDialing"/>
    ///	/// <seealso cref="Events.EventRouteRequest"/>
    ///	/// <seealso cref="Events.EventHeld"/>
    ///	/// <seealso cref="Events.EventPartyDeleted"/>
    ///	/// <seealso cref="Events.EventOffHook"/>
    ///	/// <seealso cref="Events.EventPartyAdded"/>
    ///	/// <seealso cref="Events.EventRetrieved"/>
    [System.Serializable]
    internal sealed class EventEstablishedData : EventEstablished, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Maps each property name to its .NET type, its wire attribute name and its key string.
        /// The CodecAttributeInfo entries are the ones the lazy parser decodes on demand; plain
        /// entries are expected to be stored directly. CallHistory and Time have an empty key
        /// string and use the shorter constructor form. A new attribute needs an entry here, a
        /// property and a branch in the indexer setter, all under the same name.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable()
        {
            {"AccessNumber", new AttributeInfo(typeof(System.String), "AttributeAccessNumber", "90", false, false, true, false)},
            {"AddressInfoStatus", new AttributeInfo(typeof(System.Int32), "AttributeAddressInfoStatus", "57", false, false, true, false)},
            {"AddressInfoType", new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false)},
            {"AddressType", new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false)},
            {"AgentID", new AttributeInfo(typeof(System.String), "AttributeAgentID", "14", false, false, true, false)},
            {"AgentWorkMode", new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false)},
            {"ANI", new AttributeInfo(typeof(System.String), "AttributeANI", "19", false, false, true, false)},
            {"ApplicationName", new AttributeInfo(typeof(System.String), "AttributeApplicationName", "64", false, false, true, false)},
            {"CallID", new AttributeInfo(typeof(System.Int32), "AttributeCallID", "3", false, false, true, false)},
            {"CallInfoType", new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false)},
            {"CallState", new AttributeInfo(typeof(System.Int32), "AttributeCallState", "13", false, false, true, false)},
            {"CallType", new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false)},
            {"Capabilities", new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false)},
            {"Cause", new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false)},
            {"ClientID", new AttributeInfo(typeof(System.Int32), "AttributeClientID", "102", false, false, true, false)},
            {"CollectedDigits", new AttributeInfo(typeof(System.String), "AttributeCollectedDigits", "43", false, false, true, false)},
            {"ConnID", new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false)},
            {"CustomerID", new AttributeInfo(typeof(System.String), "AttributeCustomerID", "76", false, false, true, false)},
            {"DNIS", new AttributeInfo(typeof(System.String), "AttributeDNIS", "18", false, false, true, false)},
            {"ErrorCode", new AttributeInfo(typeof(System.Int32), "AttributeErrorCode", "46", false, false, true, false)},
            {"ErrorMessage", new AttributeInfo(typeof(System.String), "AttributeErrorMessage", "1", false, false, true, false)},
            {"Extensions", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false)},
            {"FileHandle", new AttributeInfo(typeof(System.Int32), "AttributeFileHandle", "34", false, false, true, false)},
            {"FirstTransferConnID", new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false)},
            {"ForwardMode", new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false)},
            {"HomeLocation", new AttributeInfo(typeof(System.String), "AttributeHomeLocation", "75", false, false, true, false)},
            {"LastCollectedDigit", new AttributeInfo(typeof(System.Int32), "AttributeLastCollectedDigit", "44", false, false, true, false)},
            {"LastTransferConnID", new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false)},
            {"Location", new AttributeInfo(typeof(System.String), "AttributeLocation", "69", false, false, true, false)},
            {"LocationInfoType", new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false)},
            {"MakeCallType", new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false)},
            {"MonitorNextCallType", new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false)},
            {"NetworkCallID", new AttributeInfo(typeof(System.Int64), "AttributeNetworkCallID", "5", false, false, true, false)},
            {"NetworkCallState", new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false)},
            {"NetworkDestDN", new AttributeInfo(typeof(System.String), "AttributeNetworkDestDN", "140", false, false, true, false)},
            {"NetworkDestState", new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false)},
            {"NetworkNodeID", new AttributeInfo(typeof(System.Int32), "AttributeNetworkNodeID", "6", false, false, true, false)},
            {"NetworkOrigDN", new AttributeInfo(typeof(System.String), "AttributeNetworkOrigDN", "139", false, false, true, false)},
            {"NetworkPartyRole", new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false)},
            {"OtherDN", new AttributeInfo(typeof(System.String), "AttributeOtherDN", "24", false, false, true, false)},
            {"OtherDNRole", new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false)},
            {"OtherQueue", new AttributeInfo(typeof(System.String), "AttributeOtherQueue", "25", false, false, true, false)},
            {"OtherTrunk", new AttributeInfo(typeof(System.Int32), "AttributeOtherTrunk", "26", false, false, true, false)},
            {"Place", new AttributeInfo(typeof(System.String), "AttributePlace", "92", false, false, true, false)},
            {"PreviousConnID", new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false)},
            {"PrivateMsgID", new AttributeInfo(typeof(System.Int32), "AttributePrivateMsgID", "105", false, false, true, false)},
            {"Reasons", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false)},
            {"RemoteDN", new AttributeInfo(typeof(System.String), "AttributeRemoteDN", "72", false, false, true, false)},
            {"ReferenceID", new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false)},
            {"RegistrationCode", new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false)},
            {"RouteType", new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false)},
            {"ServerRole", new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false)},
            {"ServerVersion", new AttributeInfo(typeof(System.String), "AttributeServerVersion", "61", false, false, true, false)},
            {"ServerXCapabilities", new AttributeInfo(typeof(System.String), "AttributeServerXCapabilities", "135", false, false, true, false)},
            {"SessionID", new AttributeInfo(typeof(System.Int32), "AttributeSessionID", "108", false, false, true, false)},
            {"ThirdPartyDN", new AttributeInfo(typeof(System.String), "AttributeThirdPartyDN", "28", false, false, true, false)},
            {"ThirdPartyDNRole", new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false)},
            {"ThirdPartyQueue", new AttributeInfo(typeof(System.String), "AttributeThirdPartyQueue", "29", false, false, true, false)},
            {"ThirdPartyTrunk", new AttributeInfo(typeof(System.Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false)},
            {"ThisDN", new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false)},
            {"ThisDNRole", new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false)},
            {"ThisQueue", new AttributeInfo(typeof(System.String), "AttributeThisQueue", "21", false, false, true, false)},
            {"ThisTrunk", new AttributeInfo(typeof(System.Int32), "AttributeThisTrunk", "22", false, false, true, false)},
            {"Timeout", new AttributeInfo(typeof(System.Int32), "AttributeTimeout", "42", false, false, true, false)},
            {"TransferConnID", new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false)},
            {"TransferredNetworkCallID", new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false)},
            {"TransferredNetworkNodeID", new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false)},
            {"TreatmentParameters", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false)},
            {"TreatmentType", new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false)},
            {"UserData", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false)},
            {"UserEvent", new AttributeInfo(typeof(System.Int32), "AttributeUserEvent", "58", false, false, true, false)},
            {"XReferenceID", new AttributeInfo(typeof(System.Int32), "AttributeXReferenceID", "91", false, false, true, false)},
            {"CallUuid", new AttributeInfo(typeof(System.String), "AttributeCallUuid", "141", false, false, true, false)},
            {"NewCallUuid", new AttributeInfo(typeof(System.String), "AttributeNewCallUuid", "142", false, false, true, false)},
            {"OriginalCallUuid", new AttributeInfo(typeof(System.String), "AttributeOriginalCallUuid", "143", false, false, true, false)},
            {"PartyUuid", new AttributeInfo(typeof(System.String), "AttributePartyUuid", "145", false, false, true, false)},
            {"RefCallUuid", new AttributeInfo(typeof(System.String), "AttributeRefCallUuid", "144", false, false, true, false)},
            {"Reliability", new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false)},
            {"ServerStartTime", new AttributeInfo(typeof(System.Int64), "AttributeServerStartTime", "147", false, false, true, false)},
            {"EventSequenceNumber", new AttributeInfo(typeof(System.Int64), "AttributeEventSequenceNumber", "148", false, false, true, false)},
            {"MediaType", new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false)},
            {"LocalCallType", new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false)},
            {"PropagatedCallType", new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false)},
            {"SubscriptionID", new AttributeInfo(typeof(System.String), "AttributeSubscriptionID", "150", false, false, true, false)},
            { "CallHistory", new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true) },
            { "Time", new AttributeInfo(typeof(TimeStamp), "Time", "", false, true) }
        };

        /// <summary>
        /// Holds the still-encoded attributes of this message and is bound to this instance in the
        /// constructor. Every lazy getter and the indexer go through it.
        /// </summary>
        private readonly CodecLazyParser lazyParser;

        public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
        {
            get { return this.lazyParser; }
        }

        public string GetEnumDescription(Type enumType, Int32 val)
        {
            // Enum text comes from the TServer description table, keyed by enum type and raw
            // value.
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Single store for every attribute value, keyed by the names used in attrsInfo.
        /// HybridDictionary stays a list while small and switches to a hashtable as it grows. An
        /// absent key means "not set", which getters turn into a type default.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        /// <summary>   
        /// The constructor for EventEstablishedData class instance.
        /// </summary>
        public EventEstablishedData() : base()
        {
            // Every constructor chains here, so the lazy parser exists before any property can be
            // read.
            this.lazyParser = new CodecLazyParser(this);
        }

        /// <summary>   
        /// The constructor for EventEstablishedData class instance.
        /// </summary>

        public EventEstablishedData(
            String accessNumber
            , Int32 addressInfoStatus
            , AddressInfoType addressInfoType
            , AddressType addressType
            , String agentID
            , AgentWorkMode agentWorkMode
            , String aNI
            , String applicationName
            , Int32 callID
            , CallInfoType callInfoType
            , Int32 callState
            , CallType callType
            , EventMask capabilities
            , Cause cause
            , Int32 clientID
            , String collectedDigits
            , ConnectionId connID
            , String customerID
            , String dNIS
            , Int32 errorCode
            , String errorMessage
            , KeyValueCollection extensions
            , Int32 fileHandle
            , ConnectionId firstTransferConnID
            , ForwardMode forwardMode
            , String homeLocation
            , Int32 lastCollectedDigit
            , ConnectionId lastTransferConnID
            , String location
            , LocationInfoType locationInfoType
            , MakeCallType makeCallType
            , MonitorNextCallType monitorNextCallType
            , Int64 networkCallID
            , NetworkCallState networkCallState
            , String networkDestDN
            , NetworkDestState networkDestState
            , Int32 networkNodeID
            , String networkOrigDN
            , NetworkPartyRole networkPartyRole
            , String otherDN
            , DNRole otherDNRole
            , String otherQueue
            , Int32 otherTrunk
            , String place
            , ConnectionId previousConnID
            , Int32 privateMsgID
            , KeyValueCollection reasons
            , String remoteDN
            , ServerRole registrationCode
            , RouteType routeType
            , ServerRole serverRole
            , String serverVersion
            , String serverXCapabilities
            , Int32 sessionID
            , String thirdPartyDN
            , DNRole thirdPartyDNRole
            , String thirdPartyQueue
            , Int32 thirdPartyTrunk
            , String thisDN
            , DNRole thisDNRole
            , String thisQueue
            , Int32 thisTrunk
            , Int32 timeout
            , ConnectionId transferConnID
            , Int32 transferredNetworkCallID
            , Int32 transferredNetworkNodeID
            , KeyValueCollection treatmentParameters
            , TreatmentType treatmentType
            , KeyValueCollection userData
            , Int32 userEvent
            , Int32 xReferenceID
            , String callUuid
            , String newCallUuid
            , String originalCallUuid
            , String partyUuid
            , String refCallUuid
            , Reliability reliability
            , Int64 serverStartTime
            , Int64 eventSequenceNumber
            , MediaType mediaType
            , CallType localCallType
            , CallType propagatedCallType
            , String subscriptionID
            , CallHistoryInfo callHistory
            , TimeStamp time
        ) : this()
        {
            // Every attribute is stored, including nulls and zeros, so Contains reports all of
            // them as present and no lazy decoding ever happens for an instance built this way.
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
            this.properties["Capabilities"] = capabilities;
            this.properties["Cause"] = cause;
            this.properties["ClientID"] = clientID;
            this.properties["CollectedDigits"] = collectedDigits;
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
            this.properties["XReferenceID"] = xReferenceID;
            this.properties["CallUuid"] = callUuid;
            this.properties["NewCallUuid"] = newCallUuid;
            this.properties["OriginalCallUuid"] = originalCallUuid;
            this.properties["PartyUuid"] = partyUuid;
            this.properties["RefCallUuid"] = refCallUuid;
            this.properties["Reliability"] = reliability;
            this.properties["ServerStartTime"] = serverStartTime;
            this.properties["EventSequenceNumber"] = eventSequenceNumber;
            this.properties["MediaType"] = mediaType;
            this.properties["LocalCallType"] = localCallType;
            this.properties["PropagatedCallType"] = propagatedCallType;
            this.properties["SubscriptionID"] = subscriptionID;
            this.properties["CallHistory"] = callHistory;
            this.properties["Time"] = time;
        }

        /// <summary>   
        /// This constructor for EventEstablishedData class instance.
        /// The minimal list of properties which MUST be inited.
        /// </summary>

        public EventEstablishedData(
            TimeStamp time
        ) : this() 
        {
            
            // Only Time is stored, so every other property returns its NullValues default until it
            // is set or decoded.
            this.properties["Time"] = time;
            
        }

        /// <summary>   
        /// Business Attribute: AccessNumber
        /// Key: 90
        /// Mandatory
        /// <para>
        /// The destination number, used in outbound calls (optional).
        /// </para>
        /// </summary>
        public override String AccessNumber
        {
            get
            {
                if (properties.Contains("AccessNumber"))
                {
                    return (String)properties["AccessNumber"];
                }
                // An attribute that was never set returns the default for its type from NullValues
                // rather than throwing.
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["AccessNumber"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: AddressInfoStatus
        /// Key: 57
        /// Mandatory
        /// <para>
        /// The result of the EventInfo.AddressInfoType processing.
        /// Used if EventInfo.AddressInfoRequested != 0.
        /// </para>
        /// </summary>
        public override Int32 AddressInfoStatus
        {
            get
            {
                if (properties.Contains("AddressInfoStatus"))
                {
                    return (Int32)properties["AddressInfoStatus"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["AddressInfoStatus"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: AddressInfoType
        /// Key: 56
        /// Mandatory
        /// <para>
        /// The result of the EventInfo.AddressInfoType processing.
        /// Used if EventInfo.AddressInfoRequested != 0.
        /// </para>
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
        /// Business Attribute: AddressType
        /// Key: 47
        /// Mandatory
        /// <para>
        /// The DN type: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.AddressType"/>
        /// </para>
        /// Available from receiving v7.6.1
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
        /// Business Attribute: AgentID
        /// Key: 14
        /// Mandatory
        /// <para>
        /// The ID of the logged-in agent.
        /// </para>
        /// </summary>
        public override String AgentID
        {
            get
            {
                if (properties.Contains("AgentID"))
                {
                    return (String)properties["AgentID"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["AgentID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: AgentWorkMode
        /// Key: 16
        /// Mandatory
        /// <para>
        /// The actual work mode of the logged-in agent: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode"/>
        /// </para>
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
        /// Business Attribute: ANI
        /// Key: 19
        /// Mandatory
        /// <para>
        /// The calling party's number.
        /// </para>
        /// </summary>
        public override String ANI
        {
            get
            {
                if (properties.Contains("ANI"))
                {
                    return (String)properties["ANI"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["ANI"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: ApplicationName
        /// Key: 64
        /// Mandatory
        /// <para>
        /// The application's name as defined by the 'name' property of the Application object in the Configuration Database.
        /// </para>
        /// </summary>
        public override String ApplicationName
        {
            get
            {
                if (properties.Contains("ApplicationName"))
                {
                    return (String)properties["ApplicationName"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["ApplicationName"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: CallID
        /// Key: 3
        /// Mandatory
        /// <para>
        /// The unique call ID on this T-Server.
        /// </para>
        /// </summary>
        public override Int32 CallID
        {
            get
            {
                if (properties.Contains("CallID"))
                {
                    return (Int32)properties["CallID"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["CallID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: CallInfoType
        /// Key: 74
        /// Mandatory
        /// <para>
        /// For internal use only.
        /// </para>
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
        /// Business Attribute: CallState
        /// Key: 13
        /// Mandatory
        /// <para>
        /// The actual state of a logged-in agent: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.CallState"/>
        /// </para>
        /// </summary>
        public override Int32 CallState
        {
            get
            {
                if (properties.Contains("CallState"))
                {
                    return (Int32)properties["CallState"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["CallState"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: CallType
        /// Key: 54
        /// Mandatory
        /// <para>
        /// The type of routed call: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.CallType"/>
        /// </para>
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
        /// Business Attribute: Capabilities
        /// Key: 63
        /// Mandatory
        /// <para>
        /// The capabilities of T-Server: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.EventMask"/>
        /// </para>
        /// </summary>
        public override EventMask Capabilities
        {
            get
            {
                // The value is decoded only on first read and only if it was received encoded. A
                // value already in properties, whether decoded earlier or assigned through the
                // setter, takes precedence and the encoded copy is never read.
                if (this.lazyParser.HasAttribute("Capabilities") && !this.properties.Contains("Capabilities"))
                {
                    this.lazyParser.Parse("Capabilities");
                }
                if (properties.Contains("Capabilities"))
                {
                    return (EventMask)properties["Capabilities"];
                }
                return (EventMask)NullValues.GetDefault(typeof(EventMask));
                
            }
            set
            {
                properties["Capabilities"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: Cause
        /// Key: 114
        /// Mandatory
        /// <para>
        /// The reason of the call cancellation: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.Cause"/>
        /// </para>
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
        /// Business Attribute: ClientID
        /// Key: 102
        /// Mandatory
        /// <para>
        /// For internal use only.
        /// </para>
        /// </summary>
        public override Int32 ClientID
        {
            get
            {
                if (properties.Contains("ClientID"))
                {
                    return (Int32)properties["ClientID"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["ClientID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: CollectedDigits
        /// Key: 43
        /// Mandatory
        /// <para>
        /// Will add this attribute to each collected DTMF digit.
        /// </para>
        /// </summary>
        public override String CollectedDigits
        {
            get
            {
                if (properties.Contains("CollectedDigits"))
                {
                    return (String)properties["CollectedDigits"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["CollectedDigits"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: ConnID
        /// Key: 9
        /// Mandatory
        /// <para>
        /// The unique call ID instance on this T-Server (equal to the CallID).
        /// </para>
        /// </summary>
        public override ConnectionId ConnID
        {
            get
            {
                // Same lazy pattern as Capabilities. If the setter runs before the first read, the
                // received ConnID is never decoded and the assigned value is returned.
                if (this.lazyParser.HasAttribute("ConnID") && !this.properties.Contains("ConnID"))
                {
                    this.lazyParser.Parse("ConnID");
                }
                if (properties.Contains("ConnID"))
                {
                    return (ConnectionId)properties["ConnID"];
                }
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
                
            }
            set
            {
                properties["ConnID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: CustomerID
        /// Key: 76
        /// Mandatory
        /// <para>
        /// The account number or name that the HA Proxy sends in a RequestRouteCall message to T-Server.
        /// </para>
        /// </summary>
        public override String CustomerID
        {
            get
            {
                if (properties.Contains("CustomerID"))
                {
                    return (String)properties["CustomerID"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["CustomerID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: DNIS
        /// Key: 18
        /// Mandatory
        /// <para>
        /// The number dialed by a caller (trunk DN); used if the call distribution type is Inbound.
        /// </para>
        /// </summary>
        public override String DNIS
        {
            get
            {
                if (properties.Contains("DNIS"))
                {
                    return (String)properties["DNIS"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["DNIS"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: ErrorCode
        /// Key: 46
        /// Mandatory
        /// <para>
        /// The error code.
        /// </para>
        /// </summary>
        public override Int32 ErrorCode
        {
            get
            {
                if (properties.Contains("ErrorCode"))
                {
                    return (Int32)properties["ErrorCode"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["ErrorCode"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: ErrorMessage
        /// Key: 1
        /// Mandatory
        /// <para>
        /// The error message.
        /// </para>
        /// </summary>
        public override String ErrorMessage
        {
            get
            {
                if (properties.Contains("ErrorMessage"))
                {
                    return (String)properties["ErrorMessage"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["ErrorMessage"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: Extensions
        /// Key: 53
        /// Array
        /// Mandatory
        /// <para>
        /// User-defined, encoded as a &lt;Key,Value&gt; pair.
        /// Applies only to the STEP_BRANCH message.
        /// </para>
        /// </summary>
        public override KeyValueCollection Extensions
        {
            get
            {
                // The collection is decoded once and then cached in properties. Later reads return
                // the same instance, so changes made to it stick.
                if (this.lazyParser.HasAttribute("Extensions") && !this.properties.Contains("Extensions"))
                {
                    this.lazyParser.Parse("Extensions");
                }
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
        /// Business Attribute: FileHandle
        /// Key: 34
        /// Mandatory
        /// <para>
        /// A file handle (required only if SourceType = REPORT).
        /// </para>
        /// </summary>
        public override Int32 FileHandle
        {
            get
            {
                if (properties.Contains("FileHandle"))
                {
                    return (Int32)properties["FileHandle"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["FileHandle"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: FirstTransferConnID
        /// Key: 106
        /// Mandatory
        /// <para>
        /// The unique call ID instance of the first call in the two-step transfer or conference (equal to the CallID).
        /// </para>
        /// </summary>
        public override ConnectionId FirstTransferConnID
        {
            get
            {
                // Same lazy pattern as ConnID.
                if (this.lazyParser.HasAttribute("FirstTransferConnID") && !this.properties.Contains("FirstTransferConnID"))
                {
                    this.lazyParser.Parse("FirstTransferConnID");
                }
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
        /// Business Attribute: ForwardMode
        /// Key: 67
        /// Mandatory
        /// <para>
        /// Call forwarding mode: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.ForwardMode"/>
        /// </para>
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
        /// Business Attribute: HomeLocation
        /// Key: 75
        /// Mandatory
        /// <para>
        /// For internal use only.
        /// </para>
        /// </summary>
        public override String HomeLocation
        {
            get
            {
                if (properties.Contains("HomeLocation"))
                {
                    return (String)properties["HomeLocation"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["HomeLocation"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: LastCollectedDigit
        /// Key: 44
        /// Mandatory
        /// <para>
        /// Will add this attribute to the last collected DTMF digit.
        /// </para>
        /// </summary>
        public override Int32 LastCollectedDigit
        {
            get
            {
                if (properties.Contains("LastCollectedDigit"))
                {
                    return (Int32)properties["LastCollectedDigit"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["LastCollectedDigit"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: LastTransferConnID
        /// Key: 107
        /// Mandatory
        /// <para>
        /// The unique call ID instance of the last call in the two-step conference (equal to the CallID).
        /// </para>
        /// </summary>
        public override ConnectionId LastTransferConnID
        {
            get
            {
                // Same lazy pattern as ConnID.
                if (this.lazyParser.HasAttribute("LastTransferConnID") && !this.properties.Contains("LastTransferConnID"))
                {
                    this.lazyParser.Parse("LastTransferConnID");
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
        /// Business Attribute: Location
        /// Key: 69
        /// Mandatory
        /// <para>
        /// For internal use only.
        /// </para>
        /// </summary>
        public override String Location
        {
            get
            {
                if (properties.Contains("Location"))
                {
                    return (String)properties["Location"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["Location"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: LocationInfoType
        /// Key: 98
        /// Mandatory
        /// <para>
        /// For internal use only.
        /// </para>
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
        /// Business Attribute: MakeCallType
        /// Key: 73
        /// Mandatory
        /// <para>
        /// Type of a call made by using Call.MakeCall() function: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.MakeCallType"/>
        /// </para>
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
        /// Business Attribute: MonitorNextCallType
        /// Key: 101
        /// Mandatory
        /// <para>
        /// Type of the call to monitor next, according to the specified criterion: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType"/>
        /// </para>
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
        /// Business Attribute: NetworkCallID
        /// Key: 5
        /// Mandatory
        /// <para>
        /// The unique call ID on this SIP Server.
        /// </para>
        /// </summary>
        public override Int64 NetworkCallID
        {
            get
            {
                if (properties.Contains("NetworkCallID"))
                {
                    return (Int64)properties["NetworkCallID"];
                }
                return (Int64)NullValues.GetDefault(typeof(Int64));
                
            }
            set
            {
                properties["NetworkCallID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: NetworkCallState
        /// Key: 136
        /// Mandatory
        /// <para>
        /// The network state of the network call: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.NetworkCallState"/>
        /// </para>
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
        /// Business Attribute: NetworkDestDN
        /// Key: 140
        /// Mandatory
        /// <para>
        /// The destination DN (second party in the call).
        /// </para>
        /// </summary>
        public override String NetworkDestDN
        {
            get
            {
                if (properties.Contains("NetworkDestDN"))
                {
                    return (String)properties["NetworkDestDN"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["NetworkDestDN"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: NetworkDestState
        /// Key: 137
        /// Mandatory
        /// <para>
        /// The network state of the destination DN: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.NetworkDestState"/>
        /// </para>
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
        /// Business Attribute: NetworkNodeID
        /// Key: 6
        /// Mandatory
        /// <para>
        /// The number of the node on which this call is handled.
        /// </para>
        /// </summary>
        public override Int32 NetworkNodeID
        {
            get
            {
                if (properties.Contains("NetworkNodeID"))
                {
                    return (Int32)properties["NetworkNodeID"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["NetworkNodeID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: NetworkOrigDN
        /// Key: 139
        /// Mandatory
        /// <para>
        /// The origin DN (first party in the call).
        /// </para>
        /// </summary>
        public override String NetworkOrigDN
        {
            get
            {
                if (properties.Contains("NetworkOrigDN"))
                {
                    return (String)properties["NetworkOrigDN"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["NetworkOrigDN"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: NetworkPartyRole
        /// Key: 138
        /// Mandatory
        /// <para>
        /// The origin or destination role of the party involved in the SIP call: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole"/>
        /// </para>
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
        /// Business Attribute: OtherDN
        /// Key: 24
        /// Mandatory
        /// <para>
        /// The internal DN (extension) or external number, from the perspective of T-Server: it may be the
        /// originator of an incoming call, or the destination of an outbound call.
        /// </para>
        /// </summary>
        public override String OtherDN
        {
            get
            {
                if (properties.Contains("OtherDN"))
                {
                    return (String)properties["OtherDN"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["OtherDN"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: OtherDNRole
        /// Key: 27
        /// Mandatory
        /// <para>
        /// The role of the DN in relation to the other party in the call: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.DNRole"/>
        /// </para>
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
        /// Business Attribute: OtherQueue
        /// Key: 25
        /// Mandatory
        /// <para>
        /// The queue through which a call passed prior to be delivered to its current location.
        /// </para>
        /// </summary>
        public override String OtherQueue
        {
            get
            {
                if (properties.Contains("OtherQueue"))
                {
                    return (String)properties["OtherQueue"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["OtherQueue"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: OtherTrunk
        /// Key: 26
        /// Mandatory
        /// <para>
        /// The number of line through which a call passed prior to delivery.
        /// </para>
        /// </summary>
        public override Int32 OtherTrunk
        {
            get
            {
                if (properties.Contains("OtherTrunk"))
                {
                    return (Int32)properties["OtherTrunk"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["OtherTrunk"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: Place
        /// Key: 92
        /// Mandatory
        /// <para>
        /// Object with the specified Database ID (not used at this time).
        /// </para>
        /// </summary>
        public override String Place
        {
            get
            {
                if (properties.Contains("Place"))
                {
                    return (String)properties["Place"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["Place"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: PreviousConnID
        /// Key: 10
        /// Mandatory
        /// <para>
        /// The connection ID that was previously assigned to the call.
        /// </para>
        /// </summary>
        public override ConnectionId PreviousConnID
        {
            get
            {
                // Same lazy pattern as ConnID.
                if (this.lazyParser.HasAttribute("PreviousConnID") && !this.properties.Contains("PreviousConnID"))
                {
                    this.lazyParser.Parse("PreviousConnID");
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
        /// Business Attribute: PrivateMsgID
        /// Key: 105
        /// Mandatory
        /// <para>
        /// For internal use only.
        /// </para>
        /// </summary>
        public override Int32 PrivateMsgID
        {
            get
            {
                if (properties.Contains("PrivateMsgID"))
                {
                    return (Int32)properties["PrivateMsgID"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["PrivateMsgID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: Reasons
        /// Key: 17
        /// Array
        /// Mandatory
        /// <para>
        /// Contains optional reason information.
        /// </para>
        /// When suppression is enabled in KeyPart, delivery of specified keys within
        /// pair is suppressed.
        /// Suppression filter does not parse array member, but may be applied by
        /// checking for first one or several characters in the member, if such
        /// functionality is provided by KeyPart format.
        /// </summary>
        public override KeyValueCollection Reasons
        {
            get
            {
                // Same lazy decode-once pattern as the other key-value attributes.
                if (this.lazyParser.HasAttribute("Reasons") && !this.properties.Contains("Reasons"))
                {
                    this.lazyParser.Parse("Reasons");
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
        /// Business Attribute: RemoteDN
        /// Key: 72
        /// Mandatory
        /// <para>
        /// For transfers: the second party in the call before the transfer is completed.
        /// </para>
        /// </summary>
        public override String RemoteDN
        {
            get
            {
                if (properties.Contains("RemoteDN"))
                {
                    return (String)properties["RemoteDN"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["RemoteDN"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: ReferenceID
        /// Key: 2
        /// Mandatory
        /// <para>
        /// The unique reference ID associated with the outbound call (from Call.MakeCall() function).
        /// </para>
        /// </summary>
        public override Int32 ReferenceID
        {
            get
            {
                if (properties.Contains("ReferenceID"))
                {
                    return (Int32)properties["ReferenceID"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["ReferenceID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: RegistrationCode
        /// Key: 95
        /// Mandatory
        /// <para>
        /// For internal use only.
        /// </para>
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
        /// Business Attribute: RouteType
        /// Key: 60
        /// Mandatory
        /// <para>
        /// The current route strategy for the call that requested routing instructions: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.RouteType"/>
        /// </para>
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
        /// Business Attribute: ServerRole
        /// Key: 62
        /// Mandatory
        /// <para>
        /// T-Server's role: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.ServerRole"/>
        /// </para>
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
        /// Business Attribute: ServerVersion
        /// Key: 61
        /// Mandatory
        /// <para>
        /// T-Server's version.
        /// </para>
        /// </summary>
        public override String ServerVersion
        {
            get
            {
                if (properties.Contains("ServerVersion"))
                {
                    return (String)properties["ServerVersion"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["ServerVersion"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: ServerXCapabilities
        /// Key: 135
        /// Mandatory
        /// <para>
        /// A space-delimited list of extended capabilities of this T-Server instance, where only
        /// those capabilities that are activated in configuration are included. The list effectively
        /// combines the options:allow-* and option:voice-over-ip-recording-mode flags into a single list of
        /// substitute strings that can be used on its own, or as extensions to the EventMask codec.
        /// Only available for SIP_Server 8.1.2.
        /// An example: “voice-over-ip-recording-mode=off allow-rules allow-cpndigits allow-ontask-userdata”
        /// </para>
        /// </summary>
        public override String ServerXCapabilities
        {
            get
            {
                if (properties.Contains("ServerXCapabilities"))
                {
                    return (String)properties["ServerXCapabilities"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["ServerXCapabilities"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: SessionID
        /// Key: 108
        /// Mandatory
        /// <para>
        /// For internal use only.
        /// </para>
        /// </summary>
        public override Int32 SessionID
        {
            get
            {
                if (properties.Contains("SessionID"))
                {
                    return (Int32)properties["SessionID"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["SessionID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: ThirdPartyDN
        /// Key: 28
        /// Mandatory
        /// <para>
        /// The second party (gatherer) in a two-step call or the third party in a conference.
        /// </para>
        /// </summary>
        public override String ThirdPartyDN
        {
            get
            {
                if (properties.Contains("ThirdPartyDN"))
                {
                    return (String)properties["ThirdPartyDN"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["ThirdPartyDN"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: ThirdPartyDNRole
        /// Key: 31
        /// Mandatory
        /// <para>
        /// The role of the ThirdPartyDN in relation to the other two parties in the call: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.DNRole"/>
        /// </para>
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
        /// Business Attribute: ThirdPartyQueue
        /// Key: 29
        /// Mandatory
        /// <para>
        /// The queue through which a call passed prior to connecting the “third party” in a call
        /// first established with OtherDN.
        /// </para>
        /// </summary>
        public override String ThirdPartyQueue
        {
            get
            {
                if (properties.Contains("ThirdPartyQueue"))
                {
                    return (String)properties["ThirdPartyQueue"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["ThirdPartyQueue"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: ThirdPartyTrunk
        /// Key: 30
        /// Mandatory
        /// <para>
        /// The number of ThirdPartyDN’s line through which a call passed prior to connecting the
        /// “third party” in a call first established with OtherDN.
        /// </para>
        /// </summary>
        public override Int32 ThirdPartyTrunk
        {
            get
            {
                if (properties.Contains("ThirdPartyTrunk"))
                {
                    return (Int32)properties["ThirdPartyTrunk"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["ThirdPartyTrunk"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: ThisDN
        /// Key: 20
        /// Mandatory
        /// <para>
        /// The DN associated with the ConnID third party.
        /// </para>
        /// </summary>
        public override String ThisDN
        {
            get
            {
                if (properties.Contains("ThisDN"))
                {
                    return (String)properties["ThisDN"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["ThisDN"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: ThisDNRole
        /// Key: 23
        /// Mandatory
        /// <para>
        /// The role of the ThisDN in relation to the other two parties in the call: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.DNRole"/>
        /// </para>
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
        /// Business Attribute: ThisQueue
        /// Key: 21
        /// Mandatory
        /// <para>
        /// The queue through which the call associated with the ConnID party passed prior to delivery. If the party has a RemoteConnID value, it identifies the queue through which a call was passed prior to connecting this DN party (3rd party).
        /// </para>
        /// </summary>
        public override String ThisQueue
        {
            get
            {
                if (properties.Contains("ThisQueue"))
                {
                    return (String)properties["ThisQueue"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["ThisQueue"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: ThisTrunk
        /// Key: 22
        /// Mandatory
        /// <para>
        /// The number of ThisDN’s line through which the call associated with the ConnID party
        /// passed prior to delivery. If the party has a RemoteConnID value, it identifies the
        /// number of ThisDN’s line through which a call was passed prior to connecting this DN
        /// party (3rd party).
        /// </para>
        /// </summary>
        public override Int32 ThisTrunk
        {
            get
            {
                if (properties.Contains("ThisTrunk"))
                {
                    return (Int32)properties["ThisTrunk"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["ThisTrunk"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: Timeout
        /// Key: 42
        /// Mandatory
        /// <para>
        /// When the call will be handled: after x seconds.
        /// </para>
        /// </summary>
        public override Int32 Timeout
        {
            get
            {
                if (properties.Contains("Timeout"))
                {
                    return (Int32)properties["Timeout"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["Timeout"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: TransferConnID
        /// Key: 11
        /// Mandatory
        /// <para>
        /// The unique call ID instance of the call in the two-step transfer or conference that is currently the object of management actions, such as holding and retrieving (equal to the CallID).
        /// </para>
        /// </summary>
        public override ConnectionId TransferConnID
        {
            get
            {
                // Same lazy pattern as ConnID.
                if (this.lazyParser.HasAttribute("TransferConnID") && !this.properties.Contains("TransferConnID"))
                {
                    this.lazyParser.Parse("TransferConnID");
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
        /// Business Attribute: TransferredNetworkCallID
        /// Key: 7
        /// Mandatory
        /// <para>
        /// The network call ID value, assigned by the caller SIP Server, for the calls targeted to the
        /// logged-in agent.
        /// </para>
        /// </summary>
        public override Int32 TransferredNetworkCallID
        {
            get
            {
                if (properties.Contains("TransferredNetworkCallID"))
                {
                    return (Int32)properties["TransferredNetworkCallID"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["TransferredNetworkCallID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: TransferredNetworkNodeID
        /// Key: 8
        /// Mandatory
        /// <para>
        /// The node ID of the caller SIP Server, for calls made by that SIP Server, for calls targeted
        /// to the logged-in agent.
        /// </para>
        /// </summary>
        public override Int32 TransferredNetworkNodeID
        {
            get
            {
                if (properties.Contains("TransferredNetworkNodeID"))
                {
                    return (Int32)properties["TransferredNetworkNodeID"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["TransferredNetworkNodeID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: TreatmentParameters
        /// Key: 84
        /// Array
        /// Mandatory
        /// <para>
        /// The treatment parameters defining Transfer Treatments in the RequestSingleStepTransfer, RequestConsultation and RequestConference or RequestConference messages.
        /// </para>
        /// </summary>
        public override KeyValueCollection TreatmentParameters
        {
            get
            {
                // Same lazy decode-once pattern as the other key-value attributes.
                if (this.lazyParser.HasAttribute("TreatmentParameters") && !this.properties.Contains("TreatmentParameters"))
                {
                    this.lazyParser.Parse("TreatmentParameters");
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
        /// Business Attribute: TreatmentType
        /// Key: 83
        /// Mandatory
        /// <para>
        /// Type of treatment to apply for this request.
        /// </para>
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
        /// Business Attribute: UserData
        /// Key: 51
        /// Array
        /// Mandatory
        /// <para>
        /// Data that the requestor wants to pass to the other party in a call.
        /// </para>
        /// </summary>
        public override KeyValueCollection UserData
        {
            get
            {
                // Same lazy pattern: decode once, cache, and let any assigned value win over the
                // encoded one.
                if (this.lazyParser.HasAttribute("UserData") && !this.properties.Contains("UserData"))
                {
                    this.lazyParser.Parse("UserData");
                }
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
        /// Business Attribute: UserEvent
        /// Key: 58
        /// Mandatory
        /// <para>
        /// User-defined event, from 32 through 126, that may be generated by a switch.
        /// </para>
        /// </summary>
        public override Int32 UserEvent
        {
            get
            {
                if (properties.Contains("UserEvent"))
                {
                    return (Int32)properties["UserEvent"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["UserEvent"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: XReferenceID
        /// Key: 91
        /// Mandatory
        /// <para>
        /// For internal use only.
        /// </para>
        /// </summary>
        public override Int32 XReferenceID
        {
            get
            {
                if (properties.Contains("XReferenceID"))
                {
                    return (Int32)properties["XReferenceID"];
                }
                return (Int32)NullValues.GetDefault(typeof(Int32));
                
            }
            set
            {
                properties["XReferenceID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: CallUuid
        /// Key: 141
        /// Mandatory
        /// <para>
        /// The globally unique identifier of a call.
        /// </para>
        /// </summary>
        public override String CallUuid
        {
            get
            {
                if (properties.Contains("CallUuid"))
                {
                    return (String)properties["CallUuid"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["CallUuid"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: NewCallUuid
        /// Key: 142
        /// Mandatory
        /// <para>
        /// A call UUID assigned to implement the mediation logic.
        /// </para>
        /// </summary>
        public override String NewCallUuid
        {
            get
            {
                if (properties.Contains("NewCallUuid"))
                {
                    return (String)properties["NewCallUuid"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["NewCallUuid"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: OriginalCallUuid
        /// Key: 143
        /// Mandatory
        /// <para>
        /// The call UUID that is assigned to the original call by the network SIP Server preceding this
        /// one.
        /// </para>
        /// </summary>
        public override String OriginalCallUuid
        {
            get
            {
                if (properties.Contains("OriginalCallUuid"))
                {
                    return (String)properties["OriginalCallUuid"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["OriginalCallUuid"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: PartyUuid
        /// Key: 145
        /// Mandatory
        /// <para>
        /// The origin or destination identifier of the party involved in the call.
        /// </para>
        /// </summary>
        public override String PartyUuid
        {
            get
            {
                if (properties.Contains("PartyUuid"))
                {
                    return (String)properties["PartyUuid"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["PartyUuid"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: RefCallUuid
        /// Key: 144
        /// Mandatory
        /// <para>
        /// The call UUID of the call on which this call depends for treatment. Refers to OtherDN or
        /// ThirdPartyDN call UUIDs.
        /// </para>
        /// </summary>
        public override String RefCallUuid
        {
            get
            {
                if (properties.Contains("RefCallUuid"))
                {
                    return (String)properties["RefCallUuid"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["RefCallUuid"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: Reliability
        /// Key: 119
        /// Mandatory
        /// <para>
        /// The level of engineering assurance (Alpha, Limited-Availability, General-Availablity, or Mature) of the T-Server build that is running.
        /// </para>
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
        /// Business Attribute: ServerStartTime
        /// Key: 147
        /// Mandatory
        /// <para>
        /// The time, in UTC milliseconds, when the server instance started.
        /// </para>
        /// </summary>
        public override Int64 ServerStartTime
        {
            get
            {
                if (properties.Contains("ServerStartTime"))
                {
                    return (Int64)properties["ServerStartTime"];
                }
                return (Int64)NullValues.GetDefault(typeof(Int64));
                
            }
            set
            {
                properties["ServerStartTime"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: EventSequenceNumber
        /// Key: 148
        /// Mandatory
        /// <para>
        /// The number of events this (instance of) server has sent.
        /// </para>
        /// </summary>
        public override Int64 EventSequenceNumber
        {
            get
            {
                if (properties.Contains("EventSequenceNumber"))
                {
                    return (Int64)properties["EventSequenceNumber"];
                }
                return (Int64)NullValues.GetDefault(typeof(Int64));
                
            }
            set
            {
                properties["EventSequenceNumber"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: MediaType
        /// Key: 97
        /// Mandatory
        /// <para>
        /// Specifies the media type, such as Voice or Email, of the call: <see cref="T:Torravan.Platform.Voice.Protocols.TServer.MediaType"/>
        /// </para>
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
        /// Business Attribute: LocalCallType
        /// Key: 151
        /// Mandatory
        /// <para>
        /// The call type at the enterprise level.
        /// </para>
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
        /// Business Attribute: PropagatedCallType
        /// Key: 152
        /// Mandatory
        /// <para>
        /// The call type at the session level.
        /// </para>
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
        /// Business Attribute: SubscriptionID
        /// Key: 150
        /// Mandatory
        /// <para>
        /// The ID of the subscription for which the server is generating the event.
        /// </para>
        /// </summary>
        public override String SubscriptionID
        {
            get
            {
                if (properties.Contains("SubscriptionID"))
                {
                    return (String)properties["SubscriptionID"];
                }
                return (String)NullValues.GetDefault(typeof(String));
                
            }
            set
            {
                properties["SubscriptionID"] = value;
            }
        }

        /// <summary>   
        /// Business Attribute: CallHistory
        /// Array
        /// Mandatory
        /// <para>
        /// A list containing txt string and DN location for services
        /// performed on, or actions taken by, the affected party prior
        /// to its current state or location in the network.
        /// </para>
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
        /// Message timestamp.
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
        #region Implementation of IMessage

        public System.Collections.IDictionary Properties
        {
            // Exposes the live dictionary, not a copy, so writes through it bypass the type casts
            // done in the indexer setter.
            get { return properties; }
        }

        #endregion

        #region Implementation of IMessageFactory

        public IDictionary AttrsInfo
        {
            // One static table is shared by all instances. Changes made through this reference
            // affect every message of this type.
            get { return attrsInfo; }
        }

        #endregion

        #region Implementation of IEndpointSupport

        /// <summary>
        /// Gets or sets the endpoint.
        /// </summary>
        /// <value>The endpoint.</value>
        Endpoint IEndpointSupport.Endpoint
        {
            // Reads go to the base class, while writes set the end_point field directly.
            get { return base.Endpoint; }
            set { this.end_point = value; }
        }

        #endregion

        #region Implementation of IProtocolDescriptionSupport

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            this.protocolDescr = pd;
        }

        #endregion

        #region Implementation of IUpdatableProtocolId

        public void SetProtocolId(int prot_id)
        {
            this.protId = prot_id;
        }

        #endregion

        private ArrayList packagers;
        /// <summary>      
        /// Returns the custom packagers.      
        /// </summary>     
        /// <returns>Custom parsers list.</returns>
        public IList CustomPackagers
        {
            // Returns the packagers field as it stands; nothing shown here assigns it, so it may
            // be null.
            get { return packagers; }
        }

        public System.Object RetrieveReference()
        {
            // Returns null when ReferenceID was never set, so callers can tell it apart from a
            // stored 0. The ReferenceID property alone would return its default for both cases.
            if (!properties.Contains("ReferenceID"))
            {
                return null;
            }

            // Reading through the property gives the stored Int32 boxed as an object.
            return ReferenceID;
        }

        public void UpdateReference(System.Object reference)
        {
            // A null reference leaves the current ReferenceID unchanged.
            if (reference == null)
            {
                return;
            }

            // The reference must be a boxed Int32; any other type throws InvalidCastException.
            this.ReferenceID = (Int32)reference;
        }

        public override object this[string name]
        {
            get
            {
                if (properties.Contains(name))
                {
                    return properties[name];
                }

                // Decoding happens only when the parser still holds encoded bytes for this name.
                // Once parsed, the value lands in properties, so the next read returns at line
                // 2641 without parsing again.
                if (lazyParser.HasAttribute(name))
                {
                    // Parse stores the decoded value into properties under the same name, which
                    // line 2649 then reads.
                    lazyParser.Parse(name);
                }

                // When the name is neither stored nor encoded, this yields null, because a missing
                // key in an IDictionary indexer returns null. The typed properties return
                // NullValues defaults instead.
                return properties[name];
            }
            set
            {
                
                // Names are matched case-sensitively. A name that matches no branch is silently
                // ignored, so nothing is stored for it. "CallHistory" and "Time" have no branch
                // here, so they can only be set through their properties.
                if (string.Compare(name, "AccessNumber") == 0)
                {
                    // Each branch casts to the attribute's declared type. A value of the wrong
                    // type throws InvalidCastException before anything is stored. Unboxing needs
                    // the exact type: a boxed Int64 passed for an Int32 attribute throws rather
                    // than converting.
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "AddressInfoStatus") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "AddressInfoType") == 0)
                {
                    properties[name] = (AddressInfoType)value;
                }
                else if (string.Compare(name, "AddressType") == 0)
                {
                    properties[name] = (AddressType)value;
                }
                else if (string.Compare(name, "AgentID") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "AgentWorkMode") == 0)
                {
                    properties[name] = (AgentWorkMode)value;
                }
                else if (string.Compare(name, "ANI") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "ApplicationName") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "CallID") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "CallInfoType") == 0)
                {
                    properties[name] = (CallInfoType)value;
                }
                else if (string.Compare(name, "CallState") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "CallType") == 0)
                {
                    properties[name] = (CallType)value;
                }
                else if (string.Compare(name, "Capabilities") == 0)
                {
                    properties[name] = (EventMask)value;
                }
                else if (string.Compare(name, "Cause") == 0)
                {
                    properties[name] = (Cause)value;
                }
                else if (string.Compare(name, "ClientID") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "CollectedDigits") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "ConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                }
                else if (string.Compare(name, "CustomerID") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "DNIS") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "ErrorCode") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "ErrorMessage") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "Extensions") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else if (string.Compare(name, "FileHandle") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "FirstTransferConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                }
                else if (string.Compare(name, "ForwardMode") == 0)
                {
                    properties[name] = (ForwardMode)value;
                }
                else if (string.Compare(name, "HomeLocation") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "LastCollectedDigit") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "LastTransferConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                }
                else if (string.Compare(name, "Location") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "LocationInfoType") == 0)
                {
                    properties[name] = (LocationInfoType)value;
                }
                else if (string.Compare(name, "MakeCallType") == 0)
                {
                    properties[name] = (MakeCallType)value;
                }
                else if (string.Compare(name, "MonitorNextCallType") == 0)
                {
                    properties[name] = (MonitorNextCallType)value;
                }
                else if (string.Compare(name, "NetworkCallID") == 0)
                {
                    properties[name] = (Int64)value;
                }
                else if (string.Compare(name, "NetworkCallState") == 0)
                {
                    properties[name] = (NetworkCallState)value;
                }
                else if (string.Compare(name, "NetworkDestDN") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "NetworkDestState") == 0)
                {
                    properties[name] = (NetworkDestState)value;
                }
                else if (string.Compare(name, "NetworkNodeID") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "NetworkOrigDN") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "NetworkPartyRole") == 0)
                {
                    properties[name] = (NetworkPartyRole)value;
                }
                else if (string.Compare(name, "OtherDN") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "OtherDNRole") == 0)
                {
                    properties[name] = (DNRole)value;
                }
                else if (string.Compare(name, "OtherQueue") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "OtherTrunk") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "Place") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "PreviousConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                }
                else if (string.Compare(name, "PrivateMsgID") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "Reasons") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else if (string.Compare(name, "RemoteDN") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "ReferenceID") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "RegistrationCode") == 0)
                {
                    properties[name] = (ServerRole)value;
                }
                else if (string.Compare(name, "RouteType") == 0)
                {
                    properties[name] = (RouteType)value;
                }
                else if (string.Compare(name, "ServerRole") == 0)
                {
                    properties[name] = (ServerRole)value;
                }
                else if (string.Compare(name, "ServerVersion") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "ServerXCapabilities") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "SessionID") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "ThirdPartyDN") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "ThirdPartyDNRole") == 0)
                {
                    properties[name] = (DNRole)value;
                }
                else if (string.Compare(name, "ThirdPartyQueue") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "ThirdPartyTrunk") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "ThisDN") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "ThisDNRole") == 0)
                {
                    properties[name] = (DNRole)value;
                }
                else if (string.Compare(name, "ThisQueue") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "ThisTrunk") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "Timeout") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "TransferConnID") == 0)
                {
                    properties[name] = (ConnectionId)value;
                }
                else if (string.Compare(name, "TransferredNetworkCallID") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "TransferredNetworkNodeID") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "TreatmentParameters") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else if (string.Compare(name, "TreatmentType") == 0)
                {
                    properties[name] = (TreatmentType)value;
                }
                else if (string.Compare(name, "UserData") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else if (string.Compare(name, "UserEvent") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "XReferenceID") == 0)
                {
                    properties[name] = (Int32)value;
                }
                else if (string.Compare(name, "CallUuid") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "NewCallUuid") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "OriginalCallUuid") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "PartyUuid") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "RefCallUuid") == 0)
                {
                    properties[name] = (String)value;
                }
                else if (string.Compare(name, "Reliability") == 0)
                {
                    properties[name] = (Reliability)value;
                }
                else if (string.Compare(name, "ServerStartTime") == 0)
                {
                    properties[name] = (Int64)value;
                }
                else if (string.Compare(name, "EventSequenceNumber") == 0)
                {
                    properties[name] = (Int64)value;
                }
                else if (string.Compare(name, "MediaType") == 0)
                {
                    properties[name] = (MediaType)value;
                }
                else if (string.Compare(name, "LocalCallType") == 0)
                {
                    properties[name] = (CallType)value;
                }
                else if (string.Compare(name, "PropagatedCallType") == 0)
                {
                    properties[name] = (CallType)value;
                }
                else if (string.Compare(name, "SubscriptionID") == 0)
                {
                    properties[name] = (String)value;
                }            
            }
        }

        public override bool Contains(string name)
        {
            // Reports an attribute as present whether it is already decoded or still encoded,
            // without forcing a decode. A stored null value still counts as present.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            // hide and truncate are passed through unchanged to ToStringHelper, which produces the
            // text.
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}
