namespace Torravan.Platform.Voice.Protocols.TServer.Events {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;
    using Torravan.Platform.Voice.Protocols.TServer;
    using Torravan.Platform.Voice.Protocols.Internal;
    ///<summary>
    ///"EventForwardSet"
    ///<para>
    ///"EventForwardSet" sent by TServer is used to force the recipient to duplicate
    ///the main data contents of the event. During internal processing, it might be
    ///useful to copy all the main data to a secondary event structure.
    ///</para>
    ///<para>
    ///TServer sends this event to a client application after that application's
    ///registration, without being explicitly requested by the client. TServer tracks
    ///all connections throughout the IVR site, and sends this message to the client
    ///if it finds that the new client or its Place is already involved with a call.
    ///TServer then determines after which event or request to send this message, in
    ///order to make the client's data consistent with TServer. Typically, "out of
    ///sequence" messages are: "EventRinging," "EventEstablished," "EventReleased,"
    ///"EventCallSingState," "EventPartyChanged," "EventPartyAdded," and
    ///"EventPartyDeleted."
    ///</para>
    ///</summary>
    [System.Serializable]
    internal sealed class EventForwardSetData : EventForwardSet, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
        /// <summary>
        /// Static metadata for every attribute name, shared by all instances and filled once by the
        /// static constructor. Each entry holds the CLR type, the wire attribute name and its
        /// numeric id. The codec-typed entries name the codec that encodes or decodes that field.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();
        /// <summary>
        /// Created with this instance so it can write the attributes it decodes straight into this
        /// object's properties dictionary. It is readonly, so every lazy getter shares one parser
        /// for the object's lifetime.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        public CodecLazyParser LazyParser {
            get {
                return lazyParser;
            }
        }
        private IList packagers;
        /// <summary>
        /// Descriptions come from the TServer enum table, so an enum value it does not know is left
        /// to that helper to handle.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val) {
            return TServerEnumDescription.GetDescription(enumType, val);
        }
        /// <summary>
        /// Holds every attribute value by its name. A key that is missing means the attribute is
        /// absent from the message. That is different from a stored null or zero, and Contains and
        /// RetrieveReference depend on the difference. HybridDictionary keeps small sets in a list
        /// and switches to a hashtable as the set grows.
        /// </summary>
        private IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		/// <summary>
		/// Leaves properties empty, so every typed getter returns its type's null default until a
		/// value is set or parsed.
		/// </summary>
		public EventForwardSetData() {
            lazyParser = new CodecLazyParser(this);
        }
		/// <summary>
		/// Stores every argument, including nulls and zeros, so after this constructor each listed
		/// attribute counts as present. Contains returns true for it even when its value is a
		/// default. ReferenceID is not among the arguments and stays absent.
		/// </summary>
		public EventForwardSetData(
			string accessNumber
			, int addressInfoStatus
			, Torravan.Platform.Voice.Protocols.TServer.AddressInfoType addressInfoType
			, Torravan.Platform.Voice.Protocols.TServer.AddressType addressType
			, string agentID
			, Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode agentWorkMode
			, string aNI
			, string applicationName
			, int callID
			, Torravan.Platform.Voice.Protocols.TServer.CallInfoType callInfoType
			, int callState
			, Torravan.Platform.Voice.Protocols.TServer.CallType callType
			, Torravan.Platform.Voice.Protocols.TServer.EventMask capabilities
			, Torravan.Platform.Voice.Protocols.TServer.Cause cause
			, int clientID
			, string collectedDigits
			, Torravan.Platform.Voice.Protocols.TServer.ConnectionId connID
			, string customerID
			, string dNIS
			, int errorCode
			, string errorMessage
			, Torravan.Platform.Commons.Collections.KeyValueCollection extensions
			, int fileHandle
			, Torravan.Platform.Voice.Protocols.TServer.ConnectionId firstTransferConnID
			, Torravan.Platform.Voice.Protocols.TServer.ForwardMode forwardMode
			, string homeLocation
			, int lastCollectedDigit
			, Torravan.Platform.Voice.Protocols.TServer.ConnectionId lastTransferConnID
			, string location
			, Torravan.Platform.Voice.Protocols.TServer.LocationInfoType locationInfoType
			, Torravan.Platform.Voice.Protocols.TServer.MakeCallType makeCallType
			, Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType monitorNextCallType
			, long networkCallID
			, Torravan.Platform.Voice.Protocols.TServer.NetworkCallState networkCallState
			, string networkDestDN
			, Torravan.Platform.Voice.Protocols.TServer.NetworkDestState networkDestState
			, int networkNodeID
			, string networkOrigDN
			, Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole networkPartyRole
			, string otherDN
			, Torravan.Platform.Voice.Protocols.TServer.DNRole otherDNRole
			, string otherQueue
			, int otherTrunk
			, string place
			, Torravan.Platform.Voice.Protocols.TServer.ConnectionId previousConnID
			, int privateMsgID
			, Torravan.Platform.Commons.Collections.KeyValueCollection reasons
			, string remoteDN
			, Torravan.Platform.Voice.Protocols.TServer.ServerRole registrationCode
			, Torravan.Platform.Voice.Protocols.TServer.RouteType routeType
			, Torravan.Platform.Voice.Protocols.TServer.ServerRole serverRole
			, string serverVersion
			, string serverXCapabilities
			, int sessionID
			, string thirdPartyDN
			, Torravan.Platform.Voice.Protocols.TServer.DNRole thirdPartyDNRole
			, string thirdPartyQueue
			, int thirdPartyTrunk
			, string thisDN
			, Torravan.Platform.Voice.Protocols.TServer.DNRole thisDNRole
			, string thisQueue
			, int thisTrunk
			, int timeout
			, Torravan.Platform.Voice.Protocols.TServer.ConnectionId transferConnID
			, int transferredNetworkCallID
			, int transferredNetworkNodeID
			, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters
			, Torravan.Platform.Voice.Protocols.TServer.TreatmentType treatmentType
			, Torravan.Platform.Commons.Collections.KeyValueCollection userData
			, int userEvent
			, int xReferenceID
			, string callUuid
			, string newCallUuid
			, string originalCallUuid
			, string partyUuid
			, string refCallUuid
			, Torravan.Platform.Voice.Protocols.TServer.Reliability reliability
			, long serverStartTime
			, long eventSequenceNumber
			, Torravan.Platform.Voice.Protocols.TServer.MediaType mediaType
			, Torravan.Platform.Voice.Protocols.TServer.CallType localCallType
			, Torravan.Platform.Voice.Protocols.TServer.CallType propagatedCallType
			, string subscriptionID
			, Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo callHistory
			, Torravan.Platform.Voice.Protocols.TServer.TimeStamp time
		) : this() {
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
        static EventForwardSetData() {
            attrsInfo["AccessNumber"] = new AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
            attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
            attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
            attrsInfo["AddressType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressType), "AttributeAddressType", "47", false, false, true, false);
            attrsInfo["AgentID"] = new AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
            attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
            attrsInfo["ANI"] = new AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false);
            attrsInfo["ApplicationName"] = new AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false);
            attrsInfo["CallID"] = new AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
            attrsInfo["CallInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
            attrsInfo["CallState"] = new AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
            attrsInfo["CallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributeCallType", "54", false, false, true, false);
            attrsInfo["Capabilities"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.EventMask), "AttributeCapabilities", "63", false, false, true, false);
            attrsInfo["Cause"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.Cause), "AttributeCause", "114", false, false, true, false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
            attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
            attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
            attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
            attrsInfo["ForwardMode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
            attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
            attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
            attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
            attrsInfo["Location"] = new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
            attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
            attrsInfo["MakeCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
            attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
            attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(long), "AttributeNetworkCallID", "5", false, false, true, false);
            attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
            attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(string), "AttributeNetworkDestDN", "140", false, false, true, false);
            attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
            attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeNetworkNodeID", "6", false, false, true, false);
            attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(string), "AttributeNetworkOrigDN", "139", false, false, true, false);
            attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
            attrsInfo["OtherDN"] = new AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
            attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
            attrsInfo["OtherQueue"] = new AttributeInfo(typeof(string), "AttributeOtherQueue", "25", false, false, true, false);
            attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(int), "AttributeOtherTrunk", "26", false, false, true, false);
            attrsInfo["Place"] = new AttributeInfo(typeof(string), "AttributePlace", "92", false, false, true, false);
            attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
            attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
            // ReferenceID is described here and readable through its property, but the full
            // constructor takes no argument for it. It is only present once it is set or decoded.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
            attrsInfo["RouteType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.RouteType), "AttributeRouteType", "60", false, false, true, false);
            attrsInfo["ServerRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole), "AttributeServerRole", "62", false, false, true, false);
            attrsInfo["ServerVersion"] = new AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false);
            attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(string), "AttributeServerXCapabilities", "135", false, false, true, false);
            attrsInfo["SessionID"] = new AttributeInfo(typeof(int), "AttributeSessionID", "108", false, false, true, false);
            attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(string), "AttributeThirdPartyDN", "28", false, false, true, false);
            attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
            attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(string), "AttributeThirdPartyQueue", "29", false, false, true, false);
            attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", "30", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeThisDNRole", "23", false, false, true, false);
            attrsInfo["ThisQueue"] = new AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
            attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(int), "AttributeThisTrunk", "22", false, false, true, false);
            attrsInfo["Timeout"] = new AttributeInfo(typeof(int), "AttributeTimeout", "42", false, false, true, false);
            attrsInfo["TransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
            attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
            attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
            attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
            attrsInfo["TreatmentType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
            attrsInfo["UserData"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
            attrsInfo["UserEvent"] = new AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false);
            attrsInfo["XReferenceID"] = new AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false);
            attrsInfo["CallUuid"] = new AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false);
            attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false);
            attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false);
            attrsInfo["PartyUuid"] = new AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false);
            attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false);
            attrsInfo["Reliability"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.Reliability), "AttributeReliability", "119", false, false, true, false);
            attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
            attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
            attrsInfo["MediaType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MediaType), "AttributeMediaType", "97", false, false, true, false);
            attrsInfo["LocalCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributeLocalCallType", "151", false, false, true, false);
            attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributePropagatedCallType", "152", false, false, true, false);
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
            // CallHistory and Time have no wire attribute id, and their entries use the shorter
            // AttributeInfo overload, unlike the numbered attributes above.
            attrsInfo["CallHistory"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo), "CallHistory", "", false, true);
            attrsInfo["Time"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.TimeStamp), "Time", "", false, true);
        }
        /// <summary>
        /// Only Time is stored; every other attribute stays absent until it is set or lazily
        /// parsed.
        /// </summary>
        public EventForwardSetData(
			Torravan.Platform.Voice.Protocols.TServer.TimeStamp time
		) : this() {
			this.properties["Time"] = time;
		}
        #region Class Properties
        #region "AccessNumber" attribute
        ///<summary>
        ///The number provided by the customer to access the IVR port, if any
        ///(in situations of external routing). The attribute is present only if
        ///the RouteType attribute is set to RouteTypeOverflowExternal.
        ///<para>
        ///RouteType(60): This attribute is optional. It indicates how a call is being
        ///routed and identifies the route type. It is present only for routed calls
        ///</para>
        ///</summary>
        public override string AccessNumber {
            get {
                // Plain attributes are never lazily parsed. If the value was not stored by a
                // constructor, a setter, the indexer or the decoder, the getter gives the
                // registered default for string.
                if (properties.Contains("AccessNumber")) {
                    return((string)(properties["AccessNumber"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["AccessNumber"] = value;}
        }
        #endregion "AccessNumber" attribute
        #region "AddressInfoStatus" attribute
        ///<summary>
        ///A grouped attribute that defines how the other DN Status is to be ANDed with the
        ///existing value
        ///BIT 0
        ///BIT 1
        ///BIT 2
        ///BIT 3
        ///BIT 4-31
        ///RealPatrtyDN
        ///OtherRegisteredDN
        ///OtherOutsideDN
        ///SkillRouteUsed
        ///undefined
        ///<para>
        ///AddressInfoStatus(57): defines how the OtherDNStatus is to be ANDed with the
        ///existing value. This attribute uses 32 bits and has the following
        ///predefined bits:
        ///</para>
        ///</summary>
        public override int AddressInfoStatus {
            get {
                if (properties.Contains("AddressInfoStatus")) {
                    // The unboxing cast needs exactly a boxed int. The indexer setter enforces
                    // that, but writing through the Properties dictionary directly can store
                    // another type, and this cast would then throw.
                    return((int)(properties["AddressInfoStatus"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["AddressInfoStatus"] = value;}
        }
        #endregion "AddressInfoStatus" attribute
        #region "AddressInfoType" attribute
        ///<summary>
        ///AddressInfoType
        ///<para>
        ///AddressInfoType(56): defines if additional information will be included in
        ///the event. This attribute might contain one of the following
        ///predefined values:
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.AddressInfoType AddressInfoType {
            get {
                if (properties.Contains("AddressInfoType")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)(properties["AddressInfoType"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)));
                }
            }
            set { properties["AddressInfoType"] = value;}
        }
        #endregion "AddressInfoType" attribute
        #region "AddressType" attribute
        ///<summary>
        ///AddressType
        ///<para>
        ///AddressType(47): defines the type of the address. This attribute may
        ///contain of the following predefined values:
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.AddressType AddressType {
            get {
                if (properties.Contains("AddressType")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.AddressType)(properties["AddressType"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.AddressType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressType)));
                }
            }
            set { properties["AddressType"] = value;}
        }
        #endregion "AddressType" attribute
        #region "AgentID" attribute
        ///<summary>
        ///The unique external identifier of the agent, as recorded in the configuration
        ///database (such as an employee ID number).
        ///<para>
        ///AgentID(14): It is present only if TServer is aware of the call it is
        ///acting upon from two perspectives: the switch and the agent's
        ///telephone.
        ///</para>
        ///</summary>
        public override string AgentID {
            get {
                if (properties.Contains("AgentID")) {
                    return((string)(properties["AgentID"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["AgentID"] = value;}
        }
        #endregion "AgentID" attribute
        #region "AgentWorkMode" attribute
        ///<summary>
        ///<para>
        ///AgentWorkMode(16) Note that TServer sends this attribute only if it locally
        ///monitors an agent's emulated login (for example, state, work mode).
        ///The attribute CheckStatus:True must be present in the agent's
        ///configuration, otherwise the field will be sent blank.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode AgentWorkMode {
            get {
                if (properties.Contains("AgentWorkMode")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)(properties["AgentWorkMode"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)));
                }
            }
            set { properties["AgentWorkMode"] = value;}
        }
        #endregion "AgentWorkMode" attribute
        #region "ANI" attribute
        ///<summary>
        ///Automatic Number Identification (ANI) digits or other information about
        ///where the call originated.
        ///<para>
        ///ANI(19)
        ///</para>
        ///</summary>
        public override string ANI {
            get {
                if (properties.Contains("ANI")) {
                    return((string)(properties["ANI"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["ANI"] = value;}
        }
        #endregion "ANI" attribute
        #region "ApplicationName" attribute
        ///<summary>
        ///The name under which TServer communicates with its clients.
        ///<para>
        ///ApplicationName(64) This name is to be used in communications with
        ///TServer.
        ///</para>
        ///</summary>
        public override string ApplicationName {
            get {
                if (properties.Contains("ApplicationName")) {
                    return((string)(properties["ApplicationName"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["ApplicationName"] = value;}
        }
        #endregion "ApplicationName" attribute
        #region "CallID" attribute
        ///<summary>
        ///CallID(3) If omitted, the connection identifier should be used.
        ///<para>
        ///The call's unique identifier in TServer.
        ///</para>
        ///</summary>
        public override int CallID {
            get {
                if (properties.Contains("CallID")) {
                    return((int)(properties["CallID"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["CallID"] = value;}
        }
        #endregion "CallID" attribute
        #region "CallInfoType" attribute
        ///<summary>
        ///<para>
        ///CallInfoType(74) This attribute indicates whether the call must be
        ///assigned to a local queue.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.CallInfoType CallInfoType {
            get {
                if (properties.Contains("CallInfoType")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.CallInfoType)(properties["CallInfoType"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.CallInfoType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallInfoType)));
                }
            }
            set { properties["CallInfoType"] = value;}
        }
        #endregion "CallInfoType" attribute
        #region "CallState" attribute
        ///<summary>
        ///The call's current state (0 = Initial, 1 = Dialing, 2 = Ringing, 3 =
        ///Established, 4 = Release, 5 = ConnLost, 6 = Hold, 7 = BusyOut, 8 = Available,
        ///9 = Work, 10 = NotReady, 11 = Unknown).
        ///<para>
        ///CallState(13): This attribute uses 32 bits, and it's bitmask can be
        ///modified to accommodate any number of switch-specific
        ///call states.
        ///</para>
        ///</summary>
        public override int CallState {
            get {
                if (properties.Contains("CallState")) {
                    return((int)(properties["CallState"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["CallState"] = value;}
        }
        #endregion "CallState" attribute
        #region "CallType" attribute
        ///<summary>
        ///The type of a routed call.
        ///<para>
        ///CallType(54): This attribute defines the type of the call or of its origin.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.CallType CallType {
            get {
                if (properties.Contains("CallType")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.CallType)(properties["CallType"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType)));
                }
            }
            set { properties["CallType"] = value;}
        }
        #endregion "CallType" attribute
        #region "Capabilities" attribute
        ///<summary>
        ///The capabilities of a call or of its party.
        ///<para>
        ///Capabilities(63): This attribute may be optional. If not present in this
        ///event, the field will be sent blank.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.EventMask Capabilities {
            get {
                // This is the lazy-read pattern used by the codec-backed attributes (connection
                // IDs, key-value collections, the event mask). The parser is asked only when the
                // wire data holds the attribute and nothing is stored yet. That keeps a value set
                // by the caller and avoids decoding the same field twice. The decoded value is put
                // into properties, which the check below then reads.
                if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities")) {
                    lazyParser.Parse("Capabilities");
                }
                if (properties.Contains("Capabilities")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.EventMask)(properties["Capabilities"]));
                }
                else {
                    // When the attribute is absent both from the dictionary and from the wire
                    // data, the type's registered null default is returned instead of throwing.
                    return ((Torravan.Platform.Voice.Protocols.TServer.EventMask)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.EventMask)));
                }
            }
            set { properties["Capabilities"] = value;}
        }
        #endregion "Capabilities" attribute
        #region "Cause" attribute
        ///<summary>
        ///Provides the reason for the associated call status.
        ///<para>
        ///Cause(114): This attribute contains additional information about any of
        ///explicitly specified call statuses. This is a 32-bit type.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.Cause Cause {
            get {
                if (properties.Contains("Cause")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.Cause)(properties["Cause"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.Cause)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.Cause)));
                }
            }
            set { properties["Cause"] = value;}
        }
        #endregion "Cause" attribute
        #region "ClientID" attribute
        ///<summary>
        ///The TCP ID of the application.
        ///<para>
        ///ClientID(102): Obsolete as of 6.0. This attribute is deprecated; it is
        ///present only for backward compatibility.
        ///</para>
        ///</summary>
        public override int ClientID {
            get {
                if (properties.Contains("ClientID")) {
                    return((int)(properties["ClientID"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["ClientID"] = value;}
        }
        #endregion "ClientID" attribute
        #region "CollectedDigits" attribute
        ///<summary>
        ///Digits collected by TServer during digit-analysis processing.
        ///<para>
        ///CollectedDigits(43): This attribute is only present if some digits were
        ///collected when routing this call.
        ///</para>
        ///</summary>
        public override string CollectedDigits {
            get {
                if (properties.Contains("CollectedDigits")) {
                    return((string)(properties["CollectedDigits"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["CollectedDigits"] = value;}
        }
        #endregion "CollectedDigits" attribute
        #region "ConnID" attribute
        ///<summary>
        ///The ID of the connection between the subscribed DN and the call.
        ///<para>
        ///ConnID(9):
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId ConnID {
            get {
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID")) {
                    lazyParser.Parse("ConnID");
                }
                if (properties.Contains("ConnID")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.ConnectionId)(properties["ConnID"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId)));
                }
            }
            set { properties["ConnID"] = value;}
        }
        #endregion "ConnID" attribute
        #region "CustomerID" attribute
        ///<summary>
        ///<para>
        ///CustomerID(76): If this attribute is not provided, then the singling
        ///device must set the field as NULL.
        ///</para>
        ///</summary>
        public override string CustomerID {
            get {
                if (properties.Contains("CustomerID")) {
                    return((string)(properties["CustomerID"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["CustomerID"] = value;}
        }
        #endregion "CustomerID" attribute
        #region "DNIS" attribute
        ///<summary>
        ///Dialed Number Identifier Services (DNIS) digits or other information about
        ///what number the caller dialed to reach the call center.
        ///<para>
        ///DNIS(18)
        ///</para>
        ///</summary>
        public override string DNIS {
            get {
                if (properties.Contains("DNIS")) {
                    return((string)(properties["DNIS"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["DNIS"] = value;}
        }
        #endregion "DNIS" attribute
        #region "ErrorCode" attribute
        ///<summary>
        ///The ID of an error response when applicable, otherwise 0.
        ///<para>
        ///ErrorCode(46): This attribute contains valid information only when sent
        ///by a server in response to erroneous or unrecognized requests
        ///previously sent by a client. All clients must be ready to receive any
        ///numerical value as a part of its ErrorCode field and convert it
        ///appropriately to avoid data corruption.
        ///</para>
        ///</summary>
        public override int ErrorCode {
            get {
                if (properties.Contains("ErrorCode")) {
                    return((int)(properties["ErrorCode"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["ErrorCode"] = value;}
        }
        #endregion "ErrorCode" attribute
        #region "ErrorMessage" attribute
        ///<summary>
        ///Obsolete as of 6.0. 
        ///<para>
        ///ErrorMessage(1): Deprecated; a field present in the message only for
        ///backward compatibility.
        ///</para>
        ///</summary>
        public override string ErrorMessage {
            get {
                if (properties.Contains("ErrorMessage")) {
                    return((string)(properties["ErrorMessage"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["ErrorMessage"] = value;}
        }
        #endregion "ErrorMessage" attribute
        #region "Extensions" attribute
        ///<summary>
        ///User-defined extensions or private-use data.
        ///<para>
        ///Extensions(53): This attribute may be optional. If not present in this
        ///event, the field will be sent blank.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions {
            get {
                // Reading this first decodes it from the wire data if it is present there and not
                // already stored. Otherwise the KeyValueCollection default is returned.
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions")) {
                    lazyParser.Parse("Extensions");
                }
                if (properties.Contains("Extensions")) {
                    return((Torravan.Platform.Commons.Collections.KeyValueCollection)(properties["Extensions"]));
                }
                else {
                    return ((Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)));
                }
            }
            set { properties["Extensions"] = value;}
        }
        #endregion "Extensions" attribute
        #region "FileHandle" attribute
        ///<summary>
        ///FileHandle(34) This attribute is used by some services, such as Release 2,
        ///Concerto Services, Treatment and Record Voice File Prompt Services. TServer
        ///distributes this information to applications.
        ///<para>
        ///The file handle (in seconds) returned as a response by FT Services.
        ///</para>
        ///</summary>
        public override int FileHandle {
            get {
                if (properties.Contains("FileHandle")) {
                    return((int)(properties["FileHandle"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["FileHandle"] = value;}
        }
        #endregion "FileHandle" attribute
        #region "FirstTransferConnID" attribute
        ///<summary>
        ///A sequential ID of the first call in a transfer chain.
        ///<para>
        ///FirstTransferConnID(106): If a call involved in a transfer had no prior
        ///calls, then the ID is the same as this call's connection ID.
        ///</para>
        ///<para>
        ///Together with the LastTransferConnID attribute, it defines a sequence of
        ///calls created as a result of transfers.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId FirstTransferConnID {
            get {
                if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID")) {
                    lazyParser.Parse("FirstTransferConnID");
                }
                if (properties.Contains("FirstTransferConnID")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.ConnectionId)(properties["FirstTransferConnID"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId)));
                }
            }
            set { properties["FirstTransferConnID"] = value;}
        }
        #endregion "FirstTransferConnID" attribute
        #region "ForwardMode" attribute
        ///<summary>
        ///Type of forwarding to be set.
        ///<para>
        ///ForwardMode(67): This attribute is present only when ForwardMode =
        ///Always.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.ForwardMode ForwardMode {
            get {
                if (properties.Contains("ForwardMode")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.ForwardMode)(properties["ForwardMode"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.ForwardMode)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode)));
                }
            }
            set { properties["ForwardMode"] = value;}
        }
        #endregion "ForwardMode" attribute
        #region "HomeLocation" attribute
        ///<summary>
        ///The location where the customer has his permanent telephone.
        ///<para>
        ///HomeLocation(75): This attribute may be optional. If not present in this
        ///event, the field will be sent blank.
        ///</para>
        ///</summary>
        public override string HomeLocation {
            get {
                if (properties.Contains("HomeLocation")) {
                    return((string)(properties["HomeLocation"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["HomeLocation"] = value;}
        }
        #endregion "HomeLocation" attribute
        #region "LastCollectedDigit" attribute
        ///<summary>
        ///<para>
        ///LastCollectedDigit(44): It indicates re-digitization and may be zero if the
        ///call-processing strategy does not enable re-digitization.
        ///</para>
        ///</summary>
        public override int LastCollectedDigit {
            get {
                if (properties.Contains("LastCollectedDigit")) {
                    return((int)(properties["LastCollectedDigit"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["LastCollectedDigit"] = value;}
        }
        #endregion "LastCollectedDigit" attribute
        #region "LastTransferConnID" attribute
        ///<summary>
        ///A sequential ID of the last call in a transfer chain.
        ///<para>
        ///LastTransferConnID(107): If a call involved in a transfer had no prior
        ///calls, then the ID is the same as this call's connection ID. Together
        ///with the FirstTransferConnID attribute, it defines a sequence of calls
        ///created as a result of transfers.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId LastTransferConnID {
            get {
                if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID")) {
                    lazyParser.Parse("LastTransferConnID");
                }
                if (properties.Contains("LastTransferConnID")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.ConnectionId)(properties["LastTransferConnID"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId)));
                }
            }
            set { properties["LastTransferConnID"] = value;}
        }
        #endregion "LastTransferConnID" attribute
        #region "Location" attribute
        ///<summary>
        ///An optional database ID of the branch location.
        ///<para>
        ///Location(69): This attribute may be optional. If not present in this
        ///event, the field will be sent blank.
        ///</para>
        ///</summary>
        public override string Location {
            get {
                if (properties.Contains("Location")) {
                    return((string)(properties["Location"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["Location"] = value;}
        }
        #endregion "Location" attribute
        #region "LocationInfoType" attribute
        ///<summary>
        ///Location infomation type
        ///<para>
        ///LocationInfoType(98): Defines if additional information is to be
        ///included in the event.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.LocationInfoType LocationInfoType {
            get {
                if (properties.Contains("LocationInfoType")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)(properties["LocationInfoType"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)));
                }
            }
            set { properties["LocationInfoType"] = value;}
        }
        #endregion "LocationInfoType" attribute
        #region "MakeCallType" attribute
        ///<summary>
        ///Qualifies the MakeCall type.
        ///<para>
        ///MakeCallType(73): If this attribute is not present, TServer must
        ///interpret it as having the default value.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.MakeCallType MakeCallType {
            get {
                if (properties.Contains("MakeCallType")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.MakeCallType)(properties["MakeCallType"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.MakeCallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MakeCallType)));
                }
            }
            set { properties["MakeCallType"] = value;}
        }
        #endregion "MakeCallType" attribute
        #region "MonitorNextCallType" attribute
        ///<summary>
        ///<para>
        ///MonitorNextCallType(101): When present, specifies a call type that
        ///TServer should be monitoring.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType MonitorNextCallType {
            get {
                if (properties.Contains("MonitorNextCallType")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)(properties["MonitorNextCallType"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)));
                }
            }
            set { properties["MonitorNextCallType"] = value;}
        }
        #endregion "MonitorNextCallType" attribute
        #region "NetworkCallID" attribute
        ///<summary>
        ///The unique identifier of the call in a network environment.
        ///<para>
        ///NetworkCallID(5):
        ///</para>
        ///</summary>
        public override long NetworkCallID {
            get {
                if (properties.Contains("NetworkCallID")) {
                    return((long)(properties["NetworkCallID"]));
                }
                else {
                    return ((long)NullValues.GetDefault(typeof(long)));
                }
            }
            set { properties["NetworkCallID"] = value;}
        }
        #endregion "NetworkCallID" attribute
        #region "NetworkCallState" attribute
        ///<summary>
        ///NetworkCallState(136) This information can be provided by the Network T-Server
        ///if it supports these features. Otherwise, the value
        ///IsCallStateUnknown(0) is always present.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.NetworkCallState NetworkCallState {
            get {
                if (properties.Contains("NetworkCallState")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)(properties["NetworkCallState"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)));
                }
            }
            set { properties["NetworkCallState"] = value;}
        }
        #endregion "NetworkCallState" attribute
        #region "NetworkDestDN" attribute
        ///<summary>
        ///NetworkDestDN(140) This information can be provided by the Network T-Server
        ///if it supports these features. Otherwise, the value is blank.
        ///</para>
        ///</summary>
        public override string NetworkDestDN {
            get {
                if (properties.Contains("NetworkDestDN")) {
                    return((string)(properties["NetworkDestDN"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["NetworkDestDN"] = value;}
        }
        #endregion "NetworkDestDN" attribute
        #region "NetworkDestState" attribute
        ///<summary>
        ///This information can be provided by the Network T-Server if it supports
        ///these features. Otherwise, the value IsDestStateUnknown (0) is
        ///always present.
        ///NetworkDestState(137)
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.NetworkDestState NetworkDestState {
            get {
                if (properties.Contains("NetworkDestState")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)(properties["NetworkDestState"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)));
                }
            }
            set { properties["NetworkDestState"] = value;}
        }
        #endregion "NetworkDestState" attribute
        #region "NetworkNodeID" attribute
        ///<summary>
        ///The ID of the network node that originates the call.
        ///<para>
        ///NetworkNodeID(6):
        ///</para>
        ///</summary>
        public override int NetworkNodeID {
            get {
                if (properties.Contains("NetworkNodeID")) {
                    return((int)(properties["NetworkNodeID"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["NetworkNodeID"] = value;}
        }
        #endregion "NetworkNodeID" attribute
        #region "NetworkOrigDN" attribute
        ///<summary>
        ///NetworkOrigDN(139) This information can be provided by the Network T-Server
        ///if it supports these features. Otherwise, the value is blank.
        ///</para>
        ///</summary>
        public override string NetworkOrigDN {
            get {
                if (properties.Contains("NetworkOrigDN")) {
                    return((string)(properties["NetworkOrigDN"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["NetworkOrigDN"] = value;}
        }
        #endregion "NetworkOrigDN" attribute
        #region "NetworkPartyRole" attribute
        ///<summary>
        ///NetworkPartyRole(138) This information can be provided by the Network T-Server
        ///if it supports these features. Otherwise, the value is blank.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole NetworkPartyRole {
            get {
                if (properties.Contains("NetworkPartyRole")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)(properties["NetworkPartyRole"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)));
                }
            }
            set { properties["NetworkPartyRole"] = value;}
        }
        #endregion "NetworkPartyRole" attribute
        #region "OtherDN" attribute
        ///<summary>
        ///Directory number of the call's other party (if any). This attribute is
        ///absent if DN status is DN_Absent (5)
        ///<para>
        ///OtherDN(24):
        ///</para>
        ///</summary>
        public override string OtherDN {
            get {
                if (properties.Contains("OtherDN")) {
                    return((string)(properties["OtherDN"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["OtherDN"] = value;}
        }
        #endregion "OtherDN" attribute
        #region "OtherDNRole" attribute
        ///<summary>
        ///The role of the call's other DN
        ///<para>
        ///OtherDNRole(27): Some of these roles might not be applicable to a
        ///particular T-Server. If it is absent, TServer regards the role as
        ///not applicable.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.DNRole OtherDNRole {
            get {
                if (properties.Contains("OtherDNRole")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.DNRole)(properties["OtherDNRole"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole)));
                }
            }
            set { properties["OtherDNRole"] = value;}
        }
        #endregion "OtherDNRole" attribute
        #region "OtherQueue" attribute
        ///<summary>
        ///OtherQueue(25) Provided only if OtherDN is of one one these types:
        ///Routing Point, Queue, Mixed RPQ,
        ///An ACD queue that serves the call's other DN (if any)
        ///<para>
        ///This information refers to one of the queues that may be currently
        ///serving a call. It is up to the client to determine which of the queues
        ///is the client's actual queue.
        ///</para>
        ///</summary>
        public override string OtherQueue {
            get {
                if (properties.Contains("OtherQueue")) {
                    return((string)(properties["OtherQueue"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["OtherQueue"] = value;}
        }
        #endregion "OtherQueue" attribute
        #region "OtherTrunk" attribute
        ///<summary>
        ///The ID of the trunk through which the call's other DN (if any) is
        ///connected
        ///<para>
        ///OtherTrunk(26):
        ///</para>
        ///</summary>
        public override int OtherTrunk {
            get {
                if (properties.Contains("OtherTrunk")) {
                    return((int)(properties["OtherTrunk"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["OtherTrunk"] = value;}
        }
        #endregion "OtherTrunk" attribute
        #region "Place" attribute
        ///<summary>
        ///The customer's place ID (equally known as Place).
        ///<para>
        ///Place(92): This attribute may be optional. If not present in this
        ///event, the field will be sent blank.
        ///</para>
        ///</summary>
        public override string Place {
            get {
                if (properties.Contains("Place")) {
                    return((string)(properties["Place"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["Place"] = value;}
        }
        #endregion "Place" attribute
        #region "PreviousConnID" attribute
        ///<summary>
        ///The ID of the last connection.
        ///<para>
        ///PreviousConnID(10): It may have the same value as TransferConnID.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId PreviousConnID {
            get {
                if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID")) {
                    lazyParser.Parse("PreviousConnID");
                }
                if (properties.Contains("PreviousConnID")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.ConnectionId)(properties["PreviousConnID"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId)));
                }
            }
            set { properties["PreviousConnID"] = value;}
        }
        #endregion "PreviousConnID" attribute
        #region "PrivateMsgID" attribute
        ///<summary>
        ///Message ID, reserved for (and used by) EService Coordinator
        ///<para>
        ///PrivateMsgID(105): This attribute is not provided by telephone Network
        ///T-Servers (such as AT&amp;T/NCR takeover).
        ///</para>
        ///</summary>
        public override int PrivateMsgID {
            get {
                if (properties.Contains("PrivateMsgID")) {
                    return((int)(properties["PrivateMsgID"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["PrivateMsgID"] = value;}
        }
        #endregion "PrivateMsgID" attribute
        #region "Reasons" attribute
        ///<summary>
        ///"Described" reasons why a call or DN is in its current status
        ///<para>
        ///Reasons(17): For entries and examples, see "Standard Reason Codes for
        ///T-Server" in the T-Series Events and Models Reference and "Universal
        ///Reason Codes for T-Server" in Appendix A of the Universal Routers 7.6
        ///System Manual and Universal Reporting 7.6 System Manual. This
        ///attribute may be optional. If not present in this event, the field will
        ///be sent blank.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons {
            get {
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons")) {
                    lazyParser.Parse("Reasons");
                }
                if (properties.Contains("Reasons")) {
                    return((Torravan.Platform.Commons.Collections.KeyValueCollection)(properties["Reasons"]));
                }
                else {
                    return ((Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)));
                }
            }
            set { properties["Reasons"] = value;}
        }
        #endregion "Reasons" attribute
        #region "RemoteDN" attribute
        ///<summary>
        ///Represents the other party DN that needs to be specified in the voice
        ///mail box script.
        ///<para>
        ///RemoteDN(72) This is related to the voice mail feature.
        ///</para>
        ///</summary>
        public override string RemoteDN {
            get {
                if (properties.Contains("RemoteDN")) {
                    return((string)(properties["RemoteDN"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["RemoteDN"] = value;}
        }
        #endregion "RemoteDN" attribute
        #region "ReferenceID" attribute
        ///<summary>
        ///A value that enables the request sender to associate a request with an event.
        ///<para>
        ///ReferenceID(2) The request's sender assigns this value at its
        ///discretion.
        ///</para>
        ///</summary>
        public override int ReferenceID {
            get {
                if (properties.Contains("ReferenceID")) {
                    return((int)(properties["ReferenceID"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["ReferenceID"] = value;}
        }
        #endregion "ReferenceID" attribute
        #region "RegistrationCode" attribute
        ///<summary>
        ///<para>
        ///RegistrationCode(95): This attribute is typically used in combination
        ///with an optional URS metastatistic feature.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.ServerRole RegistrationCode {
            get {
                if (properties.Contains("RegistrationCode")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.ServerRole)(properties["RegistrationCode"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.ServerRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole)));
                }
            }
            set { properties["RegistrationCode"] = value;}
        }
        #endregion "RegistrationCode" attribute
        #region "RouteType" attribute
        ///<summary>
        ///<para>
        ///RouteType(60): This attribute indicates how a call is being routed and
        ///identifies the route type. It is present only for routed calls, as well
        ///as calls queued at a queue controlled by URS. To distinguish other
        ///kinds of calls see LocalCallType and PropagatedCallType attributes.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.RouteType RouteType {
            get {
                if (properties.Contains("RouteType")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.RouteType)(properties["RouteType"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.RouteType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.RouteType)));
                }
            }
            set { properties["RouteType"] = value;}
        }
        #endregion "RouteType" attribute
        #region "ServerRole" attribute
        ///<summary>
        ///The role of the voice protocol provider as it applies to this
        ///registration request; one of: ServerBackup or ServerPrimary
        ///<para>
        ///ServerRole(62):
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.ServerRole ServerRole {
            get {
                if (properties.Contains("ServerRole")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.ServerRole)(properties["ServerRole"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.ServerRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole)));
                }
            }
            set { properties["ServerRole"] = value;}
        }
        #endregion "ServerRole" attribute
        #region "ServerVersion" attribute
        ///<summary>
        ///A voice protocol provider's software version.
        ///<para>
        ///ServerVersion(61): Formatted as W.X.Y.Z, with the first number being the
        ///major release version, and the rest being the minor version.
        ///</para>
        ///</summary>
        public override string ServerVersion {
            get {
                if (properties.Contains("ServerVersion")) {
                    return((string)(properties["ServerVersion"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["ServerVersion"] = value;}
        }
        #endregion "ServerVersion" attribute
        #region "ServerXCapabilities" attribute
        ///<summary>
        ///A set of extended supported capabilities.
        ///<para>
        ///ServerXCapabilities(135) This attribute is a string of case-sensitive
        ///extended hexadecimal capabilities of the server that were not
        ///originally defined in the TEvent protocol. The string contains
        ///capabilities separated by comma. The capabilities are specified in the
        ///form "Name-Value", in which the first two characters of the Value
        ///field define the capability using hexadecimal combination. This
        ///attribute is currently used to publish enabled capabilities of a
        ///Network T-Server, because only a one-byte capability bit-combination
        ///is defined by TEvents.
        ///</para>
        ///</summary>
        public override string ServerXCapabilities {
            get {
                if (properties.Contains("ServerXCapabilities")) {
                    return((string)(properties["ServerXCapabilities"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["ServerXCapabilities"] = value;}
        }
        #endregion "ServerXCapabilities" attribute
        #region "SessionID" attribute
        ///<summary>
        ///<para>
        ///SessionID(108) This attribute may be missing in the incoming event
        ///message, if such an event does not contain the appropriate information.
        ///The field in the outgoing message cannot be empty.
        ///</para>
        ///</summary>
        public override int SessionID {
            get {
                if (properties.Contains("SessionID")) {
                    return((int)(properties["SessionID"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["SessionID"] = value;}
        }
        #endregion "SessionID" attribute
        #region "ThirdPartyDN" attribute
        ///<summary>
        ///Directory number of the call's other party on hold (if any). This
        ///attribute is absent if TPartyStatus is OnHold (6).
        ///<para>
        ///ThirdPartyDN(28):
        ///</para>
        ///</summary>
        public override string ThirdPartyDN {
            get {
                if (properties.Contains("ThirdPartyDN")) {
                    return((string)(properties["ThirdPartyDN"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["ThirdPartyDN"] = value;}
        }
        #endregion "ThirdPartyDN" attribute
        #region "ThirdPartyDNRole" attribute
        ///<summary>
        ///The role of the call's other party on hold (if any). This attribute is
        ///absent if TPartyStatus is OnHold (6).
        ///<para>
        ///ThirdPartyDNRole(31): Some of these roles might not be applicable to a
        ///particular T-Server. If it is absent, TServer regards the role as
        ///not applicable.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.DNRole ThirdPartyDNRole {
            get {
                if (properties.Contains("ThirdPartyDNRole")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.DNRole)(properties["ThirdPartyDNRole"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole)));
                }
            }
            set { properties["ThirdPartyDNRole"] = value;}
        }
        #endregion "ThirdPartyDNRole" attribute
        #region "ThirdPartyQueue" attribute
        ///<summary>
        ///An ACD queue that serves the call's other party on hold (if any).
        ///<para>
        ///ThirdPartyQueue(29):
        ///</para>
        ///</summary>
        public override string ThirdPartyQueue {
            get {
                if (properties.Contains("ThirdPartyQueue")) {
                    return((string)(properties["ThirdPartyQueue"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["ThirdPartyQueue"] = value;}
        }
        #endregion "ThirdPartyQueue" attribute
        #region "ThirdPartyTrunk" attribute
        ///<summary>
        ///The ID of a trunk through which the call's other party on hold (if any)
        ///is connected.
        ///<para>
        ///ThirdPartyTrunk(30) This attribute is absent if TPartyStatus is OnHold (6).
        ///</para>
        ///</summary>
        public override int ThirdPartyTrunk {
            get {
                if (properties.Contains("ThirdPartyTrunk")) {
                    return((int)(properties["ThirdPartyTrunk"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["ThirdPartyTrunk"] = value;}
        }
        #endregion "ThirdPartyTrunk" attribute
        #region "ThisDN" attribute
        ///<summary>
        ///<para>
        ///ThisDN(20): distribution directory number for this call, if applicable.
        ///</para>
        ///</summary>
        public override string ThisDN {
            get {
                if (properties.Contains("ThisDN")) {
                    return((string)(properties["ThisDN"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["ThisDN"] = value;}
        }
        #endregion "ThisDN" attribute
        #region "ThisDNRole" attribute
        ///<summary>
        ///<para>
        ///ThisDNRole(23):
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.DNRole ThisDNRole {
            get {
                if (properties.Contains("ThisDNRole")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.DNRole)(properties["ThisDNRole"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole)));
                }
            }
            set { properties["ThisDNRole"] = value;}
        }
        #endregion "ThisDNRole" attribute
        #region "ThisQueue" attribute
        ///<summary>
        ///<para>
        ///ThisQueue(21): The ACD queue associated with the call.
        ///</para>
        ///</summary>
        public override string ThisQueue {
            get {
                if (properties.Contains("ThisQueue")) {
                    return((string)(properties["ThisQueue"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["ThisQueue"] = value;}
        }
        #endregion "ThisQueue" attribute
        #region "ThisTrunk" attribute
        ///<summary>
        ///The trunk ID of the call.
        ///<para>
        ///ThisTrunk(22):
        ///</para>
        ///</summary>
        public override int ThisTrunk {
            get {
                if (properties.Contains("ThisTrunk")) {
                    return((int)(properties["ThisTrunk"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["ThisTrunk"] = value;}
        }
        #endregion "ThisTrunk" attribute
        #region "Timeout" attribute
        ///<summary>
        ///Timeout(42): In seconds.
        ///<para>
        ///Timeout (in seconds) for some timeout-related services.
        ///</para>
        ///</summary>
        public override int Timeout {
            get {
                if (properties.Contains("Timeout")) {
                    return((int)(properties["Timeout"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["Timeout"] = value;}
        }
        #endregion "Timeout" attribute
        #region "TransferConnID" attribute
        ///<summary>
        ///The ID of the connection that the transferring application has set as
        ///a result of the transfer.
        ///<para>
        ///TransferConnID(11):
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId TransferConnID {
            get {
                // Connection IDs go through ConnectionIdCodec, so each one is decoded only on its
                // first read.
                if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID")) {
                    lazyParser.Parse("TransferConnID");
                }
                if (properties.Contains("TransferConnID")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.ConnectionId)(properties["TransferConnID"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId)));
                }
            }
            set { properties["TransferConnID"] = value;}
        }
        #endregion "TransferConnID" attribute
        #region "TransferredNetworkCallID" attribute
        ///<summary>
        ///The value of the NetworkCallID attribute in the call that was originated
        ///as a result of transfer.
        ///<para>
        ///TransferredNetworkCallID(7):
        ///</para>
        ///</summary>
        public override int TransferredNetworkCallID {
            get {
                if (properties.Contains("TransferredNetworkCallID")) {
                    return((int)(properties["TransferredNetworkCallID"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["TransferredNetworkCallID"] = value;}
        }
        #endregion "TransferredNetworkCallID" attribute
        #region "TransferredNetworkNodeID" attribute
        ///<summary>
        ///The value of the NetworkNodeID attribute in the call that was
        ///originated as a result of transfer.
        ///<para>
        ///TransferredNetworkNodeID(8):
        ///</para>
        ///</summary>
        public override int TransferredNetworkNodeID {
            get {
                if (properties.Contains("TransferredNetworkNodeID")) {
                    return((int)(properties["TransferredNetworkNodeID"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["TransferredNetworkNodeID"] = value;}
        }
        #endregion "TransferredNetworkNodeID" attribute
        #region "TreatmentParameters" attribute
        ///<summary>
        ///Additional treatment parameters for media servers.
        ///<para>
        ///TreatmentParameters(84): It is represented as KeyValue collection.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters {
            get {
                // Key-value collections are among the lazily decoded attributes, so the first read
                // of a large UserData or TreatmentParameters pays the decoding cost, and later
                // reads return the same stored instance.
                if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters")) {
                    lazyParser.Parse("TreatmentParameters");
                }
                if (properties.Contains("TreatmentParameters")) {
                    return((Torravan.Platform.Commons.Collections.KeyValueCollection)(properties["TreatmentParameters"]));
                }
                else {
                    return ((Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)));
                }
            }
            set { properties["TreatmentParameters"] = value;}
        }
        #endregion "TreatmentParameters" attribute
        #region "TreatmentType" attribute
        ///<summary>
        ///The type of a provided treatment.
        ///<para>
        ///TreatmentType(83):
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.TreatmentType TreatmentType {
            get {
                if (properties.Contains("TreatmentType")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.TreatmentType)(properties["TreatmentType"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.TreatmentType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType)));
                }
            }
            set { properties["TreatmentType"] = value;}
        }
        #endregion "TreatmentType" attribute
        #region "UserData" attribute
        ///<summary>
        ///User data as key-value pairs.
        ///<para>
        ///UserData(51): It's value is an association list, the format of which
        ///enables each key in UserData to have a corresponding value. The type
        ///of any value can be only one of the following: integer, string, or
        ///floating point number.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData {
            get {
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData")) {
                    lazyParser.Parse("UserData");
                }
                if (properties.Contains("UserData")) {
                    return((Torravan.Platform.Commons.Collections.KeyValueCollection)(properties["UserData"]));
                }
                else {
                    return ((Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)));
                }
            }
            set { properties["UserData"] = value;}
        }
        #endregion "UserData" attribute
        #region "UserEvent" attribute
        ///<summary>
        ///<para>
        ///UserEvent(58): If both UserEvent and CallState are present, please note
        ///that UserEvent overrides CallState. Therefore, CallState should be
        ///ignored.
        ///</para>
        ///</summary>
        public override int UserEvent {
            get {
                if (properties.Contains("UserEvent")) {
                    return((int)(properties["UserEvent"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["UserEvent"] = value;}
        }
        #endregion "UserEvent" attribute
        #region "XReferenceID" attribute
        ///<summary>
        ///The ReferenceID value in the current request (either received from
        ///another T-Server or sent to another T-Server).
        ///<para>
        ///XReferenceID(91): This attribute may be optional. If not present in this
        ///event, the field will be sent blank.
        ///</para>
        ///</summary>
        public override int XReferenceID {
            get {
                if (properties.Contains("XReferenceID")) {
                    return((int)(properties["XReferenceID"]));
                }
                else {
                    return ((int)NullValues.GetDefault(typeof(int)));
                }
            }
            set { properties["XReferenceID"] = value;}
        }
        #endregion "XReferenceID" attribute
        #region "CallUuid" attribute
        ///<summary>
        ///A globally unique ID attached to the call in its first point in an ICM
        ///system.
        ///<para>
        ///CallUuid(141): Used for cross-site reporting only. If a call is
        ///transferred across core systems in a MultiSite ICM environment, the
        ///same CallUuid will be present in the Routed events from both sites.
        ///If not assigned, the attribute will be absent from the event.
        ///</para>
        ///</summary>
        public override string CallUuid {
            get {
                if (properties.Contains("CallUuid")) {
                    return((string)(properties["CallUuid"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["CallUuid"] = value;}
        }
        #endregion "CallUuid" attribute
        #region "NewCallUuid" attribute
        ///<summary>
        ///<para>
        ///NewCallUuid(142): For Routed events where the target is on a different
        ///core ICM system. If not assigned, the attribute will be absent from the
        ///event.
        ///</para>
        ///</summary>
        public override string NewCallUuid {
            get {
                if (properties.Contains("NewCallUuid")) {
                    return((string)(properties["NewCallUuid"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["NewCallUuid"] = value;}
        }
        #endregion "NewCallUuid" attribute
        #region "OriginalCallUuid" attribute
        ///<summary>
        ///If defined, it indicates the latest value of the OtherDN field that
        ///arrived from another site. Such a situation could occur during a call
        ///transfer.
        ///<para>
        ///OriginalCallUuid(143): If not applicable, the attribute will be absent
        ///from the event.
        ///</para>
        ///</summary>
        public override string OriginalCallUuid {
            get {
                if (properties.Contains("OriginalCallUuid")) {
                    return((string)(properties["OriginalCallUuid"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["OriginalCallUuid"] = value;}
        }
        #endregion "OriginalCallUuid" attribute
        #region "PartyUuid" attribute
        ///<summary>
        ///<para>
        ///PartyUuid(145): If there is a valid DN in the Event that has a link,
        ///this will always be present. Station-to-station calls and
        ///system-generated calls (restart routing, or reroute) do not have a
        ///PartyUuid.
        ///</para>
        ///</summary>
        public override string PartyUuid {
            get {
                if (properties.Contains("PartyUuid")) {
                    return((string)(properties["PartyUuid"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["PartyUuid"] = value;}
        }
        #endregion "PartyUuid" attribute
        #region "RefCallUuid" attribute
        ///<summary>
        ///A reference to a call from which this call originates.
        ///<para>
        ///RefCallUuid(144): Non-null only when the event is generated by a
        ///different switch than where the call was originally initiated.
        ///Eventually the OriginalCallUuid (if applicable) attribute points to the
        ///external switch and this attribute points to the switch where the call
        ///was transferred. The attribute is absent from the event if the current
        ///call was initiated at the current switch.
        ///</para>
        ///</summary>
        public override string RefCallUuid {
            get {
                if (properties.Contains("RefCallUuid")) {
                    return((string)(properties["RefCallUuid"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["RefCallUuid"] = value;}
        }
        #endregion "RefCallUuid" attribute
        #region "Reliability" attribute
        ///<summary>
        ///<para>
        ///Reliability(119) This attribute is deprecated
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.Reliability Reliability {
            get {
                if (properties.Contains("Reliability")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.Reliability)(properties["Reliability"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.Reliability)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.Reliability)));
                }
            }
            set { properties["Reliability"] = value;}
        }
        #endregion "Reliability" attribute
        #region "ServerStartTime" attribute
        ///<summary>
        ///<para>
        ///ServerStartTime(147): A network T-Server sets this attribute to the
        ///server's starting time in microseconds.
        ///</para>
        ///</summary>
        public override long ServerStartTime {
            get {
                if (properties.Contains("ServerStartTime")) {
                    return((long)(properties["ServerStartTime"]));
                }
                else {
                    return ((long)NullValues.GetDefault(typeof(long)));
                }
            }
            set { properties["ServerStartTime"] = value;}
        }
        #endregion "ServerStartTime" attribute
        #region "EventSequenceNumber" attribute
        ///<summary>
        ///<para>
        ///EventSequenceNumber(148): A network T-Server sets this attribute to the
        ///sequence number of the event set by the network.
        ///</para>
        ///</summary>
        public override long EventSequenceNumber {
            get {
                if (properties.Contains("EventSequenceNumber")) {
                    return((long)(properties["EventSequenceNumber"]));
                }
                else {
                    return ((long)NullValues.GetDefault(typeof(long)));
                }
            }
            set { properties["EventSequenceNumber"] = value;}
        }
        #endregion "EventSequenceNumber" attribute
        #region "MediaType" attribute
        ///<summary>
        ///Media type for routing.
        ///<para>
        ///MediaType(97):
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.MediaType MediaType {
            get {
                if (properties.Contains("MediaType")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.MediaType)(properties["MediaType"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.MediaType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MediaType)));
                }
            }
            set { properties["MediaType"] = value;}
        }
        #endregion "MediaType" attribute
        #region "LocalCallType" attribute
        ///<summary>
        ///<para>
        ///LocalCallType(151): This attribute indicates how a call has originated
        ///locally. To distinguish routed calls and calls queued at a queue
        ///controlled by URS see the RouteType attribute. To distinguish propagated
        ///calls see the PropagatedCallType attribute.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.CallType LocalCallType {
            get {
                if (properties.Contains("LocalCallType")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.CallType)(properties["LocalCallType"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType)));
                }
            }
            set { properties["LocalCallType"] = value;}
        }
        #endregion "LocalCallType" attribute
        #region "PropagatedCallType" attribute
        ///<summary>
        ///<para>
        ///PropagatedCallType(152): This attribute indicates how a call was
        ///initiated on another switch. The RouteType attribute distinguishes
        ///routed calls and calls queued at a queue controlled by URS. The
        ///LocalCallType attribute is the one that distinguishes locally originated
        ///calls.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.CallType PropagatedCallType {
            get {
                if (properties.Contains("PropagatedCallType")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.CallType)(properties["PropagatedCallType"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType)));
                }
            }
            set { properties["PropagatedCallType"] = value;}
        }
        #endregion "PropagatedCallType" attribute
        #region "SubscriptionID" attribute
        ///<summary>
        ///This attribute is used as one of possibly several routing DN registration criteria.
        ///Not used for regular monitoring.
        ///<para>
        ///SubscriptionID(150) Omitted for Call Notification, otherwise cannot be
        ///zero-length.
        ///</para>
        ///</summary>
        public override string SubscriptionID {
            get {
                if (properties.Contains("SubscriptionID")) {
                    return((string)(properties["SubscriptionID"]));
                }
                else {
                    return ((string)NullValues.GetDefault(typeof(string)));
                }
            }
            set { properties["SubscriptionID"] = value;}
        }
        #endregion "SubscriptionID" attribute
        #region "CallHistory" attribute
        ///<summary>
        ///List of calls that had been made before creation of this one.
        ///<para>
        ///CallHistory is represented in the form of array of objects, which
        ///includes calls making in the past from earliest to the last.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo CallHistory {
            get {
                if (properties.Contains("CallHistory")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo)(properties["CallHistory"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo)));
                }
            }
            set { properties["CallHistory"] = value;}
        }
        #endregion "CallHistory" attribute
        #region "Time" attribute
        ///<summary>
        ///The message time value.
        ///<para>
        ///Time: Not shown on the Attributes Tab in Wireshark.
        ///</para>
        ///</summary>
        public override Torravan.Platform.Voice.Protocols.TServer.TimeStamp Time {
            get {
                if (properties.Contains("Time")) {
                    return((Torravan.Platform.Voice.Protocols.TServer.TimeStamp)(properties["Time"]));
                }
                else {
                    return ((Torravan.Platform.Voice.Protocols.TServer.TimeStamp)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.TimeStamp)));
                }
            }
            set { properties["Time"] = value;}
        }
        #endregion "Time" attribute
        #endregion
        #region IDataSupport Members

        /// <summary>
        /// Exposes the live dictionary, not a copy. Writes through it bypass the type casts in the
        /// indexer setter and change what the typed getters return.
        /// </summary>
        public IDictionary Properties {
            get {
                return properties;
            }
        }

        /// <summary>
        /// Returns the shared static table, so a change made through this reference affects every
        /// instance of this class.
        /// </summary>
        public IDictionary AttrsInfo {
            get {
                return attrsInfo;
            }
        }

        /// <summary>
        /// Reads go through the base Endpoint, while writes set the base field directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint {
            get { return base.Endpoint; }
            set { end_point = value; }
        }

        public void SetProtocolDescription(ProtocolDescription pd) {
            protocolDescr = pd;
        }

        public void SetProtocolId(  int prot_id) {
            protId = prot_id;
        }
        /// <summary>
        /// Returns whatever list is held in packagers. Nothing in this class assigns it, so it
        /// stays null unless it is set elsewhere.
        /// </summary>
        public IList CustomPackagers {
            get {
                return packagers;
            }
        }
        #endregion

        #region IUpdateble Members

        /// <summary>
        /// Gives null when no ReferenceID has been stored, not 0. A caller can thus tell "no
        /// reference" apart from a reference whose value is zero.
        /// </summary>
        public object RetrieveReference() {
            if (!properties.Contains("ReferenceID")) return null;
            return ReferenceID;
        }

        /// <exclude/>
        /// <summary>
        ///Since: 8.1.400.48
        ///</summary>
        /// <summary>
        ///Internal method to update the protocol's reference.
        ///</summary>
        /// <param name="reference">Reference.</param>
        public void UpdateReference(object reference) {
            if(reference == null)
            {
                return;
            }
            ReferenceID = (int) reference;
        }
        #endregion

        #region IDataSupport by index

        /// <summary>
        /// Indexer read order matters: a value already in the dictionary wins, so anything stored
        /// through a setter or an earlier parse is never overwritten by the lazy parser. Only when
        /// the name is absent is the parser asked to decode it, and that stores the result in the
        /// same dictionary.
        /// </summary>
        public override object this[
            string name] {
            get {
                if(properties.Contains(name))
                {
                    return properties[name];
                }
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                // If the name is neither stored nor known to the parser, this read gives null, as
                // HybridDictionary does for a missing key. Unlike the typed properties, no type
                // default is substituted, so value-type attributes come back boxed or null.
                return properties[name];
            }
            // Each known name casts the value to that attribute's declared type before storing it,
            // so a wrongly typed value throws InvalidCastException here rather than failing later
            // when a typed getter unboxes it. For example, a boxed long given for "CallID" fails
            // at this cast. The comparisons are ordinal and case-sensitive.
            set {
                // The branches are independent and each returns at once, so their order does not
                // affect the result. A name that matches none of them falls through and nothing is
                // stored.
                if (string.Compare(name, "AccessNumber") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }

                if (string.Compare(name, "AddressInfoStatus") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }

                if (string.Compare(name, "AddressInfoType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)value;
                    return;
                }

                if (string.Compare(name, "AddressType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AddressType)value;
                    return;
                }

                if (string.Compare(name, "AgentID") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }

                if (string.Compare(name, "AgentWorkMode") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)value;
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
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallInfoType)value;
                    return;
                }

                if (string.Compare(name, "CallState") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }

                if (string.Compare(name, "CallType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType)value;
                    return;
                }

                if (string.Compare(name, "Capabilities") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.EventMask)value;
                    return;
                }

                if (string.Compare(name, "Cause") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.Cause)value;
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
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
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
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                    return;
                }

                if (string.Compare(name, "FileHandle") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }

                if (string.Compare(name, "FirstTransferConnID") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
                    return;
                }

                if (string.Compare(name, "ForwardMode") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ForwardMode)value;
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
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
                    return;
                }

                if (string.Compare(name, "Location") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }

                if (string.Compare(name, "LocationInfoType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)value;
                    return;
                }

                if (string.Compare(name, "MakeCallType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MakeCallType)value;
                    return;
                }

                if (string.Compare(name, "MonitorNextCallType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)value;
                    return;
                }

                if (string.Compare(name, "NetworkCallID") == 0)
                {
                    properties[name] = (long)value;
                    return;
                }

                if (string.Compare(name, "NetworkCallState") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)value;
                    return;
                }

                if (string.Compare(name, "NetworkDestDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }

                if (string.Compare(name, "NetworkDestState") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)value;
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
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)value;
                    return;
                }

                if (string.Compare(name, "OtherDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }

                if (string.Compare(name, "OtherDNRole") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole)value;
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
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
                    return;
                }

                if (string.Compare(name, "PrivateMsgID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }

                if (string.Compare(name, "Reasons") == 0)
                {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                    return;
                }

                if (string.Compare(name, "RemoteDN") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }

                if (string.Compare(name, "ReferenceID") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }

                if (string.Compare(name, "RegistrationCode") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ServerRole)value;
                    return;
                }

                if (string.Compare(name, "RouteType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.RouteType)value;
                    return;
                }

                if (string.Compare(name, "ServerRole") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ServerRole)value;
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
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole)value;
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
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole)value;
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
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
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
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                    return;
                }

                if (string.Compare(name, "TreatmentType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.TreatmentType)value;
                    return;
                }

                if (string.Compare(name, "UserData") == 0)
                {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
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
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.Reliability)value;
                    return;
                }

                if (string.Compare(name, "ServerStartTime") == 0)
                {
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
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MediaType)value;
                    return;
                }

                if (string.Compare(name, "LocalCallType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType)value;
                    return;
                }

                if (string.Compare(name, "PropagatedCallType") == 0)
                {
                    properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType)value;
                    return;
                }

                if (string.Compare(name, "SubscriptionID") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }


            }
        }
        #endregion
        #region IMessage trick for mediaparameters

        /// <summary>
        /// This reports true for an attribute that is still only in the undecoded wire data,
        /// without parsing it. A caller can therefore check for a field and then read it through
        /// the indexer or a property, and the decoding happens on that read.
        /// </summary>
        public override bool Contains( string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        #endregion

        #region ToString
        /// <summary>
        /// Formatting is handed to the shared helper, which is given the hide and truncate flags
        /// for controlling how values are shown.
        /// </summary>
        public override string ToString(bool hide, bool truncate) {
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }

        #endregion
    }
}
