/*
 * Holds one location-info event's attributes in a single name-keyed dictionary, with typed
 * property overrides, a string indexer and Contains built on top of it. Values arrive through the
 * full constructor, the Time-only constructor, the property setters, the indexer setter or direct
 * writes to Properties. Codec-backed attributes may instead wait undecoded in a CodecLazyParser
 * bound to this instance. Their getters and the indexer decode them into the dictionary on first
 * read. A static table maps each attribute name to its CLR type and protocol naming, and every
 * instance shares it through AttrsInfo. ReferenceID is also read and written for IReferenceable
 * through RetrieveReference and UpdateReference.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.TServer.Events {
	/// <summary>
	/// Event data is kept in one dictionary keyed by attribute name, so "absent" and "set to the
	/// default value" stay distinct. Getters hide the difference, while Contains and the indexer
	/// show it.
	/// </summary>
	[Serializable]
	sealed class EventLocationInfoData : EventLocationInfo, Commons.Protocols.Internal.IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
		/// <summary>
		/// Static metadata for each attribute, shared by every instance: value type, protocol
		/// attribute name and id string, plus flags. Its keys must match the keys used in the
		/// properties dictionary, or lookups will miss.
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo;

		/// <summary>
		/// Holds the raw encoded form of codec-backed attributes until a getter first asks for one.
		/// It is tied to this instance at construction.
		/// </summary>
		private readonly Commons.Protocols.Internal.CodecLazyParser lazyParser;
		/// <summary>
		/// Returns the parser that the codec-backed getters, the indexer getter and Contains all
		/// consult, so what it reports as pending is what those members decode or count as present.
		/// </summary>
		public Commons.Protocols.Internal.CodecLazyParser LazyParser {
		    get {  return lazyParser;    }
		}
		
		/// <summary>
		/// Turns an enum value into display text using the TServer tables. The enum type and the
		/// int are passed straight through.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val) {
		    // No lookup happens in this class: the enum type and the value go straight to
		    // TServerEnumDescription, and whatever it returns, including for a value outside the
		    // enum, is passed back unchanged.
		    return TServerEnumDescription.GetDescription(enumType, val);
		}

        #region fields
        /// <summary>
        /// HybridDictionary returns null for a missing key instead of throwing. The indexer getter
        /// relies on this.
        /// </summary>
        private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        
        /// <summary>
        /// Every other constructor chains here so that lazyParser is never null.
        /// </summary>
        public EventLocationInfoData() {
			// Instance field initializers run before this body, so properties already exists when
			// the parser receives this.
			this.lazyParser = new Commons.Protocols.Internal.CodecLazyParser(this);
		}
		
		/// <summary>
		/// Stores every argument, including nulls and zeros, so each of these keys counts as
		/// present afterwards. ReferenceID is not a parameter and stays absent.
		/// </summary>
		public EventLocationInfoData(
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
			TimeStamp time) : this() {

			// Keys must be spelled exactly as in attrsInfo and in the property getters. A
			// misspelled key would be stored under a name that nothing reads.
			properties["AccessNumber"] = accessNumber;
			// Value-type arguments such as addressInfoStatus are boxed as their declared type,
			// which is exactly the type their getters later unbox.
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
			// Storing capabilities makes the key present, so on this instance the Capabilities
			// getter never consults the lazy parser, even if the parser holds raw Capabilities
			// data.
			properties["Capabilities"] = capabilities;
			properties["Cause"] = cause;
			properties["ClientID"] = clientID;
			properties["CollectedDigits"] = collectedDigits;
			// A null connID is still stored, so ConnID reads back null from the stored branch, not
			// from the parser and not from NullValues.
			properties["ConnID"] = connID;
			properties["CustomerID"] = customerID;
			properties["DNIS"] = dNIS;
			properties["ErrorCode"] = errorCode;
			properties["ErrorMessage"] = errorMessage;
			// The same holds for the other KeyValueCollection arguments (reasons,
			// treatmentParameters and userData): a null passed here reads back as null.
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
			// networkCallID is a long, while networkNodeID and the two transferred network ids are
			// ints, and each getter unboxes with exactly its own type.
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
			// registrationCode has the ServerRole type, the same enum as serverRole, but it is
			// kept under its own key.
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
			// XReferenceID is stored here but ReferenceID is not, so RetrieveReference on an
			// object built by this constructor returns null until ReferenceID is set.
			properties["XReferenceID"] = xReferenceID;
			properties["CallUuid"] = callUuid;
			properties["NewCallUuid"] = newCallUuid;
			properties["OriginalCallUuid"] = originalCallUuid;
			properties["PartyUuid"] = partyUuid;
			properties["RefCallUuid"] = refCallUuid;
			properties["Reliability"] = reliability;
			// serverStartTime and eventSequenceNumber are longs and are read back through (long)
			// casts.
			properties["ServerStartTime"] = serverStartTime;
			properties["EventSequenceNumber"] = eventSequenceNumber;
			properties["MediaType"] = mediaType;
			properties["LocalCallType"] = localCallType;
			properties["PropagatedCallType"] = propagatedCallType;
			properties["SubscriptionID"] = subscriptionID;
			properties["CallHistory"] = callHistory;
			// After this line properties holds one key per argument. Contains is therefore true
			// for each of them, and true for ReferenceID only if the parser reports it.
			properties["Time"] = time;
		}
		/// <summary>
		/// Runs once per type, before first use. Every instance reads this table but none writes to
		/// it.
		/// </summary>
		static EventLocationInfoData(){
			// A Hashtable keeps no insertion order, so enumerating AttrsInfo does not follow the
			// order of these lines.
			attrsInfo = new System.Collections.Hashtable();
			// The first argument is the CLR type that the getter and the indexer setter cast to
			// for this name. If it disagrees with either of them, the mismatch shows up only at
			// runtime when a value is cast.
			attrsInfo["AccessNumber"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new Commons.Protocols.Internal.AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new Commons.Protocols.Internal.AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new Commons.Protocols.Internal.AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false);
			// CallID is registered as int. This matches its (int) getter cast, the int constructor
			// argument and the (int) indexer branch.
			attrsInfo["CallID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new Commons.Protocols.Internal.AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
			// CallType, LocalCallType and PropagatedCallType are all registered with
			// typeof(CallType) under different names, so lookups by name keep them apart.
			attrsInfo["CallType"] = new Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
			// Attributes registered with a CodecAttributeInfo are the ones whose getters call
			// lazyParser before reading.
			attrsInfo["Capabilities"] = new Commons.Protocols.Internal.CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			// Plain AttributeInfo entries such as Cause have getters that never call the lazy
			// parser; only the codec entries do.
			attrsInfo["Cause"] = new Commons.Protocols.Internal.AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnID, FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID
			// all use ConnectionIdCodec. Each has its own lazy getter, guarded by its own key.
			attrsInfo["ConnID"] = new Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			// Extensions, Reasons, TreatmentParameters and UserData share KeyValueCodec and are
			// decoded lazily in the same way.
			attrsInfo["Extensions"] = new Commons.Protocols.Internal.CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new Commons.Protocols.Internal.AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new Commons.Protocols.Internal.AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new Commons.Protocols.Internal.AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new Commons.Protocols.Internal.AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			// NetworkCallID is registered as long, while TransferredNetworkCallID is int. A boxed
			// value read from one therefore cannot be written to the other through Properties
			// unchanged.
			attrsInfo["NetworkCallID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new Commons.Protocols.Internal.AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new Commons.Protocols.Internal.AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new Commons.Protocols.Internal.AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new Commons.Protocols.Internal.CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID has metadata here but is not a constructor argument. It is only set
			// through its property, the indexer or UpdateReference.
			attrsInfo["ReferenceID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			// RegistrationCode is declared with the ServerRole type, like the ServerRole entry two
			// lines later.
			attrsInfo["RegistrationCode"] = new Commons.Protocols.Internal.AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new Commons.Protocols.Internal.AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new Commons.Protocols.Internal.AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			// The This, Other and ThirdParty groups each register a DN, a role, a queue and a
			// trunk, always with the types string, DNRole, string and int.
			attrsInfo["ThisDN"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			// TransferredNetworkCallID is int, unlike NetworkCallID above, which is long.
			attrsInfo["TransferredNetworkCallID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new Commons.Protocols.Internal.CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new Commons.Protocols.Internal.AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new Commons.Protocols.Internal.CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false);
			// The five Uuid attributes are plain strings with no codec, so they are stored and
			// read without any parsing.
			attrsInfo["CallUuid"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] = new Commons.Protocols.Internal.AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
			// ServerStartTime and EventSequenceNumber are long, matching their (long) getter and
			// indexer casts.
			attrsInfo["ServerStartTime"] = new Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new Commons.Protocols.Internal.AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
			attrsInfo["LocalCallType"] = new Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time use an empty id string and a shorter argument list, unlike
			// every attribute above.
			attrsInfo["CallHistory"] = new Commons.Protocols.Internal.AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new Commons.Protocols.Internal.AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}


        /// <summary>
        /// Records only the timestamp. Every other attribute starts absent and reads as its
        /// default.
        /// </summary>
        public EventLocationInfoData(TimeStamp time) : this() {
			// Only Time becomes present. For every other key, Contains is true only if the parser
			// reports that key as pending.
			properties["Time"] = time;
		}
		#endregion

        #region properties
        #region Field properties
		
		/// <summary>
		/// Pattern used by every field property: an absent key yields the NullValues default for
		/// the type. The setter always adds or overwrites the key, even when the value is null or
		/// the default.
		/// </summary>
		public override string AccessNumber {
			get
			{		
				// The unboxing cast needs the stored object to be exactly this type. A value
				// stored through Properties with another type throws InvalidCastException here.
				if (properties.Contains("AccessNumber"))
					return (string)(properties["AccessNumber"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["AccessNumber"] = value;
			}
		}
		
		/// <summary>
		/// Only a direct write to Properties can put null under this key, and the getter would then
		/// throw NullReferenceException, because null cannot be unboxed to int.
		/// </summary>
		public override int AddressInfoStatus {
			get
			{		
				if (properties.Contains("AddressInfoStatus"))
					return (int)(properties["AddressInfoStatus"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			// Example: after AddressInfoStatus = 0 the key is present, and the getter returns the
			// stored 0 from its first branch rather than the NullValues default.
			set {
				properties["AddressInfoStatus"] = value;
			}
		}
		
		public override AddressInfoType AddressInfoType {
			get
			{		
				if (properties.Contains("AddressInfoType"))
					return (AddressInfoType)(properties["AddressInfoType"]);
				else
					return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			}
			set {
				properties["AddressInfoType"] = value;
			}
		}
		
		public override AddressType AddressType {
			get
			{		
				if (properties.Contains("AddressType"))
					return (AddressType)(properties["AddressType"]);
				else
					return (AddressType)NullValues.GetDefault(typeof(AddressType));
			}
			set {
				properties["AddressType"] = value;
			}
		}
		
		/// <summary>
		/// Setting AgentID = null stores null under the key, so the getter returns null from the
		/// first branch and never asks NullValues.
		/// </summary>
		public override string AgentID {
			get
			{		
				if (properties.Contains("AgentID"))
					return (string)(properties["AgentID"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["AgentID"] = value;
			}
		}
		
		public override AgentWorkMode AgentWorkMode {
			get
			{		
				if (properties.Contains("AgentWorkMode"))
					return (AgentWorkMode)(properties["AgentWorkMode"]);
				else
					return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set {
				properties["AgentWorkMode"] = value;
			}
		}
		
		/// <summary>
		/// String attributes have no conversion step: whatever string is stored, empty ones
		/// included, is returned as is.
		/// </summary>
		public override string ANI {
			get
			{		
				if (properties.Contains("ANI"))
					return (string)(properties["ANI"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["ANI"] = value;
			}
		}
		
		public override string ApplicationName {
			get
			{		
				if (properties.Contains("ApplicationName"))
					return (string)(properties["ApplicationName"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["ApplicationName"] = value;
			}
		}
		
		public override int CallID {
			get
			{		
				if (properties.Contains("CallID"))
					return (int)(properties["CallID"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["CallID"] = value;
			}
		}
		
		public override CallInfoType CallInfoType {
			get
			{		
				if (properties.Contains("CallInfoType"))
					return (CallInfoType)(properties["CallInfoType"]);
				else
					return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			}
			set {
				properties["CallInfoType"] = value;
			}
		}
		
		/// <summary>
		/// CallState is a plain int, not an enum, so any int value can be stored and is returned
		/// unchanged.
		/// </summary>
		public override int CallState {
			get
			{		
				if (properties.Contains("CallState"))
					return (int)(properties["CallState"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["CallState"] = value;
			}
		}
		
		/// <summary>
		/// CallType, LocalCallType and PropagatedCallType share one enum but use separate keys, so
		/// setting one leaves the others absent.
		/// </summary>
		public override CallType CallType {
			get
			{		
				if (properties.Contains("CallType"))
					return (CallType)(properties["CallType"]);
				else
					return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set {
				properties["CallType"] = value;
			}
		}
		
		/// <summary>
		/// Lazy pattern, shared with the other codec-backed attributes: decode from the raw form
		/// only when the key is not already stored. This way a value set locally is never
		/// overwritten by the wire value.
		/// </summary>
		public override EventMask Capabilities {
			get
			{		
			    // After one Parse the key is expected to be present, so later reads skip the
			    // parser.
			    if(lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
			        lazyParser.Parse("Capabilities");
				// If Parse left nothing under Capabilities, this falls to the default. The guard
				// above then calls Parse again on the next read, because the key is still absent.
				if (properties.Contains("Capabilities"))
					return (EventMask)(properties["Capabilities"]);
				else
					return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			set {
				// Setting Capabilities before its first read means any raw Capabilities in the
				// parser is never decoded for this instance, since the guard requires the key to
				// be absent.
				properties["Capabilities"] = value;
			}
		}
		
		public override Cause Cause {
			get
			{		
				if (properties.Contains("Cause"))
					return (Cause)(properties["Cause"]);
				else
					return (Cause)NullValues.GetDefault(typeof(Cause));
			}
			set {
				properties["Cause"] = value;
			}
		}
		
		public override int ClientID {
			get
			{		
				if (properties.Contains("ClientID"))
					return (int)(properties["ClientID"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["ClientID"] = value;
			}
		}
		
		public override string CollectedDigits {
			get
			{		
				if (properties.Contains("CollectedDigits"))
					return (string)(properties["CollectedDigits"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["CollectedDigits"] = value;
			}
		}
		
		public override ConnectionId ConnID {
			get
			{		
			    // This is the same guard as for Capabilities. A stored null ConnID counts as
			    // present, so the getter returns null without consulting the parser.
			    if(lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
			        lazyParser.Parse("ConnID");
				if (properties.Contains("ConnID"))
					return (ConnectionId)(properties["ConnID"]);
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set {
				// After this write, properties answers first. Contains was already true if raw
				// data existed, and it stays true.
				properties["ConnID"] = value;
			}
		}
		
		public override string CustomerID {
			get
			{		
				if (properties.Contains("CustomerID"))
					return (string)(properties["CustomerID"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["CustomerID"] = value;
			}
		}
		
		public override string DNIS {
			get
			{		
				if (properties.Contains("DNIS"))
					return (string)(properties["DNIS"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["DNIS"] = value;
			}
		}
		
		/// <summary>
		/// ErrorCode and ErrorMessage are separate keys: setting one never fills the other, so
		/// either can be present alone.
		/// </summary>
		public override int ErrorCode {
			get
			{		
				if (properties.Contains("ErrorCode"))
					return (int)(properties["ErrorCode"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["ErrorCode"] = value;
			}
		}
		
		public override string ErrorMessage {
			get
			{		
				if (properties.Contains("ErrorMessage"))
					return (string)(properties["ErrorMessage"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["ErrorMessage"] = value;
			}
		}
		
		public override KeyValueCollection Extensions {
			get
			{		
			    // Example: raw Extensions is pending and nothing is stored. The first read calls
			    // Parse and returns whatever it stored; the second read finds the key and skips
			    // Parse.
			    if(lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
			        lazyParser.Parse("Extensions");
				if (properties.Contains("Extensions"))
					return (KeyValueCollection)(properties["Extensions"]);
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set {
				properties["Extensions"] = value;
			}
		}
		
		public override int FileHandle {
			get
			{		
				if (properties.Contains("FileHandle"))
					return (int)(properties["FileHandle"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["FileHandle"] = value;
			}
		}
		
		public override ConnectionId FirstTransferConnID {
			get
			{		
			    // FirstTransferConnID and LastTransferConnID have independent guards, so reading
			    // one never makes the other's key present by itself.
			    if(lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
			        lazyParser.Parse("FirstTransferConnID");
				if (properties.Contains("FirstTransferConnID"))
					return (ConnectionId)(properties["FirstTransferConnID"]);
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set {
				properties["FirstTransferConnID"] = value;
			}
		}
		
		public override ForwardMode ForwardMode {
			get
			{		
				if (properties.Contains("ForwardMode"))
					return (ForwardMode)(properties["ForwardMode"]);
				else
					return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
			}
			set {
				properties["ForwardMode"] = value;
			}
		}
		
		public override string HomeLocation {
			get
			{		
				if (properties.Contains("HomeLocation"))
					return (string)(properties["HomeLocation"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["HomeLocation"] = value;
			}
		}
		
		/// <summary>
		/// LastCollectedDigit is an int while CollectedDigits is a string. They are separate keys,
		/// and nothing in this class keeps them in step.
		/// </summary>
		public override int LastCollectedDigit {
			get
			{		
				if (properties.Contains("LastCollectedDigit"))
					return (int)(properties["LastCollectedDigit"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["LastCollectedDigit"] = value;
			}
		}
		
		public override ConnectionId LastTransferConnID {
			get
			{		
			    if(lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
			        lazyParser.Parse("LastTransferConnID");
				if (properties.Contains("LastTransferConnID"))
					return (ConnectionId)(properties["LastTransferConnID"]);
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set {
				properties["LastTransferConnID"] = value;
			}
		}
		
		public override string Location {
			get
			{		
				if (properties.Contains("Location"))
					return (string)(properties["Location"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["Location"] = value;
			}
		}
		
		public override LocationInfoType LocationInfoType {
			get
			{		
				if (properties.Contains("LocationInfoType"))
					return (LocationInfoType)(properties["LocationInfoType"]);
				else
					return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
			}
			set {
				properties["LocationInfoType"] = value;
			}
		}
		
		public override MakeCallType MakeCallType {
			get
			{		
				if (properties.Contains("MakeCallType"))
					return (MakeCallType)(properties["MakeCallType"]);
				else
					return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
			}
			set {
				properties["MakeCallType"] = value;
			}
		}
		
		public override MonitorNextCallType MonitorNextCallType {
			get
			{		
				if (properties.Contains("MonitorNextCallType"))
					return (MonitorNextCallType)(properties["MonitorNextCallType"]);
				else
					return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set {
				properties["MonitorNextCallType"] = value;
			}
		}
		
		/// <summary>
		/// The stored object must be a boxed long. A boxed int 5 written through Properties would
		/// throw here, while this property's setter always stores 5L.
		/// </summary>
		public override long NetworkCallID {
			get
			{		
				if (properties.Contains("NetworkCallID"))
					return (long)(properties["NetworkCallID"]);
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set {
				properties["NetworkCallID"] = value;
			}
		}
		
		public override NetworkCallState NetworkCallState {
			get
			{		
				if (properties.Contains("NetworkCallState"))
					return (NetworkCallState)(properties["NetworkCallState"]);
				else
					return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
			}
			set {
				properties["NetworkCallState"] = value;
			}
		}
		
		public override string NetworkDestDN {
			get
			{		
				if (properties.Contains("NetworkDestDN"))
					return (string)(properties["NetworkDestDN"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["NetworkDestDN"] = value;
			}
		}
		
		public override NetworkDestState NetworkDestState {
			get
			{		
				if (properties.Contains("NetworkDestState"))
					return (NetworkDestState)(properties["NetworkDestState"]);
				else
					return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			}
			set {
				properties["NetworkDestState"] = value;
			}
		}
		
		public override int NetworkNodeID {
			get
			{		
				if (properties.Contains("NetworkNodeID"))
					return (int)(properties["NetworkNodeID"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["NetworkNodeID"] = value;
			}
		}
		
		public override string NetworkOrigDN {
			get
			{		
				if (properties.Contains("NetworkOrigDN"))
					return (string)(properties["NetworkOrigDN"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["NetworkOrigDN"] = value;
			}
		}
		
		public override NetworkPartyRole NetworkPartyRole {
			get
			{		
				if (properties.Contains("NetworkPartyRole"))
					return (NetworkPartyRole)(properties["NetworkPartyRole"]);
				else
					return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set {
				properties["NetworkPartyRole"] = value;
			}
		}
		
		public override string OtherDN {
			get
			{		
				if (properties.Contains("OtherDN"))
					return (string)(properties["OtherDN"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["OtherDN"] = value;
			}
		}
		
		/// <summary>
		/// OtherDNRole, ThirdPartyDNRole and ThisDNRole share the DNRole enum under separate keys.
		/// </summary>
		public override DNRole OtherDNRole {
			get
			{		
				if (properties.Contains("OtherDNRole"))
					return (DNRole)(properties["OtherDNRole"]);
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set {
				properties["OtherDNRole"] = value;
			}
		}
		
		public override string OtherQueue {
			get
			{		
				if (properties.Contains("OtherQueue"))
					return (string)(properties["OtherQueue"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["OtherQueue"] = value;
			}
		}
		
		public override int OtherTrunk {
			get
			{		
				if (properties.Contains("OtherTrunk"))
					return (int)(properties["OtherTrunk"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["OtherTrunk"] = value;
			}
		}
		
		public override string Place {
			get
			{		
				if (properties.Contains("Place"))
					return (string)(properties["Place"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["Place"] = value;
			}
		}
		
		public override ConnectionId PreviousConnID {
			get
			{		
			    if(lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
			        lazyParser.Parse("PreviousConnID");
				if (properties.Contains("PreviousConnID"))
					return (ConnectionId)(properties["PreviousConnID"]);
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set {
				properties["PreviousConnID"] = value;
			}
		}
		
		public override int PrivateMsgID {
			get
			{		
				if (properties.Contains("PrivateMsgID"))
					return (int)(properties["PrivateMsgID"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["PrivateMsgID"] = value;
			}
		}
		
		public override KeyValueCollection Reasons {
			get
			{		
			    if(lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
			        lazyParser.Parse("Reasons");
				if (properties.Contains("Reasons"))
					return (KeyValueCollection)(properties["Reasons"]);
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set {
				properties["Reasons"] = value;
			}
		}
		
		public override string RemoteDN {
			get
			{		
				if (properties.Contains("RemoteDN"))
					return (string)(properties["RemoteDN"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// Unlike most attributes, this key starts absent on every instance. While it is absent,
		/// the getter returns the int default and RetrieveReference returns null.
		/// </summary>
		public override int ReferenceID {
			get
			{		
				if (properties.Contains("ReferenceID"))
					return (int)(properties["ReferenceID"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["ReferenceID"] = value;
			}
		}
		
		/// <summary>
		/// RegistrationCode has the ServerRole type, so it and ServerRole return values of the same
		/// enum from different keys.
		/// </summary>
		public override ServerRole RegistrationCode {
			get
			{		
				if (properties.Contains("RegistrationCode"))
					return (ServerRole)(properties["RegistrationCode"]);
				else
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set {
				properties["RegistrationCode"] = value;
			}
		}
		
		public override RouteType RouteType {
			get
			{		
				if (properties.Contains("RouteType"))
					return (RouteType)(properties["RouteType"]);
				else
					return (RouteType)NullValues.GetDefault(typeof(RouteType));
			}
			set {
				properties["RouteType"] = value;
			}
		}
		
		public override ServerRole ServerRole {
			get
			{		
				if (properties.Contains("ServerRole"))
					return (ServerRole)(properties["ServerRole"]);
				else
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set {
				properties["ServerRole"] = value;
			}
		}
		
		public override string ServerVersion {
			get
			{		
				if (properties.Contains("ServerVersion"))
					return (string)(properties["ServerVersion"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["ServerVersion"] = value;
			}
		}
		
		public override string ServerXCapabilities {
			get
			{		
				if (properties.Contains("ServerXCapabilities"))
					return (string)(properties["ServerXCapabilities"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["ServerXCapabilities"] = value;
			}
		}
		
		public override int SessionID {
			get
			{		
				if (properties.Contains("SessionID"))
					return (int)(properties["SessionID"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["SessionID"] = value;
			}
		}
		
		public override string ThirdPartyDN {
			get
			{		
				if (properties.Contains("ThirdPartyDN"))
					return (string)(properties["ThirdPartyDN"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["ThirdPartyDN"] = value;
			}
		}
		
		public override DNRole ThirdPartyDNRole {
			get
			{		
				if (properties.Contains("ThirdPartyDNRole"))
					return (DNRole)(properties["ThirdPartyDNRole"]);
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set {
				properties["ThirdPartyDNRole"] = value;
			}
		}
		
		public override string ThirdPartyQueue {
			get
			{		
				if (properties.Contains("ThirdPartyQueue"))
					return (string)(properties["ThirdPartyQueue"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["ThirdPartyQueue"] = value;
			}
		}
		
		public override int ThirdPartyTrunk {
			get
			{		
				if (properties.Contains("ThirdPartyTrunk"))
					return (int)(properties["ThirdPartyTrunk"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["ThirdPartyTrunk"] = value;
			}
		}
		
		public override string ThisDN {
			get
			{		
				if (properties.Contains("ThisDN"))
					return (string)(properties["ThisDN"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["ThisDN"] = value;
			}
		}
		
		public override DNRole ThisDNRole {
			get
			{		
				if (properties.Contains("ThisDNRole"))
					return (DNRole)(properties["ThisDNRole"]);
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set {
				properties["ThisDNRole"] = value;
			}
		}
		
		public override string ThisQueue {
			get
			{		
				if (properties.Contains("ThisQueue"))
					return (string)(properties["ThisQueue"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["ThisQueue"] = value;
			}
		}
		
		public override int ThisTrunk {
			get
			{		
				if (properties.Contains("ThisTrunk"))
					return (int)(properties["ThisTrunk"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["ThisTrunk"] = value;
			}
		}
		
		/// <summary>
		/// Timeout is stored as given, with no range check, so 0 and negative values read back
		/// unchanged.
		/// </summary>
		public override int Timeout {
			get
			{		
				if (properties.Contains("Timeout"))
					return (int)(properties["Timeout"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["Timeout"] = value;
			}
		}
		
		public override ConnectionId TransferConnID {
			get
			{		
			    if(lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
			        lazyParser.Parse("TransferConnID");
				if (properties.Contains("TransferConnID"))
					return (ConnectionId)(properties["TransferConnID"]);
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set {
				properties["TransferConnID"] = value;
			}
		}
		
		public override int TransferredNetworkCallID {
			get
			{		
				if (properties.Contains("TransferredNetworkCallID"))
					return (int)(properties["TransferredNetworkCallID"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["TransferredNetworkCallID"] = value;
			}
		}
		
		public override int TransferredNetworkNodeID {
			get
			{		
				if (properties.Contains("TransferredNetworkNodeID"))
					return (int)(properties["TransferredNetworkNodeID"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["TransferredNetworkNodeID"] = value;
			}
		}
		
		public override KeyValueCollection TreatmentParameters {
			get
			{		
			    if(lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
			        lazyParser.Parse("TreatmentParameters");
				if (properties.Contains("TreatmentParameters"))
					return (KeyValueCollection)(properties["TreatmentParameters"]);
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set {
				properties["TreatmentParameters"] = value;
			}
		}
		
		public override TreatmentType TreatmentType {
			get
			{		
				if (properties.Contains("TreatmentType"))
					return (TreatmentType)(properties["TreatmentType"]);
				else
					return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			}
			set {
				properties["TreatmentType"] = value;
			}
		}
		
		public override KeyValueCollection UserData {
			get
			{		
			    // Example: raw UserData is pending, and code sets UserData = null before reading
			    // it. The guard then sees the key and this returns null, so the raw data is never
			    // decoded.
			    if(lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
			        lazyParser.Parse("UserData");
				if (properties.Contains("UserData"))
					return (KeyValueCollection)(properties["UserData"]);
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set {
				properties["UserData"] = value;
			}
		}
		
		public override int UserEvent {
			get
			{		
				if (properties.Contains("UserEvent"))
					return (int)(properties["UserEvent"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["UserEvent"] = value;
			}
		}
		
		/// <summary>
		/// XReferenceID is independent of ReferenceID: RetrieveReference and UpdateReference never
		/// read or write this key.
		/// </summary>
		public override int XReferenceID {
			get
			{		
				if (properties.Contains("XReferenceID"))
					return (int)(properties["XReferenceID"]);
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set {
				properties["XReferenceID"] = value;
			}
		}
		
		/// <summary>
		/// The Uuid strings are neither parsed nor checked. Any string, including null, is stored
		/// and returned as given.
		/// </summary>
		public override string CallUuid {
			get
			{		
				if (properties.Contains("CallUuid"))
					return (string)(properties["CallUuid"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["CallUuid"] = value;
			}
		}
		
		public override string NewCallUuid {
			get
			{		
				if (properties.Contains("NewCallUuid"))
					return (string)(properties["NewCallUuid"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["NewCallUuid"] = value;
			}
		}
		
		public override string OriginalCallUuid {
			get
			{		
				if (properties.Contains("OriginalCallUuid"))
					return (string)(properties["OriginalCallUuid"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["OriginalCallUuid"] = value;
			}
		}
		
		public override string PartyUuid {
			get
			{		
				if (properties.Contains("PartyUuid"))
					return (string)(properties["PartyUuid"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["PartyUuid"] = value;
			}
		}
		
		public override string RefCallUuid {
			get
			{		
				if (properties.Contains("RefCallUuid"))
					return (string)(properties["RefCallUuid"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["RefCallUuid"] = value;
			}
		}
		
		public override Reliability Reliability {
			get
			{		
				if (properties.Contains("Reliability"))
					return (Reliability)(properties["Reliability"]);
				else
					return (Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			set {
				properties["Reliability"] = value;
			}
		}
		
		/// <summary>
		/// Like NetworkCallID and EventSequenceNumber, this unboxes a long, so a value written
		/// through Properties reads back only if it is a boxed long.
		/// </summary>
		public override long ServerStartTime {
			get
			{		
				if (properties.Contains("ServerStartTime"))
					return (long)(properties["ServerStartTime"]);
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set {
				properties["ServerStartTime"] = value;
			}
		}
		
		public override long EventSequenceNumber {
			get
			{		
				if (properties.Contains("EventSequenceNumber"))
					return (long)(properties["EventSequenceNumber"]);
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set {
				properties["EventSequenceNumber"] = value;
			}
		}
		
		public override MediaType MediaType {
			get
			{		
				if (properties.Contains("MediaType"))
					return (MediaType)(properties["MediaType"]);
				else
					return (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set {
				properties["MediaType"] = value;
			}
		}
		
		public override CallType LocalCallType {
			get
			{		
				if (properties.Contains("LocalCallType"))
					return (CallType)(properties["LocalCallType"]);
				else
					return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set {
				properties["LocalCallType"] = value;
			}
		}
		
		public override CallType PropagatedCallType {
			get
			{		
				if (properties.Contains("PropagatedCallType"))
					return (CallType)(properties["PropagatedCallType"]);
				else
					return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set {
				properties["PropagatedCallType"] = value;
			}
		}
		
		public override string SubscriptionID {
			get
			{		
				if (properties.Contains("SubscriptionID"))
					return (string)(properties["SubscriptionID"]);
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set {
				properties["SubscriptionID"] = value;
			}
		}
		
		/// <summary>
		/// CallHistory is never decoded lazily, because its attrsInfo entry is a plain
		/// AttributeInfo.
		/// </summary>
		public override CallHistoryInfo CallHistory {
			get
			{		
				if (properties.Contains("CallHistory"))
					return (CallHistoryInfo)(properties["CallHistory"]);
				else
					return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set {
				properties["CallHistory"] = value;
			}
		}
		
		/// <summary>
		/// On an object from the Time-only constructor, this is the one getter that takes the
		/// stored branch until something else is set or parsed.
		/// </summary>
		public override TimeStamp Time {
			get
			{		
				if (properties.Contains("Time"))
					return (TimeStamp)(properties["Time"]);
				else
					return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			}
			set {
				properties["Time"] = value;
			}
		}
		
		#endregion Field properties


        /// <summary>
        /// Exposes the live dictionary, not a copy. Writes here bypass the type casts in the
        /// indexer setter.
        /// </summary>
        public System.Collections.IDictionary Properties
		{
			// Holders of this reference see later writes by the setters and by lazy parses, and
			// the getters see the holders' writes.
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Returns the shared static table. Changing it affects every instance.
		/// </summary>
		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				// Every instance returns the same table object, so for any two instances
				// a.AttrsInfo and b.AttrsInfo are the same reference.
				return attrsInfo;
			}
		}
		
		/// <summary>
		/// The getter reads through base.Endpoint while the setter writes the field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get {return base.Endpoint;}
			set {this.end_point = value;}
		}
		
		/// <summary>
		/// SetProtocolDescription and SetProtocolId only assign inherited fields. They neither
		/// check the argument nor touch properties, so they can be called in either order.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
		    this.protocolDescr = pd;
		}
		
		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		#region Packager stuff
		private System.Collections.ArrayList packagers;
		public System.Collections.IList CustomPackagers {
			get { return packagers; }
		}
		
		#endregion

        #region IReferenceable Members
        /// <summary>
        /// Returns null rather than 0 when ReferenceID was never set, so callers can tell "no
        /// reference" from reference 0.
        /// </summary>
        public object RetrieveReference()
        {
            // This checks properties only, not the lazy parser. Example: after ReferenceID = 0 it
            // returns a boxed 0, while an object with nothing set since construction returns null.
            if (!properties.Contains("ReferenceID"))
                return null;
            else
                return ReferenceID;
        }

        /// <summary>
        /// A null reference leaves any existing ReferenceID unchanged. A non-int object throws
        /// InvalidCastException.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if (reference == null)
                return;
            // The unboxed value goes through the ReferenceID setter, so the key becomes present.
            // For example, UpdateReference(7) makes RetrieveReference return a boxed 7, and a
            // later UpdateReference(null) keeps that 7.
            ReferenceID = (int)reference;
        }

        #endregion
		
        /// <summary>
        /// Looks up by attribute name. It decodes a pending codec attribute on first access, and
        /// returns null for a name that is neither stored nor pending.
        /// </summary>
        public override object this[string name]
		{
			// A null name makes the HybridDictionary Contains call throw ArgumentNullException.
			// For an absent, non-pending int attribute such as CallID, this returns null, whereas
			// the CallID property returns its default.
			get 
			{ 
                // Stored values win over the raw form, matching the property getters.
                if (properties.Contains(name))
                    return (this.properties[name]);
			    else
                    if(lazyParser.HasAttribute(name))
                        lazyParser.Parse(name);
					
				// Indexing the HybridDictionary after a failed or absent parse yields null instead
				// of throwing.
				return (this.properties[name]); 
			}
			// Names are compared case-sensitively against a fixed list. A name not on the list is
			// ignored without error, and nothing is stored.
			set 
			{
				// Each cast checks the value's type before storing it. A mismatched type throws
				// InvalidCastException, and null for a value-type field throws
				// NullReferenceException.
				if(string.Compare(name, "AccessNumber")==0)
				{properties[name]= (string)value; return;}
				// The two-argument string.Compare is case-sensitive, so "addressinfostatus"
				// matches no branch. A null name compares unequal to every literal here, so it
				// also stores nothing.
				if(string.Compare(name, "AddressInfoStatus")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "AddressInfoType")==0)
				{properties[name]= (AddressInfoType)value; return;}
				if(string.Compare(name, "AddressType")==0)
				{properties[name]= (AddressType)value; return;}
				if(string.Compare(name, "AgentID")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "AgentWorkMode")==0)
				{properties[name]= (AgentWorkMode)value; return;}
				if(string.Compare(name, "ANI")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "ApplicationName")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "CallID")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "CallInfoType")==0)
				{properties[name]= (CallInfoType)value; return;}
				if(string.Compare(name, "CallState")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "CallType")==0)
				{properties[name]= (CallType)value; return;}
				// A codec attribute set here is stored directly, so its raw form in the parser is
				// not decoded for this instance afterwards.
				if(string.Compare(name, "Capabilities")==0)
				{properties[name]= (EventMask)value; return;}
				if(string.Compare(name, "Cause")==0)
				{properties[name]= (Cause)value; return;}
				if(string.Compare(name, "ClientID")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "CollectedDigits")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "ConnID")==0)
				{properties[name]= (ConnectionId)value; return;}
				if(string.Compare(name, "CustomerID")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "DNIS")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "ErrorCode")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "ErrorMessage")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "Extensions")==0)
				{properties[name]= (KeyValueCollection)value; return;}
				if(string.Compare(name, "FileHandle")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "FirstTransferConnID")==0)
				{properties[name]= (ConnectionId)value; return;}
				if(string.Compare(name, "ForwardMode")==0)
				{properties[name]= (ForwardMode)value; return;}
				if(string.Compare(name, "HomeLocation")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "LastCollectedDigit")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "LastTransferConnID")==0)
				{properties[name]= (ConnectionId)value; return;}
				if(string.Compare(name, "Location")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "LocationInfoType")==0)
				{properties[name]= (LocationInfoType)value; return;}
				if(string.Compare(name, "MakeCallType")==0)
				{properties[name]= (MakeCallType)value; return;}
				if(string.Compare(name, "MonitorNextCallType")==0)
				{properties[name]= (MonitorNextCallType)value; return;}
				// This casts to long. A boxed int such as 5 throws InvalidCastException, because
				// unboxing needs the exact type, so pass 5L.
				if(string.Compare(name, "NetworkCallID")==0)
				{properties[name]= (long)value; return;}
				if(string.Compare(name, "NetworkCallState")==0)
				{properties[name]= (NetworkCallState)value; return;}
				if(string.Compare(name, "NetworkDestDN")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "NetworkDestState")==0)
				{properties[name]= (NetworkDestState)value; return;}
				if(string.Compare(name, "NetworkNodeID")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "NetworkOrigDN")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "NetworkPartyRole")==0)
				{properties[name]= (NetworkPartyRole)value; return;}
				if(string.Compare(name, "OtherDN")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "OtherDNRole")==0)
				{properties[name]= (DNRole)value; return;}
				if(string.Compare(name, "OtherQueue")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "OtherTrunk")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "Place")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "PreviousConnID")==0)
				{properties[name]= (ConnectionId)value; return;}
				if(string.Compare(name, "PrivateMsgID")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "Reasons")==0)
				{properties[name]= (KeyValueCollection)value; return;}
				if(string.Compare(name, "RemoteDN")==0)
				{properties[name]= (string)value; return;}
				// ReferenceID is on the list, so the indexer can set it. After that,
				// RetrieveReference returns the value instead of null.
				if(string.Compare(name, "ReferenceID")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "RegistrationCode")==0)
				{properties[name]= (ServerRole)value; return;}
				if(string.Compare(name, "RouteType")==0)
				{properties[name]= (RouteType)value; return;}
				if(string.Compare(name, "ServerRole")==0)
				{properties[name]= (ServerRole)value; return;}
				if(string.Compare(name, "ServerVersion")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "ServerXCapabilities")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "SessionID")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "ThirdPartyDN")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "ThirdPartyDNRole")==0)
				{properties[name]= (DNRole)value; return;}
				if(string.Compare(name, "ThirdPartyQueue")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "ThirdPartyTrunk")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "ThisDN")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "ThisDNRole")==0)
				{properties[name]= (DNRole)value; return;}
				if(string.Compare(name, "ThisQueue")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "ThisTrunk")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "Timeout")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "TransferConnID")==0)
				{properties[name]= (ConnectionId)value; return;}
				if(string.Compare(name, "TransferredNetworkCallID")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "TransferredNetworkNodeID")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "TreatmentParameters")==0)
				{properties[name]= (KeyValueCollection)value; return;}
				if(string.Compare(name, "TreatmentType")==0)
				{properties[name]= (TreatmentType)value; return;}
				if(string.Compare(name, "UserData")==0)
				{properties[name]= (KeyValueCollection)value; return;}
				if(string.Compare(name, "UserEvent")==0)
				{properties[name]= (int)value; return;}
				// XReferenceID is its own key; setting it here does not affect what
				// RetrieveReference returns.
				if(string.Compare(name, "XReferenceID")==0)
				{properties[name]= (int)value; return;}
				if(string.Compare(name, "CallUuid")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "NewCallUuid")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "OriginalCallUuid")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "PartyUuid")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "RefCallUuid")==0)
				{properties[name]= (string)value; return;}
				if(string.Compare(name, "Reliability")==0)
				{properties[name]= (Reliability)value; return;}
				if(string.Compare(name, "ServerStartTime")==0)
				{properties[name]= (long)value; return;}
				if(string.Compare(name, "EventSequenceNumber")==0)
				{properties[name]= (long)value; return;}
				if(string.Compare(name, "MediaType")==0)
				{properties[name]= (MediaType)value; return;}
				if(string.Compare(name, "LocalCallType")==0)
				{properties[name]= (CallType)value; return;}
				if(string.Compare(name, "PropagatedCallType")==0)
				{properties[name]= (CallType)value; return;}
				// The list ends here. CallHistory and Time have attrsInfo entries and properties
				// but no branch, so writing them through the indexer stores nothing; their
				// property setters store them.
				if(string.Compare(name, "SubscriptionID")==0)
				{properties[name]= (string)value; return;}
			}
		}

        /// <summary>
        /// True also for attributes still only in raw form, so Contains can be true before the
        /// indexer has parsed anything.
        /// </summary>
        public override bool Contains(string name)
        {
            // Example: raw UserData is pending and has never been read, giving false || true =
            // true. Once the UserData getter has stored a value, the first operand alone is true.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        #endregion Properties
		/// <summary>
		/// The hide and truncate flags are passed unchanged to the shared formatter.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			// This method decodes no pending attributes before delegating. The helper receives the
			// whole object together with both flags.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
