/*
 * Holds one party-information event as a dictionary of named values, so a field counts as set only
 * when its key is in the properties map. The constructors, the typed setters, the string indexer
 * and the exposed Properties dictionary write plain values. Attributes whose table entry uses a
 * codec may instead sit undecoded in the lazy parser, which the default constructor creates around
 * this instance. The matching typed getter or the indexer decodes such an attribute on first read.
 * The static attribute table describes every key. The reference, endpoint and protocol members let
 * other code tag the instance and attach it to a connection.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// Each typed property overrides an EventPartyInfo member and uses its own name as the
    /// dictionary key. Keys are compared case-sensitively, so the spelling of a key must match
    /// across the table, the constructor, the getters and the indexer.
    /// </summary>
    [Serializable]
	internal sealed class EventPartyInfoData : EventPartyInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Static and shared by every instance. It maps each property key to an AttributeInfo that
		/// carries the value type and a second name, which for all but the last two entries is the
		/// key prefixed with "Attribute". Ten entries use CodecAttributeInfo with a codec type
		/// argument, and these are exactly the keys whose typed getters call the lazy parser.
		/// CallHistory and Time, the last two entries, are built with a shorter argument list. This
		/// class does not read the numeric strings or the boolean flags.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable()
		{
			{"AccessNumber", new AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false) },
			{"AddressInfoStatus", new AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false) },
			{"AddressInfoType", new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false) },
			{"AddressType", new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false) },
			{"AgentID", new AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false) },
			{"AgentWorkMode", new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false) },
			{"ANI", new AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false) },
			{"ApplicationName", new AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false) },
			{"CallID", new AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false) },
			{"CallInfoType", new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false) },
			{"CallState", new AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false) },
			{"CallType", new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false) },
			{"Capabilities", new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false) },
			{"Cause", new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false) },
			{"ClientID", new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false) },
			{"CollectedDigits", new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false) },
			{"ConnID", new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false) },
			{"CustomerID", new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false) },
			{"DNIS", new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false) },
			{"ErrorCode", new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false) },
			{"ErrorMessage", new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false) },
			{"Extensions", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false) },
			{"FileHandle", new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false) },
			{"FirstTransferConnID", new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false) },
			{"ForwardMode", new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false) },
			{"HomeLocation", new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false) },
			{"LastCollectedDigit", new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false) },
			{"LastTransferConnID", new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false) },
			{"Location", new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false) },
			{"LocationInfoType", new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false) },
			{"MakeCallType", new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false) },
			{"MonitorNextCallType", new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false) },
			{"NetworkCallID", new AttributeInfo(typeof(long), "AttributeNetworkCallID", "5", false, false, true, false) },
			{"NetworkCallState", new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false) },
			{"NetworkDestDN", new AttributeInfo(typeof(string), "AttributeNetworkDestDN", "140", false, false, true, false) },
			{"NetworkDestState", new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false) },
			{"NetworkNodeID", new AttributeInfo(typeof(int), "AttributeNetworkNodeID", "6", false, false, true, false) },
			{"NetworkOrigDN", new AttributeInfo(typeof(string), "AttributeNetworkOrigDN", "139", false, false, true, false) },
			{"NetworkPartyRole", new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false) },
			{"OtherDN", new AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false) },
			{"OtherDNRole", new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false) },
			{"OtherQueue", new AttributeInfo(typeof(string), "AttributeOtherQueue", "25", false, false, true, false) },
			{"OtherTrunk", new AttributeInfo(typeof(int), "AttributeOtherTrunk", "26", false, false, true, false) },
			{"Place", new AttributeInfo(typeof(string), "AttributePlace", "92", false, false, true, false) },
			{"PreviousConnID", new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false) },
			{"PrivateMsgID", new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false) },
			{"Reasons", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false) },
			{"RemoteDN", new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false) },
			{"ReferenceID", new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false) },
			{"RegistrationCode", new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false) },
			{"RouteType", new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false) },
			{"ServerRole", new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false) },
			{"ServerVersion", new AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false) },
			{"ServerXCapabilities", new AttributeInfo(typeof(string), "AttributeServerXCapabilities", "135", false, false, true, false) },
			{"SessionID", new AttributeInfo(typeof(int), "AttributeSessionID", "108", false, false, true, false) },
			{"ThirdPartyDN", new AttributeInfo(typeof(string), "AttributeThirdPartyDN", "28", false, false, true, false) },
			{"ThirdPartyDNRole", new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false) },
			{"ThirdPartyQueue", new AttributeInfo(typeof(string), "AttributeThirdPartyQueue", "29", false, false, true, false) },
			{"ThirdPartyTrunk", new AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", "30", false, false, true, false) },
			{"ThisDN", new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false) },
			{"ThisDNRole", new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false) },
			{"ThisQueue", new AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false) },
			{"ThisTrunk", new AttributeInfo(typeof(int), "AttributeThisTrunk", "22", false, false, true, false) },
			{"Timeout", new AttributeInfo(typeof(int), "AttributeTimeout", "42", false, false, true, false) },
			{"TransferConnID", new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false) },
			{"TransferredNetworkCallID", new AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false) },
			{"TransferredNetworkNodeID", new AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false) },
			{"TreatmentParameters", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false) },
			{"TreatmentType", new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false) },
			{"UserData", new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false) },
			{"UserEvent", new AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false) },
			{"XReferenceID", new AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false) },
			{"CallUuid", new AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false) },
			{"NewCallUuid", new AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false) },
			{"OriginalCallUuid", new AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false) },
			{"PartyUuid", new AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false) },
			{"RefCallUuid", new AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false) },
			{"Reliability", new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false) },
			{"ServerStartTime", new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false) },
			{"EventSequenceNumber", new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false) },
			{"MediaType", new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false) },
			{"LocalCallType", new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false) },
			{"PropagatedCallType", new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false) },
			{"SubscriptionID", new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false) },
			{"CallHistory", new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true) },
			{"Time", new AttributeInfo(typeof(TimeStamp), "Time", "", false, true) }
        };

        /// <summary>
        /// Created once per instance by the default constructor and never replaced. Every typed
        /// getter for a codec-backed key, the indexer and Contains call it without a null check, so
        /// any new constructor must chain to the default one.
        /// </summary>
        private readonly CodecLazyParser lazyParser;

        private ArrayList packagers;

        /// <summary>
        /// Exposes the same parser the getters use. Changing what it holds changes what Contains
        /// reports and what the codec-backed getters and the indexer decode for keys that are not
        /// yet stored.
        /// </summary>
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        /// <summary>
        /// Passes the enum type and raw integer straight to TServerEnumDescription; this class does
        /// no lookup of its own.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// The single store for every attribute value. HybridDictionary uses a small list while it
		/// has few entries and switches to a hash table as it grows. Its indexer returns null for a
		/// missing key, which is why the typed getters test Contains before casting. Whether the
		/// key is present, not its value, decides whether an attribute is set: a stored null still
		/// counts as present.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		
		#region Constructors
		/// <summary>
		/// Leaves properties empty, so each typed getter returns its NullValues default, or a
		/// lazily parsed value, until something is stored. The other two constructors chain here to
		/// obtain the parser.
		/// </summary>
		public EventPartyInfoData ()
		{
            // Runs before the body of either chaining constructor, so the parser exists before any
            // value is stored and before any getter can be called.
            lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Stores every argument, nulls and zeros included, so afterwards Contains is true for each
		/// of these keys and the lazy getters never consult the parser for them. For example,
		/// passing null for connID makes ConnID return that stored null rather than what NullValues
		/// supplies. ReferenceID is not among the parameters, so RetrieveReference returns null
		/// until ReferenceID is set separately.
		/// </summary>
		public EventPartyInfoData ( string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
            : this()
		{
			// Each key written here is also a key of attrsInfo, so generic code walking the table
			// finds every value this constructor supplies.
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
			// CallHistory and Time are written here directly; the indexer setter has no branch for
			// either key.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
		}
		
		/// <summary>
		/// Stores only Time and leaves every other attribute absent. Other typed getters return
		/// NullValues defaults or lazily parsed values, and Contains reports false for them unless
		/// the parser holds the attribute.
		/// </summary>
		public EventPartyInfoData (TimeStamp time)
            : this()
		{
			properties["Time"] = time;
		}

		

		#endregion

		#region Public Properties
		/// <summary>
		/// Pattern shared by the plain properties. The getter returns the stored value when the key
		/// is present, and otherwise NullValues.GetDefault for the declared type, cast back to that
		/// type. The setter stores the value without conversion.
		/// </summary>
		public override string AccessNumber
		{
			get { return properties.Contains("AccessNumber") ? (string)properties["AccessNumber"] : (string)NullValues.GetDefault(typeof(string)); }
			// No validation: any string, including null or empty, is stored and read back
			// unchanged, and storing null still makes the key present.
			set { properties["AccessNumber"] = value; }
		}
		public override int AddressInfoStatus
		{
			// A present key is unboxed straight to int, so a value placed through Properties as
			// another boxed type, such as a long, throws InvalidCastException here. The typed
			// setter and the indexer both box a real int. Example: with nothing stored, the getter
			// returns the NullValues default for int; after setting 3 it returns 3.
			get { return properties.Contains("AddressInfoStatus") ? (int)properties["AddressInfoStatus"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["AddressInfoStatus"] = value; }
		}
		public override AddressInfoType AddressInfoType
		{
			// Enum-typed attributes are stored boxed as their enum; when the key is absent, the
			// default comes from NullValues for AddressInfoType, not from the enum's zero value.
			get { return properties.Contains("AddressInfoType") ? (AddressInfoType)properties["AddressInfoType"] : (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType)); }
			set { properties["AddressInfoType"] = value; }
		}
		public override AddressType AddressType
		{
			get { return properties.Contains("AddressType") ? (AddressType)properties["AddressType"] : (AddressType)NullValues.GetDefault(typeof(AddressType)); }
			set { properties["AddressType"] = value; }
		}
		public override string AgentID
		{
			get { return properties.Contains("AgentID") ? (string)properties["AgentID"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["AgentID"] = value; }
		}
		public override AgentWorkMode AgentWorkMode
		{
			get { return properties.Contains("AgentWorkMode") ? (AgentWorkMode)properties["AgentWorkMode"] : (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode)); }
			set { properties["AgentWorkMode"] = value; }
		}
		public override string ANI
		{
			get { return properties.Contains("ANI") ? (string)properties["ANI"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ANI"] = value; }
		}
		public override string ApplicationName
		{
			get { return properties.Contains("ApplicationName") ? (string)properties["ApplicationName"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ApplicationName"] = value; }
		}
		/// <summary>
		/// Plain int lookup with no lazy parse; the indexer setter casts to int for this key as
		/// well, so both paths store the same boxed type.
		/// </summary>
		public override int CallID
		{
			get { return properties.Contains("CallID") ? (int)properties["CallID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["CallID"] = value; }
		}
		public override CallInfoType CallInfoType
		{
			get { return properties.Contains("CallInfoType") ? (CallInfoType)properties["CallInfoType"] : (CallInfoType)NullValues.GetDefault(typeof(CallInfoType)); }
			set { properties["CallInfoType"] = value; }
		}
		public override int CallState
		{
			get { return properties.Contains("CallState") ? (int)properties["CallState"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["CallState"] = value; }
		}
		/// <summary>
		/// CallType is also the value type of LocalCallType and PropagatedCallType. Each of the
		/// three is kept under its own key, so setting one leaves the others unchanged.
		/// </summary>
		public override CallType CallType
		{
			get { return properties.Contains("CallType") ? (CallType)properties["CallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
			set { properties["CallType"] = value; }
		}
		/// <summary>
		/// Codec-backed getter. Only when the parser holds a raw Capabilities attribute and nothing
		/// is stored yet does it call Parse, and then it reads properties again. The result
		/// therefore depends on Parse storing the decoded value under the same key. Once a value is
		/// stored, by parsing or by the setter, later reads skip the parser.
		/// </summary>
		public override EventMask Capabilities
		{
			get 
            {
                // Both tests are needed. Without the Contains test, Parse would be called again on
                // every read even after a value was stored. Without HasAttribute, Parse would be
                // asked for an attribute the parser does not hold.
                if (lazyParser.HasAttribute("Capabilities") && (!properties.Contains("Capabilities")))
                    lazyParser.Parse("Capabilities");
                // Reads the dictionary again after the possible Parse. If the parser held nothing,
                // or Parse stored nothing, the NullValues default for EventMask is returned.
                return properties.Contains("Capabilities") ? (EventMask)properties["Capabilities"] : (EventMask)NullValues.GetDefault(typeof(EventMask)); 
            }
			// Storing a value here makes later reads ignore any raw Capabilities still held by the
			// parser, because the getter's Contains test then fails.
			set { properties["Capabilities"] = value; }
		}
		public override Cause Cause
		{
			get { return properties.Contains("Cause") ? (Cause)properties["Cause"] : (Cause)NullValues.GetDefault(typeof(Cause)); }
			set { properties["Cause"] = value; }
		}
		public override int ClientID
		{
			get { return properties.Contains("ClientID") ? (int)properties["ClientID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ClientID"] = value; }
		}
		public override string CollectedDigits
		{
			get { return properties.Contains("CollectedDigits") ? (string)properties["CollectedDigits"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["CollectedDigits"] = value; }
		}
		/// <summary>
		/// Same lazy pattern as Capabilities. Example: the default constructor builds an event
		/// whose parser holds ConnID. The first read finds no stored key, calls Parse("ConnID"),
		/// then returns whatever Parse stored. A second read goes straight to the dictionary.
		/// </summary>
		public override ConnectionId ConnID
		{
			get 
            {
                // The key test keeps an explicitly stored value, even null, from being replaced by
                // a freshly parsed one.
                if (lazyParser.HasAttribute("ConnID") && (!properties.Contains("ConnID")))
                    lazyParser.Parse("ConnID");
                return properties.Contains("ConnID") ? (ConnectionId)properties["ConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
            }
			// Writes the dictionary only; the raw attribute in the parser is left as it was, but
			// the getter no longer reads it.
			set { properties["ConnID"] = value; }
		}
		public override string CustomerID
		{
			get { return properties.Contains("CustomerID") ? (string)properties["CustomerID"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["CustomerID"] = value; }
		}
		public override string DNIS
		{
			get { return properties.Contains("DNIS") ? (string)properties["DNIS"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["DNIS"] = value; }
		}
		/// <summary>
		/// A stored value equal to the NullValues default for int looks the same as an unset one
		/// through this getter; test Contains("ErrorCode") to tell the two apart.
		/// </summary>
		public override int ErrorCode
		{
			get { return properties.Contains("ErrorCode") ? (int)properties["ErrorCode"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ErrorCode"] = value; }
		}
		public override string ErrorMessage
		{
			get { return properties.Contains("ErrorMessage") ? (string)properties["ErrorMessage"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ErrorMessage"] = value; }
		}
		/// <summary>
		/// Lazy like Capabilities. If the parser lacks Extensions and nothing is stored, the
		/// NullValues default for KeyValueCollection is returned.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get 
            {
                // Parse runs at most once per key, as long as it stores a value; after that the
                // Contains test short-circuits.
                if (lazyParser.HasAttribute("Extensions") && (!properties.Contains("Extensions")))
                    lazyParser.Parse("Extensions");
                return properties.Contains("Extensions") ? (KeyValueCollection)properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
            }
			set { properties["Extensions"] = value; }
		}
		public override int FileHandle
		{
			get { return properties.Contains("FileHandle") ? (int)properties["FileHandle"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["FileHandle"] = value; }
		}
		/// <summary>
		/// Same lazy decode as ConnID, keyed by FirstTransferConnID; the table gives it the same
		/// codec type.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get 
            {
                if (lazyParser.HasAttribute("FirstTransferConnID") && (!properties.Contains("FirstTransferConnID")))
                    lazyParser.Parse("FirstTransferConnID");
                return properties.Contains("FirstTransferConnID") ? (ConnectionId)properties["FirstTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
            }
			set { properties["FirstTransferConnID"] = value; }
		}
		public override ForwardMode ForwardMode
		{
			get { return properties.Contains("ForwardMode") ? (ForwardMode)properties["ForwardMode"] : (ForwardMode)NullValues.GetDefault(typeof(ForwardMode)); }
			set { properties["ForwardMode"] = value; }
		}
		public override string HomeLocation
		{
			get { return properties.Contains("HomeLocation") ? (string)properties["HomeLocation"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["HomeLocation"] = value; }
		}
		public override int LastCollectedDigit
		{
			get { return properties.Contains("LastCollectedDigit") ? (int)properties["LastCollectedDigit"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["LastCollectedDigit"] = value; }
		}
		/// <summary>
		/// Lazy ConnectionId getter keyed by LastTransferConnID; its table entry uses the same
		/// codec as ConnID.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get 
            {
                if (lazyParser.HasAttribute("LastTransferConnID") && (!properties.Contains("LastTransferConnID")))
                    lazyParser.Parse("LastTransferConnID");
                return properties.Contains("LastTransferConnID") ? (ConnectionId)properties["LastTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
            }
			set { properties["LastTransferConnID"] = value; }
		}
		public override string Location
		{
			get { return properties.Contains("Location") ? (string)properties["Location"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["Location"] = value; }
		}
		public override LocationInfoType LocationInfoType
		{
			get { return properties.Contains("LocationInfoType") ? (LocationInfoType)properties["LocationInfoType"] : (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType)); }
			set { properties["LocationInfoType"] = value; }
		}
		public override MakeCallType MakeCallType
		{
			get { return properties.Contains("MakeCallType") ? (MakeCallType)properties["MakeCallType"] : (MakeCallType)NullValues.GetDefault(typeof(MakeCallType)); }
			set { properties["MakeCallType"] = value; }
		}
		public override MonitorNextCallType MonitorNextCallType
		{
			get { return properties.Contains("MonitorNextCallType") ? (MonitorNextCallType)properties["MonitorNextCallType"] : (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType)); }
			set { properties["MonitorNextCallType"] = value; }
		}
		/// <summary>
		/// Stored as long, and the table and the indexer also use long. TransferredNetworkCallID is
		/// int, so a value written through Properties must match each key's own type for the unbox
		/// to succeed.
		/// </summary>
		public override long NetworkCallID
		{
			get { return properties.Contains("NetworkCallID") ? (long)properties["NetworkCallID"] : (long)NullValues.GetDefault(typeof(long)); }
			set { properties["NetworkCallID"] = value; }
		}
		public override NetworkCallState NetworkCallState
		{
			get { return properties.Contains("NetworkCallState") ? (NetworkCallState)properties["NetworkCallState"] : (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState)); }
			set { properties["NetworkCallState"] = value; }
		}
		public override string NetworkDestDN
		{
			get { return properties.Contains("NetworkDestDN") ? (string)properties["NetworkDestDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["NetworkDestDN"] = value; }
		}
		public override NetworkDestState NetworkDestState
		{
			get { return properties.Contains("NetworkDestState") ? (NetworkDestState)properties["NetworkDestState"] : (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState)); }
			set { properties["NetworkDestState"] = value; }
		}
		public override int NetworkNodeID
		{
			get { return properties.Contains("NetworkNodeID") ? (int)properties["NetworkNodeID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["NetworkNodeID"] = value; }
		}
		public override string NetworkOrigDN
		{
			get { return properties.Contains("NetworkOrigDN") ? (string)properties["NetworkOrigDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["NetworkOrigDN"] = value; }
		}
		public override NetworkPartyRole NetworkPartyRole
		{
			get { return properties.Contains("NetworkPartyRole") ? (NetworkPartyRole)properties["NetworkPartyRole"] : (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole)); }
			set { properties["NetworkPartyRole"] = value; }
		}
		public override string OtherDN
		{
			get { return properties.Contains("OtherDN") ? (string)properties["OtherDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["OtherDN"] = value; }
		}
		/// <summary>
		/// DNRole is shared by OtherDNRole, ThirdPartyDNRole and ThisDNRole, each under its own
		/// key.
		/// </summary>
		public override DNRole OtherDNRole
		{
			get { return properties.Contains("OtherDNRole") ? (DNRole)properties["OtherDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
			set { properties["OtherDNRole"] = value; }
		}
		public override string OtherQueue
		{
			get { return properties.Contains("OtherQueue") ? (string)properties["OtherQueue"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["OtherQueue"] = value; }
		}
		public override int OtherTrunk
		{
			get { return properties.Contains("OtherTrunk") ? (int)properties["OtherTrunk"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["OtherTrunk"] = value; }
		}
		public override string Place
		{
			get { return properties.Contains("Place") ? (string)properties["Place"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["Place"] = value; }
		}
		/// <summary>
		/// Lazy ConnectionId getter keyed by PreviousConnID, decoded on the first read when the
		/// parser holds it.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get 
            {
                if (lazyParser.HasAttribute("PreviousConnID") && (!properties.Contains("PreviousConnID")))
                    lazyParser.Parse("PreviousConnID");
                return properties.Contains("PreviousConnID") ? (ConnectionId)properties["PreviousConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
            }
			set { properties["PreviousConnID"] = value; }
		}
		public override int PrivateMsgID
		{
			get { return properties.Contains("PrivateMsgID") ? (int)properties["PrivateMsgID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["PrivateMsgID"] = value; }
		}
		/// <summary>
		/// Lazy KeyValueCollection getter keyed by Reasons; it follows the same test-parse-reread
		/// order as Extensions.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get 
            {
                if (lazyParser.HasAttribute("Reasons") && (!properties.Contains("Reasons")))
                    lazyParser.Parse("Reasons");
                return properties.Contains("Reasons") ? (KeyValueCollection)properties["Reasons"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
            }
			set { properties["Reasons"] = value; }
		}
		public override string RemoteDN
		{
			get { return properties.Contains("RemoteDN") ? (string)properties["RemoteDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["RemoteDN"] = value; }
		}
		/// <summary>
		/// Also read and written by RetrieveReference and UpdateReference, under the same key.
		/// </summary>
		public override int ReferenceID
		{
			get { return properties.Contains("ReferenceID") ? (int)properties["ReferenceID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ReferenceID"] = value; }
		}
		/// <summary>
		/// Typed as ServerRole, which matches both its table entry and the indexer cast, so values
		/// written by either path unbox correctly here.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get { return properties.Contains("RegistrationCode") ? (ServerRole)properties["RegistrationCode"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole)); }
			set { properties["RegistrationCode"] = value; }
		}
		public override RouteType RouteType
		{
			get { return properties.Contains("RouteType") ? (RouteType)properties["RouteType"] : (RouteType)NullValues.GetDefault(typeof(RouteType)); }
			set { properties["RouteType"] = value; }
		}
		public override ServerRole ServerRole
		{
			get { return properties.Contains("ServerRole") ? (ServerRole)properties["ServerRole"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole)); }
			set { properties["ServerRole"] = value; }
		}
		public override string ServerVersion
		{
			get { return properties.Contains("ServerVersion") ? (string)properties["ServerVersion"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ServerVersion"] = value; }
		}
		public override string ServerXCapabilities
		{
			get { return properties.Contains("ServerXCapabilities") ? (string)properties["ServerXCapabilities"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ServerXCapabilities"] = value; }
		}
		public override int SessionID
		{
			get { return properties.Contains("SessionID") ? (int)properties["SessionID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["SessionID"] = value; }
		}
		public override string ThirdPartyDN
		{
			get { return properties.Contains("ThirdPartyDN") ? (string)properties["ThirdPartyDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ThirdPartyDN"] = value; }
		}
		public override DNRole ThirdPartyDNRole
		{
			get { return properties.Contains("ThirdPartyDNRole") ? (DNRole)properties["ThirdPartyDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
			set { properties["ThirdPartyDNRole"] = value; }
		}
		public override string ThirdPartyQueue
		{
			get { return properties.Contains("ThirdPartyQueue") ? (string)properties["ThirdPartyQueue"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ThirdPartyQueue"] = value; }
		}
		public override int ThirdPartyTrunk
		{
			get { return properties.Contains("ThirdPartyTrunk") ? (int)properties["ThirdPartyTrunk"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ThirdPartyTrunk"] = value; }
		}
		public override string ThisDN
		{
			get { return properties.Contains("ThisDN") ? (string)properties["ThisDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ThisDN"] = value; }
		}
		public override DNRole ThisDNRole
		{
			get { return properties.Contains("ThisDNRole") ? (DNRole)properties["ThisDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
			set { properties["ThisDNRole"] = value; }
		}
		public override string ThisQueue
		{
			get { return properties.Contains("ThisQueue") ? (string)properties["ThisQueue"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ThisQueue"] = value; }
		}
		public override int ThisTrunk
		{
			get { return properties.Contains("ThisTrunk") ? (int)properties["ThisTrunk"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ThisTrunk"] = value; }
		}
		public override int Timeout
		{
			get { return properties.Contains("Timeout") ? (int)properties["Timeout"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["Timeout"] = value; }
		}
		/// <summary>
		/// Lazy ConnectionId getter keyed by TransferConnID; it follows the same order as ConnID.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get 
            {
                if (lazyParser.HasAttribute("TransferConnID") && (!properties.Contains("TransferConnID")))
                    lazyParser.Parse("TransferConnID");
                return properties.Contains("TransferConnID") ? (ConnectionId)properties["TransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
            }
			set { properties["TransferConnID"] = value; }
		}
		/// <summary>
		/// An int, unlike NetworkCallID, which is a long. Storing a long under this key through
		/// Properties would make this getter throw InvalidCastException.
		/// </summary>
		public override int TransferredNetworkCallID
		{
			get { return properties.Contains("TransferredNetworkCallID") ? (int)properties["TransferredNetworkCallID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["TransferredNetworkCallID"] = value; }
		}
		public override int TransferredNetworkNodeID
		{
			get { return properties.Contains("TransferredNetworkNodeID") ? (int)properties["TransferredNetworkNodeID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["TransferredNetworkNodeID"] = value; }
		}
		/// <summary>
		/// Lazy KeyValueCollection getter keyed by TreatmentParameters; TreatmentType is a separate
		/// plain key.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{
			get 
            {
                if (lazyParser.HasAttribute("TreatmentParameters") && (!properties.Contains("TreatmentParameters")))
                    lazyParser.Parse("TreatmentParameters");
                return properties.Contains("TreatmentParameters") ? (KeyValueCollection)properties["TreatmentParameters"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
            }
			set { properties["TreatmentParameters"] = value; }
		}
		public override TreatmentType TreatmentType
		{
			get { return properties.Contains("TreatmentType") ? (TreatmentType)properties["TreatmentType"] : (TreatmentType)NullValues.GetDefault(typeof(TreatmentType)); }
			set { properties["TreatmentType"] = value; }
		}
		/// <summary>
		/// Lazy KeyValueCollection getter keyed by UserData. Its table entry uses the same codec as
		/// Extensions, Reasons and TreatmentParameters.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get 
            {
                if (lazyParser.HasAttribute("UserData") && (!properties.Contains("UserData")))
                    lazyParser.Parse("UserData");
                return properties.Contains("UserData") ? (KeyValueCollection)properties["UserData"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
            }
			set { properties["UserData"] = value; }
		}
		public override int UserEvent
		{
			get { return properties.Contains("UserEvent") ? (int)properties["UserEvent"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["UserEvent"] = value; }
		}
		public override int XReferenceID
		{
			get { return properties.Contains("XReferenceID") ? (int)properties["XReferenceID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["XReferenceID"] = value; }
		}
		public override string CallUuid
		{
			get { return properties.Contains("CallUuid") ? (string)properties["CallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["CallUuid"] = value; }
		}
		public override string NewCallUuid
		{
			get { return properties.Contains("NewCallUuid") ? (string)properties["NewCallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["NewCallUuid"] = value; }
		}
		public override string OriginalCallUuid
		{
			get { return properties.Contains("OriginalCallUuid") ? (string)properties["OriginalCallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["OriginalCallUuid"] = value; }
		}
		public override string PartyUuid
		{
			get { return properties.Contains("PartyUuid") ? (string)properties["PartyUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["PartyUuid"] = value; }
		}
		public override string RefCallUuid
		{
			get { return properties.Contains("RefCallUuid") ? (string)properties["RefCallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["RefCallUuid"] = value; }
		}
		public override Reliability Reliability
		{
			get { return properties.Contains("Reliability") ? (Reliability)properties["Reliability"] : (Reliability)NullValues.GetDefault(typeof(Reliability)); }
			set { properties["Reliability"] = value; }
		}
		/// <summary>
		/// Stored as long, as is EventSequenceNumber, matching the table and the indexer casts.
		/// </summary>
		public override long ServerStartTime
		{
			get { return properties.Contains("ServerStartTime") ? (long)properties["ServerStartTime"] : (long)NullValues.GetDefault(typeof(long)); }
			set { properties["ServerStartTime"] = value; }
		}
		public override long EventSequenceNumber
		{
			get { return properties.Contains("EventSequenceNumber") ? (long)properties["EventSequenceNumber"] : (long)NullValues.GetDefault(typeof(long)); }
			set { properties["EventSequenceNumber"] = value; }
		}
		public override MediaType MediaType
		{
			get { return properties.Contains("MediaType") ? (MediaType)properties["MediaType"] : (MediaType)NullValues.GetDefault(typeof(MediaType)); }
			set { properties["MediaType"] = value; }
		}
		public override CallType LocalCallType
		{
			get { return properties.Contains("LocalCallType") ? (CallType)properties["LocalCallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
			set { properties["LocalCallType"] = value; }
		}
		public override CallType PropagatedCallType
		{
			get { return properties.Contains("PropagatedCallType") ? (CallType)properties["PropagatedCallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
			set { properties["PropagatedCallType"] = value; }
		}
		public override string SubscriptionID
		{
			get { return properties.Contains("SubscriptionID") ? (string)properties["SubscriptionID"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["SubscriptionID"] = value; }
		}
		/// <summary>
		/// Plain getter with no lazy parse, and its table entry uses the shorter AttributeInfo
		/// form. The indexer setter has no branch for this key, so this setter, the Properties
		/// dictionary or the full constructor are the ways to store it.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get { return properties.Contains("CallHistory") ? (CallHistoryInfo)properties["CallHistory"] : (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo)); }
			set { properties["CallHistory"] = value; }
		}
		/// <summary>
		/// Like CallHistory, Time has no lazy parse and no indexer setter branch. It is the only
		/// value the TimeStamp constructor stores.
		/// </summary>
		public override TimeStamp Time
		{
			get { return properties.Contains("Time") ? (TimeStamp)properties["Time"] : (TimeStamp)NullValues.GetDefault(typeof(TimeStamp)); }
			set { properties["Time"] = value; }
		}
		/// <summary>
		/// Returns the live dictionary, not a copy. Writes through it bypass the casts the indexer
		/// applies, and any key added here counts as present for Contains and for every getter.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}
		/// <summary>
		/// Returns the static table shared by all instances.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
		#endregion
		#region IDataSupport Members

		/// <summary>
		/// Explicit implementation that reads through the inherited Endpoint property but writes
		/// the inherited end_point field directly.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
		}

        /// <summary>
        /// Stores the given description in the inherited protocolDescr field unchanged.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

        /// <summary>
        /// Overwrites the inherited protId field with the given id.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

	    public IList CustomPackagers
	    {
	        get { return packagers; }
	    }

		/// <summary>
		/// Returns null when ReferenceID was never stored, and otherwise the int from the
		/// ReferenceID getter, boxed as object. The dictionary test comes first because the getter
		/// alone would return the NullValues default for an absent key, which callers could not
		/// tell apart from a real id.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;

			// Uses the typed getter so the value is unboxed to int and boxed again as object.
			return this.ReferenceID;
		}

		/// <summary>
		/// A null argument is ignored and any stored ReferenceID is kept. Any other value is
		/// unboxed to int, so a boxed long or a string throws InvalidCastException. Example:
		/// passing 42 stores 42, and RetrieveReference then returns 42.
		/// </summary>
		public void UpdateReference(object reference)
		{
			// The early return keeps an existing ReferenceID; clearing it requires removing the
			// key from Properties.
			if (reference == null)
				return;

			// Goes through the typed setter, so the value lands under the ReferenceID key that
			// RetrieveReference checks.
			this.ReferenceID = (int)reference;
		}

		#endregion
		
		/// <summary>
		/// Gives access to every attribute by its key string, in the same way as the typed
		/// properties.
		/// </summary>
		public override object this[string name]
		{
			get 
            {
                // A stored key wins, even when its value is null, so the parser is not consulted
                // for it.
                if (properties.Contains(name))
                    return properties[name];

                // Unlike the typed getters, this tries the parser for any name it holds, not only
                // the ten codec-backed keys.
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);

                // HybridDictionary returns null for a missing key. An unknown name, or a name
                // Parse did not store, therefore returns null here rather than a NullValues
                // default.
                return properties[name];
			}
			set 
			{
				// Compares name with each key using string.Compare, which is case-sensitive, and
				// stores value after casting it to that key's type. A mismatched boxed type throws
				// InvalidCastException, and null for a value-type key throws
				// NullReferenceException; in both cases nothing is stored. Example: this["CallID"]
				// = 7 stores 7, while this["CallID"] = 7L throws. A name that matches no branch
				// leaves properties unchanged.
				if (string.Compare(name, "AccessNumber") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "AddressInfoStatus") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "AddressInfoType") == 0)
					properties[name] = (AddressInfoType)value;
				else
				if (string.Compare(name, "AddressType") == 0)
					properties[name] = (AddressType)value;
				else
				if (string.Compare(name, "AgentID") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "AgentWorkMode") == 0)
					properties[name] = (AgentWorkMode)value;
				else
				if (string.Compare(name, "ANI") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "ApplicationName") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "CallID") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "CallInfoType") == 0)
					properties[name] = (CallInfoType)value;
				else
				if (string.Compare(name, "CallState") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "CallType") == 0)
					properties[name] = (CallType)value;
				else
				if (string.Compare(name, "Capabilities") == 0)
					properties[name] = (EventMask)value;
				else
				if (string.Compare(name, "Cause") == 0)
					properties[name] = (Cause)value;
				else
				if (string.Compare(name, "ClientID") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "CollectedDigits") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "ConnID") == 0)
					properties[name] = (ConnectionId)value;
				else
				if (string.Compare(name, "CustomerID") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "DNIS") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "ErrorCode") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "ErrorMessage") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "Extensions") == 0)
					properties[name] = (KeyValueCollection)value;
				else
				if (string.Compare(name, "FileHandle") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "FirstTransferConnID") == 0)
					properties[name] = (ConnectionId)value;
				else
				if (string.Compare(name, "ForwardMode") == 0)
					properties[name] = (ForwardMode)value;
				else
				if (string.Compare(name, "HomeLocation") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "LastCollectedDigit") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "LastTransferConnID") == 0)
					properties[name] = (ConnectionId)value;
				else
				if (string.Compare(name, "Location") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "LocationInfoType") == 0)
					properties[name] = (LocationInfoType)value;
				else
				if (string.Compare(name, "MakeCallType") == 0)
					properties[name] = (MakeCallType)value;
				else
				if (string.Compare(name, "MonitorNextCallType") == 0)
					properties[name] = (MonitorNextCallType)value;
				else
				if (string.Compare(name, "NetworkCallID") == 0)
					properties[name] = (long)value;
				else
				if (string.Compare(name, "NetworkCallState") == 0)
					properties[name] = (NetworkCallState)value;
				else
				if (string.Compare(name, "NetworkDestDN") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "NetworkDestState") == 0)
					properties[name] = (NetworkDestState)value;
				else
				if (string.Compare(name, "NetworkNodeID") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "NetworkOrigDN") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "NetworkPartyRole") == 0)
					properties[name] = (NetworkPartyRole)value;
				else
				if (string.Compare(name, "OtherDN") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "OtherDNRole") == 0)
					properties[name] = (DNRole)value;
				else
				if (string.Compare(name, "OtherQueue") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "OtherTrunk") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "Place") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "PreviousConnID") == 0)
					properties[name] = (ConnectionId)value;
				else
				if (string.Compare(name, "PrivateMsgID") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "Reasons") == 0)
					properties[name] = (KeyValueCollection)value;
				else
				if (string.Compare(name, "RemoteDN") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "ReferenceID") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "RegistrationCode") == 0)
					properties[name] = (ServerRole)value;
				else
				if (string.Compare(name, "RouteType") == 0)
					properties[name] = (RouteType)value;
				else
				if (string.Compare(name, "ServerRole") == 0)
					properties[name] = (ServerRole)value;
				else
				if (string.Compare(name, "ServerVersion") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "ServerXCapabilities") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "SessionID") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "ThirdPartyDN") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "ThirdPartyDNRole") == 0)
					properties[name] = (DNRole)value;
				else
				if (string.Compare(name, "ThirdPartyQueue") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "ThirdPartyTrunk") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "ThisDN") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "ThisDNRole") == 0)
					properties[name] = (DNRole)value;
				else
				if (string.Compare(name, "ThisQueue") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "ThisTrunk") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "Timeout") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "TransferConnID") == 0)
					properties[name] = (ConnectionId)value;
				else
				if (string.Compare(name, "TransferredNetworkCallID") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "TransferredNetworkNodeID") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "TreatmentParameters") == 0)
					properties[name] = (KeyValueCollection)value;
				else
				if (string.Compare(name, "TreatmentType") == 0)
					properties[name] = (TreatmentType)value;
				else
				if (string.Compare(name, "UserData") == 0)
					properties[name] = (KeyValueCollection)value;
				else
				if (string.Compare(name, "UserEvent") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "XReferenceID") == 0)
					properties[name] = (int)value;
				else
				if (string.Compare(name, "CallUuid") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "NewCallUuid") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "OriginalCallUuid") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "PartyUuid") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "RefCallUuid") == 0)
					properties[name] = (string)value;
				else
				if (string.Compare(name, "Reliability") == 0)
					properties[name] = (Reliability)value;
				else
				if (string.Compare(name, "ServerStartTime") == 0)
					properties[name] = (long)value;
				else
				if (string.Compare(name, "EventSequenceNumber") == 0)
					properties[name] = (long)value;
				else
				if (string.Compare(name, "MediaType") == 0)
					properties[name] = (MediaType)value;
				else
				if (string.Compare(name, "LocalCallType") == 0)
					properties[name] = (CallType)value;
				else
				if (string.Compare(name, "PropagatedCallType") == 0)
					properties[name] = (CallType)value;
				else
				if (string.Compare(name, "SubscriptionID") == 0)
					properties[name] = (string)value;
			}
            
		}
		
		/// <summary>
		/// True when a value is stored or the parser still holds the raw attribute, so an attribute
		/// can be reported present before it has been decoded. A name found in neither place gives
		/// false.
		/// </summary>
		public override bool Contains (string name)
		{
			return properties.Contains (name) || lazyParser.HasAttribute(name);
		}		

		/// <summary>
		/// Hands this instance and both flags to ToStringHelper, which does all the formatting.
		/// </summary>
		public override string ToString (bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString (this, hide, truncate);
		}
	}
}
