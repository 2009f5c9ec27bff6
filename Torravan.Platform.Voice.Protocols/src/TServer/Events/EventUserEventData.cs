/*
 * Holds one user-event message as a dictionary of attribute values keyed by property name, backed
 * by a static table that gives each name its .NET type, wire name, code and flags. Decoding of the
 * ten structured attributes (key-value collections, connection ids and the event mask) can be put
 * off. A CodecLazyParser bound to this instance decodes one of them the first time its getter, the
 * indexer or Contains needs it. Every constructor chains to the parameterless one, so the parser
 * exists before any getter runs. Typed properties, the string indexer, Properties and
 * RetrieveReference/UpdateReference all read and write the same dictionary.
 */
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Voice.Protocols.Internal;

	/// <summary>
	/// Sealed, serializable event that overrides every abstract attribute accessor of
	/// EventUserEvent with a lookup in the shared properties dictionary. It also carries the
	/// interfaces that let protocol code set the endpoint, description and protocol id, and read or
	/// update the reference id.
	/// </summary>
	[Serializable]
	internal sealed class EventUserEventData : EventUserEvent, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once per instance around this object, so whatever it decodes can end up in this
		/// instance's dictionary. It is readonly, so a message keeps the same parser for its whole
		/// life.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// Gets the Lazy Parser of the message.
		/// </summary>
		/// <value>A lazy message parser</value>
		public CodecLazyParser LazyParser{ get { return lazyParser; } }

		/// <summary>
		/// Delegates straight to TServerEnumDescription, passing the enum type and raw integer
		/// unchanged, so the text for a given pair depends only on that helper and not on any state
		/// of this event.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// A HybridDictionary keyed by attribute name such as "ConnID" or "UserData". A key that is
		/// present counts as set even if its value is null. Reading a missing key through the
		/// dictionary indexer gives null instead of throwing, which the string indexer below
		/// depends on.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Shared by every instance and filled once by the static constructor. Its keys match the
		/// dictionary keys used by the properties, so generic code can pair a stored value with its
		/// type and wire name by looking up the same string in both tables.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Every other constructor chains here, because each getter of a structured attribute calls
		/// lazyParser without a null check. A constructor that skipped this one would make those
		/// getters throw NullReferenceException.
		/// </summary>
		public EventUserEventData()
		{
			// Passing this ties the parser to this event, so a later Parse(name) call has an
			// object to fill.
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores every argument under its attribute name, including null strings and null
		/// collections. After this constructor, Contains reports true for each of these keys and a
		/// getter returns the stored null rather than the NullValues default. ReferenceID is not
		/// among the parameters, so it stays unset until the property, the indexer or
		/// UpdateReference assigns it.
		/// </summary>
		public EventUserEventData(String accessNumber, Int32 addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, String agentID, AgentWorkMode agentWorkMode, String aNI, String applicationName, Int32 callID, CallInfoType callInfoType, Int32 callState, CallType callType, EventMask capabilities, Cause cause, Int32 clientID, String collectedDigits, ConnectionId connID, String customerID, String dNIS, Int32 errorCode, String errorMessage, KeyValueCollection extensions, Int32 fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, String homeLocation, Int32 lastCollectedDigit, ConnectionId lastTransferConnID, String location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, Int64 networkCallID, NetworkCallState networkCallState, String networkDestDN, NetworkDestState networkDestState, Int32 networkNodeID, String networkOrigDN, NetworkPartyRole networkPartyRole, String otherDN, DNRole otherDNRole, String otherQueue, Int32 otherTrunk, String place, ConnectionId previousConnID, Int32 privateMsgID, KeyValueCollection reasons, String remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, String serverVersion, String serverXCapabilities, Int32 sessionID, String thirdPartyDN, DNRole thirdPartyDNRole, String thirdPartyQueue, Int32 thirdPartyTrunk, String thisDN, DNRole thisDNRole, String thisQueue, Int32 thisTrunk, Int32 timeout, ConnectionId transferConnID, Int32 transferredNetworkCallID, Int32 transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, Int32 userEvent, Int32 xReferenceID, String callUuid, String newCallUuid, String originalCallUuid, String partyUuid, String refCallUuid, Reliability reliability, Int64 serverStartTime, Int64 eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, String subscriptionID, CallHistoryInfo callHistory, TimeStamp time, XRouteType xRouteType) : this()
		{
			// Plain dictionary writes, not property setters, so no lazy parsing or type check
			// happens here. The compiler already enforces each argument's static type, so every
			// stored value matches the cast its getter later applies.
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
			// NetworkCallID is stored as a boxed Int64, unlike TransferredNetworkCallID which is
			// Int32. Code reading the raw dictionary must unbox each with its own type.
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
			// RegistrationCode is typed ServerRole, the same enum as the ServerRole attribute. A
			// reader of Properties must cast it to ServerRole, not to an int or a separate enum.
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
			// CallHistory and Time are written like the wire attributes even though their
			// attrsInfo entries use a different AttributeInfo overload with an empty code.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
			properties["XRouteType"] = xRouteType;
		}

		/// <summary>
		/// Runs once per AppDomain before the type is first used. Every instance therefore sees one
		/// fully built table, and no instance code rebuilds or locks it.
		/// </summary>
		static EventUserEventData()
		{
			// The table is a Hashtable keyed by the same names the properties use. Renaming a
			// property key in one place without the other breaks the pairing that generic code
			// relies on through AttrsInfo.
			attrsInfo = new Hashtable();
			// Each entry gives the value's CLR type, the attribute's protocol name, a string code
			// and four boolean flags, passed as given. Every entry from AccessNumber through
			// XRouteType uses the same flag pattern, false, false, true, false.
			attrsInfo["AccessNumber"]				= new AttributeInfo(typeof (String)              , "AttributeAccessNumber"            , "90" , false, false, true , false);
			attrsInfo["AddressInfoStatus"]			= new AttributeInfo(typeof (Int32)               , "AttributeAddressInfoStatus"       , "57" , false, false, true , false);
			attrsInfo["AddressInfoType"]			= new AttributeInfo(typeof (AddressInfoType)     , "AttributeAddressInfoType"         , "56" , false, false, true , false);
			attrsInfo["AddressType"]				= new AttributeInfo(typeof (AddressType)         , "AttributeAddressType"             , "47" , false, false, true , false);
			attrsInfo["AgentID"]					= new AttributeInfo(typeof (String)              , "AttributeAgentID"                 , "14" , false, false, true , false);
			attrsInfo["AgentWorkMode"]				= new AttributeInfo(typeof (AgentWorkMode)       , "AttributeAgentWorkMode"           , "16" , false, false, true , false);
			attrsInfo["ANI"]						= new AttributeInfo(typeof (String)              , "AttributeANI"                     , "19" , false, false, true , false);
			attrsInfo["ApplicationName"]			= new AttributeInfo(typeof (String)              , "AttributeApplicationName"         , "64" , false, false, true , false);
			attrsInfo["CallID"]						= new AttributeInfo(typeof (Int32)               , "AttributeCallID"                  , "3"  , false, false, true , false);
			attrsInfo["CallInfoType"]				= new AttributeInfo(typeof (CallInfoType)        , "AttributeCallInfoType"            , "74" , false, false, true , false);
			attrsInfo["CallState"]					= new AttributeInfo(typeof (Int32)               , "AttributeCallState"               , "13" , false, false, true , false);
			attrsInfo["CallType"]					= new AttributeInfo(typeof (CallType)            , "AttributeCallType"                , "54" , false, false, true , false);
			// The ten attributes registered through CodecAttributeInfo name a codec type
			// (EventMaskCodec, ConnectionIdCodec or KeyValueCodec). They are also the only ones
			// whose getters consult the lazy parser. Registering a new codec-backed attribute here
			// without adding that check to its getter would leave it unread until something else
			// decodes it.
			attrsInfo["Capabilities"]				= new CodecAttributeInfo<EventMaskCodec>            (typeof (EventMask)           , "AttributeCapabilities"            , "63" , false, false, true , false);
			attrsInfo["Cause"]						= new AttributeInfo(typeof (Cause)               , "AttributeCause"                   , "114", false, false, true , false);
			attrsInfo["ClientID"]					= new AttributeInfo(typeof (Int32)               , "AttributeClientID"                , "102", false, false, true , false);
			attrsInfo["CollectedDigits"]			= new AttributeInfo(typeof (String)              , "AttributeCollectedDigits"         , "43" , false, false, true , false);
			attrsInfo["ConnID"]						= new CodecAttributeInfo<ConnectionIdCodec>         (typeof (ConnectionId)        , "AttributeConnID"                  , "9"  , false, false, true , false);
			attrsInfo["CustomerID"]					= new AttributeInfo(typeof (String)              , "AttributeCustomerID"              , "76" , false, false, true , false);
			attrsInfo["DNIS"]						= new AttributeInfo(typeof (String)              , "AttributeDNIS"                    , "18" , false, false, true , false);
			attrsInfo["ErrorCode"]					= new AttributeInfo(typeof (Int32)               , "AttributeErrorCode"               , "46" , false, false, true , false);
			attrsInfo["ErrorMessage"]				= new AttributeInfo(typeof (String)              , "AttributeErrorMessage"            , "1"  , false, false, true , false);
			attrsInfo["Extensions"]					= new CodecAttributeInfo<KeyValueCodec>             (typeof (KeyValueCollection)  , "AttributeExtensions"              , "53" , false, false, true , false);
			attrsInfo["FileHandle"]					= new AttributeInfo(typeof (Int32)               , "AttributeFileHandle"              , "34" , false, false, true , false);
			attrsInfo["FirstTransferConnID"]		= new CodecAttributeInfo<ConnectionIdCodec>         (typeof (ConnectionId)        , "AttributeFirstTransferConnID"     , "106", false, false, true , false);
			attrsInfo["ForwardMode"]				= new AttributeInfo(typeof (ForwardMode)         , "AttributeForwardMode"             , "67" , false, false, true , false);
			attrsInfo["HomeLocation"]				= new AttributeInfo(typeof (String)              , "AttributeHomeLocation"            , "75" , false, false, true , false);
			attrsInfo["LastCollectedDigit"]			= new AttributeInfo(typeof (Int32)               , "AttributeLastCollectedDigit"      , "44" , false, false, true , false);
			attrsInfo["LastTransferConnID"]			= new CodecAttributeInfo<ConnectionIdCodec>         (typeof (ConnectionId)        , "AttributeLastTransferConnID"      , "107", false, false, true , false);
			attrsInfo["Location"]					= new AttributeInfo(typeof (String)              , "AttributeLocation"                , "69" , false, false, true , false);
			attrsInfo["LocationInfoType"]			= new AttributeInfo(typeof (LocationInfoType)    , "AttributeLocationInfoType"        , "98" , false, false, true , false);
			attrsInfo["MakeCallType"]				= new AttributeInfo(typeof (MakeCallType)        , "AttributeMakeCallType"            , "73" , false, false, true , false);
			attrsInfo["MonitorNextCallType"]		= new AttributeInfo(typeof (MonitorNextCallType) , "AttributeMonitorNextCallType"     , "101", false, false, true , false);
			attrsInfo["NetworkCallID"]				= new AttributeInfo(typeof (Int64)               , "AttributeNetworkCallID"           , "5"  , false, false, true , false);
			attrsInfo["NetworkCallState"]			= new AttributeInfo(typeof (NetworkCallState)    , "AttributeNetworkCallState"        , "136", false, false, true , false);
			attrsInfo["NetworkDestDN"]				= new AttributeInfo(typeof (String)              , "AttributeNetworkDestDN"           , "140", false, false, true , false);
			attrsInfo["NetworkDestState"]			= new AttributeInfo(typeof (NetworkDestState)    , "AttributeNetworkDestState"        , "137", false, false, true , false);
			attrsInfo["NetworkNodeID"]				= new AttributeInfo(typeof (Int32)               , "AttributeNetworkNodeID"           , "6"  , false, false, true , false);
			attrsInfo["NetworkOrigDN"]				= new AttributeInfo(typeof (String)              , "AttributeNetworkOrigDN"           , "139", false, false, true , false);
			attrsInfo["NetworkPartyRole"]			= new AttributeInfo(typeof (NetworkPartyRole)    , "AttributeNetworkPartyRole"        , "138", false, false, true , false);
			attrsInfo["OtherDN"]					= new AttributeInfo(typeof (String)              , "AttributeOtherDN"                 , "24" , false, false, true , false);
			attrsInfo["OtherDNRole"]				= new AttributeInfo(typeof (DNRole)              , "AttributeOtherDNRole"             , "27" , false, false, true , false);
			attrsInfo["OtherQueue"]					= new AttributeInfo(typeof (String)              , "AttributeOtherQueue"              , "25" , false, false, true , false);
			attrsInfo["OtherTrunk"]					= new AttributeInfo(typeof (Int32)               , "AttributeOtherTrunk"              , "26" , false, false, true , false);
			attrsInfo["Place"]						= new AttributeInfo(typeof (String)              , "AttributePlace"                   , "92" , false, false, true , false);
			attrsInfo["PreviousConnID"]				= new CodecAttributeInfo<ConnectionIdCodec>         (typeof (ConnectionId)        , "AttributePreviousConnID"          , "10" , false, false, true , false);
			attrsInfo["PrivateMsgID"]				= new AttributeInfo(typeof (Int32)               , "AttributePrivateMsgID"            , "105", false, false, true , false);
			attrsInfo["Reasons"]					= new CodecAttributeInfo<KeyValueCodec>             (typeof (KeyValueCollection)  , "AttributeReasons"                 , "17" , false, false, true , false);
			attrsInfo["RemoteDN"]					= new AttributeInfo(typeof (String)              , "AttributeRemoteDN"                , "72" , false, false, true , false);
			// ReferenceID has an entry and a property but no constructor parameter, so its value
			// comes from the indexer, the property or UpdateReference.
			attrsInfo["ReferenceID"]				= new AttributeInfo(typeof (Int32)               , "AttributeReferenceID"             , "2"  , false, false, true , false);
			attrsInfo["RegistrationCode"]			= new AttributeInfo(typeof (ServerRole)          , "AttributeRegistrationCode"        , "95" , false, false, true , false);
			attrsInfo["RouteType"]					= new AttributeInfo(typeof (RouteType)           , "AttributeRouteType"               , "60" , false, false, true , false);
			attrsInfo["ServerRole"]					= new AttributeInfo(typeof (ServerRole)          , "AttributeServerRole"              , "62" , false, false, true , false);
			attrsInfo["ServerVersion"]				= new AttributeInfo(typeof (String)              , "AttributeServerVersion"           , "61" , false, false, true , false);
			attrsInfo["ServerXCapabilities"]		= new AttributeInfo(typeof (String)              , "AttributeServerXCapabilities"     , "135", false, false, true , false);
			attrsInfo["SessionID"]					= new AttributeInfo(typeof (Int32)               , "AttributeSessionID"               , "108", false, false, true , false);
			attrsInfo["ThirdPartyDN"]				= new AttributeInfo(typeof (String)              , "AttributeThirdPartyDN"            , "28" , false, false, true , false);
			attrsInfo["ThirdPartyDNRole"]			= new AttributeInfo(typeof (DNRole)              , "AttributeThirdPartyDNRole"        , "31" , false, false, true , false);
			attrsInfo["ThirdPartyQueue"]			= new AttributeInfo(typeof (String)              , "AttributeThirdPartyQueue"         , "29" , false, false, true , false);
			attrsInfo["ThirdPartyTrunk"]			= new AttributeInfo(typeof (Int32)               , "AttributeThirdPartyTrunk"         , "30" , false, false, true , false);
			attrsInfo["ThisDN"]						= new AttributeInfo(typeof (String)              , "AttributeThisDN"                  , "20" , false, false, true , false);
			attrsInfo["ThisDNRole"]					= new AttributeInfo(typeof (DNRole)              , "AttributeThisDNRole"              , "23" , false, false, true , false);
			attrsInfo["ThisQueue"]					= new AttributeInfo(typeof (String)              , "AttributeThisQueue"               , "21" , false, false, true , false);
			attrsInfo["ThisTrunk"]					= new AttributeInfo(typeof (Int32)               , "AttributeThisTrunk"               , "22" , false, false, true , false);
			attrsInfo["Timeout"]					= new AttributeInfo(typeof (Int32)               , "AttributeTimeout"                 , "42" , false, false, true , false);
			attrsInfo["TransferConnID"]				= new CodecAttributeInfo<ConnectionIdCodec>         (typeof (ConnectionId)        , "AttributeTransferConnID"          , "11" , false, false, true , false);
			attrsInfo["TransferredNetworkCallID"]	= new AttributeInfo(typeof (Int32)               , "AttributeTransferredNetworkCallID", "7"  , false, false, true , false);
			attrsInfo["TransferredNetworkNodeID"]	= new AttributeInfo(typeof (Int32)               , "AttributeTransferredNetworkNodeID", "8"  , false, false, true , false);
			attrsInfo["TreatmentParameters"]		= new CodecAttributeInfo<KeyValueCodec>             (typeof (KeyValueCollection)  , "AttributeTreatmentParameters"     , "84" , false, false, true , false);
			attrsInfo["TreatmentType"]				= new AttributeInfo(typeof (TreatmentType)       , "AttributeTreatmentType"           , "83" , false, false, true , false);
			attrsInfo["UserData"]					= new CodecAttributeInfo<KeyValueCodec>             (typeof (KeyValueCollection)  , "AttributeUserData"                , "51" , false, false, true , false);
			attrsInfo["UserEvent"]					= new AttributeInfo(typeof (Int32)               , "AttributeUserEvent"               , "58" , false, false, true , false);
			attrsInfo["XReferenceID"]				= new AttributeInfo(typeof (Int32)               , "AttributeXReferenceID"            , "91" , false, false, true , false);
			attrsInfo["CallUuid"]					= new AttributeInfo(typeof (String)              , "AttributeCallUuid"                , "141", false, false, true , false);
			attrsInfo["NewCallUuid"]				= new AttributeInfo(typeof (String)              , "AttributeNewCallUuid"             , "142", false, false, true , false);
			attrsInfo["OriginalCallUuid"]			= new AttributeInfo(typeof (String)              , "AttributeOriginalCallUuid"        , "143", false, false, true , false);
			attrsInfo["PartyUuid"]					= new AttributeInfo(typeof (String)              , "AttributePartyUuid"               , "145", false, false, true , false);
			attrsInfo["RefCallUuid"]				= new AttributeInfo(typeof (String)              , "AttributeRefCallUuid"             , "144", false, false, true , false);
			attrsInfo["Reliability"]				= new AttributeInfo(typeof (Reliability)         , "AttributeReliability"             , "119", false, false, true , false);
			attrsInfo["ServerStartTime"]			= new AttributeInfo(typeof (Int64)               , "AttributeServerStartTime"         , "147", false, false, true , false);
			attrsInfo["EventSequenceNumber"]		= new AttributeInfo(typeof (Int64)               , "AttributeEventSequenceNumber"     , "148", false, false, true , false);
			attrsInfo["MediaType"]					= new AttributeInfo(typeof (MediaType)           , "AttributeMediaType"               , "97" , false, false, true , false);
			attrsInfo["LocalCallType"]				= new AttributeInfo(typeof (CallType)            , "AttributeLocalCallType"           , "151", false, false, true , false);
			attrsInfo["PropagatedCallType"]			= new AttributeInfo(typeof (CallType)            , "AttributePropagatedCallType"      , "152", false, false, true , false);
			attrsInfo["SubscriptionID"]				= new AttributeInfo(typeof (String)              , "AttributeSubscriptionID"          , "150", false, false, true , false);
			attrsInfo["XRouteType"]					= new AttributeInfo(typeof (XRouteType)          , "AttributeXRouteType"              , "89" , false, false, true , false);
			// CallHistory and Time use a five-argument AttributeInfo overload with their plain
			// names and an empty code, unlike the other entries.
			attrsInfo["CallHistory"]				= new AttributeInfo(typeof (CallHistoryInfo)     , "CallHistory"                      , ""   , false, true);
			attrsInfo["Time"]						= new AttributeInfo(typeof (TimeStamp)           , "Time"                             , ""   , false, true);
		}

		/// <summary>
		/// Builds an event carrying only a time stamp. Every other attribute is absent, so each
		/// getter falls back to the NullValues default, and Contains is false unless the lazy
		/// parser reports the name.
		/// </summary>
		public EventUserEventData(TimeStamp time) : this()
		{
			// Only the "Time" key is written, so Properties.Count is 1 right after this
			// constructor.
			properties["Time"] = time;
		}

		/// <summary>
		/// Gets or sets the value of the 'AccessNumber' attribute.
		/// </summary>
		public override String AccessNumber
		{ 
			get
			{
				// Contains, not a null check, picks the branch. A stored null string is returned
				// as null, and the NullValues default applies only when the key was never written.
				return properties.Contains("AccessNumber")
							? (String)properties["AccessNumber"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				// A property setter writes without any check, so assigning null stores a null
				// entry. Contains("AccessNumber") then stays true and the getter no longer falls
				// back to the default.
				properties["AccessNumber"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'AddressInfoStatus' attribute.
		/// </summary>
		public override Int32 AddressInfoStatus
		{ 
			get
			{
				// Int32 attributes are boxed in the dictionary, and the cast unboxes them. If code
				// used Properties to store a boxed Int64 under this key, the cast would throw
				// InvalidCastException, because unboxing needs the exact type.
				return properties.Contains("AddressInfoStatus")
							? (Int32)properties["AddressInfoStatus"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["AddressInfoStatus"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'AddressInfoType' attribute.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{ 
			get
			{
				// Enum attributes are stored boxed as their enum type. The indexer setter casts
				// with (AddressInfoType)value, and unboxing an enum also accepts a boxed value of
				// its underlying integral type, which is usually int.
				return properties.Contains("AddressInfoType")
							? (AddressInfoType)properties["AddressInfoType"]
							: (AddressInfoType)NullValues.GetDefault(typeof (AddressInfoType));
			}
			set
			{
				properties["AddressInfoType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'AddressType' attribute.
		/// </summary>
		public override AddressType AddressType
		{ 
			get
			{
				return properties.Contains("AddressType")
							? (AddressType)properties["AddressType"]
							: (AddressType)NullValues.GetDefault(typeof (AddressType));
			}
			set
			{
				properties["AddressType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'AgentID' attribute.
		/// </summary>
		public override String AgentID
		{ 
			get
			{
				return properties.Contains("AgentID")
							? (String)properties["AgentID"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["AgentID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'AgentWorkMode' attribute.
		/// </summary>
		public override AgentWorkMode AgentWorkMode
		{ 
			get
			{
				return properties.Contains("AgentWorkMode")
							? (AgentWorkMode)properties["AgentWorkMode"]
							: (AgentWorkMode)NullValues.GetDefault(typeof (AgentWorkMode));
			}
			set
			{
				properties["AgentWorkMode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ANI' attribute.
		/// </summary>
		public override String ANI
		{ 
			get
			{
				return properties.Contains("ANI")
							? (String)properties["ANI"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["ANI"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ApplicationName' attribute.
		/// </summary>
		public override String ApplicationName
		{ 
			get
			{
				return properties.Contains("ApplicationName")
							? (String)properties["ApplicationName"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["ApplicationName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'CallID' attribute.
		/// </summary>
		public override Int32 CallID
		{ 
			get
			{
				// CallID follows the plain pattern: no lazy parsing, so a value present only in
				// the undecoded message would not be seen here. The lazy check exists only for the
				// ten codec-backed attributes.
				return properties.Contains("CallID")
							? (Int32)properties["CallID"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["CallID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'CallInfoType' attribute.
		/// </summary>
		public override CallInfoType CallInfoType
		{ 
			get
			{
				return properties.Contains("CallInfoType")
							? (CallInfoType)properties["CallInfoType"]
							: (CallInfoType)NullValues.GetDefault(typeof (CallInfoType));
			}
			set
			{
				properties["CallInfoType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'CallState' attribute.
		/// </summary>
		public override Int32 CallState
		{ 
			get
			{
				return properties.Contains("CallState")
							? (Int32)properties["CallState"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["CallState"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'CallType' attribute.
		/// </summary>
		public override CallType CallType
		{ 
			get
			{
				return properties.Contains("CallType")
							? (CallType)properties["CallType"]
							: (CallType)NullValues.GetDefault(typeof (CallType));
			}
			set
			{
				properties["CallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'Capabilities' attribute.
		/// </summary>
		public override EventMask Capabilities
		{ 
			get
			{
				// The parser runs only when it reports the attribute and the dictionary still
				// lacks it. A value set through the property or indexer therefore wins over the
				// raw message, and a second read does not decode again.
				if(lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					// The getter reads the dictionary again after Parse, so it relies on Parse
					// storing the decoded EventMask under "Capabilities". If nothing is stored,
					// the NullValues default is returned.
					lazyParser.Parse("Capabilities");
				}
				// The order matters: after the parse step, Contains sees a freshly decoded value
				// and returns it instead of the default.
				return properties.Contains("Capabilities")
							? (EventMask)properties["Capabilities"]
							: (EventMask)NullValues.GetDefault(typeof (EventMask));
			}
			set
			{
				// Writing the key directly means a later get skips the parser, because
				// properties.Contains is now true. Assigning here overrides whatever the raw
				// message held for this attribute.
				properties["Capabilities"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'Cause' attribute.
		/// </summary>
		public override Cause Cause
		{ 
			get
			{
				return properties.Contains("Cause")
							? (Cause)properties["Cause"]
							: (Cause)NullValues.GetDefault(typeof (Cause));
			}
			set
			{
				properties["Cause"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ClientID' attribute.
		/// </summary>
		public override Int32 ClientID
		{ 
			get
			{
				return properties.Contains("ClientID")
							? (Int32)properties["ClientID"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["ClientID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'CollectedDigits' attribute.
		/// </summary>
		public override String CollectedDigits
		{ 
			get
			{
				return properties.Contains("CollectedDigits")
							? (String)properties["CollectedDigits"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ConnID' attribute.
		/// </summary>
		public override ConnectionId ConnID
		{ 
			get
			{
				// Same decode-on-first-read rule as Capabilities, with ConnectionIdCodec as the
				// codec named in attrsInfo. Example: an event read from the wire with ConnID not
				// yet decoded gives Contains("ConnID") true and Properties.Contains("ConnID")
				// false until this getter runs.
				if(lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				return properties.Contains("ConnID")
							? (ConnectionId)properties["ConnID"]
							: (ConnectionId)NullValues.GetDefault(typeof (ConnectionId));
			}
			set
			{
				properties["ConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'CustomerID' attribute.
		/// </summary>
		public override String CustomerID
		{ 
			get
			{
				return properties.Contains("CustomerID")
							? (String)properties["CustomerID"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["CustomerID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'DNIS' attribute.
		/// </summary>
		public override String DNIS
		{ 
			get
			{
				return properties.Contains("DNIS")
							? (String)properties["DNIS"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["DNIS"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ErrorCode' attribute.
		/// </summary>
		public override Int32 ErrorCode
		{ 
			get
			{
				return properties.Contains("ErrorCode")
							? (Int32)properties["ErrorCode"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["ErrorCode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ErrorMessage' attribute.
		/// </summary>
		public override String ErrorMessage
		{ 
			get
			{
				return properties.Contains("ErrorMessage")
							? (String)properties["ErrorMessage"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'Extensions' attribute.
		/// </summary>
		public override KeyValueCollection Extensions
		{ 
			get
			{
				// Extensions is a KeyValueCollection decoded lazily. The getter returns the stored
				// reference, so changing the returned collection changes the event's own value
				// with no setter call.
				if(lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				return properties.Contains("Extensions")
							? (KeyValueCollection)properties["Extensions"]
							: (KeyValueCollection)NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set
			{
				properties["Extensions"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'FileHandle' attribute.
		/// </summary>
		public override Int32 FileHandle
		{ 
			get
			{
				return properties.Contains("FileHandle")
							? (Int32)properties["FileHandle"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["FileHandle"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'FirstTransferConnID' attribute.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{ 
			get
			{
				// FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID all
				// share the ConnID decode rule. Each is parsed on its own under its own name, so
				// reading one does not fill the others through this code.
				if(lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				return properties.Contains("FirstTransferConnID")
							? (ConnectionId)properties["FirstTransferConnID"]
							: (ConnectionId)NullValues.GetDefault(typeof (ConnectionId));
			}
			set
			{
				properties["FirstTransferConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ForwardMode' attribute.
		/// </summary>
		public override ForwardMode ForwardMode
		{ 
			get
			{
				return properties.Contains("ForwardMode")
							? (ForwardMode)properties["ForwardMode"]
							: (ForwardMode)NullValues.GetDefault(typeof (ForwardMode));
			}
			set
			{
				properties["ForwardMode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'HomeLocation' attribute.
		/// </summary>
		public override String HomeLocation
		{ 
			get
			{
				return properties.Contains("HomeLocation")
							? (String)properties["HomeLocation"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["HomeLocation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'LastCollectedDigit' attribute.
		/// </summary>
		public override Int32 LastCollectedDigit
		{ 
			get
			{
				return properties.Contains("LastCollectedDigit")
							? (Int32)properties["LastCollectedDigit"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["LastCollectedDigit"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'LastTransferConnID' attribute.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{ 
			get
			{
				if(lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				return properties.Contains("LastTransferConnID")
							? (ConnectionId)properties["LastTransferConnID"]
							: (ConnectionId)NullValues.GetDefault(typeof (ConnectionId));
			}
			set
			{
				properties["LastTransferConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'Location' attribute.
		/// </summary>
		public override String Location
		{ 
			get
			{
				return properties.Contains("Location")
							? (String)properties["Location"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["Location"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'LocationInfoType' attribute.
		/// </summary>
		public override LocationInfoType LocationInfoType
		{ 
			get
			{
				return properties.Contains("LocationInfoType")
							? (LocationInfoType)properties["LocationInfoType"]
							: (LocationInfoType)NullValues.GetDefault(typeof (LocationInfoType));
			}
			set
			{
				properties["LocationInfoType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'MakeCallType' attribute.
		/// </summary>
		public override MakeCallType MakeCallType
		{ 
			get
			{
				return properties.Contains("MakeCallType")
							? (MakeCallType)properties["MakeCallType"]
							: (MakeCallType)NullValues.GetDefault(typeof (MakeCallType));
			}
			set
			{
				properties["MakeCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'MonitorNextCallType' attribute.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType
		{ 
			get
			{
				return properties.Contains("MonitorNextCallType")
							? (MonitorNextCallType)properties["MonitorNextCallType"]
							: (MonitorNextCallType)NullValues.GetDefault(typeof (MonitorNextCallType));
			}
			set
			{
				properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'NetworkCallID' attribute.
		/// </summary>
		public override Int64 NetworkCallID
		{ 
			get
			{
				// NetworkCallID is Int64. The getter unboxes with (Int64), so a boxed int placed
				// in Properties under this key throws InvalidCastException, while the typed setter
				// and constructor always store a long.
				return properties.Contains("NetworkCallID")
							? (Int64)properties["NetworkCallID"]
							: (Int64)NullValues.GetDefault(typeof (Int64));
			}
			set
			{
				properties["NetworkCallID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'NetworkCallState' attribute.
		/// </summary>
		public override NetworkCallState NetworkCallState
		{ 
			get
			{
				return properties.Contains("NetworkCallState")
							? (NetworkCallState)properties["NetworkCallState"]
							: (NetworkCallState)NullValues.GetDefault(typeof (NetworkCallState));
			}
			set
			{
				properties["NetworkCallState"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'NetworkDestDN' attribute.
		/// </summary>
		public override String NetworkDestDN
		{ 
			get
			{
				return properties.Contains("NetworkDestDN")
							? (String)properties["NetworkDestDN"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["NetworkDestDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'NetworkDestState' attribute.
		/// </summary>
		public override NetworkDestState NetworkDestState
		{ 
			get
			{
				return properties.Contains("NetworkDestState")
							? (NetworkDestState)properties["NetworkDestState"]
							: (NetworkDestState)NullValues.GetDefault(typeof (NetworkDestState));
			}
			set
			{
				properties["NetworkDestState"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'NetworkNodeID' attribute.
		/// </summary>
		public override Int32 NetworkNodeID
		{ 
			get
			{
				return properties.Contains("NetworkNodeID")
							? (Int32)properties["NetworkNodeID"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["NetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'NetworkOrigDN' attribute.
		/// </summary>
		public override String NetworkOrigDN
		{ 
			get
			{
				return properties.Contains("NetworkOrigDN")
							? (String)properties["NetworkOrigDN"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["NetworkOrigDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'NetworkPartyRole' attribute.
		/// </summary>
		public override NetworkPartyRole NetworkPartyRole
		{ 
			get
			{
				return properties.Contains("NetworkPartyRole")
							? (NetworkPartyRole)properties["NetworkPartyRole"]
							: (NetworkPartyRole)NullValues.GetDefault(typeof (NetworkPartyRole));
			}
			set
			{
				properties["NetworkPartyRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'OtherDN' attribute.
		/// </summary>
		public override String OtherDN
		{ 
			get
			{
				return properties.Contains("OtherDN")
							? (String)properties["OtherDN"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["OtherDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'OtherDNRole' attribute.
		/// </summary>
		public override DNRole OtherDNRole
		{ 
			get
			{
				return properties.Contains("OtherDNRole")
							? (DNRole)properties["OtherDNRole"]
							: (DNRole)NullValues.GetDefault(typeof (DNRole));
			}
			set
			{
				properties["OtherDNRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'OtherQueue' attribute.
		/// </summary>
		public override String OtherQueue
		{ 
			get
			{
				return properties.Contains("OtherQueue")
							? (String)properties["OtherQueue"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["OtherQueue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'OtherTrunk' attribute.
		/// </summary>
		public override Int32 OtherTrunk
		{ 
			get
			{
				return properties.Contains("OtherTrunk")
							? (Int32)properties["OtherTrunk"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["OtherTrunk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'Place' attribute.
		/// </summary>
		public override String Place
		{ 
			get
			{
				return properties.Contains("Place")
							? (String)properties["Place"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["Place"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'PreviousConnID' attribute.
		/// </summary>
		public override ConnectionId PreviousConnID
		{ 
			get
			{
				if(lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				return properties.Contains("PreviousConnID")
							? (ConnectionId)properties["PreviousConnID"]
							: (ConnectionId)NullValues.GetDefault(typeof (ConnectionId));
			}
			set
			{
				properties["PreviousConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'PrivateMsgID' attribute.
		/// </summary>
		public override Int32 PrivateMsgID
		{ 
			get
			{
				return properties.Contains("PrivateMsgID")
							? (Int32)properties["PrivateMsgID"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'Reasons' attribute.
		/// </summary>
		public override KeyValueCollection Reasons
		{ 
			get
			{
				// Reasons is decoded on its first read like Extensions. A setter assignment before
				// any read keeps the parser from ever decoding the original value through this
				// property.
				if(lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				return properties.Contains("Reasons")
							? (KeyValueCollection)properties["Reasons"]
							: (KeyValueCollection)NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set
			{
				properties["Reasons"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'RemoteDN' attribute.
		/// </summary>
		public override String RemoteDN
		{ 
			get
			{
				return properties.Contains("RemoteDN")
							? (String)properties["RemoteDN"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ReferenceID' attribute.
		/// </summary>
		public override Int32 ReferenceID
		{ 
			get
			{
				// ReferenceID is not lazily parsed. RetrieveReference relies on that, because it
				// checks only the dictionary.
				return properties.Contains("ReferenceID")
							? (Int32)properties["ReferenceID"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'RegistrationCode' attribute.
		/// </summary>
		public override ServerRole RegistrationCode
		{ 
			get
			{
				// RegistrationCode falls back to the NullValues default for ServerRole when unset,
				// the same default the ServerRole property gets, since both use
				// typeof(ServerRole).
				return properties.Contains("RegistrationCode")
							? (ServerRole)properties["RegistrationCode"]
							: (ServerRole)NullValues.GetDefault(typeof (ServerRole));
			}
			set
			{
				properties["RegistrationCode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'RouteType' attribute.
		/// </summary>
		public override RouteType RouteType
		{ 
			get
			{
				return properties.Contains("RouteType")
							? (RouteType)properties["RouteType"]
							: (RouteType)NullValues.GetDefault(typeof (RouteType));
			}
			set
			{
				properties["RouteType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ServerRole' attribute.
		/// </summary>
		public override ServerRole ServerRole
		{ 
			get
			{
				return properties.Contains("ServerRole")
							? (ServerRole)properties["ServerRole"]
							: (ServerRole)NullValues.GetDefault(typeof (ServerRole));
			}
			set
			{
				properties["ServerRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ServerVersion' attribute.
		/// </summary>
		public override String ServerVersion
		{ 
			get
			{
				return properties.Contains("ServerVersion")
							? (String)properties["ServerVersion"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["ServerVersion"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ServerXCapabilities' attribute.
		/// </summary>
		public override String ServerXCapabilities
		{ 
			get
			{
				return properties.Contains("ServerXCapabilities")
							? (String)properties["ServerXCapabilities"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["ServerXCapabilities"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'SessionID' attribute.
		/// </summary>
		public override Int32 SessionID
		{ 
			get
			{
				return properties.Contains("SessionID")
							? (Int32)properties["SessionID"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["SessionID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ThirdPartyDN' attribute.
		/// </summary>
		public override String ThirdPartyDN
		{ 
			get
			{
				return properties.Contains("ThirdPartyDN")
							? (String)properties["ThirdPartyDN"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["ThirdPartyDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ThirdPartyDNRole' attribute.
		/// </summary>
		public override DNRole ThirdPartyDNRole
		{ 
			get
			{
				return properties.Contains("ThirdPartyDNRole")
							? (DNRole)properties["ThirdPartyDNRole"]
							: (DNRole)NullValues.GetDefault(typeof (DNRole));
			}
			set
			{
				properties["ThirdPartyDNRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ThirdPartyQueue' attribute.
		/// </summary>
		public override String ThirdPartyQueue
		{ 
			get
			{
				return properties.Contains("ThirdPartyQueue")
							? (String)properties["ThirdPartyQueue"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["ThirdPartyQueue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ThirdPartyTrunk' attribute.
		/// </summary>
		public override Int32 ThirdPartyTrunk
		{ 
			get
			{
				return properties.Contains("ThirdPartyTrunk")
							? (Int32)properties["ThirdPartyTrunk"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["ThirdPartyTrunk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ThisDN' attribute.
		/// </summary>
		public override String ThisDN
		{ 
			get
			{
				return properties.Contains("ThisDN")
							? (String)properties["ThisDN"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ThisDNRole' attribute.
		/// </summary>
		public override DNRole ThisDNRole
		{ 
			get
			{
				return properties.Contains("ThisDNRole")
							? (DNRole)properties["ThisDNRole"]
							: (DNRole)NullValues.GetDefault(typeof (DNRole));
			}
			set
			{
				properties["ThisDNRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ThisQueue' attribute.
		/// </summary>
		public override String ThisQueue
		{ 
			get
			{
				return properties.Contains("ThisQueue")
							? (String)properties["ThisQueue"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["ThisQueue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ThisTrunk' attribute.
		/// </summary>
		public override Int32 ThisTrunk
		{ 
			get
			{
				return properties.Contains("ThisTrunk")
							? (Int32)properties["ThisTrunk"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["ThisTrunk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'Timeout' attribute.
		/// </summary>
		public override Int32 Timeout
		{ 
			get
			{
				return properties.Contains("Timeout")
							? (Int32)properties["Timeout"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["Timeout"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'TransferConnID' attribute.
		/// </summary>
		public override ConnectionId TransferConnID
		{ 
			get
			{
				if(lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				return properties.Contains("TransferConnID")
							? (ConnectionId)properties["TransferConnID"]
							: (ConnectionId)NullValues.GetDefault(typeof (ConnectionId));
			}
			set
			{
				properties["TransferConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'TransferredNetworkCallID' attribute.
		/// </summary>
		public override Int32 TransferredNetworkCallID
		{ 
			get
			{
				// TransferredNetworkCallID is Int32 while NetworkCallID is Int64. Callers of the
				// indexer must box the matching type for each one, or the cast throws.
				return properties.Contains("TransferredNetworkCallID")
							? (Int32)properties["TransferredNetworkCallID"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["TransferredNetworkCallID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'TransferredNetworkNodeID' attribute.
		/// </summary>
		public override Int32 TransferredNetworkNodeID
		{ 
			get
			{
				return properties.Contains("TransferredNetworkNodeID")
							? (Int32)properties["TransferredNetworkNodeID"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["TransferredNetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'TreatmentParameters' attribute.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{ 
			get
			{
				// TreatmentParameters and UserData are also KeyValueCollection attributes decoded
				// on demand, each through its own Parse call.
				if(lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				return properties.Contains("TreatmentParameters")
							? (KeyValueCollection)properties["TreatmentParameters"]
							: (KeyValueCollection)NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set
			{
				properties["TreatmentParameters"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'TreatmentType' attribute.
		/// </summary>
		public override TreatmentType TreatmentType
		{ 
			get
			{
				return properties.Contains("TreatmentType")
							? (TreatmentType)properties["TreatmentType"]
							: (TreatmentType)NullValues.GetDefault(typeof (TreatmentType));
			}
			set
			{
				properties["TreatmentType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'UserData' attribute.
		/// </summary>
		public override KeyValueCollection UserData
		{ 
			get
			{
				// UserData is decoded only when first read here, through the indexer or through
				// the parser's own paths. Messages whose UserData is never read never pay for
				// decoding it.
				if(lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				return properties.Contains("UserData")
							? (KeyValueCollection)properties["UserData"]
							: (KeyValueCollection)NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set
			{
				// Replacing UserData stores the new collection reference as-is. The old decoded
				// collection, if any, is dropped from the dictionary.
				properties["UserData"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'UserEvent' attribute.
		/// </summary>
		public override Int32 UserEvent
		{ 
			get
			{
				return properties.Contains("UserEvent")
							? (Int32)properties["UserEvent"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["UserEvent"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'XReferenceID' attribute.
		/// </summary>
		public override Int32 XReferenceID
		{ 
			get
			{
				return properties.Contains("XReferenceID")
							? (Int32)properties["XReferenceID"]
							: (Int32)NullValues.GetDefault(typeof (Int32));
			}
			set
			{
				properties["XReferenceID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'CallUuid' attribute.
		/// </summary>
		public override String CallUuid
		{ 
			get
			{
				return properties.Contains("CallUuid")
							? (String)properties["CallUuid"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["CallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'NewCallUuid' attribute.
		/// </summary>
		public override String NewCallUuid
		{ 
			get
			{
				return properties.Contains("NewCallUuid")
							? (String)properties["NewCallUuid"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["NewCallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'OriginalCallUuid' attribute.
		/// </summary>
		public override String OriginalCallUuid
		{ 
			get
			{
				return properties.Contains("OriginalCallUuid")
							? (String)properties["OriginalCallUuid"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["OriginalCallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'PartyUuid' attribute.
		/// </summary>
		public override String PartyUuid
		{ 
			get
			{
				return properties.Contains("PartyUuid")
							? (String)properties["PartyUuid"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["PartyUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'RefCallUuid' attribute.
		/// </summary>
		public override String RefCallUuid
		{ 
			get
			{
				return properties.Contains("RefCallUuid")
							? (String)properties["RefCallUuid"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["RefCallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'Reliability' attribute.
		/// </summary>
		public override Reliability Reliability
		{ 
			get
			{
				return properties.Contains("Reliability")
							? (Reliability)properties["Reliability"]
							: (Reliability)NullValues.GetDefault(typeof (Reliability));
			}
			set
			{
				properties["Reliability"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'ServerStartTime' attribute.
		/// </summary>
		public override Int64 ServerStartTime
		{ 
			get
			{
				// ServerStartTime and EventSequenceNumber are both Int64, like NetworkCallID. The
				// indexer setter casts them with (Int64), so a boxed int argument throws
				// InvalidCastException.
				return properties.Contains("ServerStartTime")
							? (Int64)properties["ServerStartTime"]
							: (Int64)NullValues.GetDefault(typeof (Int64));
			}
			set
			{
				properties["ServerStartTime"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'EventSequenceNumber' attribute.
		/// </summary>
		public override Int64 EventSequenceNumber
		{ 
			get
			{
				return properties.Contains("EventSequenceNumber")
							? (Int64)properties["EventSequenceNumber"]
							: (Int64)NullValues.GetDefault(typeof (Int64));
			}
			set
			{
				properties["EventSequenceNumber"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'MediaType' attribute.
		/// </summary>
		public override MediaType MediaType
		{ 
			get
			{
				return properties.Contains("MediaType")
							? (MediaType)properties["MediaType"]
							: (MediaType)NullValues.GetDefault(typeof (MediaType));
			}
			set
			{
				properties["MediaType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'LocalCallType' attribute.
		/// </summary>
		public override CallType LocalCallType
		{ 
			get
			{
				return properties.Contains("LocalCallType")
							? (CallType)properties["LocalCallType"]
							: (CallType)NullValues.GetDefault(typeof (CallType));
			}
			set
			{
				properties["LocalCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'PropagatedCallType' attribute.
		/// </summary>
		public override CallType PropagatedCallType
		{ 
			get
			{
				// LocalCallType and PropagatedCallType reuse the CallType enum, so each falls back
				// to the same NullValues default for CallType as the CallType property.
				return properties.Contains("PropagatedCallType")
							? (CallType)properties["PropagatedCallType"]
							: (CallType)NullValues.GetDefault(typeof (CallType));
			}
			set
			{
				properties["PropagatedCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'SubscriptionID' attribute.
		/// </summary>
		public override String SubscriptionID
		{ 
			get
			{
				return properties.Contains("SubscriptionID")
							? (String)properties["SubscriptionID"]
							: (String)NullValues.GetDefault(typeof (String));
			}
			set
			{
				properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'CallHistory' attribute.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{ 
			get
			{
				// CallHistory can be set through this property or the full constructor. The
				// indexer setter has no branch for "CallHistory", so a write through the indexer
				// is ignored.
				return properties.Contains("CallHistory")
							? (CallHistoryInfo)properties["CallHistory"]
							: (CallHistoryInfo)NullValues.GetDefault(typeof (CallHistoryInfo));
			}
			set
			{
				properties["CallHistory"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'Time' attribute.
		/// </summary>
		public override TimeStamp Time
		{ 
			get
			{
				// Time is set by either non-default constructor or this property. Like
				// CallHistory, it has no branch in the indexer setter, so an indexer write to
				// "Time" stores nothing.
				return properties.Contains("Time")
							? (TimeStamp)properties["Time"]
							: (TimeStamp)NullValues.GetDefault(typeof (TimeStamp));
			}
			set
			{
				properties["Time"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the 'XRouteType' attribute.
		/// </summary>
		public override XRouteType XRouteType
		{ 
			get
			{
				// XRouteType is the last entry in attrsInfo before the two special entries, and
				// the last name the indexer setter accepts.
				return properties.Contains("XRouteType")
							? (XRouteType)properties["XRouteType"]
							: (XRouteType)NullValues.GetDefault(typeof (XRouteType));
			}
			set
			{
				properties["XRouteType"] = value;
			}
		}

		/// <summary>
		/// Returns the live dictionary, not a copy. Writes through it skip the typed casts of the
		/// setters, so a value of the wrong type surfaces later as an InvalidCastException in the
		/// matching getter.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Exposes the static Hashtable itself, so any change made through it is seen by every
		/// instance of this class.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}


		/// <summary>
		/// Explicit implementation, reached only through an IEndpointSupport reference. Reading
		/// goes through the inherited Endpoint property.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				// The setter assigns the inherited end_point field directly instead of going
				// through a base setter.
				end_point=value;
			}
		}


		/// <summary>
		/// Stores the description in the inherited protocolDescr field, with no null check and no
		/// copy.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr=pd;
		}

		/// <summary>
		/// Overwrites the inherited protId field each call. A later call replaces the earlier id.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId=prot_id;
		}

		private System.Collections.ArrayList packagers;
		/// <summary>
		/// Returns the packagers field itself, so callers share the list object this event holds.
		/// </summary>
		public System.Collections.IList CustomPackagers
		{
			get	{return packagers; }
		}


		/// <summary>
		/// The result is null when ReferenceID was never stored, and otherwise the Int32 boxed as
		/// object. Example: after UpdateReference(42), the result is a boxed 42.
		/// </summary>
		public object RetrieveReference()
		{
			// Only the dictionary is checked. ReferenceID is not lazily parsed, so no parser
			// lookup is needed for it.
			if(!properties.Contains("ReferenceID"))
			{
				return null;
			}
			// Goes through the property getter, which returns the stored value because the key is
			// known to be present here.
			return ReferenceID;
		}

		/// <summary>
		/// Sets ReferenceID from an object, ignoring null so an absent reference never clears a
		/// stored one.
		/// </summary>
		public void UpdateReference(object reference)
		{
			// A null reference returns at once, which leaves an existing ReferenceID entry, if
			// any, in place.
			if(reference == null)
			{
				return;
			}
			// Unboxing needs a boxed Int32 exactly. UpdateReference(7) stores 7, while
			// UpdateReference(7L) or UpdateReference("7") throws InvalidCastException and stores
			// nothing.
			ReferenceID = (Int32)reference;
		}
		/// <summary>
		/// Name-based access to the same dictionary the typed properties use, so a value written by
		/// either path is seen by the other. Name matching is case-sensitive in both the dictionary
		/// lookup and the setter's comparisons.
		/// </summary>
		public override object this[String name]
		{
			get
			{
				// A stored entry, even a null one, is returned at once without asking the parser.
				if(properties.Contains(name))
				{
					return properties[name];
				}
				// An attribute the parser reports is decoded before the final read. This covers
				// the codec-backed names just as their typed getters do.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// For a name neither stored nor decodable, the HybridDictionary indexer yields
				// null rather than throwing. Unlike the typed getters, this path never substitutes
				// the NullValues default: this["CallID"] on an empty event gives null, while
				// CallID gives the NullValues default for Int32.
				return properties[name];
			}
			set
			{
				// String.Compare with ignoreCase false makes matching exact: "accessnumber"
				// matches no branch. Names that match no branch, including "Time" and
				// "CallHistory", fall through and nothing is stored, with no exception.
				if(String.Compare(name, "AccessNumber", false) == 0) 
				{
					// Each branch casts to the attribute's declared type before storing, so a
					// wrong type throws InvalidCastException and leaves the dictionary unchanged.
					// A null is accepted for strings, enumless reference types and collections,
					// but throws NullReferenceException when unboxed to an Int32, Int64 or enum.
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "AddressInfoStatus", false) == 0) 
				{
					// Example: this["AddressInfoStatus"] = 5 stores a boxed 5.
					// this["AddressInfoStatus"] = 5L throws InvalidCastException, because a boxed
					// long cannot be unboxed as Int32.
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "AddressInfoType", false) == 0) 
				{
					properties[name] = (AddressInfoType)value;
				}
				else if(String.Compare(name, "AddressType", false) == 0) 
				{
					properties[name] = (AddressType)value;
				}
				else if(String.Compare(name, "AgentID", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "AgentWorkMode", false) == 0) 
				{
					properties[name] = (AgentWorkMode)value;
				}
				else if(String.Compare(name, "ANI", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "ApplicationName", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "CallID", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "CallInfoType", false) == 0) 
				{
					properties[name] = (CallInfoType)value;
				}
				else if(String.Compare(name, "CallState", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "CallType", false) == 0) 
				{
					properties[name] = (CallType)value;
				}
				else if(String.Compare(name, "Capabilities", false) == 0) 
				{
					// Setting a codec-backed attribute here stores the value directly, so later
					// reads skip the lazy parser, the same as the typed setter.
					properties[name] = (EventMask)value;
				}
				else if(String.Compare(name, "Cause", false) == 0) 
				{
					properties[name] = (Cause)value;
				}
				else if(String.Compare(name, "ClientID", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "CollectedDigits", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "ConnID", false) == 0) 
				{
					properties[name] = (ConnectionId)value;
				}
				else if(String.Compare(name, "CustomerID", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "DNIS", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "ErrorCode", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "ErrorMessage", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "Extensions", false) == 0) 
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if(String.Compare(name, "FileHandle", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "FirstTransferConnID", false) == 0) 
				{
					properties[name] = (ConnectionId)value;
				}
				else if(String.Compare(name, "ForwardMode", false) == 0) 
				{
					properties[name] = (ForwardMode)value;
				}
				else if(String.Compare(name, "HomeLocation", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "LastCollectedDigit", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "LastTransferConnID", false) == 0) 
				{
					properties[name] = (ConnectionId)value;
				}
				else if(String.Compare(name, "Location", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "LocationInfoType", false) == 0) 
				{
					properties[name] = (LocationInfoType)value;
				}
				else if(String.Compare(name, "MakeCallType", false) == 0) 
				{
					properties[name] = (MakeCallType)value;
				}
				else if(String.Compare(name, "MonitorNextCallType", false) == 0) 
				{
					properties[name] = (MonitorNextCallType)value;
				}
				else if(String.Compare(name, "NetworkCallID", false) == 0) 
				{
					// NetworkCallID needs a boxed Int64. this["NetworkCallID"] = 10 throws
					// InvalidCastException, while this["NetworkCallID"] = 10L stores the value.
					properties[name] = (Int64)value;
				}
				else if(String.Compare(name, "NetworkCallState", false) == 0) 
				{
					properties[name] = (NetworkCallState)value;
				}
				else if(String.Compare(name, "NetworkDestDN", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "NetworkDestState", false) == 0) 
				{
					properties[name] = (NetworkDestState)value;
				}
				else if(String.Compare(name, "NetworkNodeID", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "NetworkOrigDN", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "NetworkPartyRole", false) == 0) 
				{
					properties[name] = (NetworkPartyRole)value;
				}
				else if(String.Compare(name, "OtherDN", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "OtherDNRole", false) == 0) 
				{
					properties[name] = (DNRole)value;
				}
				else if(String.Compare(name, "OtherQueue", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "OtherTrunk", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "Place", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "PreviousConnID", false) == 0) 
				{
					properties[name] = (ConnectionId)value;
				}
				else if(String.Compare(name, "PrivateMsgID", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "Reasons", false) == 0) 
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if(String.Compare(name, "RemoteDN", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "ReferenceID", false) == 0) 
				{
					// ReferenceID can be set here by name, one of the paths besides
					// UpdateReference and the property.
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "RegistrationCode", false) == 0) 
				{
					properties[name] = (ServerRole)value;
				}
				else if(String.Compare(name, "RouteType", false) == 0) 
				{
					properties[name] = (RouteType)value;
				}
				else if(String.Compare(name, "ServerRole", false) == 0) 
				{
					properties[name] = (ServerRole)value;
				}
				else if(String.Compare(name, "ServerVersion", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "ServerXCapabilities", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "SessionID", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "ThirdPartyDN", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "ThirdPartyDNRole", false) == 0) 
				{
					properties[name] = (DNRole)value;
				}
				else if(String.Compare(name, "ThirdPartyQueue", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "ThirdPartyTrunk", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "ThisDN", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "ThisDNRole", false) == 0) 
				{
					properties[name] = (DNRole)value;
				}
				else if(String.Compare(name, "ThisQueue", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "ThisTrunk", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "Timeout", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "TransferConnID", false) == 0) 
				{
					properties[name] = (ConnectionId)value;
				}
				else if(String.Compare(name, "TransferredNetworkCallID", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "TransferredNetworkNodeID", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "TreatmentParameters", false) == 0) 
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if(String.Compare(name, "TreatmentType", false) == 0) 
				{
					properties[name] = (TreatmentType)value;
				}
				else if(String.Compare(name, "UserData", false) == 0) 
				{
					// Stores the collection reference after the cast. A null value is allowed here
					// and makes later reads of UserData return null instead of decoding.
					properties[name] = (KeyValueCollection)value;
				}
				else if(String.Compare(name, "UserEvent", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "XReferenceID", false) == 0) 
				{
					properties[name] = (Int32)value;
				}
				else if(String.Compare(name, "CallUuid", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "NewCallUuid", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "OriginalCallUuid", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "PartyUuid", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "RefCallUuid", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "Reliability", false) == 0) 
				{
					properties[name] = (Reliability)value;
				}
				else if(String.Compare(name, "ServerStartTime", false) == 0) 
				{
					properties[name] = (Int64)value;
				}
				else if(String.Compare(name, "EventSequenceNumber", false) == 0) 
				{
					properties[name] = (Int64)value;
				}
				else if(String.Compare(name, "MediaType", false) == 0) 
				{
					properties[name] = (MediaType)value;
				}
				else if(String.Compare(name, "LocalCallType", false) == 0) 
				{
					properties[name] = (CallType)value;
				}
				else if(String.Compare(name, "PropagatedCallType", false) == 0) 
				{
					properties[name] = (CallType)value;
				}
				else if(String.Compare(name, "SubscriptionID", false) == 0) 
				{
					properties[name] = (String)value;
				}
				else if(String.Compare(name, "XRouteType", false) == 0) 
				{
					// The chain ends with no final else, so an unrecognised name is a silent no-op
					// for writes.
					properties[name] = (XRouteType)value;
				}
			}
		}

		/// <summary>
		/// Reports an attribute as present when it is either stored or still undecoded in the raw
		/// message. This differs from Properties.Contains, which sees only stored entries.
		/// </summary>
		public override bool Contains(String name)
		{
			// Stored entries are checked first, so a name that was set never calls HasAttribute. A
			// set-but-null entry still counts as present.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		/// <summary>
		/// Formatting is left to ToStringHelper, which gets this event and both flags unchanged.
		/// </summary>
		public override String ToString(Boolean hide, Boolean truncate)
		{
			return ToStringHelper.ToString(this,hide,truncate);
		}
	}
}
