/*
 * Holds the attributes of a treatment-end telephony event in one dictionary keyed by attribute
 * name. Typed property overrides, a string indexer and a static metadata table all use the same
 * key spellings. Values come from the constructors and setters or, for ten codec-backed
 * attributes, from a CodecLazyParser bound to this instance; that parser is asked to decode an
 * attribute only when it is first read and the dictionary does not yet hold it. Typed getters fall
 * back to NullValues.GetDefault for absent keys, while the indexer returns the raw dictionary
 * lookup. ReferenceID supports reference round-tripping, and a few setters store the endpoint,
 * protocol description and protocol id.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Sealed event type that overrides every abstract attribute property of EventTreatmentEnd with
	/// a dictionary-backed implementation. It adds the interfaces the protocol layer uses for data
	/// access, endpoints, protocol metadata, protocol ids and references.
	/// </summary>
	[Serializable]
	internal sealed class EventTreatmentEndData : EventTreatmentEnd, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Exposes the same parser instance that the lazy getters, the indexer getter and Contains
		/// consult. Whatever is fed to it determines which attributes report as available before
		/// they are decoded.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		/// <summary>
		/// Delegates enum-to-text lookup to TServerEnumDescription, passing the enum type and the
		/// raw integer value unchanged, so descriptions come from that shared table rather than
		/// from this class.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}
		
#region Attributes

		/// <summary>
		/// Single store for every attribute value, keyed by the exact property name, such as
		/// "ConnID" or "UserData". HybridDictionary keys are case-sensitive here, so "ANI" and
		/// "Ani" would be different entries. A key that is present with a null value still counts
		/// as present for Contains and for the typed getters.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Created once per instance with a back reference to this object, and never replaced. The
		/// ten codec-backed getters, the indexer getter and Contains depend on it being non-null.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Static metadata shared by all instances, keyed by the same names as properties. It is
		/// filled once in the static constructor before any instance or static member is used.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private ArrayList packagers;

#endregion

#region Constructors

		/// <summary>
		/// Builds an empty event: properties starts with no keys, so every typed getter returns its
		/// NullValues default until a value is set or lazily parsed.
		/// </summary>
		public EventTreatmentEndData()
		{
			// Binds the parser to this instance; the other constructors chain here through this()
			// so every instance gets its parser before any property is written.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Chains to the parameterless constructor first so lazyParser exists, then stores every
		/// argument under its property name. It writes 86 keys in all but not ReferenceID, so
		/// RetrieveReference returns null on such an object until ReferenceID is set.
		/// </summary>
		public EventTreatmentEndData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time) : this()
		{
			// Every key is written even when the argument is null, so Contains("AccessNumber")
			// becomes true and the getter returns the stored null rather than the NullValues
			// default.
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
			// Because ConnID is now present in properties, its getter will never consult
			// lazyParser on this instance; the same holds for every codec-backed attribute written
			// in this constructor.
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
			// Stored as a boxed long; the NetworkCallID getter unboxes with (long), so only a long
			// may sit under this key.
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
			// RegistrationCode is typed as ServerRole, the same enum as ServerRole below, and is
			// stored boxed as that enum.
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
			// Stores the caller's KeyValueCollection reference; later changes the caller makes to
			// that collection are visible through TreatmentParameters.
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
			// ServerStartTime and EventSequenceNumber are boxed longs; reading either through a
			// cast to int would throw, so callers must unbox with long.
			properties["ServerStartTime"] = serverStartTime;
			properties["EventSequenceNumber"] = eventSequenceNumber;
			properties["MediaType"] = mediaType;
			properties["LocalCallType"] = localCallType;
			properties["PropagatedCallType"] = propagatedCallType;
			properties["SubscriptionID"] = subscriptionID;
			// CallHistory and Time are stored like the other attributes, but the indexer setter
			// has no branch for them; they can be changed only through their typed setters or
			// Properties.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
		}

		/// <summary>
		/// Runs once before first use of the type and fills the shared attribute table. Each entry
		/// pairs an attribute name with its CLR type, a wire attribute name and a string key.
		/// </summary>
		static EventTreatmentEndData()
		{
			// Assigned here rather than at declaration so the table is built and filled in one
			// place before any instance reads AttrsInfo.
			attrsInfo = new Hashtable();
			// Plain AttributeInfo entries carry the value type, the wire attribute name, a string
			// key and four boolean flags; every entry in this block passes the flags as false,
			// false, true, false.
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
			// CodecAttributeInfo entries name a codec type as a generic argument. The ten such
			// entries, for Capabilities, five connection ids, and Extensions, Reasons,
			// TreatmentParameters and UserData, are exactly the attributes whose typed getters ask
			// lazyParser to decode on first read.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<Voice.Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnectionId attributes (ConnID, FirstTransferConnID, LastTransferConnID,
			// PreviousConnID, TransferConnID) all share ConnectionIdCodec from the voice protocol
			// internals.
			attrsInfo["ConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			// KeyValueCollection attributes (Extensions, Reasons, TreatmentParameters, UserData)
			// use KeyValueCodec from the commons namespace rather than a voice-specific codec.
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			// NetworkCallID is declared as long here and in its property, while
			// TransferredNetworkCallID below is int; the indexer setter and getters follow these
			// same types.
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
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID appears in the metadata even though the long constructor never writes
			// it; it is stored only through the ReferenceID setter, the indexer or
			// UpdateReference.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			// RegistrationCode is registered with the ServerRole enum type, matching its property
			// and constructor parameter.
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
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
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

			// CallHistory and Time use a five-argument overload with an empty string key and two
			// booleans, unlike the attribute entries above.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof (CallHistoryInfo), "CallHistory", "", false, true);
			// Time is registered here under the key "Time", the same name the timestamp
			// constructor and the Time property use.
			attrsInfo["Time"] = new AttributeInfo(typeof (TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Lightweight constructor that chains to this() for the parser, then records only the
		/// timestamp; every other attribute starts absent.
		/// </summary>
		public EventTreatmentEndData(TimeStamp time) : this()
		{
			// Only "Time" becomes present, so Contains reports other names only if lazyParser has
			// them, and ReferenceID stays absent.
			properties["Time"] = time;
		}

#endregion

#region Properties

		/// <summary>
		/// Typical plain property: the getter returns the stored value when the key exists and
		/// otherwise the NullValues default for string; the setter simply overwrites the key.
		/// </summary>
		public override string AccessNumber
		{
			get
			{
				// Contains is checked first because HybridDictionary returns null for a missing
				// key, and the cast would give null rather than the configured default.
				if (properties.Contains("AccessNumber"))
					return (string)properties["AccessNumber"];
				// The default comes from NullValues.GetDefault for the declared type, so absent
				// attributes report whatever that shared helper defines rather than a value chosen
				// here.
				return (string)NullValues.GetDefault(typeof(string));
			}
			// No validation or type conversion: assigning null stores a present key with a null
			// value, which Contains then reports as present.
			set
			{
				properties["AccessNumber"] = value;
				
			}
		}
		/// <summary>
		/// Value-typed getter: the stored object is unboxed with (int), so the key must hold a
		/// boxed int; a boxed long written through Properties would throw InvalidCastException
		/// here.
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
				if (properties.Contains("AddressInfoStatus"))
					return (int)properties["AddressInfoStatus"];
				// Casting the result of NullValues.GetDefault to int means that helper must return
				// a boxed int for typeof(int) when the key is absent.
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["AddressInfoStatus"] = value;
				
			}
		}
		public override AddressInfoType AddressInfoType
		{
			get
			{
				if (properties.Contains("AddressInfoType"))
					return (AddressInfoType)properties["AddressInfoType"];
				return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			}
			set
			{
				properties["AddressInfoType"] = value;
				
			}
		}
		public override AddressType AddressType
		{
			get
			{
				if (properties.Contains("AddressType"))
					return (AddressType)properties["AddressType"];
				return (AddressType)NullValues.GetDefault(typeof(AddressType));
			}
			set
			{
				properties["AddressType"] = value;
				
			}
		}
		public override string AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
					return (string)properties["AgentID"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["AgentID"] = value;
				
			}
		}
		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				if (properties.Contains("AgentWorkMode"))
					return (AgentWorkMode)properties["AgentWorkMode"];
				return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set
			{
				properties["AgentWorkMode"] = value;
				
			}
		}
		public override string ANI
		{
			get
			{
				if (properties.Contains("ANI"))
					return (string)properties["ANI"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ANI"] = value;
				
			}
		}
		public override string ApplicationName
		{
			get
			{
				if (properties.Contains("ApplicationName"))
					return (string)properties["ApplicationName"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ApplicationName"] = value;
				
			}
		}
		public override int CallID
		{
			get
			{
				if (properties.Contains("CallID"))
					return (int)properties["CallID"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["CallID"] = value;
				
			}
		}
		public override CallInfoType CallInfoType
		{
			get
			{
				if (properties.Contains("CallInfoType"))
					return (CallInfoType)properties["CallInfoType"];
				return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			}
			set
			{
				properties["CallInfoType"] = value;
				
			}
		}
		public override int CallState
		{
			get
			{
				if (properties.Contains("CallState"))
					return (int)properties["CallState"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["CallState"] = value;
				
			}
		}
		public override CallType CallType
		{
			get
			{
				if (properties.Contains("CallType"))
					return (CallType)properties["CallType"];
				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				properties["CallType"] = value;
				
			}
		}
		/// <summary>
		/// First of ten lazily decoded properties. On a read, if the parser holds Capabilities and
		/// the dictionary does not, it is asked to decode it first; later reads use the dictionary
		/// directly.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
				// Both checks are needed: without !Contains every read would reparse, and without
				// HasAttribute Parse would be asked for an attribute the parser lacks.
				if (lazyParser.HasAttribute("Capabilities") && (!properties.Contains("Capabilities")))
				{
					// Parsing happens here on the read path, so any decoding failure surfaces from
					// this getter rather than when the event was received.
					lazyParser.Parse("Capabilities");
				}
				// After Parse the value is read only from properties; if Parse placed nothing
				// there, the getter falls through to the NullValues default.
				if (properties.Contains("Capabilities"))
					return (EventMask)properties["Capabilities"];
				return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			// Setting before the first read makes the key present, so the encoded value held by
			// the parser is never decoded through this getter and the assigned value wins.
			set
			{
				properties["Capabilities"] = value;
				
			}
		}
		public override Cause Cause
		{
			get
			{
				if (properties.Contains("Cause"))
					return (Cause)properties["Cause"];
				return (Cause)NullValues.GetDefault(typeof(Cause));
			}
			set
			{
				properties["Cause"] = value;
				
			}
		}
		public override int ClientID
		{
			get
			{
				if (properties.Contains("ClientID"))
					return (int)properties["ClientID"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ClientID"] = value;
				
			}
		}
		public override string CollectedDigits
		{
			get
			{
				if (properties.Contains("CollectedDigits"))
					return (string)properties["CollectedDigits"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CollectedDigits"] = value;
				
			}
		}
		/// <summary>
		/// Lazily decoded ConnectionId: on first read with the key absent and the parser holding
		/// "ConnID", the parser is invoked, then the value comes from properties or the NullValues
		/// default.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				// Same guard pattern as Capabilities: once ConnID is in properties, whether by
				// parsing, a setter or the long constructor, the parser is not consulted again.
				if (lazyParser.HasAttribute("ConnID") && (!properties.Contains("ConnID")))
				{
					lazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
					return (ConnectionId)properties["ConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["ConnID"] = value;
				
			}
		}
		public override string CustomerID
		{
			get
			{
				if (properties.Contains("CustomerID"))
					return (string)properties["CustomerID"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CustomerID"] = value;
				
			}
		}
		public override string DNIS
		{
			get
			{
				if (properties.Contains("DNIS"))
					return (string)properties["DNIS"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["DNIS"] = value;
				
			}
		}
		public override int ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
					return (int)properties["ErrorCode"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ErrorCode"] = value;
				
			}
		}
		public override string ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
					return (string)properties["ErrorMessage"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ErrorMessage"] = value;
				
			}
		}
		/// <summary>
		/// Lazily decoded KeyValueCollection. The returned object is the one held in properties, so
		/// changes made to it by callers are seen by later reads.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
				if (lazyParser.HasAttribute("Extensions") && (!properties.Contains("Extensions")))
				{
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
					return (KeyValueCollection)properties["Extensions"];
				// The KeyValueCollection default is whatever NullValues supplies for that type;
				// callers cannot assume a non-null empty collection when Extensions is absent.
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Extensions"] = value;
				
			}
		}
		public override int FileHandle
		{
			get
			{
				if (properties.Contains("FileHandle"))
					return (int)properties["FileHandle"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["FileHandle"] = value;
				
			}
		}
		/// <summary>
		/// Lazily decoded like ConnID; FirstTransferConnID, LastTransferConnID, PreviousConnID and
		/// TransferConnID all follow the same parse-once-then-cache pattern.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("FirstTransferConnID") && (!properties.Contains("FirstTransferConnID")))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				if (properties.Contains("FirstTransferConnID"))
					return (ConnectionId)properties["FirstTransferConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["FirstTransferConnID"] = value;
				
			}
		}
		public override ForwardMode ForwardMode
		{
			get
			{
				if (properties.Contains("ForwardMode"))
					return (ForwardMode)properties["ForwardMode"];
				return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
			}
			set
			{
				properties["ForwardMode"] = value;
				
			}
		}
		public override string HomeLocation
		{
			get
			{
				if (properties.Contains("HomeLocation"))
					return (string)properties["HomeLocation"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["HomeLocation"] = value;
				
			}
		}
		public override int LastCollectedDigit
		{
			get
			{
				if (properties.Contains("LastCollectedDigit"))
					return (int)properties["LastCollectedDigit"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["LastCollectedDigit"] = value;
				
			}
		}
		public override ConnectionId LastTransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("LastTransferConnID") && (!properties.Contains("LastTransferConnID")))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if (properties.Contains("LastTransferConnID"))
					return (ConnectionId)properties["LastTransferConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["LastTransferConnID"] = value;
				
			}
		}
		public override string Location
		{
			get
			{
				if (properties.Contains("Location"))
					return (string)properties["Location"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["Location"] = value;
				
			}
		}
		public override LocationInfoType LocationInfoType
		{
			get
			{
				if (properties.Contains("LocationInfoType"))
					return (LocationInfoType)properties["LocationInfoType"];
				return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
			}
			set
			{
				properties["LocationInfoType"] = value;
				
			}
		}
		public override MakeCallType MakeCallType
		{
			get
			{
				if (properties.Contains("MakeCallType"))
					return (MakeCallType)properties["MakeCallType"];
				return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
			}
			set
			{
				properties["MakeCallType"] = value;
				
			}
		}
		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if (properties.Contains("MonitorNextCallType"))
					return (MonitorNextCallType)properties["MonitorNextCallType"];
				return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set
			{
				properties["MonitorNextCallType"] = value;
				
			}
		}
		/// <summary>
		/// Backed by a boxed long. The indexer setter unboxes with (long), so this["NetworkCallID"]
		/// = 5 with a boxed int throws InvalidCastException, while 5L is accepted.
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				// Unboxing requires an exact long; a value written as int through Properties would
				// fail here even though the number fits.
				if (properties.Contains("NetworkCallID"))
					return (long)properties["NetworkCallID"];
				return (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				properties["NetworkCallID"] = value;
				
			}
		}
		public override NetworkCallState NetworkCallState
		{
			get
			{
				if (properties.Contains("NetworkCallState"))
					return (NetworkCallState)properties["NetworkCallState"];
				return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
			}
			set
			{
				properties["NetworkCallState"] = value;
				
			}
		}
		public override string NetworkDestDN
		{
			get
			{
				if (properties.Contains("NetworkDestDN"))
					return (string)properties["NetworkDestDN"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["NetworkDestDN"] = value;
				
			}
		}
		public override NetworkDestState NetworkDestState
		{
			get
			{
				if (properties.Contains("NetworkDestState"))
					return (NetworkDestState)properties["NetworkDestState"];
				return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			}
			set
			{
				properties["NetworkDestState"] = value;
				
			}
		}
		public override int NetworkNodeID
		{
			get
			{
				if (properties.Contains("NetworkNodeID"))
					return (int)properties["NetworkNodeID"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["NetworkNodeID"] = value;
				
			}
		}
		public override string NetworkOrigDN
		{
			get
			{
				if (properties.Contains("NetworkOrigDN"))
					return (string)properties["NetworkOrigDN"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["NetworkOrigDN"] = value;
				
			}
		}
		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if (properties.Contains("NetworkPartyRole"))
					return (NetworkPartyRole)properties["NetworkPartyRole"];
				return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set
			{
				properties["NetworkPartyRole"] = value;
				
			}
		}
		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
					return (string)properties["OtherDN"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OtherDN"] = value;
				
			}
		}
		public override DNRole OtherDNRole
		{
			get
			{
				if (properties.Contains("OtherDNRole"))
					return (DNRole)properties["OtherDNRole"];
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set
			{
				properties["OtherDNRole"] = value;
				
			}
		}
		public override string OtherQueue
		{
			get
			{
				if (properties.Contains("OtherQueue"))
					return (string)properties["OtherQueue"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OtherQueue"] = value;
				
			}
		}
		public override int OtherTrunk
		{
			get
			{
				if (properties.Contains("OtherTrunk"))
					return (int)properties["OtherTrunk"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["OtherTrunk"] = value;
				
			}
		}
		public override string Place
		{
			get
			{
				if (properties.Contains("Place"))
					return (string)properties["Place"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["Place"] = value;
				
			}
		}
		/// <summary>
		/// Lazily decoded ConnectionId following the same guard, parse and fall-back sequence as
		/// ConnID.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{
				if (lazyParser.HasAttribute("PreviousConnID") && (!properties.Contains("PreviousConnID")))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if (properties.Contains("PreviousConnID"))
					return (ConnectionId)properties["PreviousConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["PreviousConnID"] = value;
				
			}
		}
		public override int PrivateMsgID
		{
			get
			{
				if (properties.Contains("PrivateMsgID"))
					return (int)properties["PrivateMsgID"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["PrivateMsgID"] = value;
				
			}
		}
		/// <summary>
		/// Lazily decoded KeyValueCollection; reads after the first return the cached instance from
		/// properties.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				if (lazyParser.HasAttribute("Reasons") && (!properties.Contains("Reasons")))
				{
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
					return (KeyValueCollection)properties["Reasons"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Reasons"] = value;
				
			}
		}
		public override string RemoteDN
		{
			get
			{
				if (properties.Contains("RemoteDN"))
					return (string)properties["RemoteDN"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["RemoteDN"] = value;
				
			}
		}
		/// <summary>
		/// Plain int property with no lazy parsing. It is also the value RetrieveReference and
		/// UpdateReference exchange, so its presence in properties drives whether a reference
		/// exists.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
					return (int)properties["ReferenceID"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceID"] = value;
				
			}
		}
		/// <summary>
		/// Typed as ServerRole, the same enum as the ServerRole property; the two are separate keys
		/// and do not affect each other.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				if (properties.Contains("RegistrationCode"))
					return (ServerRole)properties["RegistrationCode"];
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set
			{
				properties["RegistrationCode"] = value;
				
			}
		}
		public override RouteType RouteType
		{
			get
			{
				if (properties.Contains("RouteType"))
					return (RouteType)properties["RouteType"];
				return (RouteType)NullValues.GetDefault(typeof(RouteType));
			}
			set
			{
				properties["RouteType"] = value;
				
			}
		}
		public override ServerRole ServerRole
		{
			get
			{
				if (properties.Contains("ServerRole"))
					return (ServerRole)properties["ServerRole"];
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set
			{
				properties["ServerRole"] = value;
				
			}
		}
		public override string ServerVersion
		{
			get
			{
				if (properties.Contains("ServerVersion"))
					return (string)properties["ServerVersion"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ServerVersion"] = value;
				
			}
		}
		public override string ServerXCapabilities
		{
			get
			{
				if (properties.Contains("ServerXCapabilities"))
					return (string)properties["ServerXCapabilities"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ServerXCapabilities"] = value;
				
			}
		}
		public override int SessionID
		{
			get
			{
				if (properties.Contains("SessionID"))
					return (int)properties["SessionID"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["SessionID"] = value;
				
			}
		}
		public override string ThirdPartyDN
		{
			get
			{
				if (properties.Contains("ThirdPartyDN"))
					return (string)properties["ThirdPartyDN"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThirdPartyDN"] = value;
				
			}
		}
		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if (properties.Contains("ThirdPartyDNRole"))
					return (DNRole)properties["ThirdPartyDNRole"];
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set
			{
				properties["ThirdPartyDNRole"] = value;
				
			}
		}
		public override string ThirdPartyQueue
		{
			get
			{
				if (properties.Contains("ThirdPartyQueue"))
					return (string)properties["ThirdPartyQueue"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThirdPartyQueue"] = value;
				
			}
		}
		public override int ThirdPartyTrunk
		{
			get
			{
				if (properties.Contains("ThirdPartyTrunk"))
					return (int)properties["ThirdPartyTrunk"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ThirdPartyTrunk"] = value;
				
			}
		}
		public override string ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
					return (string)properties["ThisDN"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThisDN"] = value;
				
			}
		}
		public override DNRole ThisDNRole
		{
			get
			{
				if (properties.Contains("ThisDNRole"))
					return (DNRole)properties["ThisDNRole"];
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set
			{
				properties["ThisDNRole"] = value;
				
			}
		}
		public override string ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue"))
					return (string)properties["ThisQueue"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThisQueue"] = value;
				
			}
		}
		public override int ThisTrunk
		{
			get
			{
				if (properties.Contains("ThisTrunk"))
					return (int)properties["ThisTrunk"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ThisTrunk"] = value;
				
			}
		}
		public override int Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
					return (int)properties["Timeout"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["Timeout"] = value;
				
			}
		}
		/// <summary>
		/// Lazily decoded ConnectionId like ConnID.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("TransferConnID") && (!properties.Contains("TransferConnID")))
				{
					lazyParser.Parse("TransferConnID");
				}
				if (properties.Contains("TransferConnID"))
					return (ConnectionId)properties["TransferConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["TransferConnID"] = value;
				
			}
		}
		/// <summary>
		/// Stored as int, unlike NetworkCallID which is long; mixing the two through Properties or
		/// the indexer causes unboxing failures.
		/// </summary>
		public override int TransferredNetworkCallID
		{
			get
			{
				if (properties.Contains("TransferredNetworkCallID"))
					return (int)properties["TransferredNetworkCallID"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["TransferredNetworkCallID"] = value;
				
			}
		}
		public override int TransferredNetworkNodeID
		{
			get
			{
				if (properties.Contains("TransferredNetworkNodeID"))
					return (int)properties["TransferredNetworkNodeID"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["TransferredNetworkNodeID"] = value;
				
			}
		}
		/// <summary>
		/// Lazily decoded KeyValueCollection of treatment parameters, parsed on first read only
		/// when the key is absent and the parser has it.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{
			get
			{
				if (lazyParser.HasAttribute("TreatmentParameters") && (!properties.Contains("TreatmentParameters")))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				if (properties.Contains("TreatmentParameters"))
					return (KeyValueCollection)properties["TreatmentParameters"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["TreatmentParameters"] = value;
				
			}
		}
		public override TreatmentType TreatmentType
		{
			get
			{
				if (properties.Contains("TreatmentType"))
					return (TreatmentType)properties["TreatmentType"];
				return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			}
			set
			{
				properties["TreatmentType"] = value;
				
			}
		}
		/// <summary>
		/// Lazily decoded KeyValueCollection. Assigning null stores a present null, which blocks
		/// the parser and makes the getter return null rather than the parsed data.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				// Checked on every read until the key becomes present; reads that find no parsed
				// value and no parser entry return the NullValues default without caching it.
				if (lazyParser.HasAttribute("UserData") && (!properties.Contains("UserData")))
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
					return (KeyValueCollection)properties["UserData"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["UserData"] = value;
				
			}
		}
		public override int UserEvent
		{
			get
			{
				if (properties.Contains("UserEvent"))
					return (int)properties["UserEvent"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["UserEvent"] = value;
				
			}
		}
		/// <summary>
		/// Plain int property with no lazy parsing, stored separately from ReferenceID; the
		/// reference methods use only ReferenceID.
		/// </summary>
		public override int XReferenceID
		{
			get
			{
				if (properties.Contains("XReferenceID"))
					return (int)properties["XReferenceID"];
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["XReferenceID"] = value;
				
			}
		}
		public override string CallUuid
		{
			get
			{
				if (properties.Contains("CallUuid"))
					return (string)properties["CallUuid"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CallUuid"] = value;
				
			}
		}
		public override string NewCallUuid
		{
			get
			{
				if (properties.Contains("NewCallUuid"))
					return (string)properties["NewCallUuid"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["NewCallUuid"] = value;
				
			}
		}
		public override string OriginalCallUuid
		{
			get
			{
				if (properties.Contains("OriginalCallUuid"))
					return (string)properties["OriginalCallUuid"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OriginalCallUuid"] = value;
				
			}
		}
		public override string PartyUuid
		{
			get
			{
				if (properties.Contains("PartyUuid"))
					return (string)properties["PartyUuid"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["PartyUuid"] = value;
				
			}
		}
		public override string RefCallUuid
		{
			get
			{
				if (properties.Contains("RefCallUuid"))
					return (string)properties["RefCallUuid"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["RefCallUuid"] = value;
				
			}
		}
		public override Reliability Reliability
		{
			get
			{
				if (properties.Contains("Reliability"))
					return (Reliability)properties["Reliability"];
				return (Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			set
			{
				properties["Reliability"] = value;
				
			}
		}
		/// <summary>
		/// Long-typed property; the getter unboxes with (long), so values must be written as long.
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
				if (properties.Contains("ServerStartTime"))
					return (long)properties["ServerStartTime"];
				return (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				properties["ServerStartTime"] = value;
				
			}
		}
		/// <summary>
		/// Long-typed like ServerStartTime and read only from properties; the parser is never
		/// consulted for it.
		/// </summary>
		public override long EventSequenceNumber
		{
			get
			{
				if (properties.Contains("EventSequenceNumber"))
					return (long)properties["EventSequenceNumber"];
				return (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				properties["EventSequenceNumber"] = value;
				
			}
		}
		public override MediaType MediaType
		{
			get
			{
				if (properties.Contains("MediaType"))
					return (MediaType)properties["MediaType"];
				return (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set
			{
				properties["MediaType"] = value;
				
			}
		}
		public override CallType LocalCallType
		{
			get
			{
				if (properties.Contains("LocalCallType"))
					return (CallType)properties["LocalCallType"];
				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				properties["LocalCallType"] = value;
				
			}
		}
		public override CallType PropagatedCallType
		{
			get
			{
				if (properties.Contains("PropagatedCallType"))
					return (CallType)properties["PropagatedCallType"];
				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				properties["PropagatedCallType"] = value;
				
			}
		}
		public override string SubscriptionID
		{
			get
			{
				if (properties.Contains("SubscriptionID"))
					return (string)properties["SubscriptionID"];
				return (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["SubscriptionID"] = value;
				
			}
		}



		/// <summary>
		/// Not reachable through the indexer setter. It is set by the long constructor, this setter
		/// or Properties, and read back with an unboxing cast to CallHistoryInfo.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if (properties.Contains("CallHistory"))
					return (CallHistoryInfo)properties["CallHistory"];
				return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set 
			{
				properties["CallHistory"] = value;
				
			}
		}
		/// <summary>
		/// The timestamp constructor and the long constructor write this key; like CallHistory it
		/// has no branch in the indexer setter.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				if (properties.Contains("Time"))
					return (TimeStamp)properties["Time"];
				return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			}
			set 
			{
				properties["Time"] = value;
				
			}
		}

		/// <summary>
		/// Returns the live dictionary, not a copy. Writes through it skip the indexer's typed
		/// casts, so a wrongly typed value is stored and only fails later when a typed getter
		/// unboxes it.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}
		// it's a IData thing
		public IDictionary AttrsInfo
		{
			// Returns the shared static table, so every instance sees and shares the same object,
			// and any change made through it affects every instance.
			get { return attrsInfo; }
		}

		/// <summary>
		/// Explicit interface implementation. Setting writes the inherited end_point field
		/// directly, while reading goes through the base class's Endpoint property rather than the
		/// field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			set { end_point = value; }
			get { return base.Endpoint; }
		}
		/// <summary>
		/// Stores the description in the inherited protocolDescr field without validation; a null
		/// argument is stored as given.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}	
		/// <summary>
		/// Overwrites the inherited protId field with the given value, with no range check.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		public IList CustomPackagers
		{
			get { return packagers; }
		}
#endregion

#region IReferenceable Members

		/// <summary>
		/// Returns the ReferenceID as a boxed int when the key is present, otherwise null. For
		/// example, after UpdateReference(42) it returns 42, and on a fresh instance it returns
		/// null.
		/// </summary>
		public object RetrieveReference()
		{
			// Checks the dictionary directly rather than the getter, so an absent ReferenceID
			// gives null instead of the NullValues default for int.
			if (!properties.Contains("ReferenceID"))
			{
				return null;
			}
			return this.ReferenceID;
		}

		/// <summary>
		/// Stores the given reference as the ReferenceID; a null reference leaves any existing
		/// ReferenceID unchanged.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (null == reference)
			{
				return;
			}
			// The cast unboxes, so the argument must be a boxed int; a boxed long such as 42L
			// throws InvalidCastException here.
			this.ReferenceID = (int)reference;
		}

#endregion

		/// <summary>
		/// Untyped access by attribute name. Reads return the stored object or a lazily parsed one,
		/// and writes cast the value to the attribute's type for known names.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// A present key, even with a null value, is returned without consulting the
				// parser.
				if (properties.Contains(name))
					return properties[name];
				// Unlike the typed getters, any name may trigger parsing here, not only the ten
				// codec-backed attributes, as long as the parser reports having it.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// HybridDictionary returns null for a missing key, so an unknown name or an
				// attribute the parser did not produce yields null rather than a NullValues
				// default.
				return properties[name];
			}
			// Casts the value to the type of the named attribute before storing, using a chain of
			// case-sensitive comparisons; names matching no branch are silently ignored and
			// nothing is stored.
			set
			{
				// string.Compare with two arguments is case-sensitive and culture-aware;
				// "accessnumber" matches no branch and the assignment is dropped.
				if (string.Compare("AccessNumber", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("AddressInfoStatus", name) == 0)
				{
					// An unboxing cast: the value must be a boxed int. A null value for any
					// value-typed attribute throws NullReferenceException, and another numeric
					// type throws InvalidCastException.
					properties[name] = (int)(value);
				}
				else if (string.Compare("AddressInfoType", name) == 0)
				{
					properties[name] = (AddressInfoType)(value);
				}
				else if (string.Compare("AddressType", name) == 0)
				{
					properties[name] = (AddressType)(value);
				}
				else if (string.Compare("AgentID", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("AgentWorkMode", name) == 0)
				{
					properties[name] = (AgentWorkMode)(value);
				}
				else if (string.Compare("ANI", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("ApplicationName", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("CallID", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("CallInfoType", name) == 0)
				{
					properties[name] = (CallInfoType)(value);
				}
				else if (string.Compare("CallState", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("CallType", name) == 0)
				{
					properties[name] = (CallType)(value);
				}
				else if (string.Compare("Capabilities", name) == 0)
				{
					// Storing Capabilities here makes the key present, so the Capabilities getter
					// will no longer ask the parser for it.
					properties[name] = (EventMask)(value);
				}
				else if (string.Compare("Cause", name) == 0)
				{
					properties[name] = (Cause)(value);
				}
				else if (string.Compare("ClientID", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("CollectedDigits", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("ConnID", name) == 0)
				{
					properties[name] = (ConnectionId)(value);
				}
				else if (string.Compare("CustomerID", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("DNIS", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("ErrorCode", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("ErrorMessage", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("Extensions", name) == 0)
				{
					properties[name] = (KeyValueCollection)(value);
				}
				else if (string.Compare("FileHandle", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("FirstTransferConnID", name) == 0)
				{
					properties[name] = (ConnectionId)(value);
				}
				else if (string.Compare("ForwardMode", name) == 0)
				{
					properties[name] = (ForwardMode)(value);
				}
				else if (string.Compare("HomeLocation", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("LastCollectedDigit", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("LastTransferConnID", name) == 0)
				{
					properties[name] = (ConnectionId)(value);
				}
				else if (string.Compare("Location", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("LocationInfoType", name) == 0)
				{
					properties[name] = (LocationInfoType)(value);
				}
				else if (string.Compare("MakeCallType", name) == 0)
				{
					properties[name] = (MakeCallType)(value);
				}
				else if (string.Compare("MonitorNextCallType", name) == 0)
				{
					properties[name] = (MonitorNextCallType)(value);
				}
				else if (string.Compare("NetworkCallID", name) == 0)
				{
					// NetworkCallID requires a boxed long; 5 fails and 5L succeeds.
					properties[name] = (long)(value);
				}
				else if (string.Compare("NetworkCallState", name) == 0)
				{
					properties[name] = (NetworkCallState)(value);
				}
				else if (string.Compare("NetworkDestDN", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("NetworkDestState", name) == 0)
				{
					properties[name] = (NetworkDestState)(value);
				}
				else if (string.Compare("NetworkNodeID", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("NetworkOrigDN", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("NetworkPartyRole", name) == 0)
				{
					properties[name] = (NetworkPartyRole)(value);
				}
				else if (string.Compare("OtherDN", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("OtherDNRole", name) == 0)
				{
					properties[name] = (DNRole)(value);
				}
				else if (string.Compare("OtherQueue", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("OtherTrunk", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("Place", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("PreviousConnID", name) == 0)
				{
					properties[name] = (ConnectionId)(value);
				}
				else if (string.Compare("PrivateMsgID", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("Reasons", name) == 0)
				{
					properties[name] = (KeyValueCollection)(value);
				}
				else if (string.Compare("RemoteDN", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("ReferenceID", name) == 0)
				{
					// ReferenceID can be set here as well as through UpdateReference; both paths
					// store a boxed int under the same key.
					properties[name] = (int)(value);
				}
				else if (string.Compare("RegistrationCode", name) == 0)
				{
					properties[name] = (ServerRole)(value);
				}
				else if (string.Compare("RouteType", name) == 0)
				{
					properties[name] = (RouteType)(value);
				}
				else if (string.Compare("ServerRole", name) == 0)
				{
					properties[name] = (ServerRole)(value);
				}
				else if (string.Compare("ServerVersion", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("ServerXCapabilities", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("SessionID", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("ThirdPartyDN", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("ThirdPartyDNRole", name) == 0)
				{
					properties[name] = (DNRole)(value);
				}
				else if (string.Compare("ThirdPartyQueue", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("ThirdPartyTrunk", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("ThisDN", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("ThisDNRole", name) == 0)
				{
					properties[name] = (DNRole)(value);
				}
				else if (string.Compare("ThisQueue", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("ThisTrunk", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("Timeout", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("TransferConnID", name) == 0)
				{
					properties[name] = (ConnectionId)(value);
				}
				else if (string.Compare("TransferredNetworkCallID", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("TransferredNetworkNodeID", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("TreatmentParameters", name) == 0)
				{
					properties[name] = (KeyValueCollection)(value);
				}
				else if (string.Compare("TreatmentType", name) == 0)
				{
					properties[name] = (TreatmentType)(value);
				}
				else if (string.Compare("UserData", name) == 0)
				{
					properties[name] = (KeyValueCollection)(value);
				}
				else if (string.Compare("UserEvent", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("XReferenceID", name) == 0)
				{
					properties[name] = (int)(value);
				}
				else if (string.Compare("CallUuid", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("NewCallUuid", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("OriginalCallUuid", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("PartyUuid", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("RefCallUuid", name) == 0)
				{
					properties[name] = (string)(value);
				}
				else if (string.Compare("Reliability", name) == 0)
				{
					properties[name] = (Reliability)(value);
				}
				else if (string.Compare("ServerStartTime", name) == 0)
				{
					// ServerStartTime and EventSequenceNumber both demand boxed longs here,
					// matching their getters.
					properties[name] = (long)(value);
				}
				else if (string.Compare("EventSequenceNumber", name) == 0)
				{
					properties[name] = (long)(value);
				}
				else if (string.Compare("MediaType", name) == 0)
				{
					properties[name] = (MediaType)(value);
				}
				else if (string.Compare("LocalCallType", name) == 0)
				{
					properties[name] = (CallType)(value);
				}
				else if (string.Compare("PropagatedCallType", name) == 0)
				{
					properties[name] = (CallType)(value);
				}
				else if (string.Compare("SubscriptionID", name) == 0)
				{
					// Last branch of the chain; CallHistory and Time are not handled, so assigning
					// them through the indexer leaves them unchanged.
					properties[name] = (string)(value);
				}
			}
		}
		/// <summary>
		/// Reports an attribute as present if it is stored or the parser has it, without parsing,
		/// so Contains("UserData") can be true while Properties has no UserData key yet.
		/// </summary>
		public override bool Contains(string name)
		{
			// The dictionary check comes first, so stored values answer without touching the
			// parser; a stored null still counts as present.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		/// <summary>
		/// Delegates formatting to ToStringHelper, passing both flags unchanged; this class does no
		/// formatting of its own.
		/// </summary>
		public override string ToString(bool hide,bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
