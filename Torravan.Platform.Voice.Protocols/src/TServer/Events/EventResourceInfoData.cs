#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events {
	[Serializable]
	sealed class EventResourceInfoData : EventResourceInfo,
		  IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {

		/// <summary>
		/// Static table, shared by every instance, that maps each attribute name to its
		/// AttributeInfo. An entry holds the CLR type, the wire attribute name and a numeric key
		/// string. The entries built with CodecAttributeInfo name the codec that encodes and
		/// decodes that attribute.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Holds attributes that arrived encoded and are decoded only when first read. It is
		/// created in the parameterless constructor, which every other constructor chains to, so it
		/// is never null inside property code.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// </summary>
		public CodecLazyParser LazyParser => lazyParser;

		/// <summary>
		/// </summary>
		/// <param name="enumType"></param>
		/// <param name="val"></param>
		/// <returns></returns>
		public string GetEnumDescription(Type enumType, int val)
		{
			// Enum descriptions come from the T-Server table, so values are shown with this
			// protocol's names rather than the raw integer.
			return TServerEnumDescription.GetDescription(enumType, val);
		}

        /// <summary>
        /// The one store for attribute values. A missing key means the attribute is absent from the
        /// event, which is different from holding a default value. Every getter, the indexer and
        /// Contains depend on that difference.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

        public EventResourceInfoData()
        {
                // Must run before any property is read, because the codec-backed getters call
                // lazyParser unconditionally.
                lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Every key is written here, including null strings and zero numbers. After this
        /// constructor Contains returns true for all of these names, and the event text shows them
        /// as present.
        /// </summary>
        public EventResourceInfoData(string accessNumber,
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
            TimeStamp time)
            : this() {
            
            // ReferenceID is not among these keys, so RetrieveReference returns null for an event
            // built here until ReferenceID is set.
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
            properties["CallHistory"] = callHistory;
            properties["Time"] = time;
        }
        /// <summary>
        /// Runs once per type, before first use. The keys here must match the property and indexer
        /// names exactly, because lookups are by string.
        /// </summary>
        static EventResourceInfoData() {
            attrsInfo = new Hashtable();
            // The numeric strings are wire attribute keys. Each must stay unique within this table
            // and must not be changed independently of the server protocol.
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
            // Capabilities, ConnID, the transfer and previous ConnIDs, Extensions, Reasons,
            // TreatmentParameters and UserData are the codec-backed entries. Only their getters
            // consult the lazy parser.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
            attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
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
            // ReferenceID has an entry and a property but no constructor parameter. It is set only
            // through the property, the indexer or UpdateReference.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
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
            // CallHistory and Time have an empty wire key and use the shorter constructor. They
            // are carried with the event object rather than as numbered wire attributes. The
            // indexer setter does not accept them either.
            attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
            attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
        }

        /// <summary>
        /// Only Time is set. Every other attribute stays absent until it is assigned or lazily
        /// parsed.
        /// </summary>
        public EventResourceInfoData(TimeStamp time) : this()  {
            properties["Time"] = time;
        }
        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The telephone number dialled.
        ///   </para>
        ///   <para>
        ///    Required if AttributeApplicationName has value ADU or AttributeMediaType is Multimedia, absent otherwise.
        ///   </para>
        ///   <para>
        ///    Available in events sent from T-Server Release 7.1.000.00 and higher.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override string AccessNumber {
            get {
                // An absent key yields the type's null value from NullValues instead of throwing.
                // A null stored under a value-type key through Properties would make the unboxing
                // cast throw.
                if (properties.Contains("AccessNumber")) {
                    return (string)properties["AccessNumber"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["AccessNumber"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The status of the address detected by the server. This attribute comes from the network.
        ///   </para>
        ///   <para>
        ///    Required if AttributeAddressType is AT_DN, absent otherwise.
        ///   </para>
        ///   <para>
        ///    Available in events sent from T-Server Release 6.5.1 and higher.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override int AddressInfoStatus {
            get {
                if (properties.Contains("AddressInfoStatus")) {
                    return (int)properties["AddressInfoStatus"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["AddressInfoStatus"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The type of address provided by the network. This attribute comes from the network.
        ///   </para>
        ///   <para>
        ///    Required if AttributeAddressType is AT_DN, absent otherwise.
        ///   </para>
        ///   <para>
        ///    Available in events sent from T-Server Release 6.5.1 and higher.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override AddressInfoType AddressInfoType {
            get {
                if (properties.Contains("AddressInfoType")) {
                    return (AddressInfoType)properties["AddressInfoType"];
                }
                return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));    
            }
            set {
                properties["AddressInfoType"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    Specifies how to interpret the value of the AttributeThisDN attribute.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override AddressType AddressType {
            get {
                if (properties.Contains("AddressType")) {
                    return (AddressType)properties["AddressType"];
                }
                return (AddressType)NullValues.GetDefault(typeof(AddressType));    
            }
            set {
                properties["AddressType"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The identifier of the associated agent, if applicable. If not provisioned, the field is present but empty.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override string AgentID {
            get {
                if (properties.Contains("AgentID")) {
                    return (string)properties["AgentID"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["AgentID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    Work mode of the agent:
        ///    0 - Mode undefined (default value)
        ///    1 - Unknown (value returned if T-Server does not have information about agent's work mode)
        ///    2 - Idle (agent is ready)
        ///    3 - Working (agent is busy with other activities)
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override AgentWorkMode AgentWorkMode {
            get {
                if (properties.Contains("AgentWorkMode")) {
                    return (AgentWorkMode)properties["AgentWorkMode"];
                }
                return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));    
            }
            set {
                properties["AgentWorkMode"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The Automatic Number Identification associated with the call.
        ///   </para>
        ///  
        ///   <para>
        ///    This value is set by the switch.
        ///   </para>
        ///  
        ///   <para>
        ///    Available in events sent from T-Server Release 7.1.000.00 and higher.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override string ANI {
            get {
                if (properties.Contains("ANI")) {
                    return (string)properties["ANI"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["ANI"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The application associated with the incoming call. Applications
        ///    that are associated with a call include:
        ///   </para>
        ///  
        ///   <para>
        ///    ADU - Audio Response Unit
        ///   </para>
        ///  
        ///   <para>
        ///    CTS - Computer Telephony Server
        ///   </para>
        ///  
        ///   <para>
        ///    FAX - Fax Server
        ///   </para>
        ///  
        ///   <para>
        ///    IMR - Interactive Messaging Response
        ///   </para>
        ///  
        ///   <para>
        ///    IVR - Interactive Voice Response
        ///   </para>
        ///  
        ///   <para>
        ///    IVA - Intelligent Voice Automation
        ///   </para>
        ///  
        ///   <para>
        ///    If not defined, no value is presented.
        ///   </para>
        ///  
        ///   <para>
        ///    Required if AttributeCallType is CT_EXTERNAL, absent otherwise.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override string ApplicationName {
            get {
                if (properties.Contains("ApplicationName")) {
                    return (string)properties["ApplicationName"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["ApplicationName"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   A call identifier that is assigned by T-Server.
        /// </remarks>
        /// </summary>
        public override int CallID {
            get {
                if (properties.Contains("CallID")) {
                    return (int)properties["CallID"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["CallID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The state of the call as interpreted at the time of reception of the event.
        ///   </para>
        ///   <para>
        ///    This attribute is set if it is different than AttributeCallState.
        ///   </para>
        ///   <para>
        ///    Available in events sent from T-Server Release 6.5.1 and higher.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override CallInfoType CallInfoType {
            get {
                if (properties.Contains("CallInfoType")) {
                    return (CallInfoType)properties["CallInfoType"];
                }
                return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));    
            }
            set {
                properties["CallInfoType"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Whether the call is in an established state. Possible values: 1 -
        ///   established, 0 - notestablished.
        /// </remarks>
        /// </summary>
        public override int CallState {
            get {
                if (properties.Contains("CallState")) {
                    return (int)properties["CallState"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["CallState"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The type of the call. The possible values are:
        ///   @li 2 - Inbound
        ///   @li 4 - Outbound
        ///   @li 8 - Internal
        ///   @li 16 - Consult
        ///   @li 32 - Network
        ///   @li 64 - Transfer
        ///   @li 128 - Other
        ///   @li 1073741824 - Undefined (Used for all call types not
        ///   enumerated previously.)
        /// </remarks>
        /// </summary>
        public override CallType CallType {
            get {
                if (properties.Contains("CallType")) {
                    return (CallType)properties["CallType"];
                }
                return (CallType)NullValues.GetDefault(typeof(CallType));    
            }
            set {
                properties["CallType"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The capability options that this event is subscribed to. This
        ///   represents a bit mask that encompasses 16 capabilities for a
        ///   maximum value of 65536.
        /// </remarks>
        /// </summary>
        public override EventMask Capabilities {
            get {
                // The properties check comes first, so a value already parsed or assigned is never
                // re-parsed or overwritten by the encoded copy. Reordering this would let a later
                // parse replace a value the caller set.
                if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities")) {
                    lazyParser.Parse("Capabilities");
                }
                // This check runs again after Parse. The getter relies on Parse having stored the
                // decoded value under the same key; if it did not, the default is returned.
                if (properties.Contains("Capabilities")) {
                    return (EventMask)properties["Capabilities"];
                }
                return (EventMask)NullValues.GetDefault(typeof(EventMask));    
            }
            set {
                properties["Capabilities"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    Reason code for the state or attributes included in the event
        ///    message. Possible cause codes include:
        ///   </para>
        ///  
        ///   <para>
        ///    101 - (Inbound) A call was presented by the switch or the answer
        ///    timeout of the transfer-connect and of the
        ///    transfer-connect-single-step operations was exceeded after the
        ///    call was released.
        ///   </para>
        ///  
        ///   <para>
        ///    201 - (Outbound/Internal) A call was presented by the switch, but
        ///    information on the opposite end is not available yet.
        ///   </para>
        ///  
        ///   <para>
        ///    202 - A call reached a busy party and the CPN.Busy.Treatment
        ///    configuration option was set to Play Forward setting. The call is
        ///    forwarded to an announcement port.
        ///   </para>
        ///  
        ///   <para>
        ///    221 - A call has received the NETWORK_REACHED event.
        ///   </para>
        ///  
        ///   <para>
        ///    252 - This CallID was reported in association with the UCID in a
        ///    UserEvent with event type 28, 29 or 30.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override Cause Cause {
            get {
                if (properties.Contains("Cause")) {
                    return (Cause)properties["Cause"];
                }
                return (Cause)NullValues.GetDefault(typeof(Cause));    
            }
            set {
                properties["Cause"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Not currently defined.
        /// </remarks>
        /// </summary>
        public override int ClientID {
            get {
                if (properties.Contains("ClientID")) {
                    return (int)properties["ClientID"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["ClientID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///    A sequence of digits from a DTMF gathering session. Digits are
        ///    placed into this string as they are gathered.
        ///   <para>
        ///    This attribute is not present when the call is not establishted.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override string CollectedDigits {
            get {
                if (properties.Contains("CollectedDigits")) {
                    return (string)properties["CollectedDigits"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["CollectedDigits"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>T-Server's call UUID. Every party that participates in the
        ///   call uses the same ConnID. This ConnID stays throughout all phases
        ///   of the call. The connID is reported in all events that occur
        ///   during a call.
        ///   </para>
        ///   When a party first joins a call, its CallUUID is assigned as the
        ///CallUUID. If a party is added to the call, the CallUUID  is assigned as the
        ///ConnID.
	///  
        ///	</remarks>
        /// </summary>
        public override ConnectionId ConnID {
            get {
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID")) {
                    lazyParser.Parse("ConnID");
                }
                if (properties.Contains("ConnID")) {
                    return (ConnectionId)properties["ConnID"];
                }
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));    
            }
            set {
                properties["ConnID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The CTI software's name for the calling DN. Usually, it is the
        ///   account code information or Calling Party Name (CPN) in this form
        ///   ACCT=1234 or CPN=123. Could be also an ANI digits or an # #
        ///   sequence of DTMF signals.
        /// </remarks>
        /// </summary>
        public override string CustomerID {
            get {
                if (properties.Contains("CustomerID")) {
                    return (string)properties["CustomerID"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["CustomerID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The telephone number associated with the call. If the telephone
        ///    number is not known, such as when a telephone call is being
        ///    placed, the information might not be present in the attribute.
        ///   </para>
        ///   <para>
        ///    May be absent on some private call dialing scenarios.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override string DNIS {
            get {
                if (properties.Contains("DNIS")) {
                    return (string)properties["DNIS"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["DNIS"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The resource's error code. Possible values:
        ///   @li 0 - No error.
        ///   @li 1 - Error reading file.
        ///   @li 2 - Error writing file.
        ///   @li 3 - Error seeking in file.
        ///   @li 4 - Error no space left.
        ///   @li 5 - Error file busy.
        ///   @li 6 - Error file handle unknown.
        ///   @li 7 - Another resource busy.
        ///   @li 8 - Device resource busy.
        ///   @li 9 - Memory allocation failure.
        /// </remarks>
        /// </summary>
        public override int ErrorCode {
            get {
                if (properties.Contains("ErrorCode")) {
                    return (int)properties["ErrorCode"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["ErrorCode"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Textual description of a license error. This parameter must exactly match the parameter of the same name in the LicenseInfo structure of the LCA_LICENSE_EXPIRED event notification reported in a license reservation procedure. This parameter must be an empty string if the ErrorCode parameter equals 0.
        /// </remarks>
        /// </summary>
        public override string ErrorMessage {
            get {
                if (properties.Contains("ErrorMessage")) {
                    return (string)properties["ErrorMessage"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["ErrorMessage"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   List of component component needed for an extended error
        ///   reporting. This attribute is not defined if no extended error is
        ///   reported.
        /// </remarks>
        /// </summary>
        public override KeyValueCollection Extensions {
            get {
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions")) {
                    lazyParser.Parse("Extensions");
                }
                if (properties.Contains("Extensions")) {
                    return (KeyValueCollection)properties["Extensions"];
                }
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));    
            }
            set {
                properties["Extensions"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The resource's file ID. An integer value other than 0 indicating
        ///   which file is affected.
        ///   <para>
        ///    Supported in T-Server 8.0.100.18 and above.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override int FileHandle {
            get {
                if (properties.Contains("FileHandle")) {
                    return (int)properties["FileHandle"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["FileHandle"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The ConnID that belongs to a transferred call's first connection
        ///    that is created after executing the InitiateTransfer,
        ///    InitiateConference, or SingleStepConference method. It is similar
        ///    to the NextTransferConnID attribute that was reported by events
        ///    of previous protocol versions.
        ///   </para>
        ///   <para>
        ///    If the connection is in the Dialing or Ringing state and does not
        ///    have a ConnID yet, this attribute will not be present in the
        ///    event. In this case, the HandleCall event will also contain the
        ///    ConnID for the connection (without this attribute), so tracking
        ///    the connection state is possible.
        ///   </para>
        ///  
        ///   <para>
        ///    Available in events sent from T-Server Release 7.2.004.00 and higher.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override ConnectionId FirstTransferConnID {
            get {
                if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID")) {
                    lazyParser.Parse("FirstTransferConnID");
                }
                if (properties.Contains("FirstTransferConnID")) {
                    return (ConnectionId)properties["FirstTransferConnID"];
                }
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));    
            }
            set {
                properties["FirstTransferConnID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The forwarding mode.  The possible values are:
        ///   @li 0 - Temporary.  This resource will forward calls until the
        ///   application updates it.
        ///   @li 1 - Permanent.  This resource will not forward calls until the
        ///   application updates it.
        /// </remarks>
        /// </summary>
        public override ForwardMode ForwardMode {
            get {
                if (properties.Contains("ForwardMode")) {
                    return (ForwardMode)properties["ForwardMode"];
                }
                return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));    
            }
            set {
                properties["ForwardMode"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Identifies the home location for the call.
        ///   <para>
        ///    Absent in events sent on behalf of an agent other than the one
        ///    using the related TMakeCall request (AttributeMakeCallType).
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override string HomeLocation {
            get {
                if (properties.Contains("HomeLocation")) {
                    return (string)properties["HomeLocation"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["HomeLocation"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The accumulated digits.  Any digit that is pressed that is not in the stop set where the stop set is one of the following:
        ///    @li #
        ///    @li *
        ///    @li 0
        ///    @li 1
        ///    @li 2
        ///    @li 3
        ///    @li 4
        ///    @li 5
        ///    @li 6
        ///    @li 7
        ///    @li 8
        ///    @li 9.
        /// </remarks>
        /// </summary>
        public override int LastCollectedDigit {
            get {
                if (properties.Contains("LastCollectedDigit")) {
                    return (int)properties["LastCollectedDigit"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["LastCollectedDigit"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The ConnID for the last connection, after a transfer was
        ///    completed. Applicable to TInitiateTransfer/TCompleteTransfer
        ///    requests (Supervisor/Agent Transfer), TInitiateConference/
        ///    TCompleteConference (for Agent Conference), and TSingleStepXXX
        ///    requests (Single Step).
        ///   </para>
        ///  
        ///   <para>
        ///    This attribute will not be present in those events where it would
        ///    be the same as AttributeConnID.
        ///   </para>
        ///  
        ///   <para>
        ///    Available in events sent from T-Server Release 7.2.004.00 and higher.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override ConnectionId LastTransferConnID {
            get {
                if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID")) {
                    lazyParser.Parse("LastTransferConnID");
                }
                if (properties.Contains("LastTransferConnID")) {
                    return (ConnectionId)properties["LastTransferConnID"];
                }
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));    
            }
            set {
                properties["LastTransferConnID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The calling line's location identifier obtained from the switch
        ///   configuration (if this information is set for the line).
        /// </remarks>
        /// </summary>
        public override string Location {
            get {
                if (properties.Contains("Location")) {
                    return (string)properties["Location"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["Location"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The current processing state of the call as defined by the switch
        ///   for the phone endpoint.
        /// </remarks>
        /// </summary>
        public override LocationInfoType LocationInfoType {
            get {
                if (properties.Contains("LocationInfoType")) {
                    return (LocationInfoType)properties["LocationInfoType"];
                }
                return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));    
            }
            set {
                properties["LocationInfoType"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Indicates the configured call type for the TMakeCall request.
        /// </remarks>
        /// </summary>
        public override MakeCallType MakeCallType {
            get {
                if (properties.Contains("MakeCallType")) {
                    return (MakeCallType)properties["MakeCallType"];
                }
                return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));    
            }
            set {
                properties["MakeCallType"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The type of the next call that should be monitored after this call ends. This attribute is provided if the value of AttributeMonitorNextCallType was not MC_NEXT_INHERIT.  Possible values are as defined for AttributeCallType.
        /// </remarks>
        /// </summary>
        public override MonitorNextCallType MonitorNextCallType {
            get {
                if (properties.Contains("MonitorNextCallType")) {
                    return (MonitorNextCallType)properties["MonitorNextCallType"];
                }
                return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));    
            }
            set {
                properties["MonitorNextCallType"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The unique call identifier of the remote switch's telephone call
        ///    associated with the T-Server ConnID for a call on the monitored
        ///    switch involved in networked calls. At any given time, the
        ///    AttributeNetworkCallID/AttributeTransferredNetworkCallID,
        ///    AttributeNetworkNodeID/AttributeTransferredNetworkNodeID pairs
        ///    provide a unique network call identifier for the telephone call
        ///    across the network.
        ///   </para>
        ///  
        ///   <para>
        ///    In the case of networked calls, AttributeNetworkCallID and
        ///    AttributeTransferredNetworkCallID, AttributeNetworkNodeID and
        ///    AttributeTransferredNetworkNodeID are two sets of pair attributes
        ///    that identify the connection call between two switches before and
        ///    after a call transfer. This pair of attributes is available only
        ///    from a switch that does not support native T-Server protocol
        ///    since, with this switch, T-Server obtains this kind of
        ///    information from the switch itself at load time.
        ///   </para>
        ///  
        ///   <para>
        ///    A call transfer in a network indicates that the connection call
        ///    to the remote switch changes and hence, the corresponding
        ///    identifiers, such as the AttributeNetworkCallID and
        ///    AttributeNetworkNodeID attribute pair, change.
        ///   </para>
        ///  
        ///   <para>
        ///    The connection call between the two switches may already have
        ///    changed, or may change in the future and, to track this
        ///    information, the AttributeNetworkCallID, AttributeNetworkNodeID
        ///    pair specifies connection calls before a transfer, and the
        ///    AttributeTransferredNetworkCallID,
        ///    AttributeTransferredNetworkNodeID pair specifies connection calls
        ///    after a transfer.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override long NetworkCallID {
            get {
                if (properties.Contains("NetworkCallID")) {
                    return (long)properties["NetworkCallID"];
                }
                return (long)NullValues.GetDefault(typeof(long));    
            }
            set {
                properties["NetworkCallID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    May be present in the TTransferEntityStatus. Indicates the state
        ///    of the call that is associated with the party DN
        ///    (AttributeNetworkOrigDN or AttributeNetworkDestDN).
        ///   </para>
        ///   <para>
        ///    Available in events sent from T-Server Release 7.6 and higher.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override NetworkCallState NetworkCallState {
            get {
                if (properties.Contains("NetworkCallState")) {
                    return (NetworkCallState)properties["NetworkCallState"];
                }
                return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));    
            }
            set {
                properties["NetworkCallState"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Identifies the DN to which AttributeNetworkOrigDN calls either
        ///   directly, or by way of redirections through intermediate
        ///   destinations. DN can be an internal DN, an internal routing point,
        ///   or an external DN. AttributeNetworkDestDN is provided along with
        ///   AttributeNetworkDestState when call transfer simulation procedure
        ///   is taking place.
        ///   <para>
        ///    Available in events sent from T-Server Release 7.2.004.04 and higher.
        ///   </para>
        ///  
        ///   <para>
        ///    Absent in events sent on behalf of an agent other than the one
        ///    using the related TMakeCall request (AttributeMakeCallType), if
        ///    the make-call method is simulating network treatment (Refer to
        ///    the Treatments section of these tables).
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override string NetworkDestDN {
            get {
                if (properties.Contains("NetworkDestDN")) {
                    return (string)properties["NetworkDestDN"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["NetworkDestDN"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    May be present in the TTransferEntityStatus. Indicates the state
        ///    of the NetworkDestDN. See also AttributeNetworkCallState.
        ///   </para>
        ///   <para>
        ///    Available in events sent from T-Server Release 7.6 and higher.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override NetworkDestState NetworkDestState {
            get {
                if (properties.Contains("NetworkDestState")) {
                    return (NetworkDestState)properties["NetworkDestState"];
                }
                return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));    
            }
            set {
                properties["NetworkDestState"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The unique switch identifier of that remote switch that is
        ///   associated with AttributeNetworkCallID. Zero indicates that this
        ///   attribute is not defined.
        /// </remarks>
        /// </summary>
        public override int NetworkNodeID {
            get {
                if (properties.Contains("NetworkNodeID")) {
                    return (int)properties["NetworkNodeID"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["NetworkNodeID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    Identifies the DN that triggered the creation of this call in T-
        ///    Server. Provided along with AttributeNetworkPartyRole to uniquely
        ///    identify calls that involve more than one T-Server. Provided in
        ///    the TTransferEntityStatus message when call transfer simulation
        ///    procedure is taking place.
        ///   </para>
        ///   <para>
        ///    Available in events sent from T-Server Release 7.2.004.04 and higher.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override string NetworkOrigDN {
            get {
                if (properties.Contains("NetworkOrigDN")) {
                    return (string)properties["NetworkOrigDN"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["NetworkOrigDN"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Character that identifies the SIP role. Provided along with
        ///   AttributeNetworkOrigDN to uniquely identify calls that involve
        ///   more than one T-Server.  Possible values are
        ///   <para>
        ///    o=Originator
        ///   </para>
        ///  
        ///   <para>
        ///    r=Redirect and
        ///   </para>
        ///  
        ///   <para>
        ///    t,y=Terminator
        ///   </para>
        ///  
        ///   <para>
        ///    Available in events sent from T-Server Release 7.2.004.04 and higher.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override NetworkPartyRole NetworkPartyRole {
            get {
                if (properties.Contains("NetworkPartyRole")) {
                    return (NetworkPartyRole)properties["NetworkPartyRole"];
                }
                return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));    
            }
            set {
                properties["NetworkPartyRole"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The other DN associated with the resource.
        ///   </para>
        ///   <para>
        ///    Not present in events where it would be the same as the
        ///    AttributeThisDN attribute, which is always provided.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override string OtherDN {
            get {
                if (properties.Contains("OtherDN")) {
                    return (string)properties["OtherDN"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["OtherDN"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The role associated with the OtherDN attribute.
        /// </remarks>
        /// </summary>
        public override DNRole OtherDNRole {
            get {
                if (properties.Contains("OtherDNRole")) {
                    return (DNRole)properties["OtherDNRole"];
                }
                return (DNRole)NullValues.GetDefault(typeof(DNRole));    
            }
            set {
                properties["OtherDNRole"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The queue associated with the OtherDN attribute.
        ///   <para>
        ///    Not present in events where it would be the same as the
        ///    AttributeThisDN attribute.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override string OtherQueue {
            get {
                if (properties.Contains("OtherQueue")) {
                    return (string)properties["OtherQueue"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["OtherQueue"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   For the switch that supports trunk monitoring and reporting,
        ///   states the trunk identifier or the other trunk that is associated
        ///   with this call.
        /// </remarks>
        /// </summary>
        public override int OtherTrunk {
            get {
                if (properties.Contains("OtherTrunk")) {
                    return (int)properties["OtherTrunk"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["OtherTrunk"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Identifies the place associated with the call.
        ///   <para>
        ///    Absent in events sent on behalf of an agent other than the one
        ///    using the related TMakeCall request (AttributeMakeCallType).
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override string Place {
            get {
                if (properties.Contains("Place")) {
                    return (string)properties["Place"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["Place"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The ConnID for the previous connection. It is similar to the
        ///    PreviousCallID attribute that was reported by events in Protocol
        ///    Versions 6 and 7.
        ///   </para>
        ///   <para>
        ///    If the connection is in the Dialing or Ringing state and does not
        ///    have a ConnID yet, this attribute will not be present in the
        ///    event. In this case, the HandleCall event will also contain the
        ///    ConnID for the connection (without this attribute), so tracking
        ///    the connection state is possible. Available in events sent from
        ///    T-Server Release 7.2.004.00 and higher.
        ///   </para>
        ///   <para>
        ///    Available in events sent from T-Server Release 7.2.004.00 and higher.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override ConnectionId PreviousConnID {
            get {
                if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID")) {
                    lazyParser.Parse("PreviousConnID");
                }
                if (properties.Contains("PreviousConnID")) {
                    return (ConnectionId)properties["PreviousConnID"];
                }
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));    
            }
            set {
                properties["PreviousConnID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Type-specific information associated with an event, which is
        ///   represented as an ID of type private message that is attached to
        ///   an application event. Call center data exchanged between the DAP
        ///   provider and the VPN-based service provider. The maximum size of
        ///   the value is 250 bytes.
        /// </remarks>
        /// </summary>
        public override int PrivateMsgID {
            get {
                if (properties.Contains("PrivateMsgID")) {
                    return (int)properties["PrivateMsgID"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["PrivateMsgID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    Reason code for the state or attributes included in the event
        ///    message. Possible reason codes include:
        ///   </para>
        ///  
        ///   <para>
        ///    7 - A DN in the call has become busy.
        ///   </para>
        ///  
        ///   <para>
        ///    22 - The call has arrived at a destination DN Group where it can
        ///    be serviced.
        ///   </para>
        ///  
        ///   <para>
        ///    23 - An ACD queue flow inconsistency was detected by T-
        ///    Server/DIAP. For example, T-Server did not detect the consult
        ///    RingTime but did detect the subsequent ConnectTime.
        ///   </para>
        ///  
        ///   <para>
        ///    26 - The call has been offered to multiple alternate targets and,
        ///    at a minimum, the first target has begun ringing.
        ///   </para>
        ///  
        ///   <para>
        ///    31 - An external routing point DN was monitored prior to the call
        ///    request and the switch does not support delayed association of
        ///    call control and route request events.
        ///   </para>
        ///  
        ///   <para>
        ///    101 - A feature is forwarding the call.
        ///   </para>
        ///  
        ///   <para>
        ///    1006 - a Call Disconnect occurred. Applies only to call removed
        ///    events.
        ///   </para>
        ///  
        ///   <para>
        ///    1007 - a Call Dropped occurred. Applies only to call removed
        ///    events. Applies only to Call Removed messages.
        ///   </para>
        ///  
        ///          Reason Code 1310, reserved for internal use, indicates that the
        ///          event’s reason code should be ignored by IVR Profiles. In
        ///          T-Server releases 7.5.1 and 7.6, the implementation of this
        ///          functionality is consistent with its use in previous release of
        ///          T-Server.
        ///   <para>
        ///    2003 - The call has been forwarded externally.
        ///   </para>
        ///  
        ///   <para>
        ///    2004 - The call is being pulled back from an announcement.
        ///   </para>
        ///  
        ///   <para>
        ///    2007 - The call has queued.
        ///   </para>
        ///  
        ///   <para>
        ///    2008 - The call is being redirected from an ACD queue.
        ///   </para>
        ///  
        ///   <para>
        ///    3000 - A mute transfer occurred on a central-office telephone
        ///    switching system. T-Server selected this call randomly from two
        ///    calls to delete.
        ///   </para>
        ///  
        ///   <para>
        ///    3001 - A mute transfer occurred on a central-office telephone
        ///    switching system. T-Server deleted this call because it was older
        ///    than the call that remains. In some environments, this call is
        ///    the call whose user dropped off the call first.
        ///   </para>
        ///  
        ///   <para>
        ///    3002 - A mute transfer occurred on a central-office telephone
        ///    switching system. T-Server deleted this call because it was newer
        ///    than the call that remains.
        ///   </para>
        ///  
        ///   <para>
        ///    3004 - T-Server determined the cause of the event to be an ALI
        ///    response to an ANI request. This reason only applies to
        ///    individual-line events in the Call Monitoring model.
        ///   </para>
        ///  
        ///   <para>
        ///    3008 - ISDN Resume Indication
        ///   </para>
        ///  
        ///   <para>
        ///    3015 - Plugged-In Indication (Direct Inward Services Access)
        ///   </para>
        ///  
        ///   <para>
        ///    3016 - T-Server did not receive a required ANI/ALI within the
        ///    allotted time.
        ///   </para>
        ///  
        ///   <para>
        ///    3026 - A switch-specific event was not recognized in the context.
        ///   </para>
        ///  
        ///   <para>
        ///    3027 - Connection Located (EWT only)
        ///   </para>
        ///  
        ///   <para>
        ///    3031 - MCI AUTU operation
        ///   </para>
        ///  
        ///   <para>
        ///    3032 - MCI ALUS operation
        ///   </para>
        ///  
        ///   <para>
        ///    3045 - Held Memory Call (DMS toll-free specific)
        ///   </para>
        ///  
        ///   <para>
        ///    3114 - Outgoing Call Alert (EWT only)
        ///   </para>
        ///  
        ///   <para>
        ///    3115 - Incoming Call Alert (EWT only)
        ///   </para>
        ///  
        ///   <para>
        ///    3116 - Outgoing Agent Disconnect Alert (EWT only)
        ///   </para>
        ///  
        ///   <para>
        ///    3117 - Attendant Return Call
        ///   </para>
        ///  
        ///   <para>
        ///    3124 - An ISDN non-call-associated temporary connection is being
        ///    released.
        ///   </para>
        ///  
        ///   <para>
        ///    3125 - An ISDN temporary connection is being released.
        ///   </para>
        ///  
        ///   <para>
        ///    3217 - For event EventTransferInitiated, the call initiated by
        ///    Supervisor is Alerting
        ///   </para>
        ///  
        ///   <para>
        ///    3218 - For event EventTransferInitiated, the call initiated by
        ///    the Supervisor is Connected
        ///   </para>
        ///  
        ///   <para>
        ///    3219 - For event EventTransferInitiated, the call initiated by
        ///    the Supervisor is Queued
        ///   </para>
        ///  
        ///   <para>
        ///    3220 - For event EventTransferInitiated, the call initiated by
        ///    the Supervisor Failed [XCS]
        ///   </para>
        ///  
        ///   <para>
        ///    3222 - Post-Routing (used only for VoIP calls on the Siemens
        ///    HiPath 4000 switch when AgentView Real-Time Monitoring is
        ///    enabled)
        ///   </para>
        ///  
        ///   <para>
        ///    3223 - Pull-Back (used only for VoIP calls on Siemens HiPath 4000
        ///    switch when AgentView Real-Time Monitoring is enabled)
        ///   </para>
        ///  
        ///   <para>
        ///    3224 - Route Attempt (used only for VoIP calls on Siemens HiPath
        ///    4000 switch when AgentView Real-Time Monitoring is enabled)
        ///   </para>
        ///  
        ///   <para>
        ///    3225 - Route Indication (used only for VoIP calls on Siemens
        ///    HiPath 4000 switch when AgentView Real-Time Monitoring is
        ///    enabled)
        ///   </para>
        ///  
        ///   <para>
        ///    3256 - The call has arrived at a G3 Overflow or Skill Primary
        ///    button.
        ///   </para>
        ///  
        ///   <para>
        ///    3452 - A new call has been created on a DN when that DN is part
        ///    of a preexisting call.
        ///   </para>
        ///  
        ///   <para>
        ///    3560 - Aborted AddParty opcode attempt.
        ///   </para>
        ///  
        ///   <para>
        ///    3561 - Single-Step bridge completed.
        ///   </para>
        ///  
        ///   <para>
        ///    3562 - Single-Step bridge failed.
        ///   </para>
        ///  
        ///   <para>
        ///    3563 - The monitored DN, which is not a party of a monitored
        ///    call, was added to that call.
        ///   </para>
        ///  
        ///   <para>
        ///    3800 - G3R2 MCC The call/connection has arrived at a skill/hunt
        ///    group or ACD-type queue, where it can be serviced.
        ///   </para>
        ///  
        ///   <para>
        ///    3804 - G3R2 MCC The call/connection is being redirected from an
        ///    ACD queue.
        ///   </para>
        ///  
        ///   <para>
        ///    3805 - G3R2 MCC The call/connection has queued.
        ///   </para>
        ///  
        ///   <para>
        ///    3808 - G4 Recall Alert (general).
        ///   </para>
        ///  
        ///   <para>
        ///    3809 - G4 Recall Alert (park).
        ///   </para>
        ///  
        ///   <para>
        ///    3810 - G4 Recall Alert (transfer).
        ///   </para>
        ///  
        ///   <para>
        ///    3811 - G4 Recall Alert (conference).
        ///   </para>
        ///  
        ///   <para>
        ///    3818 - G4 Hold Reminder Alert (conference).
        ///   </para>
        ///  
        ///   <para>
        ///    3819 - G4 Hold Reminder Alert (transfer).
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override KeyValueCollection Reasons {
            get {
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons")) {
                    lazyParser.Parse("Reasons");
                }
                if (properties.Contains("Reasons")) {
                    return (KeyValueCollection)properties["Reasons"];
                }
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));    
            }
            set {
                properties["Reasons"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The other number in the call. The RemoteDN attribute is only
        ///   present in certain inbound calls.
        /// </remarks>
        /// </summary>
        public override string RemoteDN {
            get {
                if (properties.Contains("RemoteDN")) {
                    return (string)properties["RemoteDN"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["RemoteDN"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   An index value that refers to the "child" DMCC client (the
        ///   initiator of an asynchronous call to T-Server) whose request
        ///   resulted in the generation of this event.
        ///   <para>
        ///    This parameter is valid only if the value of the ClientID
        ///    parameter is 9999, which is the statically assigned ID of the
        ///    DMCC cluster. In other cases, this parameter must be ignored.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override int ReferenceID {
            get {
                if (properties.Contains("ReferenceID")) {
                    return (int)properties["ReferenceID"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["ReferenceID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The server role that is used to register T-Server with Solution
        ///   Control Server (SCS). Possible values:
        ///   @li 0 - None. T-Server is not registered with SCS.
        ///   @li 1 - Active. T-Server is actively processing data.
        ///   @li 2 - Backup. T-Server is acting as a dormant or redundant
        ///   backup T-Server.
        /// </remarks>
        /// </summary>
        public override ServerRole RegistrationCode {
            get {
                if (properties.Contains("RegistrationCode")) {
                    return (ServerRole)properties["RegistrationCode"];
                }
                return (ServerRole)NullValues.GetDefault(typeof(ServerRole));    
            }
            set {
                properties["RegistrationCode"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The type of route point where the call is currently located.
        /// </remarks>
        /// </summary>
        public override RouteType RouteType {
            get {
                if (properties.Contains("RouteType")) {
                    return (RouteType)properties["RouteType"];
                }
                return (RouteType)NullValues.GetDefault(typeof(RouteType));    
            }
            set {
                properties["RouteType"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The server role that you set using the Server Administration
        ///   management command. Possible values:
        ///   @li 0 - None. T-Server is not registered with SCS.
        ///   @li 1 - Active. T-Server is actively processing data.
        ///   @li 2 - Backup. T-Server is acting as a dormant or redundant
        ///   backup T-Server.
        /// </remarks>
        /// </summary>
        public override ServerRole ServerRole {
            get {
                if (properties.Contains("ServerRole")) {
                    return (ServerRole)properties["ServerRole"];
                }
                return (ServerRole)NullValues.GetDefault(typeof(ServerRole));    
            }
            set {
                properties["ServerRole"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Identifies the server version. It is a string that uses the
        ///   following format: "GeneralReleaseNumber".
        ///   "SpecialReleaseCounter".
        ///   "MaintenanceReleaseCounter". (for example, 5.1.000.07). Not
        ///   defined in a RegisterAddressEvent with the AddressOperation
        ///   attribute set to AO_UNREGISTER.
        /// </remarks>
        /// </summary>
        public override string ServerVersion {
            get {
                if (properties.Contains("ServerVersion")) {
                    return (string)properties["ServerVersion"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["ServerVersion"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Future indication of T-Server extended capabilities. Not defined
        ///   for this release of server.
        /// </remarks>
        /// </summary>
        public override string ServerXCapabilities {
            get {
                if (properties.Contains("ServerXCapabilities")) {
                    return (string)properties["ServerXCapabilities"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["ServerXCapabilities"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   An identifier for a session that is established after a client
        ///   initially logs in properly.
        /// </remarks>
        /// </summary>
        public override int SessionID {
            get {
                if (properties.Contains("SessionID")) {
                    return (int)properties["SessionID"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["SessionID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    A third DN associated with the resource. This attribute is not
        ///    present in events where it would be the same as the OtherDN
        ///    attribute.
        ///   </para>
        ///   <para>
        ///    The presence of this attribute in the HandleCall event indicates
        ///    a network party is in the call.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override string ThirdPartyDN {
            get {
                if (properties.Contains("ThirdPartyDN")) {
                    return (string)properties["ThirdPartyDN"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["ThirdPartyDN"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   For a consult call, the role of the third-party DN associated with
        ///   it.
        /// </remarks>
        /// </summary>
        public override DNRole ThirdPartyDNRole {
            get {
                if (properties.Contains("ThirdPartyDNRole")) {
                    return (DNRole)properties["ThirdPartyDNRole"];
                }
                return (DNRole)NullValues.GetDefault(typeof(DNRole));    
            }
            set {
                properties["ThirdPartyDNRole"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The queue associated with the third party DN, ThirdPartyDN. This
        ///   attribute is not present in events where it would be the same as
        ///   the AttributeThisDN attribute, which is always provided.
        /// </remarks>
        /// </summary>
        public override string ThirdPartyQueue {
            get {
                if (properties.Contains("ThirdPartyQueue")) {
                    return (string)properties["ThirdPartyQueue"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["ThirdPartyQueue"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   For the switch that supports trunk monitoring and reporting, a
        ///   trunk identifier with which a third-party DN associated with the
        ///   call is associated.
        /// </remarks>
        /// </summary>
        public override int ThirdPartyTrunk {
            get {
                if (properties.Contains("ThirdPartyTrunk")) {
                    return (int)properties["ThirdPartyTrunk"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["ThirdPartyTrunk"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The DN associated with the resource.
        ///   </para>
        ///   <para>
        ///    Required if the AttributeApplicationName attribute is set to IRC,
        ///    IMR, or SMS.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override string ThisDN {
            get {
                if (properties.Contains("ThisDN")) {
                    return (string)properties["ThisDN"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["ThisDN"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The role associated with the resource.
        /// </remarks>
        /// </summary>
        public override DNRole ThisDNRole {
            get {
                if (properties.Contains("ThisDNRole")) {
                    return (DNRole)properties["ThisDNRole"];
                }
                return (DNRole)NullValues.GetDefault(typeof(DNRole));    
            }
            set {
                properties["ThisDNRole"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The queue associated with the ThisDN attribute.
        /// </remarks>
        /// </summary>
        public override string ThisQueue {
            get {
                if (properties.Contains("ThisQueue")) {
                    return (string)properties["ThisQueue"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["ThisQueue"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   For the switch that supports trunk monitoring and reporting, the
        ///   trunk identifier with which the call is associated.
        ///   <para>
        ///    For switches that support this reporting, the maximum value is
        ///    2047 (0x7FF).
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override int ThisTrunk {
            get {
                if (properties.Contains("ThisTrunk")) {
                    return (int)properties["ThisTrunk"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["ThisTrunk"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The call-routing timeout, in seconds. The minimum value is 0.
        ///   </para>
        ///   <para>
        ///    Not present in routing client events that do not relate to routing activity, such as UnregisterAddress, RegisterAddress, and client requests.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override int Timeout {
            get {
                if (properties.Contains("Timeout")) {
                    return (int)properties["Timeout"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["Timeout"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   The ID of the T-Server connection that was established for
        ///   transfer. Refer to Note below.
        /// </remarks>
        /// </summary>
        public override ConnectionId TransferConnID {
            get {
                if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID")) {
                    lazyParser.Parse("TransferConnID");
                }
                if (properties.Contains("TransferConnID")) {
                    return (ConnectionId)properties["TransferConnID"];
                }
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));    
            }
            set {
                properties["TransferConnID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The call identifier assigned to the call by the remote switch.
        ///    The pair AttributeNetworkCallID and AttributeNetworkNodeID
        ///    uniquely identifies a network call.
        ///   </para>
        ///  
        ///   <para>
        ///    Absent if the network call identifier has not changed.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override int TransferredNetworkCallID {
            get {
                if (properties.Contains("TransferredNetworkCallID")) {
                    return (int)properties["TransferredNetworkCallID"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["TransferredNetworkCallID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>
        ///    The ID of the remote node on the network that is associated with
        ///    the transfer. AttributeTransferredNetworkNodeID has the same
        ///    structure as AttributeTransferredNetworkCallID.
        ///   </para>
        ///  
        ///   <para>
        ///    Absent if the network call identifier has not changed.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override int TransferredNetworkNodeID {
            get {
                if (properties.Contains("TransferredNetworkNodeID")) {
                    return (int)properties["TransferredNetworkNodeID"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["TransferredNetworkNodeID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>User data that can be treated upon use.</para>
        ///   <para>Absent in a routing event if the routing client did not including treatment parameters in the RouteRequest.  </para>
        ///  </remarks>
        /// </summary>
        public override KeyValueCollection TreatmentParameters {
            get {
                if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters")) {
                    lazyParser.Parse("TreatmentParameters");
                }
                if (properties.Contains("TreatmentParameters")) {
                    return (KeyValueCollection)properties["TreatmentParameters"];
                }
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));    
            }
            set {
                properties["TreatmentParameters"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>The type of pre-routing treatment applied to the call.</para>
        ///   <para>Absent in a routing event if the routing client is a pre-7.1 AttributeRoutePoint, and did not include the treatment type in the RouteRequest.</para>
        ///  </remarks>
        /// </summary>
        public override TreatmentType TreatmentType {
            get {
                if (properties.Contains("TreatmentType")) {
                    return (TreatmentType)properties["TreatmentType"];
                }
                return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));    
            }
            set {
                properties["TreatmentType"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Application-wide or call-related data. May include details
        ///   regarding the results of server-based data processing.
        ///   <para>
        ///    If present, attribute UserData overrides the one obtained from
        ///    the switch. When a call is controlled by T-Library, the
        ///    KeyValueList value must not contain a logical operation (TAttachedDataOp).
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override KeyValueCollection UserData {
            get {
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData")) {
                    lazyParser.Parse("UserData");
                }
                if (properties.Contains("UserData")) {
                    return (KeyValueCollection)properties["UserData"];
                }
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));    
            }
            set {
                properties["UserData"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   Type-specific information associated with an event, which is
        ///   represented as an ID of type UserEvent that is attached to an
        ///   application event. A switch-provided user event code used to
        ///   identify non-ACD applications.
        ///   <para>
        ///    In the A-link switch, in ESS call models, this attribute reports
        ///    the function key button type. In Call by Call and Non-ESS Feature
        ///    package models, those keys include 30, 31, and 32.
        ///   </para>
        ///  
        ///   <para>
        ///    In the EWT calls, this attribute reports the function key button
        ///    type. In version 3R4, those keys include 41, 42, and 44.
        ///   </para>
        ///  
        ///   <para>
        ///    The Protocol subcommittee of the SIG established other User Event
        ///    codes (from 1 to 20) that provide desk device button and abandon
        ///    call information.
        ///   </para>
        ///  
        ///   <para>
        ///    In AddressChangeEvent, 22 and 24 are user event codes that
        ///    specify the addition or deletion of a device to a desk.
        ///   </para>
        ///  
        ///   <para>
        ///    Since the value is switch dependent, this attribute may not be
        ///    present on messages from all switches.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override int UserEvent {
            get {
                if (properties.Contains("UserEvent")) {
                    return (int)properties["UserEvent"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["UserEvent"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   An index of the "parent" DMCC client (the initiator of an
        ///   asynchronous call to T-Server) whose request resulted in the
        ///   generation of this event. This parameter must only be used by the
        ///   TMakeCallResult event. If the value of the ClientID parameter is
        ///   9999 - which is the statically assigned ID of the DMCC cluster -
        ///   then this parameter identifies the DMCC that initiated the
        ///   TMakeCall request. In this case, the value of the ReferenceID
        ///   parameter identifies the cluster's DMCC child that originated the
        ///   request, and the RegisterReply function returns this value to the
        ///   cluster's child.
        /// </remarks>
        /// </summary>
        public override int XReferenceID {
            get {
                if (properties.Contains("XReferenceID")) {
                    return (int)properties["XReferenceID"];
                }
                return (int)NullValues.GetDefault(typeof(int));    
            }
            set {
                properties["XReferenceID"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>NETWORK: Call identifier of the call to the SIP Server on
        ///   which the INVITE was received, if the call is a consult call. In
        ///   normal calls, this attribute may have the same value as the
        ///   AttributeCallUUID.
        ///   </para>
        ///   <para>MCP: Unique (call) identifier of the incoming call.</para>
        ///  </remarks>
        /// </summary>
        public override string CallUuid {
            get {
                if (properties.Contains("CallUuid")) {
                    return (string)properties["CallUuid"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["CallUuid"] = value;
            }
        }

        public override string NewCallUuid {
            get {
                if (properties.Contains("NewCallUuid")) {
                    return (string)properties["NewCallUuid"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["NewCallUuid"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   For a consult call or a held call, the UUID of the original call.
        ///   If AttributeOriginalCallUuid equals AttributeRefCallUuid, such a
        ///   call is known as a primary call. With a new call creation, the
        ///   OriginalCallUuid is equivalent to the CallUuid.
        ///  </remarks>
        /// </summary>
        public override string OriginalCallUuid {
            get {
                if (properties.Contains("OriginalCallUuid")) {
                    return (string)properties["OriginalCallUuid"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["OriginalCallUuid"] = value;
            }
        }

        public override string PartyUuid {
            get {
                if (properties.Contains("PartyUuid")) {
                    return (string)properties["PartyUuid"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["PartyUuid"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   For a consult call or a held call, the UUID of the referenced
        ///   call. This UUID identifies a call or calls across the network: for
        ///   example, a consult call and an original call represent the same
        ///   customer across the network. If AttributeOriginalCallUuid equals
        ///   AttributeRefCallUuid, such a call is known as a primary call.
        ///   <para>
        ///    For a new call, the AttributeRefCallUuid has a null or empty
        ///    value.
        ///   </para>
        ///  
        ///	</remarks>
        /// </summary>
        public override string RefCallUuid {
            get {
                if (properties.Contains("RefCallUuid")) {
                    return (string)properties["RefCallUuid"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["RefCallUuid"] = value;
            }
        }

        public override Reliability Reliability {
            get {
                if (properties.Contains("Reliability")) {
                    return (Reliability)properties["Reliability"];
                }
                return (Reliability)NullValues.GetDefault(typeof(Reliability));    
            }
            set {
                properties["Reliability"] = value;
            }
        }

        public override long ServerStartTime {
            get {
                if (properties.Contains("ServerStartTime")) {
                    return (long)properties["ServerStartTime"];
                }
                return (long)NullValues.GetDefault(typeof(long));    
            }
            set {
                properties["ServerStartTime"] = value;
            }
        }

        public override long EventSequenceNumber {
            get {
                if (properties.Contains("EventSequenceNumber")) {
                    return (long)properties["EventSequenceNumber"];
                }
                return (long)NullValues.GetDefault(typeof(long));    
            }
            set {
                properties["EventSequenceNumber"] = value;
            }
        }

        public override MediaType MediaType {
            get {
                if (properties.Contains("MediaType")) {
                    return (MediaType)properties["MediaType"];
                }
                return (MediaType)NullValues.GetDefault(typeof(MediaType));    
            }
            set {
                properties["MediaType"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>The type of a call leg that is terminating at the local
        ///   agent. For example, a routed call that is accepted by the local
        ///   agent would be labeled as an AttributeLocalCallType = Routed. This
        ///   attribute is present where the value of AttributeLocalCallType is
        ///   different than that of AttributePropagatedCallType.  For more
        ///   information, refer to "Call Propagation and Type Propagation" on
        ///   page 73.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override CallType LocalCallType {
            get {
                if (properties.Contains("LocalCallType")) {
                    return (CallType)properties["LocalCallType"];
                }
                return (CallType)NullValues.GetDefault(typeof(CallType));    
            }
            set {
                properties["LocalCallType"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>The type of the call leg providing an interaction with a
        ///   local agent. For example, a consult call, sent to another
        ///   agent,will have a local call type of InternalInbound, but the
        ///   propagated call type Consult. For more information, refer to "Call
        ///   Propagation and Type Propagation" on page 86.
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override CallType PropagatedCallType {
            get {
                if (properties.Contains("PropagatedCallType")) {
                    return (CallType)properties["PropagatedCallType"];
                }
                return (CallType)NullValues.GetDefault(typeof(CallType));    
            }
            set {
                properties["PropagatedCallType"] = value;
            }
        }

        /// <summary>
        ///	<remarks>
        ///   <para>The identifier for a
        ///    Subscription attribute. Examples of subscribers are Universal
        ///    Routing Servers (URSs) or Deployment Agents (DAs).
        ///   </para>
        ///  
        ///  
        ///	</remarks>
        /// </summary>
        public override string SubscriptionID {
            get {
                if (properties.Contains("SubscriptionID")) {
                    return (string)properties["SubscriptionID"];
                }
                return (string)NullValues.GetDefault(typeof(string));    
            }
            set {
                properties["SubscriptionID"] = value;
            }
        }

        public override CallHistoryInfo CallHistory {
            get {
                if (properties.Contains("CallHistory")) {
                    return (CallHistoryInfo)properties["CallHistory"];
                }
                return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));    
            }
            set {
                properties["CallHistory"] = value;
            }
        }

        public override TimeStamp Time {
            get {
                if (properties.Contains("Time")) {
                    return (TimeStamp)properties["Time"];
                }
                return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));    
            }
            set {
                properties["Time"] = value;
            }
        }

        /// <summary>
        /// A collection of the message's attributes/method's parameters.
        /// </summary>
        public IDictionary Properties {
            // Returns the live dictionary, not a copy. Writes through it bypass the type casts in
            // the indexer setter.
            get {
                return properties;
            }
        }

        /// <summary>
        /// A collection of the information about the message's attributes.
        /// </summary>
        public IDictionary AttrsInfo {
            // The same static table for every instance, so changes made through it affect all
            // events of this type.
            get {
                return attrsInfo;
            }
        }

        /// <summary>
        /// For internal purposes only.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint {
            // The getter reads through the base Endpoint property, while the setter assigns the
            // end_point field directly.
            get {
                return base.Endpoint;
            }
            set {
                end_point = value;
            }
        }

        public void SetProtocolDescription(ProtocolDescription pd) {
            protocolDescr = pd;
        }

        public void SetProtocolId(int prot_id) {
            protId = prot_id;
        }

        ArrayList packagers;
        /// <summary>
        /// For internal purposes only.
        /// </summary>
        public IList CustomPackagers {
            get {
                return packagers;
            }
        }

        /// <summary>
        /// Returns a reference value of the message.
        /// </summary>
        /// <returns>Object associated with reference updatable key field.</returns>
        public object RetrieveReference()
        {
            // Null, not zero, signals that no reference is present, so a real ReferenceID of 0 is
            // still reported as a value.
            if (!properties.Contains("ReferenceID"))
            {
                return null;
            }
            return ReferenceID;
        }

        /// <summary>
        /// Updates a message's reference field with the new value.
        /// </summary>
        /// <param name="reference">New reference value.</param>
        public void UpdateReference(object reference)
        {
            // A null reference leaves ReferenceID unchanged, and does not clear it.
            if (reference == null)
            {
                return;
            }
            // The argument must be a boxed int; any other type makes the cast throw
            // InvalidCastException.
            ReferenceID = (int)reference;
        }

        /// <summary>
        /// Retrieves the value of a message's attribute.
        /// </summary>
        /// <param name="name">The name of attribute.</param>
        /// <returns>The value of the attribute.</returns>
        override public Object this[string name] {
            get {
                // Already stored values win, so a value assigned by the caller is never replaced
                // by the encoded one.
                if (properties.Contains(name)) {
                    return properties[name];
                }
                // This path decodes any name the lazy parser holds, not only the codec-backed ones
                // listed in the getters.
                if (lazyParser.HasAttribute(name)) {
                    lazyParser.Parse(name);
                }
                // For a name that is neither stored nor parseable, this returns null, because
                // HybridDictionary gives null for a missing key.
                return properties[name];
            }

            set {
                // Each case casts to the declared attribute type, so a value of the wrong type
                // throws InvalidCastException before anything is stored. A name not listed here,
                // including CallHistory and Time, is silently ignored.
                switch(name) {
                    case "AccessNumber":
                        properties["AccessNumber"] = (string)value;
                        return;
                    case "AddressInfoStatus":
                        properties["AddressInfoStatus"] = (int)value;
                        return;
                    case "AddressInfoType":
                        properties["AddressInfoType"] = (AddressInfoType)value;
                        return;
                    case "AddressType":
                        properties["AddressType"] = (AddressType)value;
                        return;
                    case "AgentID":
                        properties["AgentID"] = (string)value;
                        return;
                    case "AgentWorkMode":
                        properties["AgentWorkMode"] = (AgentWorkMode)value;
                        return;
                    case "ANI":
                        properties["ANI"] = (string)value;
                        return;
                    case "ApplicationName":
                        properties["ApplicationName"] = (string)value;
                        return;
                    case "CallID":
                        properties["CallID"] = (int)value;
                        return;
                    case "CallInfoType":
                        properties["CallInfoType"] = (CallInfoType)value;
                        return;
                    case "CallState":
                        properties["CallState"] = (int)value;
                        return;
                    case "CallType":
                        properties["CallType"] = (CallType)value;
                        return;
                    case "Capabilities":
                        properties["Capabilities"] = (EventMask)value;
                        return;
                    case "Cause":
                        properties["Cause"] = (Cause)value;
                        return;
                    case "ClientID":
                        properties["ClientID"] = (int)value;
                        return;
                    case "CollectedDigits":
                        properties["CollectedDigits"] = (string)value;
                        return;
                    case "ConnID":
                        properties["ConnID"] = (ConnectionId)value;
                        return;
                    case "CustomerID":
                        properties["CustomerID"] = (string)value;
                        return;
                    case "DNIS":
                        properties["DNIS"] = (string)value;
                        return;
                    case "ErrorCode":
                        properties["ErrorCode"] = (int)value;
                        return;
                    case "ErrorMessage":
                        properties["ErrorMessage"] = (string)value;
                        return;
                    case "Extensions":
                        properties["Extensions"] = (KeyValueCollection)value;
                        return;
                    case "FileHandle":
                        properties["FileHandle"] = (int)value;
                        return;
                    case "FirstTransferConnID":
                        properties["FirstTransferConnID"] = (ConnectionId)value;
                        return;
                    case "ForwardMode":
                        properties["ForwardMode"] = (ForwardMode)value;
                        return;
                    case "HomeLocation":
                        properties["HomeLocation"] = (string)value;
                        return;
                    case "LastCollectedDigit":
                        properties["LastCollectedDigit"] = (int)value;
                        return;
                    case "LastTransferConnID":
                        properties["LastTransferConnID"] = (ConnectionId)value;
                        return;
                    case "Location":
                        properties["Location"] = (string)value;
                        return;
                    case "LocationInfoType":
                        properties["LocationInfoType"] = (LocationInfoType)value;
                        return;
                    case "MakeCallType":
                        properties["MakeCallType"] = (MakeCallType)value;
                        return;
                    case "MonitorNextCallType":
                        properties["MonitorNextCallType"] = (MonitorNextCallType)value;
                        return;
                    case "NetworkCallID":
                        properties["NetworkCallID"] = (long)value;
                        return;
                    case "NetworkCallState":
                        properties["NetworkCallState"] = (NetworkCallState)value;
                        return;
                    case "NetworkDestDN":
                        properties["NetworkDestDN"] = (string)value;
                        return;
                    case "NetworkDestState":
                        properties["NetworkDestState"] = (NetworkDestState)value;
                        return;
                    case "NetworkNodeID":
                        properties["NetworkNodeID"] = (int)value;
                        return;
                    case "NetworkOrigDN":
                        properties["NetworkOrigDN"] = (string)value;
                        return;
                    case "NetworkPartyRole":
                        properties["NetworkPartyRole"] = (NetworkPartyRole)value;
                        return;
                    case "OtherDN":
                        properties["OtherDN"] = (string)value;
                        return;
                    case "OtherDNRole":
                        properties["OtherDNRole"] = (DNRole)value;
                        return;
                    case "OtherQueue":
                        properties["OtherQueue"] = (string)value;
                        return;
                    case "OtherTrunk":
                        properties["OtherTrunk"] = (int)value;
                        return;
                    case "Place":
                        properties["Place"] = (string)value;
                        return;
                    case "PreviousConnID":
                        properties["PreviousConnID"] = (ConnectionId)value;
                        return;
                    case "PrivateMsgID":
                        properties["PrivateMsgID"] = (int)value;
                        return;
                    case "Reasons":
                        properties["Reasons"] = (KeyValueCollection)value;
                        return;
                    case "RemoteDN":
                        properties["RemoteDN"] = (string)value;
                        return;
                    case "ReferenceID":
                        properties["ReferenceID"] = (int)value;
                        return;
                    case "RegistrationCode":
                        properties["RegistrationCode"] = (ServerRole)value;
                        return;
                    case "RouteType":
                        properties["RouteType"] = (RouteType)value;
                        return;
                    case "ServerRole":
                        properties["ServerRole"] = (ServerRole)value;
                        return;
                    case "ServerVersion":
                        properties["ServerVersion"] = (string)value;
                        return;
                    case "ServerXCapabilities":
                        properties["ServerXCapabilities"] = (string)value;
                        return;
                    case "SessionID":
                        properties["SessionID"] = (int)value;
                        return;
                    case "ThirdPartyDN":
                        properties["ThirdPartyDN"] = (string)value;
                        return;
                    case "ThirdPartyDNRole":
                        properties["ThirdPartyDNRole"] = (DNRole)value;
                        return;
                    case "ThirdPartyQueue":
                        properties["ThirdPartyQueue"] = (string)value;
                        return;
                    case "ThirdPartyTrunk":
                        properties["ThirdPartyTrunk"] = (int)value;
                        return;
                    case "ThisDN":
                        properties["ThisDN"] = (string)value;
                        return;
                    case "ThisDNRole":
                        properties["ThisDNRole"] = (DNRole)value;
                        return;
                    case "ThisQueue":
                        properties["ThisQueue"] = (string)value;
                        return;
                    case "ThisTrunk":
                        properties["ThisTrunk"] = (int)value;
                        return;
                    case "Timeout":
                        properties["Timeout"] = (int)value;
                        return;
                    case "TransferConnID":
                        properties["TransferConnID"] = (ConnectionId)value;
                        return;
                    case "TransferredNetworkCallID":
                        properties["TransferredNetworkCallID"] = (int)value;
                        return;
                    case "TransferredNetworkNodeID":
                        properties["TransferredNetworkNodeID"] = (int)value;
                        return;
                    case "TreatmentParameters":
                        properties["TreatmentParameters"] = (KeyValueCollection)value;
                        return;
                    case "TreatmentType":
                        properties["TreatmentType"] = (TreatmentType)value;
                        return;
                    case "UserData":
                        properties["UserData"] = (KeyValueCollection)value;
                        return;
                    case "UserEvent":
                        properties["UserEvent"] = (int)value;
                        return;
                    case "XReferenceID":
                        properties["XReferenceID"] = (int)value;
                        return;
                    case "CallUuid":
                        properties["CallUuid"] = (string)value;
                        return;
                    case "NewCallUuid":
                        properties["NewCallUuid"] = (string)value;
                        return;
                    case "OriginalCallUuid":
                        properties["OriginalCallUuid"] = (string)value;
                        return;
                    case "PartyUuid":
                        properties["PartyUuid"] = (string)value;
                        return;
                    case "RefCallUuid":
                        properties["RefCallUuid"] = (string)value;
                        return;
                    case "Reliability":
                        properties["Reliability"] = (Reliability)value;
                        return;
                    case "ServerStartTime":
                        properties["ServerStartTime"] = (long)value;
                        return;
                    case "EventSequenceNumber":
                        properties["EventSequenceNumber"] = (long)value;
                        return;
                    case "MediaType":
                        properties["MediaType"] = (MediaType)value;
                        return;
                    case "LocalCallType":
                        properties["LocalCallType"] = (CallType)value;
                        return;
                    case "PropagatedCallType":
                        properties["PropagatedCallType"] = (CallType)value;
                        return;
                    case "SubscriptionID":
                        properties["SubscriptionID"] = (string)value;
                        return;
            }
        }
        }

        /// <summary>
        /// Indicates whether a specified value is an attribute of the current message.
        /// </summary>
        /// <param name="name">Attribute name</param>
        /// <returns>Denotes whether a specified value is an attribute of the current message.</returns>
        override public bool Contains(string name) {
            // True also for attributes still encoded and not yet parsed, so Contains does not
            // trigger decoding. It can be true while the value has not been materialised into
            // Properties.
            return properties.Contains(name) || 
                lazyParser.HasAttribute(name);
        } 

        /// <summary>
        /// Returns a textual representation of the message. The response depends on those properties that were previously defined.
        /// </summary>
        /// <param name="truncate"><see langword="True"/>  to shorten output by using key:value pairs; <see langword="False" /> to show all properties in message.</param>
        /// <param name="hide"><see langword="True"/>  to hide attribute names; <see langword="False" /> to include attribute names.</param>
        /// <returns>Textual representation of a message.</returns>
        override public string ToString(bool hide, bool truncate) {
            // The output lists only attributes that are present. An absent attribute is not
            // printed with a default value.
            return ToStringHelper.ToString(this, hide, truncate);
        }

    }
}
#pragma warning restore 1591
