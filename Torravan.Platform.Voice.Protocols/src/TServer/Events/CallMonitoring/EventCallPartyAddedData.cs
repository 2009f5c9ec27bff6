/*
 * Holds the attributes of a call-party-added event in a name-keyed dictionary, with a typed
 * property over each name. Values can arrive through the constructors, the typed setters or the
 * string indexer, and all of them write to the same properties dictionary. A static attrsInfo
 * table is built once and describes each attribute's type and attribute info. For the twelve
 * attributes registered with a CodecAttributeInfo, the typed getter first asks the CodecLazyParser
 * to produce a missing value; the indexer does the same for any name. Absent values fall back to
 * NullValues.GetDefault for the property's type.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring
{
	/// <summary>
	/// Sealed event object in which every attribute value lives in the properties dictionary rather
	/// than in its own field. Each typed property is a thin view keyed by a string, so the indexer,
	/// Contains and the Properties dictionary all see the same data. A value stored under one path
	/// can be read back through any other path. The only per-instance state besides properties is
	/// the lazy parser and the packagers list.
	/// </summary>
	[Serializable]
    internal sealed class EventCallPartyAddedData : EventCallPartyAdded, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable 
	{
		/// <summary>
		/// Created in every constructor, because the two parameterised constructors chain to the
		/// default one. It is handed this instance, so its Parse calls can fill this object's
		/// properties. The typed getters of the codec-described attributes consult it, and so do
		/// the indexer getter and Contains.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Exposes the same parser instance the getters use, so outside code sees the state it
		/// holds rather than a fresh parser.
		/// </summary>
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		/// <summary>
		/// Forwards to TServerEnumDescription, so enum values from this event are described the
		/// same way as for other events that use that helper.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val) { return TServerEnumDescription.GetDescription(enumType, val); }
		/// <summary>
		/// Backing store for every attribute value, keyed by the exact property name, for example
		/// "ConnID" or "UserData". The default HybridDictionary compares keys case-sensitively, so
		/// "connid" is a different key. It starts as a small list and switches to a hash table as
		/// entries grow. A key that is present always wins over the lazy parser, even when its
		/// stored value is null.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Shared by all instances and filled once in the static constructor. The AttrsInfo
		/// property returns this same Hashtable, so a change made through it would be seen by every
		/// instance of the type.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Returned unchanged by CustomPackagers. Nothing in this class assigns it.
		/// </summary>
		private IList packagers; 

		/// <summary>
		/// Creates a new instance of the EventCallPartyAddedData class
		/// </summary>
		public EventCallPartyAddedData() 
		{ 
			// Runs before the body of either parameterised constructor, because both call this().
			// The field initializer for properties has already run by this point, so the parser is
			// given an object whose dictionary already exists.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Creates a new instance of the EventCallPartyAddedData class with a set of parameter properties 
		/// </summary>
		public EventCallPartyAddedData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time, string dN, long cMTimeStamp, int partyType, int partyState, int dbid, byte[] iSLinkList, string refParty, string ctrlParty, string dialedNumber, ConnectionId originConnID, ConnectionId refConnID)
			: this()
		{
			// Every argument is stored, including null strings and zero numbers. Afterwards
			// properties.Contains is true for each of these names, so the getters return the
			// passed value and never fall back to the parser or to NullValues. For example,
			// passing null for connID makes ConnID return null even if the parser could supply a
			// value.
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
			// The KeyValueCollection references for Extensions, Reasons, TreatmentParameters and
			// UserData are stored as given. A caller that later changes its collection changes
			// what this event returns.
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
			// The parameter order does not follow the key order of attrsInfo. ReferenceID, for
			// example, has an attrsInfo entry but no constructor parameter, so it stays absent
			// until it is set through the property, the indexer or UpdateReference.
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
			properties["DN"] = dN;
			properties["CMTimeStamp"] = cMTimeStamp;
			properties["PartyType"] = partyType;
			properties["PartyState"] = partyState;
			properties["Dbid"] = dbid;
			// The byte array is stored as the same reference passed in, and the ISLinkList getter
			// hands back that reference.
			properties["ISLinkList"] = iSLinkList;
			properties["RefParty"] = refParty;
			properties["CtrlParty"] = ctrlParty;
			properties["DialedNumber"] = dialedNumber;
			properties["OriginConnID"] = originConnID;
			// This is the last assignment. CallHistory and Time are stored earlier among these
			// lines, so both are present after this constructor, unlike after the default one.
			properties["RefConnID"] = refConnID;
		}

		/// <summary>
		/// Runs once per AppDomain, before first use of the type. Each entry maps the property name
		/// to an AttributeInfo giving the CLR type, a second name string, a third string and
		/// boolean flags. For eight of the types, ConnectionId, EventMask and KeyValueCollection,
		/// the entry is a CodecAttributeInfo with the codec as its generic argument. These are
		/// exactly the twelve names whose typed getters call lazyParser.
		/// </summary>
		static EventCallPartyAddedData()
		{
			// A plain Hashtable, filled here and only read afterwards by the code in this file.
			attrsInfo = new Hashtable();
			// Keys in this table must match the keys written to properties exactly. If a typed
			// property's key and its table key diverge, code that pairs a stored value with its
			// description through AttrsInfo would find no entry.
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
			// The first codec-backed entry. Registering an attribute with CodecAttributeInfo here,
			// while its getter still lacks the lazyParser check, would mean its parsed value never
			// reaches properties through that getter. Changing one side requires changing the
			// other.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnectionId values use ConnectionIdCodec. The same codec is registered for
			// FirstTransferConnID, LastTransferConnID, PreviousConnID, TransferConnID,
			// OriginConnID and RefConnID, and each of those getters follows the same lazy-parse
			// pattern.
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
			// ReferenceID is described here and has a typed property and an indexer branch. It is
			// the value that RetrieveReference and UpdateReference work with.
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
			attrsInfo["DN"] = new AttributeInfo(typeof(string), "AttributeDN", "115", false, false, true, false);
			// The key here is CMTimeStamp, matching the property and the properties key, while the
			// second argument reads AttributeTimeStamp. Lookups in this table go by the key.
			attrsInfo["CMTimeStamp"] = new AttributeInfo(typeof(long), "AttributeTimeStamp", "120", false, false, true, false);
			attrsInfo["PartyType"] = new AttributeInfo(typeof(int), "AttributePartyType", "123", false, false, true, false);
			attrsInfo["PartyState"] = new AttributeInfo(typeof(int), "AttributePartyState", "124", false, false, true, false);
			// The key Dbid matches the property name. The second argument spells it AttributeDBID,
			// so lookups must use the key casing.
			attrsInfo["Dbid"] = new AttributeInfo(typeof(int), "AttributeDBID", "111", false, false, true, false);
			attrsInfo["ISLinkList"] = new AttributeInfo(typeof(byte[]), "AttributeISLinkList", "146", false, false, true, false);
			attrsInfo["RefParty"] = new AttributeInfo(typeof(string), "AttributeRefParty", "125", false, false, true, false);
			attrsInfo["CtrlParty"] = new AttributeInfo(typeof(string), "AttributeCtrlParty", "126", false, false, true, false);
			attrsInfo["DialedNumber"] = new AttributeInfo(typeof(string), "AttributeDialedNumber", "116", false, false, true, false);
			attrsInfo["OriginConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeOriginConnID", "117", false, false, true, false);
			attrsInfo["RefConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeRefConnID", "118", false, false, true, false);
			// CallHistory and Time use the five-argument AttributeInfo constructor with different
			// flag values from the attribute entries above. Neither of them has a branch in the
			// indexer setter.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Creates a new instance of the EventCallPartyAdded class with transportable object property
		/// </summary>
		public EventCallPartyAddedData(TimeStamp time) : this()
		{ 
			// Only Time is stored, so every other getter returns its lazily parsed value or the
			// NullValues default until something sets it.
			properties["Time"] = time; 
		}

		/// <summary>
		/// Each plain getter follows one pattern. If properties holds the key, the stored object is
		/// cast to the property type; otherwise the result is NullValues.GetDefault for that type,
		/// cast the same way. For example, a fresh instance with no AccessNumber set returns the
		/// default for string. The default is neither stored nor cached, so
		/// Contains("AccessNumber") stays false.
		/// </summary>
		public override string  AccessNumber
		{ 
			get 
			{ 
				// Contains is checked before the cast, so an absent key does not reach the cast
				// and the null an IDictionary lookup yields for it.
				if (properties.Contains("AccessNumber"))
					return (string) properties["AccessNumber"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			// The setter stores without checking. Assigning null keeps the key present, so later
			// reads return null instead of the NullValues default.
			set { properties["AccessNumber"] = value; }
		}
		/// <summary>
		/// For value-type properties such as this int, the stored object must be a boxed int. The
		/// typed setter guarantees that. A value of another boxed type written directly through the
		/// Properties dictionary, such as a long, makes this getter's unboxing cast throw
		/// InvalidCastException.
		/// </summary>
		public override int  AddressInfoStatus
		{ 
			get 
			{ 
				if (properties.Contains("AddressInfoStatus"))
					return (int) properties["AddressInfoStatus"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["AddressInfoStatus"] = value; }
		}
		public override AddressInfoType  AddressInfoType
		{ 
			get 
			{ 
				if (properties.Contains("AddressInfoType"))
					return (AddressInfoType) properties["AddressInfoType"];
				else
					return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType)); 
			} 

			set { properties["AddressInfoType"] = value; }
		}
		public override AddressType  AddressType
		{ 
			get 
			{ 
				if (properties.Contains("AddressType"))
					return (AddressType) properties["AddressType"];
				else
					return (AddressType)NullValues.GetDefault(typeof(AddressType)); 
			} 

			set { properties["AddressType"] = value; }
		}
		public override string  AgentID
		{ 
			get 
			{ 
				if (properties.Contains("AgentID"))
					return (string) properties["AgentID"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["AgentID"] = value; }
		}
		public override AgentWorkMode  AgentWorkMode
		{ 
			get 
			{ 
				if (properties.Contains("AgentWorkMode"))
					return (AgentWorkMode) properties["AgentWorkMode"];
				else
					return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode)); 
			} 

			set { properties["AgentWorkMode"] = value; }
		}
		public override string  ANI
		{ 
			get 
			{ 
				if (properties.Contains("ANI"))
					return (string) properties["ANI"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["ANI"] = value; }
		}
		public override string  ApplicationName
		{ 
			get 
			{ 
				if (properties.Contains("ApplicationName"))
					return (string) properties["ApplicationName"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["ApplicationName"] = value; }
		}
		/// <summary>
		/// CallID follows the same stored-or-default pattern. A value written as this["CallID"] = 5
		/// is read back here as 5.
		/// </summary>
		public override int  CallID
		{ 
			get 
			{ 
				if (properties.Contains("CallID"))
					return (int) properties["CallID"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["CallID"] = value; }
		}
		public override CallInfoType  CallInfoType
		{ 
			get 
			{ 
				if (properties.Contains("CallInfoType"))
					return (CallInfoType) properties["CallInfoType"];
				else
					return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType)); 
			} 

			set { properties["CallInfoType"] = value; }
		}
		public override int  CallState
		{ 
			get 
			{ 
				if (properties.Contains("CallState"))
					return (int) properties["CallState"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["CallState"] = value; }
		}
		public override CallType  CallType
		{ 
			get 
			{ 
				if (properties.Contains("CallType"))
					return (CallType) properties["CallType"];
				else
					return (CallType)NullValues.GetDefault(typeof(CallType)); 
			} 

			set { properties["CallType"] = value; }
		}
		/// <summary>
		/// Capabilities is one of the codec-backed attributes, so its getter can pull the value out
		/// of the lazy parser on first read instead of only reading properties.
		/// </summary>
		public override EventMask Capabilities
		{ 
			get 
			{ 
				// Parse is called only when the parser reports the attribute and nothing is stored
				// yet. On a first read, Parse("Capabilities") runs. On a second read the key is
				// already present and the parser is skipped. A value set through the setter also
				// skips the parser for good.
				if (lazyParser.HasAttribute("Capabilities") && (!properties.Contains("Capabilities")))
					lazyParser.Parse("Capabilities");
				// Re-checked after parsing. If Parse stored nothing for this key, the getter still
				// falls back to the NullValues default instead of failing.
				if (properties.Contains("Capabilities"))
					return (EventMask) properties["Capabilities"];
				else
					return (EventMask)NullValues.GetDefault(typeof(EventMask)); 
			} 

			// Writing here takes precedence over anything the parser holds, because every later
			// read finds the key in properties first.
			set { properties["Capabilities"] = value; }
		}
		public override Cause  Cause
		{ 
			get 
			{ 
				if (properties.Contains("Cause"))
					return (Cause) properties["Cause"];
				else
					return (Cause)NullValues.GetDefault(typeof(Cause)); 
			} 

			set { properties["Cause"] = value; }
		}
		public override int  ClientID
		{ 
			get 
			{ 
				if (properties.Contains("ClientID"))
					return (int) properties["ClientID"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["ClientID"] = value; }
		}
		public override string  CollectedDigits
		{ 
			get 
			{ 
				if (properties.Contains("CollectedDigits"))
					return (string) properties["CollectedDigits"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["CollectedDigits"] = value; }
		}
		/// <summary>
		/// Same lazy pattern as Capabilities. The stored object must be a ConnectionId, which is
		/// what the getter's cast expects.
		/// </summary>
		public override ConnectionId ConnID
		{ 
			get 
			{ 
				// Suppose an instance was filled by the parser and ConnID has never been read. The
				// first get calls Parse("ConnID") and then returns properties["ConnID"]. Once
				// ConnID has been read, Contains("ConnID") is true both from properties and from
				// the parser.
				if (lazyParser.HasAttribute("ConnID") && (!properties.Contains("ConnID")))
					lazyParser.Parse("ConnID");
				if (properties.Contains("ConnID"))
					return (ConnectionId) properties["ConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			} 

			set { properties["ConnID"] = value; }
		}
		public override string  CustomerID
		{ 
			get 
			{ 
				if (properties.Contains("CustomerID"))
					return (string) properties["CustomerID"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["CustomerID"] = value; }
		}
		public override string  DNIS
		{ 
			get 
			{ 
				if (properties.Contains("DNIS"))
					return (string) properties["DNIS"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["DNIS"] = value; }
		}
		public override int  ErrorCode
		{ 
			get 
			{ 
				if (properties.Contains("ErrorCode"))
					return (int) properties["ErrorCode"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["ErrorCode"] = value; }
		}
		public override string  ErrorMessage
		{ 
			get 
			{ 
				if (properties.Contains("ErrorMessage"))
					return (string) properties["ErrorMessage"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["ErrorMessage"] = value; }
		}
		/// <summary>
		/// Extensions is lazily parsed, and the collection returned is the stored reference.
		/// Changes made to it by a caller stay in this event.
		/// </summary>
		public override KeyValueCollection Extensions
		{ 
			get 
			{ 
				if (lazyParser.HasAttribute("Extensions") && (!properties.Contains("Extensions")))
					lazyParser.Parse("Extensions");
				if (properties.Contains("Extensions"))
					return (KeyValueCollection) properties["Extensions"];
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			} 

			set { properties["Extensions"] = value; }
		}
		public override int  FileHandle
		{ 
			get 
			{ 
				if (properties.Contains("FileHandle"))
					return (int) properties["FileHandle"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["FileHandle"] = value; }
		}
		/// <summary>
		/// Lazy pattern. Each ConnectionId-typed attribute is parsed independently by name, so
		/// reading FirstTransferConnID does not parse ConnID or TransferConnID.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{ 
			get 
			{ 
				if (lazyParser.HasAttribute("FirstTransferConnID") && (!properties.Contains("FirstTransferConnID")))
					lazyParser.Parse("FirstTransferConnID");
				if (properties.Contains("FirstTransferConnID"))
					return (ConnectionId) properties["FirstTransferConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			} 

			set { properties["FirstTransferConnID"] = value; }
		}
		public override ForwardMode ForwardMode
		{ 
			get 
			{ 
				if (properties.Contains("ForwardMode"))
					return (ForwardMode) properties["ForwardMode"];
				else
					return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode)); 
			} 

			set { properties["ForwardMode"] = value; }
		}
		public override string  HomeLocation
		{ 
			get 
			{ 
				if (properties.Contains("HomeLocation"))
					return (string) properties["HomeLocation"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["HomeLocation"] = value; }
		}
		public override int  LastCollectedDigit
		{ 
			get 
			{ 
				if (properties.Contains("LastCollectedDigit"))
					return (int) properties["LastCollectedDigit"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["LastCollectedDigit"] = value; }
		}
		public override ConnectionId LastTransferConnID
		{ 
			get 
			{ 
				if (lazyParser.HasAttribute("LastTransferConnID") && (!properties.Contains("LastTransferConnID")))
					lazyParser.Parse("LastTransferConnID");
				if (properties.Contains("LastTransferConnID"))
					return (ConnectionId) properties["LastTransferConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			} 

			set { properties["LastTransferConnID"] = value; }
		}
		public override string  Location
		{ 
			get 
			{ 
				if (properties.Contains("Location"))
					return (string) properties["Location"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["Location"] = value; }
		}
		public override LocationInfoType  LocationInfoType
		{ 
			get 
			{ 
				if (properties.Contains("LocationInfoType"))
					return (LocationInfoType) properties["LocationInfoType"];
				else
					return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType)); 
			} 

			set { properties["LocationInfoType"] = value; }
		}
		public override MakeCallType  MakeCallType
		{ 
			get 
			{ 
				if (properties.Contains("MakeCallType"))
					return (MakeCallType) properties["MakeCallType"];
				else
					return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType)); 
			} 

			set { properties["MakeCallType"] = value; }
		}
		public override MonitorNextCallType  MonitorNextCallType
		{ 
			get 
			{ 
				if (properties.Contains("MonitorNextCallType"))
					return (MonitorNextCallType) properties["MonitorNextCallType"];
				else
					return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType)); 
			} 

			set { properties["MonitorNextCallType"] = value; }
		}
		/// <summary>
		/// NetworkCallID is a long both here and in attrsInfo. Values written through the indexer
		/// must be boxed longs, so this["NetworkCallID"] = 7 with an int literal throws at the
		/// indexer's cast.
		/// </summary>
		public override long  NetworkCallID
		{ 
			get 
			{ 
				if (properties.Contains("NetworkCallID"))
					return (long) properties["NetworkCallID"];
				else
					return (long)NullValues.GetDefault(typeof(long)); 
			} 

			set { properties["NetworkCallID"] = value; }
		}
		public override NetworkCallState  NetworkCallState
		{ 
			get 
			{ 
				if (properties.Contains("NetworkCallState"))
					return (NetworkCallState) properties["NetworkCallState"];
				else
					return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState)); 
			} 

			set { properties["NetworkCallState"] = value; }
		}
		public override string  NetworkDestDN
		{ 
			get 
			{ 
				if (properties.Contains("NetworkDestDN"))
					return (string) properties["NetworkDestDN"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["NetworkDestDN"] = value; }
		}
		public override NetworkDestState  NetworkDestState
		{ 
			get 
			{ 
				if (properties.Contains("NetworkDestState"))
					return (NetworkDestState) properties["NetworkDestState"];
				else
					return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState)); 
			} 

			set { properties["NetworkDestState"] = value; }
		}
		public override int  NetworkNodeID
		{ 
			get 
			{ 
				if (properties.Contains("NetworkNodeID"))
					return (int) properties["NetworkNodeID"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["NetworkNodeID"] = value; }
		}
		public override string  NetworkOrigDN
		{ 
			get 
			{ 
				if (properties.Contains("NetworkOrigDN"))
					return (string) properties["NetworkOrigDN"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["NetworkOrigDN"] = value; }
		}
		public override NetworkPartyRole  NetworkPartyRole
		{ 
			get 
			{ 
				if (properties.Contains("NetworkPartyRole"))
					return (NetworkPartyRole) properties["NetworkPartyRole"];
				else
					return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole)); 
			} 

			set { properties["NetworkPartyRole"] = value; }
		}
		public override string  OtherDN
		{ 
			get 
			{ 
				if (properties.Contains("OtherDN"))
					return (string) properties["OtherDN"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["OtherDN"] = value; }
		}
		public override DNRole  OtherDNRole
		{ 
			get 
			{ 
				if (properties.Contains("OtherDNRole"))
					return (DNRole) properties["OtherDNRole"];
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole)); 
			} 

			set { properties["OtherDNRole"] = value; }
		}
		public override string  OtherQueue
		{ 
			get 
			{ 
				if (properties.Contains("OtherQueue"))
					return (string) properties["OtherQueue"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["OtherQueue"] = value; }
		}
		public override int  OtherTrunk
		{ 
			get 
			{ 
				if (properties.Contains("OtherTrunk"))
					return (int) properties["OtherTrunk"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["OtherTrunk"] = value; }
		}
		public override string  Place
		{ 
			get 
			{ 
				if (properties.Contains("Place"))
					return (string) properties["Place"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["Place"] = value; }
		}
		public override ConnectionId PreviousConnID
		{ 
			get 
			{ 
				if (lazyParser.HasAttribute("PreviousConnID") && (!properties.Contains("PreviousConnID")))
					lazyParser.Parse("PreviousConnID");
				if (properties.Contains("PreviousConnID"))
					return (ConnectionId) properties["PreviousConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			} 

			set { properties["PreviousConnID"] = value; }
		}
		public override int  PrivateMsgID
		{ 
			get 
			{ 
				if (properties.Contains("PrivateMsgID"))
					return (int) properties["PrivateMsgID"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["PrivateMsgID"] = value; }
		}
		/// <summary>
		/// Reasons uses the same KeyValueCodec lazy path as Extensions, TreatmentParameters and
		/// UserData.
		/// </summary>
		public override KeyValueCollection Reasons
		{ 
			get 
			{ 
				if (lazyParser.HasAttribute("Reasons") && (!properties.Contains("Reasons")))
					lazyParser.Parse("Reasons");
				if (properties.Contains("Reasons"))
					return (KeyValueCollection) properties["Reasons"];
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			} 

			set { properties["Reasons"] = value; }
		}
		public override string  RemoteDN
		{ 
			get 
			{ 
				if (properties.Contains("RemoteDN"))
					return (string) properties["RemoteDN"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["RemoteDN"] = value; }
		}
		/// <summary>
		/// ReferenceID is absent after both parameterised constructors unless it is set later.
		/// RetrieveReference tells absence apart from a stored value by checking the key, not by
		/// comparing with the default.
		/// </summary>
		public override int ReferenceID
		{ 
			get 
			{ 
				if (properties.Contains("ReferenceID"))
					return (int) properties["ReferenceID"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["ReferenceID"] = value; }
		}
		public override ServerRole RegistrationCode
		{ 
			get 
			{ 
				if (properties.Contains("RegistrationCode"))
					return (ServerRole) properties["RegistrationCode"];
				else
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole)); 
			} 

			set { properties["RegistrationCode"] = value; }
		}
		public override RouteType RouteType
		{ 
			get 
			{ 
				if (properties.Contains("RouteType"))
					return (RouteType) properties["RouteType"];
				else
					return (RouteType)NullValues.GetDefault(typeof(RouteType)); 
			} 

			set { properties["RouteType"] = value; }
		}
		public override ServerRole ServerRole
		{ 
			get 
			{ 
				if (properties.Contains("ServerRole"))
					return (ServerRole) properties["ServerRole"];
				else
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole)); 
			} 

			set { properties["ServerRole"] = value; }
		}
		public override string  ServerVersion
		{ 
			get 
			{ 
				if (properties.Contains("ServerVersion"))
					return (string) properties["ServerVersion"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["ServerVersion"] = value; }
		}
		public override string  ServerXCapabilities
		{ 
			get 
			{ 
				if (properties.Contains("ServerXCapabilities"))
					return (string) properties["ServerXCapabilities"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["ServerXCapabilities"] = value; }
		}
		public override int  SessionID
		{ 
			get 
			{ 
				if (properties.Contains("SessionID"))
					return (int) properties["SessionID"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["SessionID"] = value; }
		}
		public override string  ThirdPartyDN
		{ 
			get 
			{ 
				if (properties.Contains("ThirdPartyDN"))
					return (string) properties["ThirdPartyDN"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["ThirdPartyDN"] = value; }
		}
		public override DNRole  ThirdPartyDNRole
		{ 
			get 
			{ 
				if (properties.Contains("ThirdPartyDNRole"))
					return (DNRole) properties["ThirdPartyDNRole"];
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole)); 
			} 

			set { properties["ThirdPartyDNRole"] = value; }
		}
		public override string  ThirdPartyQueue
		{ 
			get 
			{ 
				if (properties.Contains("ThirdPartyQueue"))
					return (string) properties["ThirdPartyQueue"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["ThirdPartyQueue"] = value; }
		}
		public override int  ThirdPartyTrunk
		{ 
			get 
			{ 
				if (properties.Contains("ThirdPartyTrunk"))
					return (int) properties["ThirdPartyTrunk"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["ThirdPartyTrunk"] = value; }
		}
		public override string  ThisDN
		{ 
			get 
			{ 
				if (properties.Contains("ThisDN"))
					return (string) properties["ThisDN"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["ThisDN"] = value; }
		}
		public override DNRole  ThisDNRole
		{ 
			get 
			{ 
				if (properties.Contains("ThisDNRole"))
					return (DNRole) properties["ThisDNRole"];
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole)); 
			} 

			set { properties["ThisDNRole"] = value; }
		}
		public override string  ThisQueue
		{ 
			get 
			{ 
				if (properties.Contains("ThisQueue"))
					return (string) properties["ThisQueue"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["ThisQueue"] = value; }
		}
		public override int  ThisTrunk
		{ 
			get 
			{ 
				if (properties.Contains("ThisTrunk"))
					return (int) properties["ThisTrunk"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["ThisTrunk"] = value; }
		}
		public override int  Timeout
		{ 
			get 
			{ 
				if (properties.Contains("Timeout"))
					return (int) properties["Timeout"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["Timeout"] = value; }
		}
		public override ConnectionId TransferConnID
		{ 
			get 
			{ 
				if (lazyParser.HasAttribute("TransferConnID") && (!properties.Contains("TransferConnID")))
					lazyParser.Parse("TransferConnID");
				if (properties.Contains("TransferConnID"))
					return (ConnectionId) properties["TransferConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			} 

			set { properties["TransferConnID"] = value; }
		}
		/// <summary>
		/// TransferredNetworkCallID is an int here and in attrsInfo, while NetworkCallID is a long.
		/// Writes through the indexer must box the matching type for each.
		/// </summary>
		public override int  TransferredNetworkCallID
		{ 
			get 
			{ 
				if (properties.Contains("TransferredNetworkCallID"))
					return (int) properties["TransferredNetworkCallID"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["TransferredNetworkCallID"] = value; }
		}
		public override int  TransferredNetworkNodeID
		{ 
			get 
			{ 
				if (properties.Contains("TransferredNetworkNodeID"))
					return (int) properties["TransferredNetworkNodeID"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["TransferredNetworkNodeID"] = value; }
		}
		public override KeyValueCollection TreatmentParameters
		{ 
			get 
			{ 
				if (lazyParser.HasAttribute("TreatmentParameters") && (!properties.Contains("TreatmentParameters")))
					lazyParser.Parse("TreatmentParameters");
				if (properties.Contains("TreatmentParameters"))
					return (KeyValueCollection) properties["TreatmentParameters"];
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			} 

			set { properties["TreatmentParameters"] = value; }
		}
		public override TreatmentType TreatmentType
		{ 
			get 
			{ 
				if (properties.Contains("TreatmentType"))
					return (TreatmentType) properties["TreatmentType"];
				else
					return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType)); 
			} 

			set { properties["TreatmentType"] = value; }
		}
		/// <summary>
		/// UserData follows the lazy path. Setting it to null stores a present-but-null key, after
		/// which the parser is never consulted for UserData again on this instance.
		/// </summary>
		public override KeyValueCollection UserData
		{ 
			get 
			{ 
				// The same two-step test as the other codec-backed getters. HasAttribute is asked
				// first, so an attribute the parser does not know never triggers Parse.
				if (lazyParser.HasAttribute("UserData") && (!properties.Contains("UserData")))
					lazyParser.Parse("UserData");
				if (properties.Contains("UserData"))
					return (KeyValueCollection) properties["UserData"];
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			} 

			set { properties["UserData"] = value; }
		}
		public override int UserEvent
		{ 
			get 
			{ 
				if (properties.Contains("UserEvent"))
					return (int) properties["UserEvent"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["UserEvent"] = value; }
		}
		public override int  XReferenceID
		{ 
			get 
			{ 
				if (properties.Contains("XReferenceID"))
					return (int) properties["XReferenceID"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["XReferenceID"] = value; }
		}
		public override string CallUuid
		{ 
			get 
			{ 
				if (properties.Contains("CallUuid"))
					return (string) properties["CallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["CallUuid"] = value; }
		}
		public override string NewCallUuid
		{ 
			get 
			{ 
				if (properties.Contains("NewCallUuid"))
					return (string) properties["NewCallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["NewCallUuid"] = value; }
		}
		public override string OriginalCallUuid
		{ 
			get 
			{ 
				if (properties.Contains("OriginalCallUuid"))
					return (string) properties["OriginalCallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["OriginalCallUuid"] = value; }
		}
		public override string PartyUuid
		{ 
			get 
			{ 
				if (properties.Contains("PartyUuid"))
					return (string) properties["PartyUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["PartyUuid"] = value; }
		}
		public override string RefCallUuid
		{ 
			get 
			{ 
				if (properties.Contains("RefCallUuid"))
					return (string) properties["RefCallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["RefCallUuid"] = value; }
		}
		public override Reliability Reliability
		{ 
			get 
			{ 
				if (properties.Contains("Reliability"))
					return (Reliability) properties["Reliability"];
				else
					return (Reliability)NullValues.GetDefault(typeof(Reliability)); 
			} 

			set { properties["Reliability"] = value; }
		}
		public override long ServerStartTime
		{ 
			get 
			{ 
				if (properties.Contains("ServerStartTime"))
					return (long) properties["ServerStartTime"];
				else
					return (long)NullValues.GetDefault(typeof(long)); 
			} 

			set { properties["ServerStartTime"] = value; }
		}
		public override long EventSequenceNumber
		{ 
			get 
			{ 
				if (properties.Contains("EventSequenceNumber"))
					return (long) properties["EventSequenceNumber"];
				else
					return (long)NullValues.GetDefault(typeof(long)); 
			} 

			set { properties["EventSequenceNumber"] = value; }
		}
		public override MediaType MediaType
		{ 
			get 
			{ 
				if (properties.Contains("MediaType"))
					return (MediaType) properties["MediaType"];
				else
					return (MediaType)NullValues.GetDefault(typeof(MediaType)); 
			} 

			set { properties["MediaType"] = value; }
		}
		public override CallType LocalCallType
		{ 
			get 
			{ 
				if (properties.Contains("LocalCallType"))
					return (CallType) properties["LocalCallType"];
				else
					return (CallType)NullValues.GetDefault(typeof(CallType)); 
			} 

			set { properties["LocalCallType"] = value; }
		}
		public override CallType PropagatedCallType
		{ 
			get 
			{ 
				if (properties.Contains("PropagatedCallType"))
					return (CallType) properties["PropagatedCallType"];
				else
					return (CallType)NullValues.GetDefault(typeof(CallType)); 
			} 

			set { properties["PropagatedCallType"] = value; }
		}
		public override string SubscriptionID
		{ 
			get 
			{ 
				if (properties.Contains("SubscriptionID"))
					return (string) properties["SubscriptionID"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["SubscriptionID"] = value; }
		}
		/// <summary>
		/// CallHistory has no lazyParser check and no indexer-setter branch. Its value comes only
		/// from the full constructor, this setter or the Properties dictionary.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{ 
			get 
			{ 
				if (properties.Contains("CallHistory"))
					return (CallHistoryInfo) properties["CallHistory"];
				else
					return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo)); 
			} 

			set { properties["CallHistory"] = value; }
		}
		/// <summary>
		/// Time is set by the TimeStamp constructor and the full constructor. Like CallHistory, it
		/// cannot be assigned through the string indexer.
		/// </summary>
		public override TimeStamp Time
		{ 
			get 
			{ 
				if (properties.Contains("Time"))
					return (TimeStamp) properties["Time"];
				else
					return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp)); 
			} 

			set { properties["Time"] = value; }
		}
		public override string  DN
		{ 
			get 
			{ 
				if (properties.Contains("DN"))
					return (string) properties["DN"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["DN"] = value; }
		}
		/// <summary>
		/// CMTimeStamp is a long. The indexer setter casts to long, so the boxed value passed there
		/// must be a long.
		/// </summary>
		public override long  CMTimeStamp
		{ 
			get 
			{ 
				if (properties.Contains("CMTimeStamp"))
					return (long) properties["CMTimeStamp"];
				else
					return (long)NullValues.GetDefault(typeof(long)); 
			} 

			set { properties["CMTimeStamp"] = value; }
		}
		public override int  PartyType
		{ 
			get 
			{ 
				if (properties.Contains("PartyType"))
					return (int) properties["PartyType"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["PartyType"] = value; }
		}
		public override int  PartyState
		{ 
			get 
			{ 
				if (properties.Contains("PartyState"))
					return (int) properties["PartyState"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["PartyState"] = value; }
		}
		public override int  Dbid
		{ 
			get 
			{ 
				if (properties.Contains("Dbid"))
					return (int) properties["Dbid"];
				else
					return (int)NullValues.GetDefault(typeof(int)); 
			} 

			set { properties["Dbid"] = value; }
		}
		/// <summary>
		/// The array is returned without copying, so changes to its elements are visible to every
		/// later reader.
		/// </summary>
		public override byte[] ISLinkList
		{ 
			get 
			{ 
				if (properties.Contains("ISLinkList"))
					return (byte[]) properties["ISLinkList"];
				else
					return (byte[])NullValues.GetDefault(typeof(byte[])); 
			} 

			set { properties["ISLinkList"] = value; }
		}
		public override string  RefParty
		{ 
			get 
			{ 
				if (properties.Contains("RefParty"))
					return (string) properties["RefParty"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["RefParty"] = value; }
		}
		public override string  CtrlParty
		{ 
			get 
			{ 
				if (properties.Contains("CtrlParty"))
					return (string) properties["CtrlParty"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["CtrlParty"] = value; }
		}
		public override string  DialedNumber
		{ 
			get 
			{ 
				if (properties.Contains("DialedNumber"))
					return (string) properties["DialedNumber"];
				else
					return (string)NullValues.GetDefault(typeof(string)); 
			} 

			set { properties["DialedNumber"] = value; }
		}
		/// <summary>
		/// Lazy pattern, the same as RefConnID below. These two are the last of the twelve
		/// codec-backed getters.
		/// </summary>
		public override ConnectionId OriginConnID
		{ 
			get 
			{ 
				if (lazyParser.HasAttribute("OriginConnID") && (!properties.Contains("OriginConnID")))
					lazyParser.Parse("OriginConnID");
				if (properties.Contains("OriginConnID"))
					return (ConnectionId) properties["OriginConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			} 

			set { properties["OriginConnID"] = value; }
		}
		public override ConnectionId RefConnID
		{ 
			get 
			{ 
				if (lazyParser.HasAttribute("RefConnID") && (!properties.Contains("RefConnID")))
					lazyParser.Parse("RefConnID");
				if (properties.Contains("RefConnID"))
					return (ConnectionId) properties["RefConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			} 

			set { properties["RefConnID"] = value; }
		}
		/// <summary>
		/// Exposes the live backing dictionary. Writes through it skip the indexer's type casts,
		/// and a value of the wrong type only fails later, at a typed getter's cast.
		/// </summary>
		public IDictionary Properties
		{ 
			get { return properties; }
		}
		/// <summary>
		/// Returns the shared static table, not a copy.
		/// </summary>
		public IDictionary AttrsInfo
		{ 
			get { return attrsInfo; }
		}
		/// <summary>
		/// Explicit interface implementation, used only when the object is accessed as
		/// IEndpointSupport.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			// The getter returns the Endpoint property, while the setter writes end_point
			// directly.
			get { return Endpoint; }
			set { end_point = value; }
		}

		/// <summary>
		/// Stores the descriptor as given. Null is not rejected.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
		/// Writes protId, replacing any earlier value.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		/// <summary>
		/// Returns the packagers field as it currently is.
		/// </summary>
		public IList CustomPackagers
		{
			get { return packagers; }
		}

		/// <summary>
		/// Returns null when no ReferenceID key exists. Otherwise it returns the boxed int from the
		/// ReferenceID getter. A ReferenceID stored explicitly as 0 is therefore returned as 0, not
		/// null.
		/// </summary>
		public object RetrieveReference()
		{
			// The key check comes before the getter, so an unset reference yields null rather than
			// the NullValues default for int.
			if (! properties.Contains("ReferenceID")) return null;
			return ReferenceID;
		}

		/// <summary>
		/// Counterpart of RetrieveReference. A null reference leaves the current ReferenceID
		/// untouched. Any other value must be a boxed int: passing a boxed long throws
		/// InvalidCastException at the unboxing cast.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null) return;
			// Goes through the ReferenceID setter, so the value lands in properties under
			// "ReferenceID" and RetrieveReference returns it afterwards.
			ReferenceID = (int) reference;
		}

		/// <summary>
		/// Name-based access to the same properties dictionary. The getter adds lazy parsing for
		/// any name the parser knows. The setter accepts only the listed names and casts each value
		/// to that attribute's type before storing it.
		/// </summary>
		public override object this[string name] 
		{
			get 
			{ 
				// A stored value is returned as-is, even a null, and the parser is not consulted.
				if (properties.Contains(name))
					return properties[name];
				// Unlike the typed getters, this step applies to any name, not only the twelve
				// codec-backed ones. A name the parser knows is parsed here even if its typed
				// getter never calls Parse.
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);
				// For a name that is neither stored nor produced by Parse, the HybridDictionary
				// lookup returns null. No NullValues default is applied here, so this["CallID"] on
				// a fresh instance gives null while the CallID property gives the default.
				return properties[name];
			}
			// A linear chain of ordinal-free String.Compare tests. A name is matched only by
			// exact, case-sensitive text, and later names such as RefConnID are reached only after
			// every earlier comparison fails. Each branch returns once it has stored the value.
			set 
			{ 
				// The cast runs before the store. A value of the wrong type throws
				// InvalidCastException, and properties is left unchanged for that name.
				if (String.Compare(name, "AccessNumber") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "AddressInfoStatus") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "AddressInfoType") == 0)
				{ 
					properties[name] = (AddressInfoType)value;
					return; 
				} 
				if (String.Compare(name, "AddressType") == 0)
				{ 
					properties[name] = (AddressType)value;
					return; 
				} 
				if (String.Compare(name, "AgentID") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "AgentWorkMode") == 0)
				{ 
					properties[name] = (AgentWorkMode)value;
					return; 
				} 
				if (String.Compare(name, "ANI") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "ApplicationName") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				// Value-type branches unbox. For example, this["CallID"] = 5 stores 5, while
				// this["CallID"] = 5L throws because a boxed long cannot be unboxed as int, and
				// this["CallID"] = null throws NullReferenceException. For reference-type
				// branches, such as the string branch above, null passes the cast and is stored.
				if (String.Compare(name, "CallID") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "CallInfoType") == 0)
				{ 
					properties[name] = (CallInfoType)value;
					return; 
				} 
				if (String.Compare(name, "CallState") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "CallType") == 0)
				{ 
					properties[name] = (CallType)value;
					return; 
				} 
				if (String.Compare(name, "Capabilities") == 0)
				{ 
					properties[name] = (EventMask)value;
					return; 
				} 
				if (String.Compare(name, "Cause") == 0)
				{ 
					properties[name] = (Cause)value;
					return; 
				} 
				if (String.Compare(name, "ClientID") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "CollectedDigits") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "ConnID") == 0)
				{ 
					properties[name] = (ConnectionId)value;
					return; 
				} 
				if (String.Compare(name, "CustomerID") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "DNIS") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "ErrorCode") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "ErrorMessage") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "Extensions") == 0)
				{ 
					properties[name] = (KeyValueCollection)value;
					return; 
				} 
				if (String.Compare(name, "FileHandle") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "FirstTransferConnID") == 0)
				{ 
					properties[name] = (ConnectionId)value;
					return; 
				} 
				if (String.Compare(name, "ForwardMode") == 0)
				{ 
					properties[name] = (ForwardMode)value;
					return; 
				} 
				if (String.Compare(name, "HomeLocation") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "LastCollectedDigit") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "LastTransferConnID") == 0)
				{ 
					properties[name] = (ConnectionId)value;
					return; 
				} 
				if (String.Compare(name, "Location") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "LocationInfoType") == 0)
				{ 
					properties[name] = (LocationInfoType)value;
					return; 
				} 
				if (String.Compare(name, "MakeCallType") == 0)
				{ 
					properties[name] = (MakeCallType)value;
					return; 
				} 
				if (String.Compare(name, "MonitorNextCallType") == 0)
				{ 
					properties[name] = (MonitorNextCallType)value;
					return; 
				} 
				if (String.Compare(name, "NetworkCallID") == 0)
				{ 
					properties[name] = (long)value;
					return; 
				} 
				if (String.Compare(name, "NetworkCallState") == 0)
				{ 
					properties[name] = (NetworkCallState)value;
					return; 
				} 
				if (String.Compare(name, "NetworkDestDN") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "NetworkDestState") == 0)
				{ 
					properties[name] = (NetworkDestState)value;
					return; 
				} 
				if (String.Compare(name, "NetworkNodeID") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "NetworkOrigDN") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "NetworkPartyRole") == 0)
				{ 
					properties[name] = (NetworkPartyRole)value;
					return; 
				} 
				if (String.Compare(name, "OtherDN") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "OtherDNRole") == 0)
				{ 
					properties[name] = (DNRole)value;
					return; 
				} 
				if (String.Compare(name, "OtherQueue") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "OtherTrunk") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "Place") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "PreviousConnID") == 0)
				{ 
					properties[name] = (ConnectionId)value;
					return; 
				} 
				if (String.Compare(name, "PrivateMsgID") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "Reasons") == 0)
				{ 
					properties[name] = (KeyValueCollection)value;
					return; 
				} 
				if (String.Compare(name, "RemoteDN") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				// ReferenceID can be set through the indexer, and RetrieveReference then sees it
				// because both use the "ReferenceID" key.
				if (String.Compare(name, "ReferenceID") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "RegistrationCode") == 0)
				{ 
					properties[name] = (ServerRole)value;
					return; 
				} 
				if (String.Compare(name, "RouteType") == 0)
				{ 
					properties[name] = (RouteType)value;
					return; 
				} 
				if (String.Compare(name, "ServerRole") == 0)
				{ 
					properties[name] = (ServerRole)value;
					return; 
				} 
				if (String.Compare(name, "ServerVersion") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "ServerXCapabilities") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "SessionID") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "ThirdPartyDN") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "ThirdPartyDNRole") == 0)
				{ 
					properties[name] = (DNRole)value;
					return; 
				} 
				if (String.Compare(name, "ThirdPartyQueue") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "ThirdPartyTrunk") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "ThisDN") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "ThisDNRole") == 0)
				{ 
					properties[name] = (DNRole)value;
					return; 
				} 
				if (String.Compare(name, "ThisQueue") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "ThisTrunk") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "Timeout") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "TransferConnID") == 0)
				{ 
					properties[name] = (ConnectionId)value;
					return; 
				} 
				if (String.Compare(name, "TransferredNetworkCallID") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "TransferredNetworkNodeID") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "TreatmentParameters") == 0)
				{ 
					properties[name] = (KeyValueCollection)value;
					return; 
				} 
				if (String.Compare(name, "TreatmentType") == 0)
				{ 
					properties[name] = (TreatmentType)value;
					return; 
				} 
				if (String.Compare(name, "UserData") == 0)
				{ 
					properties[name] = (KeyValueCollection)value;
					return; 
				} 
				if (String.Compare(name, "UserEvent") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "XReferenceID") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "CallUuid") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "NewCallUuid") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "OriginalCallUuid") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "PartyUuid") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "RefCallUuid") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "Reliability") == 0)
				{ 
					properties[name] = (Reliability)value;
					return; 
				} 
				if (String.Compare(name, "ServerStartTime") == 0)
				{ 
					properties[name] = (long)value;
					return; 
				} 
				if (String.Compare(name, "EventSequenceNumber") == 0)
				{ 
					properties[name] = (long)value;
					return; 
				} 
				if (String.Compare(name, "MediaType") == 0)
				{ 
					properties[name] = (MediaType)value;
					return; 
				} 
				if (String.Compare(name, "LocalCallType") == 0)
				{ 
					properties[name] = (CallType)value;
					return; 
				} 
				if (String.Compare(name, "PropagatedCallType") == 0)
				{ 
					properties[name] = (CallType)value;
					return; 
				} 
				if (String.Compare(name, "SubscriptionID") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "DN") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "CMTimeStamp") == 0)
				{ 
					properties[name] = (long)value;
					return; 
				} 
				if (String.Compare(name, "PartyType") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "PartyState") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				if (String.Compare(name, "Dbid") == 0)
				{ 
					properties[name] = (int)value;
					return; 
				} 
				// The cast to byte[] keeps the same array reference. It does not copy the data.
				if (String.Compare(name, "ISLinkList") == 0)
				{ 
					properties[name] = (byte[])value;
					return; 
				} 
				if (String.Compare(name, "RefParty") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "CtrlParty") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "DialedNumber") == 0)
				{ 
					properties[name] = (string)value;
					return; 
				} 
				if (String.Compare(name, "OriginConnID") == 0)
				{ 
					properties[name] = (ConnectionId)value;
					return; 
				} 
				// The final branch. Any name that matched none of the comparisons, including Time,
				// CallHistory or a misspelled name, falls past it and stores nothing, with no
				// exception.
				if (String.Compare(name, "RefConnID") == 0)
				{ 
					properties[name] = (ConnectionId)value;
				} 
			}
		}
		/// <summary>
		/// Reports whether a value is stored or could be parsed, without parsing anything. It can
		/// be true for a name whose indexer read would parse it, and false for an attribute whose
		/// typed getter returns a non-null default.
		/// </summary>
		public override bool Contains(string name)
		{
			// properties is checked first, so a stored key answers true without querying the
			// parser.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		/// <summary>
		/// Delegates formatting to ToStringHelper and passes the hide and truncate flags through
		/// unchanged. Whether it reads attribute values through properties or the accessors, and so
		/// whether it triggers lazy parsing, depends on that helper.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
