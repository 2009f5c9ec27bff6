/*
 * Holds the attributes of an event message in a per-instance, name-keyed dictionary, backed by a
 * static table that gives each attribute's type and identifier. Values arrive through the
 * constructors, the typed property setters, the string indexer, or a CodecLazyParser that decodes
 * codec-backed attributes into the same dictionary when their getters first run. Typed getters
 * unbox the stored value or fall back to NullValues defaults, while the indexer getter yields null
 * for names it cannot find. Contains combines stored keys with what the parser still holds.
 * RetrieveReference and UpdateReference expose ReferenceID as an object for generic callers.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer.Events;


namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	#pragma warning disable 1591

	/// <summary>
	/// Message for the event that drops every registration of a client. Attribute values live in a
	/// name-keyed dictionary, and codec-encoded attributes stay undecoded until they are first
	/// read.
	/// </summary>
	[System.Serializable]
    internal sealed class EventUnregisteredAllData : EventUnregisteredAll, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
        /// <summary>
        /// Exposes the parser that holds the undecoded attributes. Callers can use it to tell
        /// whether an attribute is present but not yet decoded.
        /// </summary>
        public CodecLazyParser LazyParser { get { return lazyParser; } }

        /// <summary>
        /// Maps an enum value to its text through the TServer description table. Values not found
        /// there are handled by that table, not here.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
			// Both arguments are passed straight through. enumType tells the table which enum the
			// number belongs to, and val must already be the numeric value. A caller holding an
			// enum converts it first, for example GetEnumDescription(typeof(Cause), (int)cause).
			return TServerEnumDescription.GetDescription(enumType, val);
        }

		/// <summary>
		/// Shared by every instance and filled once by the static constructor. Its keys must match
		/// the keys used in properties, because lookups go by the same name.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Holds only the attributes that have been set or decoded. A missing key means "absent",
		/// and the getters then fall back to NullValues. HybridDictionary keys are compared
		/// case-sensitively.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		/// <summary>
		/// Holds the raw, still-encoded attributes. An entry here is decoded into properties on
		/// first read, so an attribute can be present while properties lacks its key.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		/// <summary>
		/// Every other constructor chains here, so lazyParser is always created before any
		/// attribute is stored.
		/// </summary>
		public EventUnregisteredAllData()
		    : base()
		{
            // The parser is bound to this instance so that decoding writes results back into
            // properties.
            lazyParser = new CodecLazyParser(this);		    
		}

        /// <summary>
        /// Stores every argument, including nulls and zeros, so Contains reports all of these names
        /// afterwards. An explicit zero or null is kept as a set value rather than being treated as
        /// absent.
        /// </summary>
        public EventUnregisteredAllData(
			string accessNumber,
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
            : this()
		{
            // Each key below must equal the attrsInfo key and the property name, or the property
            // getter will not find the value.
            properties["AccessNumber"] = accessNumber;
            // Value-type arguments are boxed as their declared parameter types here.
            // addressInfoStatus is stored as a boxed int and addressInfoType as a boxed
            // AddressInfoType. The typed getters later unbox exactly these types, so a parameter
            // type and its getter cast must change together, or the first read of that attribute
            // throws.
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
            // A null connID is stored like any other argument. The key then counts as present, and
            // the ConnID getter returns null without looking at lazyParser.
            properties["ConnID"] = connID;
            properties["CustomerID"] = customerID;
            properties["DNIS"] = dNIS;
            properties["ErrorCode"] = errorCode;
            properties["ErrorMessage"] = errorMessage;
            // The KeyValueCollection is stored by reference. After construction the caller and
            // this message share one object, and edits made on either side show up in both.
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
            // networkCallID is a long parameter, so storing it boxes a long, which matches the
            // long cast in the NetworkCallID getter. Passing an int literal still works, because
            // the compiler widens it to long at the call site before the value is boxed.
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
            // Reasons arrives here already decoded, as do the other KeyValueCollection and
            // ConnectionId arguments. Their lazy getters find the key present and return these
            // objects directly, without calling Parse.
            properties["Reasons"] = reasons;
            properties["RemoteDN"] = remoteDN;
            // registrationCode has the same ServerRole type as serverRole, but the two are stored
            // under separate keys. Setting one never changes the other.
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
            // Stored as a boxed long, like serverStartTime. No range or ordering is checked, so
            // any long, including a negative one, is kept as given.
            properties["EventSequenceNumber"] = eventSequenceNumber;
            properties["MediaType"] = mediaType;
            properties["LocalCallType"] = localCallType;
            properties["PropagatedCallType"] = propagatedCallType;
            properties["SubscriptionID"] = subscriptionID;
            properties["CallHistory"] = callHistory;
            // Once this constructor finishes, every parameter's key is present, so Contains is
            // true for each of them whatever lazyParser holds. A later reset to a default-looking
            // value, such as CallID = 0, still leaves the key in place.
            properties["Time"] = time;
        }

        /// <summary>
        /// Builds the per-type attribute table once, before first use. Entries made with
        /// CodecAttributeInfo name the codec used to decode that attribute lazily, and plain
        /// AttributeInfo entries are decoded directly.
        /// </summary>
        static EventUnregisteredAllData()
        {
			// The Hashtable is created before any entry is added. Because attrsInfo is static
			// readonly, only this static constructor can assign it, and the language runs it once,
			// before the first instance is created or a static member is used.
			attrsInfo = new Hashtable();
            // The third argument is the attribute's identifier, kept as a string. Changing it
            // alters how the attribute is matched.
            attrsInfo["AccessNumber"] = new AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
            // The Type given here must agree with what the property unboxes. AddressInfoStatus is
            // registered as int and read with an int cast, so changing one without the other
            // leaves the metadata and the stored values out of step.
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
            // The codec-backed entries are exactly the ones whose property getters call lazyParser
            // first: Capabilities, the ConnectionId attributes and the KeyValueCollection
            // attributes.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
            attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
            // Every KeyValueCollection attribute uses KeyValueCodec: Extensions, Reasons,
            // TreatmentParameters and UserData all share it.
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
            // NetworkCallID is registered as long, matching its long property and the long cast in
            // the indexer setter. TransferredNetworkCallID further down is registered as int.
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
            // ReferenceID is listed here but is not a constructor argument. It is set through the
            // ReferenceID property, the indexer or UpdateReference.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            // RegistrationCode reuses the ServerRole enum type but has its own key and identifier,
            // separate from the ServerRole entry below it.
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
            // ServerStartTime and EventSequenceNumber are both registered as long, the same width
            // as NetworkCallID. Their getters and setter branches unbox long to match.
            attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
            attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
            attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
            // LocalCallType and PropagatedCallType have the CallType type, like the CallType
            // entry, yet all three are independent keys with their own identifiers.
            attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
            attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
            // CallHistory and Time use the shorter AttributeInfo form with an empty identifier,
            // unlike the attributes above.
            attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
            // CallHistory and Time are the only entries in this table with no matching branch in
            // the indexer setter. For them the typed properties and Properties are the only ways
            // to write.
            attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
        }
        
        /// <summary>
        /// Creates the event with only Time set. Every other attribute reads as its NullValues
        /// default until it is assigned or decoded.
        /// </summary>
        public EventUnregisteredAllData(TimeStamp time)
            : this()	
		{
            // Only the Time key is present afterwards. Contains is therefore true for Time, and
            // for every other name its result depends only on what lazyParser reports.
            properties["Time"] = time;
					
		}
	
		/// <summary>
		/// Plain attributes are never lazily decoded, so an absent key returns
		/// NullValues.GetDefault for the type. The cast unboxes, so a value of another type stored
		/// through Properties throws InvalidCastException here.
		/// </summary>
		public override string AccessNumber
			{
				get { return properties.Contains("AccessNumber") ? (string) properties["AccessNumber"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["AccessNumber"] = value; }
			}
	
		public override int AddressInfoStatus
			{
				// Unboxing to int needs a boxed int. For example, a boxed long 5 put in through
				// Properties throws instead of converting.
				get { return properties.Contains("AddressInfoStatus") ? (int) properties["AddressInfoStatus"] : (int)NullValues.GetDefault(typeof(int)); }
				// The setter boxes an int, so writes through this property always leave a value
				// that the getter can unbox.
				set { properties["AddressInfoStatus"] = value; }
			}
	
		public override AddressInfoType AddressInfoType
			{
				// An absent key yields the NullValues default cast to the enum. What that default
				// is comes from NullValues, not from this class.
				get { return properties.Contains("AddressInfoType") ? (AddressInfoType) properties["AddressInfoType"] : (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType)); }
				set { properties["AddressInfoType"] = value; }
			}
	
		public override AddressType AddressType
			{
				// The enum value is returned as stored. A number outside the enum's named members,
				// cast into the enum and set here, comes back unchanged, because nothing checks it
				// against the defined values.
				get { return properties.Contains("AddressType") ? (AddressType) properties["AddressType"] : (AddressType)NullValues.GetDefault(typeof(AddressType)); }
				set { properties["AddressType"] = value; }
			}
	
		public override string AgentID
			{
				get { return properties.Contains("AgentID") ? (string) properties["AgentID"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["AgentID"] = value; }
			}
	
		public override AgentWorkMode AgentWorkMode
			{
				get { return properties.Contains("AgentWorkMode") ? (AgentWorkMode) properties["AgentWorkMode"] : (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode)); }
				set { properties["AgentWorkMode"] = value; }
			}
	
		public override string ANI
			{
				get { return properties.Contains("ANI") ? (string) properties["ANI"] : (string)NullValues.GetDefault(typeof(string)); }
				// Assigning null stores a null under the key. The key then counts as present, so
				// Contains("ANI") turns true and the getter returns the stored null instead of
				// asking NullValues.
				set { properties["ANI"] = value; }
			}
	
		public override string ApplicationName
			{
				// An empty string is stored and returned as it is. Only a missing key leads to the
				// NullValues default.
				get { return properties.Contains("ApplicationName") ? (string) properties["ApplicationName"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["ApplicationName"] = value; }
			}
	
		public override int CallID
			{
				get { return properties.Contains("CallID") ? (int) properties["CallID"] : (int)NullValues.GetDefault(typeof(int)); }
				// Storing a value never removes the key again. After CallID = 0,
				// Contains("CallID") stays true although the value looks like a default, so code
				// that relies on Contains sees the attribute as set.
				set { properties["CallID"] = value; }
			}
	
		public override CallInfoType CallInfoType
			{
				get { return properties.Contains("CallInfoType") ? (CallInfoType) properties["CallInfoType"] : (CallInfoType)NullValues.GetDefault(typeof(CallInfoType)); }
				set { properties["CallInfoType"] = value; }
			}
	
		public override int CallState
			{
				get { return properties.Contains("CallState") ? (int) properties["CallState"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["CallState"] = value; }
			}
	
		public override CallType CallType
			{
				// The CallType key is separate from LocalCallType and PropagatedCallType, although
				// all three unbox to the same enum.
				get { return properties.Contains("CallType") ? (CallType) properties["CallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
				set { properties["CallType"] = value; }
			}
	
		public override EventMask Capabilities
			{
				// Decodes only when the raw data has the attribute and no value is stored yet. A
				// value set earlier therefore wins over the raw data, and a second read does not
				// decode again.
				get { if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities")) { lazyParser.Parse("Capabilities"); } ;return properties.Contains("Capabilities") ? (EventMask) properties["Capabilities"] : (EventMask)NullValues.GetDefault(typeof(EventMask)); }
				// The setter leaves lazyParser untouched, so the raw entry stays there. Contains
				// keeps reporting Capabilities, and if the stored value is later removed through
				// Properties, the next read decodes the raw value again.
				set { properties["Capabilities"] = value; }
			}
	
		public override Cause Cause
			{
				get { return properties.Contains("Cause") ? (Cause) properties["Cause"] : (Cause)NullValues.GetDefault(typeof(Cause)); }
				set { properties["Cause"] = value; }
			}
	
		public override int ClientID
			{
				get { return properties.Contains("ClientID") ? (int) properties["ClientID"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["ClientID"] = value; }
			}
	
		public override string CollectedDigits
			{
				get { return properties.Contains("CollectedDigits") ? (string) properties["CollectedDigits"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["CollectedDigits"] = value; }
			}
	
		public override ConnectionId ConnID
			{
				// Same lazy pattern. After Parse the dictionary is checked again, and if decoding
				// added nothing the default is returned.
				get { if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID")) { lazyParser.Parse("ConnID"); } ;return properties.Contains("ConnID") ? (ConnectionId) properties["ConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); }
				set { properties["ConnID"] = value; }
			}
	
		public override string CustomerID
			{
				get { return properties.Contains("CustomerID") ? (string) properties["CustomerID"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["CustomerID"] = value; }
			}
	
		public override string DNIS
			{
				get { return properties.Contains("DNIS") ? (string) properties["DNIS"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["DNIS"] = value; }
			}
	
		public override int ErrorCode
			{
				get { return properties.Contains("ErrorCode") ? (int) properties["ErrorCode"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["ErrorCode"] = value; }
			}
	
		public override string ErrorMessage
			{
				get { return properties.Contains("ErrorMessage") ? (string) properties["ErrorMessage"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["ErrorMessage"] = value; }
			}
	
		public override KeyValueCollection Extensions
			{
				// A KeyValueCollection is decoded on first read and cached in properties. Later
				// reads return the same instance, so changes made to it persist in the message.
				get { if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions")) { lazyParser.Parse("Extensions"); } ;return properties.Contains("Extensions") ? (KeyValueCollection) properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); }
				// Replacing the collection drops this message's reference to any instance decoded
				// earlier. A caller still holding the old instance keeps editing an object that
				// this message no longer returns.
				set { properties["Extensions"] = value; }
			}
	
		public override int FileHandle
			{
				get { return properties.Contains("FileHandle") ? (int) properties["FileHandle"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["FileHandle"] = value; }
			}
	
		public override ConnectionId FirstTransferConnID
			{
				// Nothing here records a decode that produced no value. If Parse leaves the key
				// absent, the next read repeats the HasAttribute check and may call Parse again.
				get { if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID")) { lazyParser.Parse("FirstTransferConnID"); } ;return properties.Contains("FirstTransferConnID") ? (ConnectionId) properties["FirstTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); }
				set { properties["FirstTransferConnID"] = value; }
			}
	
		public override ForwardMode ForwardMode
			{
				get { return properties.Contains("ForwardMode") ? (ForwardMode) properties["ForwardMode"] : (ForwardMode)NullValues.GetDefault(typeof(ForwardMode)); }
				set { properties["ForwardMode"] = value; }
			}
	
		public override string HomeLocation
			{
				get { return properties.Contains("HomeLocation") ? (string) properties["HomeLocation"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["HomeLocation"] = value; }
			}
	
		public override int LastCollectedDigit
			{
				get { return properties.Contains("LastCollectedDigit") ? (int) properties["LastCollectedDigit"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["LastCollectedDigit"] = value; }
			}
	
		public override ConnectionId LastTransferConnID
			{
				// An exception raised by lazyParser.Parse propagates out of this getter. Because
				// nothing was stored, the key stays absent, and the next read attempts the decode
				// again.
				get { if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID")) { lazyParser.Parse("LastTransferConnID"); } ;return properties.Contains("LastTransferConnID") ? (ConnectionId) properties["LastTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); }
				set { properties["LastTransferConnID"] = value; }
			}
	
		public override string Location
			{
				// Location and HomeLocation are distinct keys, so setting one leaves the other
				// absent and reading as its default.
				get { return properties.Contains("Location") ? (string) properties["Location"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["Location"] = value; }
			}
	
		public override LocationInfoType LocationInfoType
			{
				get { return properties.Contains("LocationInfoType") ? (LocationInfoType) properties["LocationInfoType"] : (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType)); }
				set { properties["LocationInfoType"] = value; }
			}
	
		public override MakeCallType MakeCallType
			{
				get { return properties.Contains("MakeCallType") ? (MakeCallType) properties["MakeCallType"] : (MakeCallType)NullValues.GetDefault(typeof(MakeCallType)); }
				set { properties["MakeCallType"] = value; }
			}
	
		public override MonitorNextCallType MonitorNextCallType
			{
				get { return properties.Contains("MonitorNextCallType") ? (MonitorNextCallType) properties["MonitorNextCallType"] : (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType)); }
				set { properties["MonitorNextCallType"] = value; }
			}
	
		public override long NetworkCallID
			{
				// Unboxing needs a boxed long. A boxed int 5 put in through Properties throws
				// InvalidCastException here, whereas the property setter and the long constructor
				// argument always store a long.
				get { return properties.Contains("NetworkCallID") ? (long) properties["NetworkCallID"] : (long)NullValues.GetDefault(typeof(long)); }
				set { properties["NetworkCallID"] = value; }
			}
	
		public override NetworkCallState NetworkCallState
			{
				get { return properties.Contains("NetworkCallState") ? (NetworkCallState) properties["NetworkCallState"] : (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState)); }
				set { properties["NetworkCallState"] = value; }
			}
	
		public override string NetworkDestDN
			{
				get { return properties.Contains("NetworkDestDN") ? (string) properties["NetworkDestDN"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["NetworkDestDN"] = value; }
			}
	
		public override NetworkDestState NetworkDestState
			{
				get { return properties.Contains("NetworkDestState") ? (NetworkDestState) properties["NetworkDestState"] : (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState)); }
				set { properties["NetworkDestState"] = value; }
			}
	
		public override int NetworkNodeID
			{
				// NetworkNodeID is declared int, unlike NetworkCallID. Values written through
				// Properties must therefore be boxed as int for this one and as long for the
				// other.
				get { return properties.Contains("NetworkNodeID") ? (int) properties["NetworkNodeID"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["NetworkNodeID"] = value; }
			}
	
		public override string NetworkOrigDN
			{
				get { return properties.Contains("NetworkOrigDN") ? (string) properties["NetworkOrigDN"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["NetworkOrigDN"] = value; }
			}
	
		public override NetworkPartyRole NetworkPartyRole
			{
				get { return properties.Contains("NetworkPartyRole") ? (NetworkPartyRole) properties["NetworkPartyRole"] : (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole)); }
				set { properties["NetworkPartyRole"] = value; }
			}
	
		public override string OtherDN
			{
				get { return properties.Contains("OtherDN") ? (string) properties["OtherDN"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["OtherDN"] = value; }
			}
	
		public override DNRole OtherDNRole
			{
				// OtherDNRole, ThirdPartyDNRole and ThisDNRole all unbox to DNRole, but each is
				// kept under its own key.
				get { return properties.Contains("OtherDNRole") ? (DNRole) properties["OtherDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
				set { properties["OtherDNRole"] = value; }
			}
	
		public override string OtherQueue
			{
				get { return properties.Contains("OtherQueue") ? (string) properties["OtherQueue"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["OtherQueue"] = value; }
			}
	
		public override int OtherTrunk
			{
				get { return properties.Contains("OtherTrunk") ? (int) properties["OtherTrunk"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["OtherTrunk"] = value; }
			}
	
		public override string Place
			{
				get { return properties.Contains("Place") ? (string) properties["Place"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["Place"] = value; }
			}
	
		public override ConnectionId PreviousConnID
			{
				// Lazy decode as for ConnID. Setting the property first prevents the raw value
				// from ever being decoded.
				get { if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID")) { lazyParser.Parse("PreviousConnID"); } ;return properties.Contains("PreviousConnID") ? (ConnectionId) properties["PreviousConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); }
				set { properties["PreviousConnID"] = value; }
			}
	
		public override int PrivateMsgID
			{
				get { return properties.Contains("PrivateMsgID") ? (int) properties["PrivateMsgID"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["PrivateMsgID"] = value; }
			}
	
		public override KeyValueCollection Reasons
			{
				// Same lazy pattern as Extensions. The decoded collection is cached in properties
				// and returned on later reads.
				get { if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons")) { lazyParser.Parse("Reasons"); } ;return properties.Contains("Reasons") ? (KeyValueCollection) properties["Reasons"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); }
				// Assigning null marks Reasons as present with a null value. From then on the
				// getter returns null and skips the raw data, while Contains still reports true.
				set { properties["Reasons"] = value; }
			}
	
		public override string RemoteDN
			{
				get { return properties.Contains("RemoteDN") ? (string) properties["RemoteDN"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["RemoteDN"] = value; }
			}
	
		public override int ReferenceID
			{
				// ReferenceID is read with the same absent-means-default rule, so an absent
				// reference reads as the int default. RetrieveReference keeps the two cases apart.
				get { return properties.Contains("ReferenceID") ? (int) properties["ReferenceID"] : (int)NullValues.GetDefault(typeof(int)); }
				// Any int, including 0, makes the key present, so RetrieveReference returns a
				// boxed value from then on. Only removing the key through Properties makes it
				// return null again.
				set { properties["ReferenceID"] = value; }
			}
	
		public override ServerRole RegistrationCode
			{
				// Reads the RegistrationCode key, not ServerRole, even though both unbox to the
				// ServerRole enum.
				get { return properties.Contains("RegistrationCode") ? (ServerRole) properties["RegistrationCode"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole)); }
				set { properties["RegistrationCode"] = value; }
			}
	
		public override RouteType RouteType
			{
				get { return properties.Contains("RouteType") ? (RouteType) properties["RouteType"] : (RouteType)NullValues.GetDefault(typeof(RouteType)); }
				set { properties["RouteType"] = value; }
			}
	
		public override ServerRole ServerRole
			{
				get { return properties.Contains("ServerRole") ? (ServerRole) properties["ServerRole"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole)); }
				set { properties["ServerRole"] = value; }
			}
	
		public override string ServerVersion
			{
				get { return properties.Contains("ServerVersion") ? (string) properties["ServerVersion"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["ServerVersion"] = value; }
			}
	
		public override string ServerXCapabilities
			{
				get { return properties.Contains("ServerXCapabilities") ? (string) properties["ServerXCapabilities"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["ServerXCapabilities"] = value; }
			}
	
		public override int SessionID
			{
				get { return properties.Contains("SessionID") ? (int) properties["SessionID"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["SessionID"] = value; }
			}

		public override string ThirdPartyDN
			{
				get { return properties.Contains("ThirdPartyDN") ? (string) properties["ThirdPartyDN"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["ThirdPartyDN"] = value; }
			}
	
		public override DNRole ThirdPartyDNRole
			{
				get { return properties.Contains("ThirdPartyDNRole") ? (DNRole) properties["ThirdPartyDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
				set { properties["ThirdPartyDNRole"] = value; }
			}
	
		public override string ThirdPartyQueue
			{
				get { return properties.Contains("ThirdPartyQueue") ? (string) properties["ThirdPartyQueue"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["ThirdPartyQueue"] = value; }
			}
	
		public override int ThirdPartyTrunk
			{
				get { return properties.Contains("ThirdPartyTrunk") ? (int) properties["ThirdPartyTrunk"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["ThirdPartyTrunk"] = value; }
			}
	
		public override string ThisDN
			{
				get { return properties.Contains("ThisDN") ? (string) properties["ThisDN"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["ThisDN"] = value; }
			}
	
		public override DNRole ThisDNRole
			{
				get { return properties.Contains("ThisDNRole") ? (DNRole) properties["ThisDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
				set { properties["ThisDNRole"] = value; }
			}
	
		public override string ThisQueue
			{
				get { return properties.Contains("ThisQueue") ? (string) properties["ThisQueue"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["ThisQueue"] = value; }
			}
	
		public override int ThisTrunk
			{
				get { return properties.Contains("ThisTrunk") ? (int) properties["ThisTrunk"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["ThisTrunk"] = value; }
			}
	
		public override int Timeout
			{
				// The stored int is returned without any range check. Zero or negative timeouts
				// come back exactly as they were set.
				get { return properties.Contains("Timeout") ? (int) properties["Timeout"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["Timeout"] = value; }
			}
	
		public override ConnectionId TransferConnID
			{
				// The condition calls lazyParser.HasAttribute on every read, even when
				// TransferConnID is already stored, because it comes first in the && and is
				// evaluated before the dictionary check.
				get { if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID")) { lazyParser.Parse("TransferConnID"); } ;return properties.Contains("TransferConnID") ? (ConnectionId) properties["TransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); }
				set { properties["TransferConnID"] = value; }
			}
	
		public override int TransferredNetworkCallID
			{
				// Unboxes int. NetworkCallID, by contrast, is long, so the two need different
				// boxed types when written through Properties.
				get { return properties.Contains("TransferredNetworkCallID") ? (int) properties["TransferredNetworkCallID"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["TransferredNetworkCallID"] = value; }
			}
	
		public override int TransferredNetworkNodeID
			{
				get { return properties.Contains("TransferredNetworkNodeID") ? (int) properties["TransferredNetworkNodeID"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["TransferredNetworkNodeID"] = value; }
			}
	
		public override KeyValueCollection TreatmentParameters
			{
				// When neither a stored value nor raw data exists, the result is the NullValues
				// default for KeyValueCollection. Nothing stores that default, so the key stays
				// absent after the read.
				get { if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters")) { lazyParser.Parse("TreatmentParameters"); } ;return properties.Contains("TreatmentParameters") ? (KeyValueCollection) properties["TreatmentParameters"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); }
				set { properties["TreatmentParameters"] = value; }
			}
	
		public override TreatmentType TreatmentType
			{
				get { return properties.Contains("TreatmentType") ? (TreatmentType) properties["TreatmentType"] : (TreatmentType)NullValues.GetDefault(typeof(TreatmentType)); }
				set { properties["TreatmentType"] = value; }
			}
	
		public override KeyValueCollection UserData
			{
				// If decoding stores a value, merely reading UserData adds a key to properties.
				// Properties.Count can therefore grow after a read even though no setter was
				// called.
				get { if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData")) { lazyParser.Parse("UserData"); } ;return properties.Contains("UserData") ? (KeyValueCollection) properties["UserData"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); }
				set { properties["UserData"] = value; }
			}
	
		public override int UserEvent
			{
				get { return properties.Contains("UserEvent") ? (int) properties["UserEvent"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["UserEvent"] = value; }
			}
	
		public override int XReferenceID
			{
				get { return properties.Contains("XReferenceID") ? (int) properties["XReferenceID"] : (int)NullValues.GetDefault(typeof(int)); }
				set { properties["XReferenceID"] = value; }
			}
	
		public override string CallUuid
			{
				get { return properties.Contains("CallUuid") ? (string) properties["CallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["CallUuid"] = value; }
			}
	
		public override string NewCallUuid
			{
				get { return properties.Contains("NewCallUuid") ? (string) properties["NewCallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["NewCallUuid"] = value; }
			}
	
		public override string OriginalCallUuid
			{
				get { return properties.Contains("OriginalCallUuid") ? (string) properties["OriginalCallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["OriginalCallUuid"] = value; }
			}
	
		public override string PartyUuid
			{
				get { return properties.Contains("PartyUuid") ? (string) properties["PartyUuid"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["PartyUuid"] = value; }
			}
	
		public override string RefCallUuid
			{
				get { return properties.Contains("RefCallUuid") ? (string) properties["RefCallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["RefCallUuid"] = value; }
			}
	
		public override Reliability Reliability
			{
				get { return properties.Contains("Reliability") ? (Reliability) properties["Reliability"] : (Reliability)NullValues.GetDefault(typeof(Reliability)); }
				set { properties["Reliability"] = value; }
			}
	
		public override long ServerStartTime
			{
				// Unboxes a long, so a value stored by the long constructor parameter or by the
				// long setter reads back unchanged.
				get { return properties.Contains("ServerStartTime") ? (long) properties["ServerStartTime"] : (long)NullValues.GetDefault(typeof(long)); }
				set { properties["ServerStartTime"] = value; }
			}
	
		public override long EventSequenceNumber
			{
				get { return properties.Contains("EventSequenceNumber") ? (long) properties["EventSequenceNumber"] : (long)NullValues.GetDefault(typeof(long)); }
				set { properties["EventSequenceNumber"] = value; }
			}
	
		public override MediaType MediaType
			{
				get { return properties.Contains("MediaType") ? (MediaType) properties["MediaType"] : (MediaType)NullValues.GetDefault(typeof(MediaType)); }
				set { properties["MediaType"] = value; }
			}
	
		public override CallType LocalCallType
			{
				get { return properties.Contains("LocalCallType") ? (CallType) properties["LocalCallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
				set { properties["LocalCallType"] = value; }
			}
	
		public override CallType PropagatedCallType
			{
				get { return properties.Contains("PropagatedCallType") ? (CallType) properties["PropagatedCallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
				set { properties["PropagatedCallType"] = value; }
			}
	
		public override string SubscriptionID
			{
				get { return properties.Contains("SubscriptionID") ? (string) properties["SubscriptionID"] : (string)NullValues.GetDefault(typeof(string)); }
				set { properties["SubscriptionID"] = value; }
			}
	
		public override CallHistoryInfo CallHistory
			{
				// CallHistory is not lazily decoded and has no branch in the indexer setter, so it
				// can be set only through this property or through Properties.
				get { return properties.Contains("CallHistory") ? (CallHistoryInfo) properties["CallHistory"] : (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo)); }
				set { properties["CallHistory"] = value; }
			}
        
        public override TimeStamp Time {
            // Time follows the same rule as CallHistory: only this property or Properties can set
            // it.
            get { return properties.Contains("Time") ? (TimeStamp)properties["Time"] : (TimeStamp)NullValues.GetDefault(typeof(TimeStamp)); }
            // Replacing Time overwrites the one stored key. No other attribute in this class reads
            // or depends on it.
            set { properties["Time"] = value; }
        }
			
        /// <summary>
        /// Returns the live dictionary, not a copy. Writes through it skip the type casts in the
        /// indexer setter, and later typed getters can then throw on unboxing.
        /// </summary>
        public IDictionary Properties
        {
            get
            {

                // Because callers get this same object, calling Properties.Remove on a
                // codec-backed name makes the next typed read go back to the parser, as long as
                // HasAttribute still reports that name.
                return properties;
            }
        }

        /// <summary>
        /// Returns the shared static table. Any change made through it affects every instance of
        /// this event type.
        /// </summary>
        public IDictionary AttrsInfo
        {
            get
            {
                return attrsInfo;
            }
        }

      #pragma warning restore 1591

		/// <summary>
		/// Implemented explicitly, so the setter is reachable only through an IEndpointSupport
		/// reference. It writes the end_point field, while the getter reads Endpoint.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			// This getter only forwards to Endpoint, so reading through the interface and reading
			// Endpoint directly give the same result.
			get { return Endpoint; }
			set { end_point = value; }
		}

		/// <exclude/>
		public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			// Stores the description as given. A null is not rejected.
			protocolDescr = pd;
		}

		/// <exclude/>
		public void SetProtocolId(int prot_id)
		{
			// Overwrites the protocol id unconditionally.
			protId = prot_id;
		}

		/// <exclude/>
		public IList CustomPackagers
		{
			get { return packagers; }
		}

		/// <exclude/>
		public object RetrieveReference()
		{
			// Returns null when ReferenceID was never set, rather than the int default. This lets
			// callers tell "no reference" apart from a stored 0.
			return (properties.Contains("ReferenceID") ? (object)ReferenceID :  null);
		}

		/// <exclude/>
		public void UpdateReference(object reference)
		{
		    // A null reference leaves ReferenceID unchanged. A non-null value must be a boxed int,
		    // or the cast throws InvalidCastException.
		    if (reference == null)
		        return;
			// The assignment goes through the ReferenceID setter. UpdateReference(7) followed by
			// RetrieveReference() yields a boxed 7, while UpdateReference(7L) throws, because a
			// boxed long cannot be unboxed to int.
			ReferenceID = (int)reference;
		}

        /// <summary>
        /// Name-based access used by generic code. The getter prefers stored values, then decodes
        /// lazily. A name that is neither stored nor in the raw data yields null, because
        /// IDictionary returns null for a missing key.
        /// </summary>
        public override object this [string name]
		{
			get
			{
				// Checked first so that a value already stored or decoded is never decoded again.
				if (properties.Contains(name))
					return properties[name];
				// Parsing may still add nothing, and then the following lookup returns null.
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);
				// Unlike the typed getters, an absent name gives null rather than a NullValues
				// default: with no stored value and no raw data, this["CallID"] is null while
				// CallID returns the int default. This path also asks the parser about every name,
				// plain attributes included, which their typed getters never do. A null name fails
				// before reaching the parser, because the dictionary's Contains throws
				// ArgumentNullException.
				return properties[name];
			}
            
            set 
            {
                // Matching uses string.Equals, which is ordinal and case-sensitive. "accessnumber"
                // matches no branch.
                if (string.Equals(name, "AccessNumber"))
	            {		
	                // Each branch casts to the attribute's declared type. A wrong runtime type
	                // throws InvalidCastException before anything is stored, so the previous value
	                // stays.
	                properties[name] = (string)value;
                    // Each branch returns right after storing, so no later comparison runs once a
                    // name has matched.
                    return;
	            }
            
	            // A null name matches none of these comparisons, since the static string.Equals
	            // returns false when it compares null with a non-null string. The setter therefore
	            // ignores a null name silently instead of throwing as the getter does.
	            if (string.Equals(name, "AddressInfoStatus"))
	            {		
	                // Unboxing requires exactly a boxed int. A boxed short or long throws here.
	                properties[name] = (int)value;
                    return;
	            }
            
	            // Unboxing a null into this enum type throws NullReferenceException. The indexer
	            // therefore cannot store null for any enum or numeric attribute, while the string
	            // branches accept null.
	            if (string.Equals(name, "AddressInfoType"))
	            {		
	                properties[name] = (AddressInfoType)value;
                    return;
	            }
            
	            if (string.Equals(name, "AddressType"))
	            {		
	                properties[name] = (AddressType)value;
                    return;
	            }
            
	            if (string.Equals(name, "AgentID"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "AgentWorkMode"))
	            {		
	                properties[name] = (AgentWorkMode)value;
                    return;
	            }
            
	            if (string.Equals(name, "ANI"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "ApplicationName"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            // For example, this["CallID"] = 12 stores a boxed int 12 and returns at once, and
	            // no comparison against later names is made.
	            if (string.Equals(name, "CallID"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "CallInfoType"))
	            {		
	                properties[name] = (CallInfoType)value;
                    return;
	            }
            
	            if (string.Equals(name, "CallState"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "CallType"))
	            {		
	                properties[name] = (CallType)value;
                    return;
	            }
            
                    	            // Setting a codec-backed attribute stores the decoded object
                    	            // directly, and the getter then skips lazy parsing for it.
                    	            if (string.Equals(name, "Capabilities"))
	                {
	                    properties[name] = (EventMask)value;
	                    return;
	                }
            
	            if (string.Equals(name, "Cause"))
	            {		
	                properties[name] = (Cause)value;
                    return;
	            }
            
	            if (string.Equals(name, "ClientID"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "CollectedDigits"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
                    	            if (string.Equals(name, "ConnID"))
	                {
	                    // A stored null passes the reference cast. The key becomes present, so the
	                    // getter returns null without trying the raw data.
	                    properties[name] = (ConnectionId)value;
	                    return;
	                }
            
	            if (string.Equals(name, "CustomerID"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "DNIS"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "ErrorCode"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "ErrorMessage"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "Extensions"))
	            {		
	                // The collection is stored by reference, not copied, so later changes by the
	                // caller show up in the message.
	                properties[name] = (KeyValueCollection)value;
                    return;
	            }
            
	            if (string.Equals(name, "FileHandle"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
                    	            // The cast accepts a ConnectionId or null. Any other object,
                    	            // such as a string holding the id as text, throws
                    	            // InvalidCastException, because a cast from object applies no
                    	            // user-defined conversion.
                    	            if (string.Equals(name, "FirstTransferConnID"))
	                {
	                    properties[name] = (ConnectionId)value;
	                    return;
	                }
            
	            if (string.Equals(name, "ForwardMode"))
	            {		
	                properties[name] = (ForwardMode)value;
                    return;
	            }
            
	            if (string.Equals(name, "HomeLocation"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "LastCollectedDigit"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
                    	            if (string.Equals(name, "LastTransferConnID"))
	                {
	                    properties[name] = (ConnectionId)value;
	                    return;
	                }
            
	            if (string.Equals(name, "Location"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "LocationInfoType"))
	            {		
	                properties[name] = (LocationInfoType)value;
                    return;
	            }
            
	            if (string.Equals(name, "MakeCallType"))
	            {		
	                properties[name] = (MakeCallType)value;
                    return;
	            }
            
	            if (string.Equals(name, "MonitorNextCallType"))
	            {		
	                properties[name] = (MonitorNextCallType)value;
                    return;
	            }
            
	            if (string.Equals(name, "NetworkCallID"))
	            {		
	                // NetworkCallID is declared long, so a boxed int 5 throws here. Pass 5L.
	                properties[name] = (long)value;
                    return;
	            }
            
	            if (string.Equals(name, "NetworkCallState"))
	            {		
	                properties[name] = (NetworkCallState)value;
                    return;
	            }
            
	            if (string.Equals(name, "NetworkDestDN"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "NetworkDestState"))
	            {		
	                properties[name] = (NetworkDestState)value;
                    return;
	            }
            
	            // NetworkNodeID is int, so the boxed value here must be an int, even though the
	            // NetworkCallID branch above needs a long.
	            if (string.Equals(name, "NetworkNodeID"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "NetworkOrigDN"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "NetworkPartyRole"))
	            {		
	                properties[name] = (NetworkPartyRole)value;
                    return;
	            }
            
	            if (string.Equals(name, "OtherDN"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "OtherDNRole"))
	            {		
	                properties[name] = (DNRole)value;
                    return;
	            }
            
	            if (string.Equals(name, "OtherQueue"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "OtherTrunk"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "Place"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "PreviousConnID"))
	            {		
	                properties[name] = (ConnectionId)value;
                    return;
	            }
            
	            if (string.Equals(name, "PrivateMsgID"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            // As with Extensions, the collection object itself is stored, so this message and
	            // the caller share it.
	            if (string.Equals(name, "Reasons"))
	            {		
	                properties[name] = (KeyValueCollection)value;
                    return;
	            }
            
	            if (string.Equals(name, "RemoteDN"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            // ReferenceID is settable here although the constructors never set it. A stored
	            // value makes RetrieveReference return non-null.
	            if (string.Equals(name, "ReferenceID"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            // Checked before ServerRole, but the names differ, so reordering these two
	            // branches would not change which one matches.
	            if (string.Equals(name, "RegistrationCode"))
	            {		
	                properties[name] = (ServerRole)value;
                    return;
	            }
            
	            if (string.Equals(name, "RouteType"))
	            {		
	                properties[name] = (RouteType)value;
                    return;
	            }
            
	            if (string.Equals(name, "ServerRole"))
	            {		
	                properties[name] = (ServerRole)value;
                    return;
	            }
            
	            if (string.Equals(name, "ServerVersion"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "ServerXCapabilities"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "SessionID"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "ThirdPartyDN"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "ThirdPartyDNRole"))
	            {		
	                properties[name] = (DNRole)value;
                    return;
	            }
            
	            if (string.Equals(name, "ThirdPartyQueue"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "ThirdPartyTrunk"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "ThisDN"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "ThisDNRole"))
	            {		
	                properties[name] = (DNRole)value;
                    return;
	            }
            
	            if (string.Equals(name, "ThisQueue"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "ThisTrunk"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "Timeout"))
	            {		
	                // Any int is stored, including 0 and negative values. The indexer checks only
	                // the runtime type, never the range.
	                properties[name] = (int)value;
                    return;
	            }
            
                    	            if (string.Equals(name, "TransferConnID"))
	                {
	                    properties[name] = (ConnectionId)value;
	                    return;
	                }
            
	            // Despite the similar name, this branch unboxes int, not long as NetworkCallID
	            // does, so a boxed 5L throws here.
	            if (string.Equals(name, "TransferredNetworkCallID"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "TransferredNetworkNodeID"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "TreatmentParameters"))
	            {		
	                properties[name] = (KeyValueCollection)value;
                    return;
	            }
            
	            if (string.Equals(name, "TreatmentType"))
	            {		
	                properties[name] = (TreatmentType)value;
                    return;
	            }
            
	            // Setting UserData here means the getter will never decode the raw UserData,
	            // because the key is now present in properties.
	            if (string.Equals(name, "UserData"))
	            {		
	                properties[name] = (KeyValueCollection)value;
                    return;
	            }
            
	            if (string.Equals(name, "UserEvent"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "XReferenceID"))
	            {		
	                properties[name] = (int)value;
                    return;
	            }
            
	            if (string.Equals(name, "CallUuid"))
	            {		
	                // Strings are stored without any format check, so a value that is not in UUID
	                // form is kept as given.
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "NewCallUuid"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "OriginalCallUuid"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "PartyUuid"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "RefCallUuid"))
	            {		
	                properties[name] = (string)value;
                    return;
	            }
            
	            if (string.Equals(name, "Reliability"))
	            {		
	                properties[name] = (Reliability)value;
                    return;
	            }
            
	            if (string.Equals(name, "ServerStartTime"))
	            {		
	                // ServerStartTime and EventSequenceNumber are long as well and need boxed long
	                // values.
	                properties[name] = (long)value;
                    return;
	            }
            
	            if (string.Equals(name, "EventSequenceNumber"))
	            {		
	                properties[name] = (long)value;
                    return;
	            }
            
	            if (string.Equals(name, "MediaType"))
	            {		
	                properties[name] = (MediaType)value;
                    return;
	            }
            
	            // LocalCallType and PropagatedCallType both unbox to CallType, but they are stored
	            // under their own names, which the ordinal string.Equals keeps apart.
	            if (string.Equals(name, "LocalCallType"))
	            {		
	                properties[name] = (CallType)value;
                    return;
	            }
            
	            if (string.Equals(name, "PropagatedCallType"))
	            {		
	                properties[name] = (CallType)value;
                    return;
	            }
            
	            // A name with no matching branch, including CallHistory, Time and unknown names,
	            // falls through without storing anything and without throwing.
	            if (string.Equals(name, "SubscriptionID"))
	            {		
	                // SubscriptionID is the last name tested, so an assignment to it first runs
	                // every earlier comparison, each of which fails.
	                properties[name] = (string)value;
                    return;
	            }
			}
		}

		/// <summary>
		/// True for attributes that are stored or still undecoded in the raw data. It does not
		/// trigger decoding, so a later read can still parse the value.
		/// </summary>
		public override bool Contains(string name)
		{
		    // Checking the stored values first avoids asking the parser when a value is already
		    // present.
		    return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// The override adds no formatting of its own. All output comes from ToStringHelper,
		/// working on this instance.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			// The hide and truncate flags are passed through unchanged to the shared formatter.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
