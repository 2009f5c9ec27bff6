/*
 * Holds one server-info event as a set of named attribute values in a single HybridDictionary.
 * Every typed property, the string indexer and both value-setting constructors read and write that
 * dictionary. A static table, exposed through AttrsInfo, maps the same names to a CLR type, an
 * attribute name, an id string and flags. A CodecLazyParser created for every instance decodes ten
 * codec-backed attributes (connection ids, key-value collections and the event mask) only when
 * they are first read. A plain attribute counts as present only after it is assigned; while its
 * key is missing, its getter returns NullValues.GetDefault for the property type. Reference,
 * endpoint, protocol id and protocol description hooks let shared protocol code stamp or query an
 * instance through interfaces.
 */
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	using System;
	using System.Net.Sockets;
	using System.Collections;
	using System.Collections.Specialized;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Voice.Protocols.Internal;
	/// <summary>
	/// <para>Data container for tevquest_include.proto.EventServerInfo message.</para>
	/// </summary>
	[Serializable]
	internal sealed class EventServerInfoData
		: EventServerInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Creates new instance of EventServerInfoData message.
		/// </summary>
		public EventServerInfoData()
		{
			// Both other constructors chain here through : this(), so every instance owns a parser
			// bound to itself. The lazy getters, the indexer and Contains call it without a null
			// check and rely on this assignment having run.
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Helps access the attributes of proxy class (for internal use only).
		/// </summary>
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		/// <summary>
		/// Gets enum description attribute by enum value.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			// Delegates to the shared TServer enum description lookup. The result depends only on
			// the enum type and integer value passed in, not on any attribute stored in this
			// instance.
			return TServer.TServerEnumDescription.GetDescription(enumType, val);
		}
		/// <summary>
		/// The only store of attribute values, keyed by the exact, case-sensitive names used
		/// throughout this class. HybridDictionary starts as a small list and switches to a
		/// hashtable as it grows. Reading a missing key returns null instead of throwing, and the
		/// indexer getter depends on that. A null key throws ArgumentNullException on lookup, on
		/// Contains and on assignment.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Metadata shared by all instances and filled once by the static constructor. Its keys
		/// match the property names. Each entry records the CLR type, an attribute name, an id
		/// string and flags that other protocol code reads through AttrsInfo. Codec-backed entries
		/// use CodecAttributeInfo with the codec type as the generic argument.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// HasAttribute reports whether an undecoded value for a name is pending, and Parse decodes
		/// it. Callers then look in properties again instead of using a return value, so Parse is
		/// expected to leave its result in that dictionary. The field is readonly, so the binding
		/// to this instance cannot change after construction.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Handed out unchanged by CustomPackagers as an IList.
		/// </summary>
		private ArrayList packagers;
		/// <summary>
		/// Creates new instance of EventServerInfoData message.
		/// </summary>
		public EventServerInfoData(string accessNumber
		                           , int addressInfoStatus
		                           , AddressInfoType addressInfoType
		                           , AddressType addressType
		                           , string agentID
		                           , AgentWorkMode agentWorkMode
		                           , string aNI
		                           , string applicationName
		                           , int callID
		                           , CallInfoType callInfoType
		                           , int callState
		                           , CallType callType
		                           , EventMask capabilities
		                           , Cause cause
		                           , int clientID
		                           , string collectedDigits
		                           , ConnectionId connID
		                           , string customerID
		                           , string dNIS
		                           , int errorCode
		                           , string errorMessage
		                           , KeyValueCollection extensions
		                           , int fileHandle
		                           , ConnectionId firstTransferConnID
		                           , ForwardMode forwardMode
		                           , string homeLocation
		                           , int lastCollectedDigit
		                           , ConnectionId lastTransferConnID
		                           , string location
		                           , LocationInfoType locationInfoType
		                           , MakeCallType makeCallType
		                           , MonitorNextCallType monitorNextCallType
		                           , long networkCallID
		                           , NetworkCallState networkCallState
		                           , string networkDestDN
		                           , NetworkDestState networkDestState
		                           , int networkNodeID
		                           , string networkOrigDN
		                           , NetworkPartyRole networkPartyRole
		                           , string otherDN
		                           , DNRole otherDNRole
		                           , string otherQueue
		                           , int otherTrunk
		                           , string place
		                           , ConnectionId previousConnID
		                           , int privateMsgID
		                           , KeyValueCollection reasons
		                           , string remoteDN
		                           , ServerRole registrationCode
		                           , RouteType routeType
		                           , ServerRole serverRole
		                           , string serverVersion
		                           , string serverXCapabilities
		                           , int sessionID
		                           , string thirdPartyDN
		                           , DNRole thirdPartyDNRole
		                           , string thirdPartyQueue
		                           , int thirdPartyTrunk
		                           , string thisDN
		                           , DNRole thisDNRole
		                           , string thisQueue
		                           , int thisTrunk
		                           , int timeout
		                           , ConnectionId transferConnID
		                           , int transferredNetworkCallID
		                           , int transferredNetworkNodeID
		                           , KeyValueCollection treatmentParameters
		                           , TreatmentType treatmentType
		                           , KeyValueCollection userData
		                           , int userEvent
		                           , int xReferenceID
		                           , string callUuid
		                           , string newCallUuid
		                           , string originalCallUuid
		                           , string partyUuid
		                           , string refCallUuid
		                           , Reliability reliability
		                           , long serverStartTime
		                           , long eventSequenceNumber
		                           , MediaType mediaType
		                           , CallType localCallType
		                           , CallType propagatedCallType
		                           , string subscriptionID
		                         , CallHistoryInfo callHistory
		                         , TimeStamp time
		)
			: this()
		{
			// Every argument is stored, including nulls and zeros. After this constructor,
			// Contains is true for all 85 names it covers, and each plain getter returns exactly
			// what was passed, never the NullValues default. For example, passing a null agentID
			// makes AgentID return null. ReferenceID is not an argument, so it stays absent until
			// something assigns it.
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
			// Codec-backed values passed in are stored directly. Because the key is then present,
			// the lazy getter for ConnID skips the parser and returns connID as given; the same
			// holds for the other connection ids and key-value collections.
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
			// RegistrationCode is stored as a ServerRole, the same type its property and its
			// static table entry use.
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
			// CallHistory and Time are stored like every other argument. Their table entries,
			// however, use the shorter AttributeInfo form, and the indexer setter has no branch
			// for them.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
		}
		/// <summary>
		/// Runs once before the type is first used, so the table is complete before any instance
		/// exists. Later reads need no locking because Hashtable allows concurrent readers while
		/// nothing writes. It holds 86 entries: the 85 names the long constructor sets, plus
		/// ReferenceID.
		/// </summary>
		static EventServerInfoData()
		{
			attrsInfo = new Hashtable();
			// Each plain and codec entry passes the CLR type, the attribute name prefixed with
			// Attribute, a decimal id string, and the flags false, false, true, false. The 84 id
			// strings are all distinct, which matters when another attribute is added.
			attrsInfo["AccessNumber"] = (new AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false));
			attrsInfo["AddressInfoStatus"] = (new AttributeInfo(typeof(System.Int32), "AttributeAddressInfoStatus", "57", false, false, true, false));
			attrsInfo["AddressInfoType"] = (new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false));
			attrsInfo["AddressType"] = (new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false));
			attrsInfo["AgentID"] = (new AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false));
			attrsInfo["AgentWorkMode"] = (new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false));
			attrsInfo["ANI"] = (new AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false));
			attrsInfo["ApplicationName"] = (new AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false));
			attrsInfo["CallID"] = (new AttributeInfo(typeof(System.Int32), "AttributeCallID", "3", false, false, true, false));
			attrsInfo["CallInfoType"] = (new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false));
			attrsInfo["CallState"] = (new AttributeInfo(typeof(System.Int32), "AttributeCallState", "13", false, false, true, false));
			attrsInfo["CallType"] = (new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false));
			// The first of ten CodecAttributeInfo entries. Exactly those ten names (Capabilities,
			// ConnID, Extensions, FirstTransferConnID, LastTransferConnID, PreviousConnID,
			// Reasons, TransferConnID, TreatmentParameters, UserData) have getters below that
			// consult the lazy parser.
			attrsInfo["Capabilities"] = (new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false));
			attrsInfo["Cause"] = (new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false));
			attrsInfo["ClientID"] = (new AttributeInfo(typeof(System.Int32), "AttributeClientID", "102", false, false, true, false));
			attrsInfo["CollectedDigits"] = (new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false));
			// ConnectionIdCodec is used for five attributes: ConnID, FirstTransferConnID,
			// LastTransferConnID, PreviousConnID and TransferConnID.
			attrsInfo["ConnID"] = (new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false));
			attrsInfo["CustomerID"] = (new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false));
			attrsInfo["DNIS"] = (new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false));
			attrsInfo["ErrorCode"] = (new AttributeInfo(typeof(System.Int32), "AttributeErrorCode", "46", false, false, true, false));
			attrsInfo["ErrorMessage"] = (new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false));
			// KeyValueCodec is used for four attributes: Extensions, Reasons, TreatmentParameters
			// and UserData.
			attrsInfo["Extensions"] = (new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false));
			attrsInfo["FileHandle"] = (new AttributeInfo(typeof(System.Int32), "AttributeFileHandle", "34", false, false, true, false));
			attrsInfo["FirstTransferConnID"] = (new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false));
			attrsInfo["ForwardMode"] = (new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false));
			attrsInfo["HomeLocation"] = (new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false));
			attrsInfo["LastCollectedDigit"] = (new AttributeInfo(typeof(System.Int32), "AttributeLastCollectedDigit", "44", false, false, true, false));
			attrsInfo["LastTransferConnID"] = (new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false));
			attrsInfo["Location"] = (new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false));
			attrsInfo["LocationInfoType"] = (new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false));
			attrsInfo["MakeCallType"] = (new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false));
			attrsInfo["MonitorNextCallType"] = (new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false));
			// NetworkCallID is registered as Int64, and its property and indexer branch use long.
			// TransferredNetworkCallID further down is Int32. The getters unbox to these exact
			// widths, so a value stored with the other width throws InvalidCastException on read.
			attrsInfo["NetworkCallID"] = (new AttributeInfo(typeof(System.Int64), "AttributeNetworkCallID", "5", false, false, true, false));
			attrsInfo["NetworkCallState"] = (new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false));
			attrsInfo["NetworkDestDN"] = (new AttributeInfo(typeof(string), "AttributeNetworkDestDN", "140", false, false, true, false));
			attrsInfo["NetworkDestState"] = (new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false));
			attrsInfo["NetworkNodeID"] = (new AttributeInfo(typeof(System.Int32), "AttributeNetworkNodeID", "6", false, false, true, false));
			attrsInfo["NetworkOrigDN"] = (new AttributeInfo(typeof(string), "AttributeNetworkOrigDN", "139", false, false, true, false));
			attrsInfo["NetworkPartyRole"] = (new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false));
			attrsInfo["OtherDN"] = (new AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false));
			attrsInfo["OtherDNRole"] = (new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false));
			attrsInfo["OtherQueue"] = (new AttributeInfo(typeof(string), "AttributeOtherQueue", "25", false, false, true, false));
			attrsInfo["OtherTrunk"] = (new AttributeInfo(typeof(System.Int32), "AttributeOtherTrunk", "26", false, false, true, false));
			attrsInfo["Place"] = (new AttributeInfo(typeof(string), "AttributePlace", "92", false, false, true, false));
			attrsInfo["PreviousConnID"] = (new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false));
			attrsInfo["PrivateMsgID"] = (new AttributeInfo(typeof(System.Int32), "AttributePrivateMsgID", "105", false, false, true, false));
			attrsInfo["Reasons"] = (new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false));
			attrsInfo["RemoteDN"] = (new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false));
			// The only entry with no constructor argument. RetrieveReference and UpdateReference
			// read and write it through the ReferenceID property and the dictionary.
			attrsInfo["ReferenceID"] = (new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false));
			attrsInfo["RegistrationCode"] = (new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false));
			attrsInfo["RouteType"] = (new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false));
			attrsInfo["ServerRole"] = (new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false));
			attrsInfo["ServerVersion"] = (new AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false));
			attrsInfo["ServerXCapabilities"] = (new AttributeInfo(typeof(string), "AttributeServerXCapabilities", "135", false, false, true, false));
			attrsInfo["SessionID"] = (new AttributeInfo(typeof(System.Int32), "AttributeSessionID", "108", false, false, true, false));
			attrsInfo["ThirdPartyDN"] = (new AttributeInfo(typeof(string), "AttributeThirdPartyDN", "28", false, false, true, false));
			attrsInfo["ThirdPartyDNRole"] = (new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false));
			attrsInfo["ThirdPartyQueue"] = (new AttributeInfo(typeof(string), "AttributeThirdPartyQueue", "29", false, false, true, false));
			attrsInfo["ThirdPartyTrunk"] = (new AttributeInfo(typeof(System.Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false));
			attrsInfo["ThisDN"] = (new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false));
			attrsInfo["ThisDNRole"] = (new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false));
			attrsInfo["ThisQueue"] = (new AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false));
			attrsInfo["ThisTrunk"] = (new AttributeInfo(typeof(System.Int32), "AttributeThisTrunk", "22", false, false, true, false));
			attrsInfo["Timeout"] = (new AttributeInfo(typeof(System.Int32), "AttributeTimeout", "42", false, false, true, false));
			attrsInfo["TransferConnID"] = (new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false));
			attrsInfo["TransferredNetworkCallID"] = (new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false));
			attrsInfo["TransferredNetworkNodeID"] = (new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false));
			attrsInfo["TreatmentParameters"] = (new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false));
			attrsInfo["TreatmentType"] = (new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false));
			attrsInfo["UserData"] = (new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false));
			attrsInfo["UserEvent"] = (new AttributeInfo(typeof(System.Int32), "AttributeUserEvent", "58", false, false, true, false));
			attrsInfo["XReferenceID"] = (new AttributeInfo(typeof(System.Int32), "AttributeXReferenceID", "91", false, false, true, false));
			attrsInfo["CallUuid"] = (new AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false));
			attrsInfo["NewCallUuid"] = (new AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false));
			attrsInfo["OriginalCallUuid"] = (new AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false));
			attrsInfo["PartyUuid"] = (new AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false));
			attrsInfo["RefCallUuid"] = (new AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false));
			attrsInfo["Reliability"] = (new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false));
			// ServerStartTime and EventSequenceNumber are both Int64, matching their long
			// properties and the long casts in the indexer setter.
			attrsInfo["ServerStartTime"] = (new AttributeInfo(typeof(System.Int64), "AttributeServerStartTime", "147", false, false, true, false));
			attrsInfo["EventSequenceNumber"] = (new AttributeInfo(typeof(System.Int64), "AttributeEventSequenceNumber", "148", false, false, true, false));
			attrsInfo["MediaType"] = (new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false));
			attrsInfo["LocalCallType"] = (new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false));
			attrsInfo["PropagatedCallType"] = (new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false));
			attrsInfo["SubscriptionID"] = (new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false));
			// CallHistory and Time use the five-argument AttributeInfo constructor, with an empty
			// string as the id argument and flags false, true. They can be assigned only through
			// their properties or the constructors, not through the indexer setter.
			attrsInfo["CallHistory"] = (new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true));
			attrsInfo["Time"] = (new AttributeInfo(typeof(TimeStamp), "Time", "", false, true));
		}
		/// <summary>
		/// Creates new instance of EventServerInfoData message.
		/// </summary>
		public EventServerInfoData(TimeStamp time)
			: this()
		{
			// Only Time is stored. Every other plain getter falls back to its NullValues default
			// until assigned, and Contains is false for those names unless the parser has them
			// pending.
			properties["Time"] = time;
		}

		/// <summary>
		/// The pattern shared by every plain attribute below. The getter returns the stored value
		/// when the key exists and otherwise returns NullValues.GetDefault for the type. The setter
		/// stores under the same key and replaces any earlier value. Presence is tested with
		/// Contains, so a stored null string comes back as null rather than as the default.
		/// </summary>
		public override string AccessNumber
		{
			get
			{
				if(properties.Contains("AccessNumber"))
				{
					return (string)properties["AccessNumber"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties["AccessNumber"] = value;
			}
		}

		/// <summary>
		/// For value types the getter unboxes, which requires the stored object to be a boxed int.
		/// The constructor, this setter and the indexer all store int. Something written directly
		/// into the Properties dictionary with another type would make this cast throw.
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
				if(properties.Contains("AddressInfoStatus"))
				{
					return (int)properties["AddressInfoStatus"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["AddressInfoStatus"] = value;
			}
		}

		/// <summary>
		/// Enum-typed attributes follow the same pattern: the setter boxes the enum, and the getter
		/// unboxes it back to AddressInfoType.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			get
			{
				if(properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType)properties["AddressInfoType"];
				}
				else
				{
					return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
				}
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
				if(properties.Contains("AddressType"))
				{
					return (AddressType)properties["AddressType"];
				}
				else
				{
					return (AddressType)NullValues.GetDefault(typeof(AddressType));
				}
			}
			set
			{
				properties["AddressType"] = value;
			}
		}

		/// <summary>
		/// Setting AgentID to null stores a null under the key. The key then exists, so the getter
		/// returns null and no longer falls back to the default.
		/// </summary>
		public override string AgentID
		{
			get
			{
				if(properties.Contains("AgentID"))
				{
					return (string)properties["AgentID"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode)properties["AgentWorkMode"];
				}
				else
				{
					return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
				}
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
				if(properties.Contains("ANI"))
				{
					return (string)properties["ANI"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("ApplicationName"))
				{
					return (string)properties["ApplicationName"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties["ApplicationName"] = value;
			}
		}

		/// <summary>
		/// Stored as a plain int with no range check. Negative or zero values come back unchanged,
		/// and so does any other int.
		/// </summary>
		public override int CallID
		{
			get
			{
				if(properties.Contains("CallID"))
				{
					return (int)properties["CallID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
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
				if(properties.Contains("CallInfoType"))
				{
					return (CallInfoType)properties["CallInfoType"];
				}
				else
				{
					return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
				}
			}
			set
			{
				properties["CallInfoType"] = value;
			}
		}

		/// <summary>
		/// CallState is an int here, not an enum. It is cast with (int) in the getter and in the
		/// indexer setter alike.
		/// </summary>
		public override int CallState
		{
			get
			{
				if(properties.Contains("CallState"))
				{
					return (int)properties["CallState"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["CallState"] = value;
			}
		}

		/// <summary>
		/// CallType, LocalCallType and PropagatedCallType share the CallType enum but use separate
		/// keys. Setting one leaves the other two absent, so they still return the default.
		/// </summary>
		public override CallType CallType
		{
			get
			{
				if(properties.Contains("CallType"))
				{
					return (CallType)properties["CallType"];
				}
				else
				{
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				properties["CallType"] = value;
			}
		}

		/// <summary>
		/// Codec-backed getter. A value pending in the parser is decoded first, but only when
		/// nothing is already stored. A value set through the setter, the indexer or a constructor
		/// therefore wins over the undecoded one, and the parser is not consulted for it.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
				if(lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					// If Parse leaves nothing under this key, the second Contains check fails and
					// the NullValues default for EventMask is returned.
					lazyParser.Parse("Capabilities");
				}
				if(properties.Contains("Capabilities"))
				{
					return (EventMask)properties["Capabilities"];
				}
				else
				{
					return (EventMask)NullValues.GetDefault(typeof(EventMask));
				}
			}
			set
			{
				// Storing directly means later reads skip the parser, because the getter parses
				// only when the key is absent. This holds even if HasAttribute still reports the
				// name as pending.
				properties["Capabilities"] = value;
			}
		}

		public override Cause Cause
		{
			get
			{
				if(properties.Contains("Cause"))
				{
					return (Cause)properties["Cause"];
				}
				else
				{
					return (Cause)NullValues.GetDefault(typeof(Cause));
				}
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
				if(properties.Contains("ClientID"))
				{
					return (int)properties["ClientID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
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
				if(properties.Contains("CollectedDigits"))
				{
					return (string)properties["CollectedDigits"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// Same lazy pattern as Capabilities, for a ConnectionId decoded through ConnectionIdCodec.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				if(lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				if(properties.Contains("ConnID"))
				{
					return (ConnectionId)properties["ConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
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
				if(properties.Contains("CustomerID"))
				{
					return (string)properties["CustomerID"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("DNIS"))
				{
					return (string)properties["DNIS"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties["DNIS"] = value;
			}
		}

		/// <summary>
		/// ErrorCode and ErrorMessage are independent keys. Setting one neither sets nor clears the
		/// other, so each must be assigned on its own.
		/// </summary>
		public override int ErrorCode
		{
			get
			{
				if(properties.Contains("ErrorCode"))
				{
					return (int)properties["ErrorCode"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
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
				if(properties.Contains("ErrorMessage"))
				{
					return (string)properties["ErrorMessage"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// KeyValueCollection is a reference type, so the getter returns the stored collection
		/// object itself. Changes a caller makes to it are visible to every later reader of this
		/// instance.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
				if(lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if(properties.Contains("Extensions"))
				{
					return (KeyValueCollection)properties["Extensions"];
				}
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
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
				if(properties.Contains("FileHandle"))
				{
					return (int)properties["FileHandle"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["FileHandle"] = value;
			}
		}

		/// <summary>
		/// Same lazy pattern as ConnID. Each connection-id attribute is parsed independently, so
		/// reading FirstTransferConnID does not decode LastTransferConnID.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				if(lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				if(properties.Contains("FirstTransferConnID"))
				{
					return (ConnectionId)properties["FirstTransferConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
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
				if(properties.Contains("ForwardMode"))
				{
					return (ForwardMode)properties["ForwardMode"];
				}
				else
				{
					return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
				}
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
				if(properties.Contains("HomeLocation"))
				{
					return (string)properties["HomeLocation"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("LastCollectedDigit"))
				{
					return (int)properties["LastCollectedDigit"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["LastCollectedDigit"] = value;
			}
		}

		/// <summary>
		/// Lazy ConnectionId attribute. A getter whose parse leaves nothing stored returns the
		/// ConnectionId default from NullValues.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get
			{
				if(lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if(properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId)properties["LastTransferConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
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
				if(properties.Contains("Location"))
				{
					return (string)properties["Location"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("LocationInfoType"))
				{
					return (LocationInfoType)properties["LocationInfoType"];
				}
				else
				{
					return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
				}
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
				if(properties.Contains("MakeCallType"))
				{
					return (MakeCallType)properties["MakeCallType"];
				}
				else
				{
					return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
				}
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
				if(properties.Contains("MonitorNextCallType"))
				{
					return (MonitorNextCallType)properties["MonitorNextCallType"];
				}
				else
				{
					return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
				}
			}
			set
			{
				properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// Uses long where most numeric attributes use int. Assigning through the property converts
		/// int arguments to long at compile time, while the indexer demands an already boxed long.
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				if(properties.Contains("NetworkCallID"))
				{
					return (long)properties["NetworkCallID"];
				}
				else
				{
					return (long)NullValues.GetDefault(typeof(long));
				}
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
				if(properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState)properties["NetworkCallState"];
				}
				else
				{
					return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
				}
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
				if(properties.Contains("NetworkDestDN"))
				{
					return (string)properties["NetworkDestDN"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("NetworkDestState"))
				{
					return (NetworkDestState)properties["NetworkDestState"];
				}
				else
				{
					return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
				}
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
				if(properties.Contains("NetworkNodeID"))
				{
					return (int)properties["NetworkNodeID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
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
				if(properties.Contains("NetworkOrigDN"))
				{
					return (string)properties["NetworkOrigDN"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("NetworkPartyRole"))
				{
					return (NetworkPartyRole)properties["NetworkPartyRole"];
				}
				else
				{
					return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
				}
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
				if(properties.Contains("OtherDN"))
				{
					return (string)properties["OtherDN"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties["OtherDN"] = value;
			}
		}

		/// <summary>
		/// OtherDN, OtherDNRole, OtherQueue and OtherTrunk are four separate keys. Setting OtherDN
		/// does not give OtherDNRole a value.
		/// </summary>
		public override DNRole OtherDNRole
		{
			get
			{
				if(properties.Contains("OtherDNRole"))
				{
					return (DNRole)properties["OtherDNRole"];
				}
				else
				{
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}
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
				if(properties.Contains("OtherQueue"))
				{
					return (string)properties["OtherQueue"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("OtherTrunk"))
				{
					return (int)properties["OtherTrunk"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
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
				if(properties.Contains("Place"))
				{
					return (string)properties["Place"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties["Place"] = value;
			}
		}

		/// <summary>
		/// Lazy ConnectionId attribute, decoded only on first read when nothing has been stored
		/// under PreviousConnID.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{
				if(lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if(properties.Contains("PreviousConnID"))
				{
					return (ConnectionId)properties["PreviousConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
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
				if(properties.Contains("PrivateMsgID"))
				{
					return (int)properties["PrivateMsgID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// Lazy KeyValueCollection decoded through KeyValueCodec. Once decoded, the same object is
		/// returned on every later read.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				if(lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				if(properties.Contains("Reasons"))
				{
					return (KeyValueCollection)properties["Reasons"];
				}
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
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
				if(properties.Contains("RemoteDN"))
				{
					return (string)properties["RemoteDN"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// Neither constructor sets this. On a new instance the getter returns the int default,
		/// while RetrieveReference returns null, until this setter, the indexer or UpdateReference
		/// assigns a value.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				if(properties.Contains("ReferenceID"))
				{
					return (int)properties["ReferenceID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// Typed as ServerRole, the same enum as ServerRole below, but kept under its own key.
		/// Setting one does not change the other.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				if(properties.Contains("RegistrationCode"))
				{
					return (ServerRole)properties["RegistrationCode"];
				}
				else
				{
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
				}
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
				if(properties.Contains("RouteType"))
				{
					return (RouteType)properties["RouteType"];
				}
				else
				{
					return (RouteType)NullValues.GetDefault(typeof(RouteType));
				}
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
				if(properties.Contains("ServerRole"))
				{
					return (ServerRole)properties["ServerRole"];
				}
				else
				{
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
				}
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
				if(properties.Contains("ServerVersion"))
				{
					return (string)properties["ServerVersion"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("ServerXCapabilities"))
				{
					return (string)properties["ServerXCapabilities"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("SessionID"))
				{
					return (int)properties["SessionID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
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
				if(properties.Contains("ThirdPartyDN"))
				{
					return (string)properties["ThirdPartyDN"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties["ThirdPartyDN"] = value;
			}
		}

		/// <summary>
		/// ThirdPartyDN, ThirdPartyDNRole, ThirdPartyQueue and ThirdPartyTrunk are stored
		/// separately. Each falls back to its own default while unset.
		/// </summary>
		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if(properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole)properties["ThirdPartyDNRole"];
				}
				else
				{
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}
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
				if(properties.Contains("ThirdPartyQueue"))
				{
					return (string)properties["ThirdPartyQueue"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("ThirdPartyTrunk"))
				{
					return (int)properties["ThirdPartyTrunk"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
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
				if(properties.Contains("ThisDN"))
				{
					return (string)properties["ThisDN"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}

		/// <summary>
		/// For example, after setting only ThisDN, Contains is true for ThisDN but false for
		/// ThisDNRole. ThisDNRole then returns the NullValues default for DNRole.
		/// </summary>
		public override DNRole ThisDNRole
		{
			get
			{
				if(properties.Contains("ThisDNRole"))
				{
					return (DNRole)properties["ThisDNRole"];
				}
				else
				{
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}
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
				if(properties.Contains("ThisQueue"))
				{
					return (string)properties["ThisQueue"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("ThisTrunk"))
				{
					return (int)properties["ThisTrunk"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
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
				if(properties.Contains("Timeout"))
				{
					return (int)properties["Timeout"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["Timeout"] = value;
			}
		}

		/// <summary>
		/// Lazy ConnectionId attribute following the same guard as the other connection ids.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get
			{
				if(lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				if(properties.Contains("TransferConnID"))
				{
					return (ConnectionId)properties["TransferConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties["TransferConnID"] = value;
			}
		}

		/// <summary>
		/// Stored as int, while NetworkCallID is long. Code that copies one into the other must
		/// convert explicitly.
		/// </summary>
		public override int TransferredNetworkCallID
		{
			get
			{
				if(properties.Contains("TransferredNetworkCallID"))
				{
					return (int)properties["TransferredNetworkCallID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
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
				if(properties.Contains("TransferredNetworkNodeID"))
				{
					return (int)properties["TransferredNetworkNodeID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["TransferredNetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// Lazy KeyValueCollection decoded only when TreatmentParameters is read and not yet
		/// stored. TreatmentType is a separate plain enum key.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{
			get
			{
				if(lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				if(properties.Contains("TreatmentParameters"))
				{
					return (KeyValueCollection)properties["TreatmentParameters"];
				}
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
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
				if(properties.Contains("TreatmentType"))
				{
					return (TreatmentType)properties["TreatmentType"];
				}
				else
				{
					return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
				}
			}
			set
			{
				properties["TreatmentType"] = value;
			}
		}

		/// <summary>
		/// Lazy KeyValueCollection. The returned object is the stored instance itself, so adding
		/// keys to it changes this event's user data.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				if(lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if(properties.Contains("UserData"))
				{
					return (KeyValueCollection)properties["UserData"];
				}
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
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
				if(properties.Contains("UserEvent"))
				{
					return (int)properties["UserEvent"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["UserEvent"] = value;
			}
		}

		public override int XReferenceID
		{
			get
			{
				if(properties.Contains("XReferenceID"))
				{
					return (int)properties["XReferenceID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties["XReferenceID"] = value;
			}
		}

		/// <summary>
		/// The five Uuid attributes are independent string keys with no format checking, so any
		/// string, including null or empty, is stored as given.
		/// </summary>
		public override string CallUuid
		{
			get
			{
				if(properties.Contains("CallUuid"))
				{
					return (string)properties["CallUuid"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("NewCallUuid"))
				{
					return (string)properties["NewCallUuid"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("OriginalCallUuid"))
				{
					return (string)properties["OriginalCallUuid"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("PartyUuid"))
				{
					return (string)properties["PartyUuid"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("RefCallUuid"))
				{
					return (string)properties["RefCallUuid"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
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
				if(properties.Contains("Reliability"))
				{
					return (Reliability)properties["Reliability"];
				}
				else
				{
					return (Reliability)NullValues.GetDefault(typeof(Reliability));
				}
			}
			set
			{
				properties["Reliability"] = value;
			}
		}

		/// <summary>
		/// Both ServerStartTime and EventSequenceNumber are long. The indexer setter rejects boxed
		/// int values for them.
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
				if(properties.Contains("ServerStartTime"))
				{
					return (long)properties["ServerStartTime"];
				}
				else
				{
					return (long)NullValues.GetDefault(typeof(long));
				}
			}
			set
			{
				properties["ServerStartTime"] = value;
			}
		}

		public override long EventSequenceNumber
		{
			get
			{
				if(properties.Contains("EventSequenceNumber"))
				{
					return (long)properties["EventSequenceNumber"];
				}
				else
				{
					return (long)NullValues.GetDefault(typeof(long));
				}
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
				if(properties.Contains("MediaType"))
				{
					return (MediaType)properties["MediaType"];
				}
				else
				{
					return (MediaType)NullValues.GetDefault(typeof(MediaType));
				}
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
				if(properties.Contains("LocalCallType"))
				{
					return (CallType)properties["LocalCallType"];
				}
				else
				{
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}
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
				if(properties.Contains("PropagatedCallType"))
				{
					return (CallType)properties["PropagatedCallType"];
				}
				else
				{
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}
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
				if(properties.Contains("SubscriptionID"))
				{
					return (string)properties["SubscriptionID"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// Readable through this property and the indexer getter. It can be assigned only by this
		/// setter or the long constructor.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if(properties.Contains("CallHistory"))
				{
					return (CallHistoryInfo)properties["CallHistory"];
				}
				else
				{
					return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
				}
			}
			set
			{
				properties["CallHistory"] = value;
			}
		}

		/// <summary>
		/// Set by both value-setting constructors. The short constructor stores nothing else, so
		/// Time is the only plain attribute such an instance starts with.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				if(properties.Contains("Time"))
				{
					return (TimeStamp)properties["Time"];
				}
				else
				{
					return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
				}
			}
			set
			{
				properties["Time"] = value;
			}
		}



		/// <summary>
		/// Exposes the live dictionary, not a copy. Writes through it bypass the typed setters and
		/// their casts. A value of the wrong type placed here makes the matching getter throw
		/// InvalidCastException.
		/// </summary>
		public IDictionary Properties { get { return properties; } }
		/// <summary>
		/// Returns the static table shared by every instance. A change made through it is seen by
		/// all EventServerInfoData objects.
		/// </summary>
		public IDictionary AttrsInfo { get { return attrsInfo; } }


		/// <summary>
		/// Gets or sets the endpoint (for internal use only).
		/// </summary>
		/// <remarks>
		/// Endpoint is associated with the message when it is delivered
		/// from network or when it is being sent to the network. So it's usually not
		/// supposed to be set explicitly by the client application as it is applied
		/// automatically.
		/// </remarks>
		Endpoint IEndpointSupport.Endpoint
		{
			// The getter reads the inherited Endpoint property, and the setter writes the
			// inherited end_point field. This explicit implementation is reachable only through an
			// IEndpointSupport reference.
			get
			{ 
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}

		/// <summary>
		/// Sets the protocol description for the new instances
		/// (for internal use only).
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			// Stores pd into the inherited protocolDescr field without checking it, so a null is
			// kept as given.
			this.protocolDescr = pd;
		}

		/// <summary>
		/// Sets the protocol id (for inernal use only).
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			// Stores into the inherited protId field as the IUpdatableProtocolId setter. Any int
			// is accepted.
			this.protId = prot_id;
		}

		/// <summary>
		/// Gets the collection which contains the packagers associated
		/// with this instance (for internal use only).
		/// </summary>
		public IList CustomPackagers
		{
			// Returns the packagers field itself, not a copy.
			get { return this.packagers; }
		}


		/// <summary>
		/// Retrieves the reference from the object.
		/// </summary>
		/// <returns>Reference value (integer value).</returns>
		public object RetrieveReference()
		{
			// Tests the dictionary directly rather than reading ReferenceID. The property would
			// return the int default for a missing key and could not tell unset from set. A fresh
			// instance yields null; after UpdateReference(7) this returns a boxed 7.
			if(!properties.Contains("ReferenceID"))
			{
				return null;
			}
			else
			{
				return ReferenceID;
			}
		}

		/// <summary>
		/// Updates attribute value(s) by reference.
		/// </summary>
		/// <param name="reference">Reference value.
		/// Must be an integer value.
		/// </param>
		public void UpdateReference(object reference)
		{
			// A null reference is ignored, which leaves any existing ReferenceID in place.
			if( reference == null )
			{
				return;
			}

			// Unboxing requires a boxed int. A long, a string or any other object throws
			// InvalidCastException, and the stored value is left unchanged.
			this.ReferenceID = (int)reference;
		}

		/// <summary>
		/// Name-based access to the same dictionary the typed properties use. Names are matched
		/// exactly and case-sensitively, on both read and write.
		/// </summary>
		public override object this[string name]
		{

			get
			{
				// A stored value is returned directly, without consulting the parser.
				if(properties.Contains(name))
				{
					return properties[name];
				}
				else
				{
					// Only names the parser has pending are decoded. Any other missing name falls
					// through to the lookup below, which returns null instead of throwing. This
					// path never substitutes NullValues defaults, so an unset int attribute reads
					// as null here but as the int default through its property.
					if(LazyParser.HasAttribute(name))
					{
						LazyParser.Parse(name);
					}
				}

				return properties[name];
			}
			set
			{
				// Each branch picks the key and casts value to that attribute's type. A wrongly
				// typed value throws before anything is stored, and a null throws for value-type
				// attributes when unboxed. A name that matches no branch, including CallHistory
				// and Time, leaves the dictionary unchanged without error.
				if(string.Compare(name, "AccessNumber") == 0)
				{
					properties["AccessNumber"] = (string)value;
				}
				else if(string.Compare(name, "AddressInfoStatus") == 0)
				{
					properties["AddressInfoStatus"] = (int)value;
				}
				else if(string.Compare(name, "AddressInfoType") == 0)
				{
					properties["AddressInfoType"] = (AddressInfoType)value;
				}
				else if(string.Compare(name, "AddressType") == 0)
				{
					properties["AddressType"] = (AddressType)value;
				}
				else if(string.Compare(name, "AgentID") == 0)
				{
					properties["AgentID"] = (string)value;
				}
				else if(string.Compare(name, "AgentWorkMode") == 0)
				{
					properties["AgentWorkMode"] = (AgentWorkMode)value;
				}
				else if(string.Compare(name, "ANI") == 0)
				{
					properties["ANI"] = (string)value;
				}
				else if(string.Compare(name, "ApplicationName") == 0)
				{
					properties["ApplicationName"] = (string)value;
				}
				else if(string.Compare(name, "CallID") == 0)
				{
					properties["CallID"] = (int)value;
				}
				else if(string.Compare(name, "CallInfoType") == 0)
				{
					properties["CallInfoType"] = (CallInfoType)value;
				}
				else if(string.Compare(name, "CallState") == 0)
				{
					properties["CallState"] = (int)value;
				}
				else if(string.Compare(name, "CallType") == 0)
				{
					properties["CallType"] = (CallType)value;
				}
				else if(string.Compare(name, "Capabilities") == 0)
				{
					// Storing here makes the Capabilities getter skip the parser, because that
					// getter parses only when the key is absent. The same applies to every
					// codec-backed branch below.
					properties["Capabilities"] = (EventMask)value;
				}
				else if(string.Compare(name, "Cause") == 0)
				{
					properties["Cause"] = (Cause)value;
				}
				else if(string.Compare(name, "ClientID") == 0)
				{
					properties["ClientID"] = (int)value;
				}
				else if(string.Compare(name, "CollectedDigits") == 0)
				{
					properties["CollectedDigits"] = (string)value;
				}
				else if(string.Compare(name, "ConnID") == 0)
				{
					properties["ConnID"] = (ConnectionId)value;
				}
				else if(string.Compare(name, "CustomerID") == 0)
				{
					properties["CustomerID"] = (string)value;
				}
				else if(string.Compare(name, "DNIS") == 0)
				{
					properties["DNIS"] = (string)value;
				}
				else if(string.Compare(name, "ErrorCode") == 0)
				{
					properties["ErrorCode"] = (int)value;
				}
				else if(string.Compare(name, "ErrorMessage") == 0)
				{
					properties["ErrorMessage"] = (string)value;
				}
				else if(string.Compare(name, "Extensions") == 0)
				{
					properties["Extensions"] = (KeyValueCollection)value;
				}
				else if(string.Compare(name, "FileHandle") == 0)
				{
					properties["FileHandle"] = (int)value;
				}
				else if(string.Compare(name, "FirstTransferConnID") == 0)
				{
					properties["FirstTransferConnID"] = (ConnectionId)value;
				}
				else if(string.Compare(name, "ForwardMode") == 0)
				{
					properties["ForwardMode"] = (ForwardMode)value;
				}
				else if(string.Compare(name, "HomeLocation") == 0)
				{
					properties["HomeLocation"] = (string)value;
				}
				else if(string.Compare(name, "LastCollectedDigit") == 0)
				{
					properties["LastCollectedDigit"] = (int)value;
				}
				else if(string.Compare(name, "LastTransferConnID") == 0)
				{
					properties["LastTransferConnID"] = (ConnectionId)value;
				}
				else if(string.Compare(name, "Location") == 0)
				{
					properties["Location"] = (string)value;
				}
				else if(string.Compare(name, "LocationInfoType") == 0)
				{
					properties["LocationInfoType"] = (LocationInfoType)value;
				}
				else if(string.Compare(name, "MakeCallType") == 0)
				{
					properties["MakeCallType"] = (MakeCallType)value;
				}
				else if(string.Compare(name, "MonitorNextCallType") == 0)
				{
					properties["MonitorNextCallType"] = (MonitorNextCallType)value;
				}
				else if(string.Compare(name, "NetworkCallID") == 0)
				{
					// Requires a boxed long. For example, this["NetworkCallID"] = 5 throws
					// InvalidCastException, while 5L is stored and then reads back as 5 through
					// NetworkCallID.
					properties["NetworkCallID"] = (long)value;
				}
				else if(string.Compare(name, "NetworkCallState") == 0)
				{
					properties["NetworkCallState"] = (NetworkCallState)value;
				}
				else if(string.Compare(name, "NetworkDestDN") == 0)
				{
					properties["NetworkDestDN"] = (string)value;
				}
				else if(string.Compare(name, "NetworkDestState") == 0)
				{
					properties["NetworkDestState"] = (NetworkDestState)value;
				}
				else if(string.Compare(name, "NetworkNodeID") == 0)
				{
					properties["NetworkNodeID"] = (int)value;
				}
				else if(string.Compare(name, "NetworkOrigDN") == 0)
				{
					properties["NetworkOrigDN"] = (string)value;
				}
				else if(string.Compare(name, "NetworkPartyRole") == 0)
				{
					properties["NetworkPartyRole"] = (NetworkPartyRole)value;
				}
				else if(string.Compare(name, "OtherDN") == 0)
				{
					properties["OtherDN"] = (string)value;
				}
				else if(string.Compare(name, "OtherDNRole") == 0)
				{
					properties["OtherDNRole"] = (DNRole)value;
				}
				else if(string.Compare(name, "OtherQueue") == 0)
				{
					properties["OtherQueue"] = (string)value;
				}
				else if(string.Compare(name, "OtherTrunk") == 0)
				{
					properties["OtherTrunk"] = (int)value;
				}
				else if(string.Compare(name, "Place") == 0)
				{
					properties["Place"] = (string)value;
				}
				else if(string.Compare(name, "PreviousConnID") == 0)
				{
					properties["PreviousConnID"] = (ConnectionId)value;
				}
				else if(string.Compare(name, "PrivateMsgID") == 0)
				{
					properties["PrivateMsgID"] = (int)value;
				}
				else if(string.Compare(name, "Reasons") == 0)
				{
					properties["Reasons"] = (KeyValueCollection)value;
				}
				else if(string.Compare(name, "RemoteDN") == 0)
				{
					properties["RemoteDN"] = (string)value;
				}
				else if(string.Compare(name, "ReferenceID") == 0)
				{
					// ReferenceID can be set here even though no constructor sets it. This is a
					// third route besides the property and UpdateReference, and RetrieveReference
					// sees all three.
					properties["ReferenceID"] = (int)value;
				}
				else if(string.Compare(name, "RegistrationCode") == 0)
				{
					// Cast to ServerRole, matching the RegistrationCode property type.
					properties["RegistrationCode"] = (ServerRole)value;
				}
				else if(string.Compare(name, "RouteType") == 0)
				{
					properties["RouteType"] = (RouteType)value;
				}
				else if(string.Compare(name, "ServerRole") == 0)
				{
					properties["ServerRole"] = (ServerRole)value;
				}
				else if(string.Compare(name, "ServerVersion") == 0)
				{
					properties["ServerVersion"] = (string)value;
				}
				else if(string.Compare(name, "ServerXCapabilities") == 0)
				{
					properties["ServerXCapabilities"] = (string)value;
				}
				else if(string.Compare(name, "SessionID") == 0)
				{
					properties["SessionID"] = (int)value;
				}
				else if(string.Compare(name, "ThirdPartyDN") == 0)
				{
					properties["ThirdPartyDN"] = (string)value;
				}
				else if(string.Compare(name, "ThirdPartyDNRole") == 0)
				{
					properties["ThirdPartyDNRole"] = (DNRole)value;
				}
				else if(string.Compare(name, "ThirdPartyQueue") == 0)
				{
					properties["ThirdPartyQueue"] = (string)value;
				}
				else if(string.Compare(name, "ThirdPartyTrunk") == 0)
				{
					properties["ThirdPartyTrunk"] = (int)value;
				}
				else if(string.Compare(name, "ThisDN") == 0)
				{
					properties["ThisDN"] = (string)value;
				}
				else if(string.Compare(name, "ThisDNRole") == 0)
				{
					properties["ThisDNRole"] = (DNRole)value;
				}
				else if(string.Compare(name, "ThisQueue") == 0)
				{
					properties["ThisQueue"] = (string)value;
				}
				else if(string.Compare(name, "ThisTrunk") == 0)
				{
					properties["ThisTrunk"] = (int)value;
				}
				else if(string.Compare(name, "Timeout") == 0)
				{
					properties["Timeout"] = (int)value;
				}
				else if(string.Compare(name, "TransferConnID") == 0)
				{
					properties["TransferConnID"] = (ConnectionId)value;
				}
				else if(string.Compare(name, "TransferredNetworkCallID") == 0)
				{
					// Cast to int, unlike NetworkCallID's long, matching the Int32 entry in the
					// static table.
					properties["TransferredNetworkCallID"] = (int)value;
				}
				else if(string.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					properties["TransferredNetworkNodeID"] = (int)value;
				}
				else if(string.Compare(name, "TreatmentParameters") == 0)
				{
					properties["TreatmentParameters"] = (KeyValueCollection)value;
				}
				else if(string.Compare(name, "TreatmentType") == 0)
				{
					properties["TreatmentType"] = (TreatmentType)value;
				}
				else if(string.Compare(name, "UserData") == 0)
				{
					properties["UserData"] = (KeyValueCollection)value;
				}
				else if(string.Compare(name, "UserEvent") == 0)
				{
					properties["UserEvent"] = (int)value;
				}
				else if(string.Compare(name, "XReferenceID") == 0)
				{
					properties["XReferenceID"] = (int)value;
				}
				else if(string.Compare(name, "CallUuid") == 0)
				{
					properties["CallUuid"] = (string)value;
				}
				else if(string.Compare(name, "NewCallUuid") == 0)
				{
					properties["NewCallUuid"] = (string)value;
				}
				else if(string.Compare(name, "OriginalCallUuid") == 0)
				{
					properties["OriginalCallUuid"] = (string)value;
				}
				else if(string.Compare(name, "PartyUuid") == 0)
				{
					properties["PartyUuid"] = (string)value;
				}
				else if(string.Compare(name, "RefCallUuid") == 0)
				{
					properties["RefCallUuid"] = (string)value;
				}
				else if(string.Compare(name, "Reliability") == 0)
				{
					properties["Reliability"] = (Reliability)value;
				}
				else if(string.Compare(name, "ServerStartTime") == 0)
				{
					// Both this and EventSequenceNumber below require boxed long values.
					properties["ServerStartTime"] = (long)value;
				}
				else if(string.Compare(name, "EventSequenceNumber") == 0)
				{
					properties["EventSequenceNumber"] = (long)value;
				}
				else if(string.Compare(name, "MediaType") == 0)
				{
					properties["MediaType"] = (MediaType)value;
				}
				else if(string.Compare(name, "LocalCallType") == 0)
				{
					properties["LocalCallType"] = (CallType)value;
				}
				else if(string.Compare(name, "PropagatedCallType") == 0)
				{
					properties["PropagatedCallType"] = (CallType)value;
				}
				else if(string.Compare(name, "SubscriptionID") == 0)
				{
					// The last branch. A new attribute needs its own branch here as well as a
					// property and a table entry; without a branch, assignments to it through the
					// indexer change nothing.
					properties["SubscriptionID"] = (string)value;
				}
			}
		}


		public override bool Contains(string name)
		{
			// True when a value is stored or the parser still has one pending, so a codec
			// attribute can report present before it is decoded. Calling this does not trigger
			// parsing. A plain attribute that was never assigned reports false, even though its
			// getter returns a default.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}


		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper for this instance, with hide and truncate
			// passed through unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}


	}
}
