/*
 * Holds the attributes of an off-hook event as a dictionary of boxed values keyed by attribute
 * name. The class exposes them through typed overriding properties, a string indexer and a static
 * table of per-attribute metadata. Values come either from the constructors and setters, which
 * write the dictionary directly, or from a CodecLazyParser bound to this instance. The ten
 * codec-backed getters and the indexer getter call that parser only while the name is not yet
 * stored. Every typed getter returns the stored value when its key is present and otherwise the
 * NullValues default for its type. Reference, endpoint, protocol id and protocol description hooks
 * let outside code stamp the event after construction.
 */
using System;
using System.Collections;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.Internal;

/* !!! This is a generated file. Don't edit it directly !!! */

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Marked serializable, so the instance fields (the properties dictionary and the lazy parser)
	/// are part of the serialized state. The static attrsInfo table is not, because static fields
	/// are never serialized. The class is sealed, so the attribute overrides of EventOffHook end
	/// here and cannot be replaced by a subclass.
	/// </summary>
	[Serializable]
	internal sealed class EventOffHookData : EventOffHook, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Created once in the default constructor, which the other two constructors chain to
		/// through this(), so it is set on every instance before any getter can run. Getters
		/// consult it only for names that are not already keys in properties.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// Returns the same parser instance that the getters and the indexer consult. Work done
		/// through it, such as a parse that stores a value, is therefore seen by this event's
		/// properties.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		/// <summary>
		/// Delegates the lookup to TServerEnumDescription with the enum type and integer value
		/// unchanged. This instance adds no state or fallback of its own.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// One entry per attribute name, holding the boxed value. Presence matters as much as
		/// value: a key holding null still counts as present. For such a key the getter returns
		/// null instead of the NullValues default, and codec-backed getters skip the lazy parse.
		/// HybridDictionary keys are compared case-sensitively by default, so "ConnID" and "ConnId"
		/// are different entries.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		///  Default constructor
		/// </summary>
		public EventOffHookData()
		{
			// Binds the parser to this event before anything else runs. The other constructors
			// chain here, so their stores happen after the parser exists.
			lazyParser = new CodecLazyParser( this );
		}

		/// <summary>
		///  Initializing constructor
		/// </summary>
		public EventOffHookData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
			: this()
		{			
			// Every parameter is stored, even a null string or a zero number. After this
			// constructor, each listed key is present: getters return these values rather than
			// NullValues defaults, and codec-backed getters never reach the lazy parser.
			// ReferenceID is not a parameter, so its key stays absent and RetrieveReference
			// returns null until something sets it.
			properties[ "AccessNumber" ] = accessNumber;
			properties[ "AddressInfoStatus" ] = addressInfoStatus;
			properties[ "AddressInfoType" ] = addressInfoType;
			properties[ "AddressType" ] = addressType;
			properties[ "AgentID" ] = agentID;
			properties[ "AgentWorkMode" ] = agentWorkMode;
			properties[ "ANI" ] = aNI;
			properties[ "ApplicationName" ] = applicationName;
			properties[ "CallID" ] = callID;
			properties[ "CallInfoType" ] = callInfoType;
			properties[ "CallState" ] = callState;
			properties[ "CallType" ] = callType;
			properties[ "Capabilities" ] = capabilities;
			properties[ "Cause" ] = cause;
			properties[ "ClientID" ] = clientID;
			properties[ "CollectedDigits" ] = collectedDigits;
			// ConnID is one of the codec-backed names. Storing it here, even as null, means the
			// ConnID getter finds the key and never asks the lazy parser for it on this instance.
			properties[ "ConnID" ] = connID;
			properties[ "CustomerID" ] = customerID;
			properties[ "DNIS" ] = dNIS;
			properties[ "ErrorCode" ] = errorCode;
			properties[ "ErrorMessage" ] = errorMessage;
			properties[ "Extensions" ] = extensions;
			properties[ "FileHandle" ] = fileHandle;
			properties[ "FirstTransferConnID" ] = firstTransferConnID;
			properties[ "ForwardMode" ] = forwardMode;
			properties[ "HomeLocation" ] = homeLocation;
			properties[ "LastCollectedDigit" ] = lastCollectedDigit;
			properties[ "LastTransferConnID" ] = lastTransferConnID;
			properties[ "Location" ] = location;
			properties[ "LocationInfoType" ] = locationInfoType;
			properties[ "MakeCallType" ] = makeCallType;
			properties[ "MonitorNextCallType" ] = monitorNextCallType;
			// NetworkCallID is stored as a boxed long because the parameter is long. The getter
			// unboxes with an Int64 cast, which needs exactly that boxed type.
			properties[ "NetworkCallID" ] = networkCallID;
			properties[ "NetworkCallState" ] = networkCallState;
			properties[ "NetworkDestDN" ] = networkDestDN;
			properties[ "NetworkDestState" ] = networkDestState;
			properties[ "NetworkNodeID" ] = networkNodeID;
			properties[ "NetworkOrigDN" ] = networkOrigDN;
			properties[ "NetworkPartyRole" ] = networkPartyRole;
			properties[ "OtherDN" ] = otherDN;
			properties[ "OtherDNRole" ] = otherDNRole;
			properties[ "OtherQueue" ] = otherQueue;
			properties[ "OtherTrunk" ] = otherTrunk;
			properties[ "Place" ] = place;
			properties[ "PreviousConnID" ] = previousConnID;
			properties[ "PrivateMsgID" ] = privateMsgID;
			properties[ "Reasons" ] = reasons;
			properties[ "RemoteDN" ] = remoteDN;
			properties[ "RegistrationCode" ] = registrationCode;
			properties[ "RouteType" ] = routeType;
			properties[ "ServerRole" ] = serverRole;
			properties[ "ServerVersion" ] = serverVersion;
			properties[ "ServerXCapabilities" ] = serverXCapabilities;
			properties[ "SessionID" ] = sessionID;
			properties[ "ThirdPartyDN" ] = thirdPartyDN;
			properties[ "ThirdPartyDNRole" ] = thirdPartyDNRole;
			properties[ "ThirdPartyQueue" ] = thirdPartyQueue;
			properties[ "ThirdPartyTrunk" ] = thirdPartyTrunk;
			properties[ "ThisDN" ] = thisDN;
			properties[ "ThisDNRole" ] = thisDNRole;
			properties[ "ThisQueue" ] = thisQueue;
			properties[ "ThisTrunk" ] = thisTrunk;
			properties[ "Timeout" ] = timeout;
			properties[ "TransferConnID" ] = transferConnID;
			// The two transferred-network values are Int32, unlike NetworkCallID above, which is
			// Int64. Their getters unbox accordingly.
			properties[ "TransferredNetworkCallID" ] = transferredNetworkCallID;
			properties[ "TransferredNetworkNodeID" ] = transferredNetworkNodeID;
			properties[ "TreatmentParameters" ] = treatmentParameters;
			properties[ "TreatmentType" ] = treatmentType;
			// UserData is stored by reference as the collection the caller passed in. Later
			// changes the caller makes to that collection are seen through this event's UserData
			// getter.
			properties[ "UserData" ] = userData;
			properties[ "UserEvent" ] = userEvent;
			properties[ "XReferenceID" ] = xReferenceID;
			properties[ "CallUuid" ] = callUuid;
			properties[ "NewCallUuid" ] = newCallUuid;
			properties[ "OriginalCallUuid" ] = originalCallUuid;
			properties[ "PartyUuid" ] = partyUuid;
			properties[ "RefCallUuid" ] = refCallUuid;
			properties[ "Reliability" ] = reliability;
			properties[ "ServerStartTime" ] = serverStartTime;
			properties[ "EventSequenceNumber" ] = eventSequenceNumber;
			properties[ "MediaType" ] = mediaType;
			properties[ "LocalCallType" ] = localCallType;
			properties[ "PropagatedCallType" ] = propagatedCallType;
			properties[ "SubscriptionID" ] = subscriptionID;
			properties[ "CallHistory" ] = callHistory;
			// The last store. Time and CallHistory get dictionary entries here just like the wire
			// attributes, even though their metadata entries below use a different AttributeInfo
			// form.
			properties[ "Time" ] = time;
		}

		/// <summary>
		/// Shared by every instance and filled exactly once by the static constructor before the
		/// type is first used. AttrsInfo hands out this same table, so a change made through it is
		/// visible to all instances.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// The runtime runs a static constructor once per type and before any instance is created,
		/// so attrsInfo is complete before any constructor or getter can see it. Each key matches a
		/// name used in the properties dictionary.
		/// </summary>
		static EventOffHookData()
		{
			// Hashtable keys compare case-sensitively with the default comparer. A metadata lookup
			// must use the exact spelling used by the properties dictionary and the getters.
			attrsInfo = new Hashtable();
			// A plain entry records the CLR type, an attribute name string and an id string,
			// followed by four flags passed through unchanged. The CLR type here agrees with the
			// cast in the matching getter, String in the case of AccessNumber.
			attrsInfo["AccessNumber"] = new AttributeInfo(typeof(String), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(Int32), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new AttributeInfo(typeof(String), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new AttributeInfo(typeof(String), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new AttributeInfo(typeof(String), "AttributeApplicationName", "64", false, false, true, false);
			attrsInfo["CallID"] = new AttributeInfo(typeof(Int32), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new AttributeInfo(typeof(Int32), "AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
			// Capabilities is the first of ten entries built as CodecAttributeInfo with a codec
			// type argument. Those ten names are exactly the ones whose getters call the lazy
			// parser.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(Int32), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(String), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnectionIdCodec serves five names in this table: ConnID, FirstTransferConnID,
			// LastTransferConnID, PreviousConnID and TransferConnID.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(String), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(String), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(Int32), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(String), "AttributeErrorMessage", "1", false, false, true, false);
			// KeyValueCodec serves four names here, Extensions, Reasons, TreatmentParameters and
			// UserData, all typed KeyValueCollection.
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(Int32), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(String), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(Int32), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo(typeof(String), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			// Int64 is recorded here, matching the long constructor parameter and the Int64 getter
			// cast for NetworkCallID.
			attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(Int64), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(String), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(Int32), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(String), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(String), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new AttributeInfo(typeof(String), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(Int32), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new AttributeInfo(typeof(String), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(Int32), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(String), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID has metadata and a typed property but is not a parameter of the
			// initializing constructor. It enters the dictionary only through its setter, the
			// indexer, UpdateReference, Properties, or a lazy parse triggered by the indexer
			// getter.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID",	"2", false, false, true, false);
			// RegistrationCode is typed ServerRole, the same enum as the ServerRole entry below.
			// Both getters therefore unbox to ServerRole.
			attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new AttributeInfo(typeof(String), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(String), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new AttributeInfo(typeof(Int32), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(String), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(String), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(String), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(Int32), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new AttributeInfo(typeof(Int32), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			// TransferredNetworkCallID is recorded as Int32, matching the int parameter and the
			// Int32 getter cast.
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new AttributeInfo(typeof(Int32), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] = new AttributeInfo(typeof(String), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(String), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(String), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new AttributeInfo(typeof(String), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(String), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
			attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(Int64), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(Int64), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
			// LocalCallType and PropagatedCallType share the CallType enum with the CallType
			// entry. The dictionary keeps them apart only by key name.
			attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(String), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time use a shorter AttributeInfo overload with an empty id string
			// and two flags, unlike the numbered entries above.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		///  Initializing constructor
		/// </summary>
		public EventOffHookData(TimeStamp time)
            : this()
		{
			// Only Time is stored, after the default constructor has bound the parser. Every other
			// key is absent: plain getters return NullValues defaults, and codec-backed getters
			// may parse from the lazy parser.
			properties["Time" ] = time;
		}

		/// <summary>
		///  This property represents a attributeAccessNumber.
		/// </summary>
		public override String AccessNumber
		{
			// Tests presence with Contains rather than reading the value and checking it for null.
			// This keeps a stored null apart from an absent key. Every getter of a non-codec
			// attribute below follows this two-step pattern.
			get
			{
				if(properties.Contains("AccessNumber"))
				{
					return (String) properties["AccessNumber"];
				}

				// Reading an absent key stores nothing. The dictionary stays unchanged, so
				// Contains for AccessNumber keeps returning false afterwards.
				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				// Overwrites any existing entry without validation. Assigning null keeps the key
				// present, which then reads back as null rather than the NullValues default.
				properties[ "AccessNumber" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeAddressInfoStatus.
		/// </summary>
		public override Int32 AddressInfoStatus
		{
			get
			{
				if(properties.Contains("AddressInfoStatus"))
				{
					// Unboxes to Int32, so the entry must hold a boxed int. A boxed long written
					// through Properties throws InvalidCastException here, and a stored null
					// throws NullReferenceException instead of falling back.
					return (Int32) properties["AddressInfoStatus"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "AddressInfoStatus" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeAddressInfoType.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			get
			{
				if(properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType) properties["AddressInfoType"];
				}

				return (AddressInfoType) NullValues.GetDefault( typeof( AddressInfoType ) ) ;
			}
			set
			{
				properties[ "AddressInfoType" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeAddressType.
		/// </summary>
		public override AddressType AddressType
		{
			get
			{
				if(properties.Contains("AddressType"))
				{
					return (AddressType) properties["AddressType"];
				}

				return (AddressType) NullValues.GetDefault( typeof( AddressType ) ) ;
			}
			set
			{
				properties[ "AddressType" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeAgentID.
		/// </summary>
		public override String AgentID
		{
			get
			{
				if(properties.Contains("AgentID"))
				{
					return (String) properties["AgentID"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "AgentID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeAgentWorkMode.
		/// </summary>
		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				if(properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode) properties["AgentWorkMode"];
				}

				// The enum getters use the same presence test. A value set earlier through the
				// setter or the indexer is returned exactly as stored.
				return (AgentWorkMode) NullValues.GetDefault( typeof( AgentWorkMode ) ) ;
			}
			set
			{
				properties[ "AgentWorkMode" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeANI.
		/// </summary>
		public override String ANI
		{
			get
			{
				if(properties.Contains("ANI"))
				{
					return (String) properties["ANI"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "ANI" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeApplicationName.
		/// </summary>
		public override String ApplicationName
		{
			get
			{
				if(properties.Contains("ApplicationName"))
				{
					return (String) properties["ApplicationName"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "ApplicationName" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeCallID.
		/// </summary>
		public override Int32 CallID
		{
			get
			{
				if(properties.Contains("CallID"))
				{
					// CallID is read only from the dictionary. This plain getter never consults
					// the lazy parser, even when the parser would report the name.
					return (Int32) properties["CallID"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "CallID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeCallInfoType.
		/// </summary>
		public override CallInfoType CallInfoType
		{
			get
			{
				if(properties.Contains("CallInfoType"))
				{
					return (CallInfoType) properties["CallInfoType"];
				}

				return (CallInfoType) NullValues.GetDefault( typeof( CallInfoType ) ) ;
			}
			set
			{
				properties[ "CallInfoType" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeCallState.
		/// </summary>
		public override Int32 CallState
		{
			get
			{
				if(properties.Contains("CallState"))
				{
					return (Int32) properties["CallState"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "CallState" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeCallType.
		/// </summary>
		public override CallType CallType
		{
			get
			{
				if(properties.Contains("CallType"))
				{
					return (CallType) properties["CallType"];
				}

				return (CallType) NullValues.GetDefault( typeof( CallType ) ) ;
			}
			set
			{
				properties[ "CallType" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeCapabilities.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
				// Parses only when the parser reports the name and nothing is stored yet. An
				// explicitly set value, including null, therefore wins over the encoded one. Once
				// a parse has stored the key, later reads skip the parser.
				if(lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					lazyParser.Parse( "Capabilities" );
				}

				// Re-checks the dictionary after the possible parse. The getter reads whatever the
				// parse step left there, and if nothing was stored it falls through to the
				// default.
				if(properties.Contains("Capabilities"))
				{
					return (EventMask) properties["Capabilities"];
				}

				// Reached when the parser does not report the name and nothing was set, or when a
				// parse stored nothing under this key.
				return (EventMask) NullValues.GetDefault( typeof( EventMask ) ) ;
			}
			set
			{
				// Storing here pre-empts the lazy parse for Capabilities for good, because the
				// getter's parse condition needs the key to be absent.
				properties[ "Capabilities" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeCause.
		/// </summary>
		public override Cause Cause
		{
			get
			{
				if(properties.Contains("Cause"))
				{
					return (Cause) properties["Cause"];
				}

				return (Cause) NullValues.GetDefault( typeof( Cause ) ) ;
			}
			set
			{
				properties[ "Cause" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeClientID.
		/// </summary>
		public override Int32 ClientID
		{
			get
			{
				if(properties.Contains("ClientID"))
				{
					return (Int32) properties["ClientID"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "ClientID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeCollectedDigits.
		/// </summary>
		public override String CollectedDigits
		{
			get
			{
				if(properties.Contains("CollectedDigits"))
				{
					return (String) properties["CollectedDigits"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "CollectedDigits" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeConnID.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				if(lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					// Parses ConnID on its first read only. An event that is never asked for
					// ConnID never runs the parser for it.
					lazyParser.Parse( "ConnID" );
				}

				if(properties.Contains("ConnID"))
				{
					return (ConnectionId) properties["ConnID"];
				}

				// The ConnectionId fallback comes from NullValues, so a caller sees the same value
				// for "never set" and "not in the encoded data".
				return (ConnectionId) NullValues.GetDefault( typeof( ConnectionId ) ) ;
			}
			set
			{
				properties[ "ConnID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeCustomerID.
		/// </summary>
		public override String CustomerID
		{
			get
			{
				if(properties.Contains("CustomerID"))
				{
					return (String) properties["CustomerID"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "CustomerID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeDNIS.
		/// </summary>
		public override String DNIS
		{
			get
			{
				if(properties.Contains("DNIS"))
				{
					return (String) properties["DNIS"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "DNIS" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeErrorCode.
		/// </summary>
		public override Int32 ErrorCode
		{
			get
			{
				if(properties.Contains("ErrorCode"))
				{
					return (Int32) properties["ErrorCode"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "ErrorCode" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeErrorMessage.
		/// </summary>
		public override String ErrorMessage
		{
			get
			{
				if(properties.Contains("ErrorMessage"))
				{
					return (String) properties["ErrorMessage"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "ErrorMessage" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeExtensions.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
				if(lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					// Extensions follows the same lazy pattern. After a parse has stored the
					// collection, repeated reads return the same stored object rather than parsing
					// again.
					lazyParser.Parse( "Extensions" );
				}

				if(properties.Contains("Extensions"))
				{
					return (KeyValueCollection) properties["Extensions"];
				}

				return (KeyValueCollection) NullValues.GetDefault( typeof( KeyValueCollection ) ) ;
			}
			set
			{
				// Assigning null stores a null entry. Later reads return null and never parse the
				// encoded Extensions.
				properties[ "Extensions" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeFileHandle.
		/// </summary>
		public override Int32 FileHandle
		{
			get
			{
				if(properties.Contains("FileHandle"))
				{
					return (Int32) properties["FileHandle"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "FileHandle" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeFirstTransferConnID.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				if(lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse( "FirstTransferConnID" );
				}

				if(properties.Contains("FirstTransferConnID"))
				{
					return (ConnectionId) properties["FirstTransferConnID"];
				}

				return (ConnectionId) NullValues.GetDefault( typeof( ConnectionId ) ) ;
			}
			set
			{
				properties[ "FirstTransferConnID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeForwardMode.
		/// </summary>
		public override ForwardMode ForwardMode
		{
			get
			{
				if(properties.Contains("ForwardMode"))
				{
					return (ForwardMode) properties["ForwardMode"];
				}

				return (ForwardMode) NullValues.GetDefault( typeof( ForwardMode ) ) ;
			}
			set
			{
				properties[ "ForwardMode" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeHomeLocation.
		/// </summary>
		public override String HomeLocation
		{
			get
			{
				if(properties.Contains("HomeLocation"))
				{
					return (String) properties["HomeLocation"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "HomeLocation" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeLastCollectedDigit.
		/// </summary>
		public override Int32 LastCollectedDigit
		{
			get
			{
				if(properties.Contains("LastCollectedDigit"))
				{
					return (Int32) properties["LastCollectedDigit"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "LastCollectedDigit" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeLastTransferConnID.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get
			{
				if(lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse( "LastTransferConnID" );
				}

				if(properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId) properties["LastTransferConnID"];
				}

				return (ConnectionId) NullValues.GetDefault( typeof( ConnectionId ) ) ;
			}
			set
			{
				properties[ "LastTransferConnID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeLocation.
		/// </summary>
		public override String Location
		{
			get
			{
				if(properties.Contains("Location"))
				{
					return (String) properties["Location"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "Location" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeLocationInfoType.
		/// </summary>
		public override LocationInfoType LocationInfoType
		{
			get
			{
				if(properties.Contains("LocationInfoType"))
				{
					return (LocationInfoType) properties["LocationInfoType"];
				}

				return (LocationInfoType) NullValues.GetDefault( typeof( LocationInfoType ) ) ;
			}
			set
			{
				properties[ "LocationInfoType" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeMakeCallType.
		/// </summary>
		public override MakeCallType MakeCallType
		{
			get
			{
				if(properties.Contains("MakeCallType"))
				{
					return (MakeCallType) properties["MakeCallType"];
				}

				return (MakeCallType) NullValues.GetDefault( typeof( MakeCallType ) ) ;
			}
			set
			{
				properties[ "MakeCallType" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeMonitorNextCallType.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if(properties.Contains("MonitorNextCallType"))
				{
					return (MonitorNextCallType) properties["MonitorNextCallType"];
				}

				return (MonitorNextCallType) NullValues.GetDefault( typeof( MonitorNextCallType ) ) ;
			}
			set
			{
				properties[ "MonitorNextCallType" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeNetworkCallID.
		/// </summary>
		public override Int64 NetworkCallID
		{
			get
			{
				if(properties.Contains("NetworkCallID"))
				{
					// Unboxes to Int64. Storing a boxed int such as 7 under this key through
					// Properties makes this getter throw InvalidCastException, while 7L reads back
					// correctly.
					return (Int64) properties["NetworkCallID"];
				}

				return (Int64) NullValues.GetDefault( typeof( Int64 ) ) ;
			}
			set
			{
				properties[ "NetworkCallID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeNetworkCallState.
		/// </summary>
		public override NetworkCallState NetworkCallState
		{
			get
			{
				if(properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState) properties["NetworkCallState"];
				}

				return (NetworkCallState) NullValues.GetDefault( typeof( NetworkCallState ) ) ;
			}
			set
			{
				properties[ "NetworkCallState" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeNetworkDestDN.
		/// </summary>
		public override String NetworkDestDN
		{
			get
			{
				if(properties.Contains("NetworkDestDN"))
				{
					return (String) properties["NetworkDestDN"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "NetworkDestDN" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeNetworkDestState.
		/// </summary>
		public override NetworkDestState NetworkDestState
		{
			get
			{
				if(properties.Contains("NetworkDestState"))
				{
					return (NetworkDestState) properties["NetworkDestState"];
				}

				return (NetworkDestState) NullValues.GetDefault( typeof( NetworkDestState ) ) ;
			}
			set
			{
				properties[ "NetworkDestState" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeNetworkNodeID.
		/// </summary>
		public override Int32 NetworkNodeID
		{
			get
			{
				if(properties.Contains("NetworkNodeID"))
				{
					return (Int32) properties["NetworkNodeID"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "NetworkNodeID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeNetworkOrigDN.
		/// </summary>
		public override String NetworkOrigDN
		{
			get
			{
				if(properties.Contains("NetworkOrigDN"))
				{
					return (String) properties["NetworkOrigDN"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "NetworkOrigDN" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeNetworkPartyRole.
		/// </summary>
		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if(properties.Contains("NetworkPartyRole"))
				{
					return (NetworkPartyRole) properties["NetworkPartyRole"];
				}

				return (NetworkPartyRole) NullValues.GetDefault( typeof( NetworkPartyRole ) ) ;
			}
			set
			{
				properties[ "NetworkPartyRole" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeOtherDN.
		/// </summary>
		public override String OtherDN
		{
			get
			{
				if(properties.Contains("OtherDN"))
				{
					return (String) properties["OtherDN"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "OtherDN" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeOtherDNRole.
		/// </summary>
		public override DNRole OtherDNRole
		{
			get
			{
				if(properties.Contains("OtherDNRole"))
				{
					return (DNRole) properties["OtherDNRole"];
				}

				// OtherDNRole, ThirdPartyDNRole and ThisDNRole all unbox to DNRole from their own
				// keys. Setting one never affects the others.
				return (DNRole) NullValues.GetDefault( typeof( DNRole ) ) ;
			}
			set
			{
				properties[ "OtherDNRole" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeOtherQueue.
		/// </summary>
		public override String OtherQueue
		{
			get
			{
				if(properties.Contains("OtherQueue"))
				{
					return (String) properties["OtherQueue"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "OtherQueue" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeOtherTrunk.
		/// </summary>
		public override Int32 OtherTrunk
		{
			get
			{
				if(properties.Contains("OtherTrunk"))
				{
					return (Int32) properties["OtherTrunk"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "OtherTrunk" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributePlace.
		/// </summary>
		public override String Place
		{
			get
			{
				if(properties.Contains("Place"))
				{
					return (String) properties["Place"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "Place" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributePreviousConnID.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{
				if(lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					// PreviousConnID is one of the five connection-id names that use the lazy
					// parse path. The other four are ConnID, FirstTransferConnID,
					// LastTransferConnID and TransferConnID.
					lazyParser.Parse( "PreviousConnID" );
				}

				if(properties.Contains("PreviousConnID"))
				{
					return (ConnectionId) properties["PreviousConnID"];
				}

				return (ConnectionId) NullValues.GetDefault( typeof( ConnectionId ) ) ;
			}
			set
			{
				properties[ "PreviousConnID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributePrivateMsgID.
		/// </summary>
		public override Int32 PrivateMsgID
		{
			get
			{
				if(properties.Contains("PrivateMsgID"))
				{
					return (Int32) properties["PrivateMsgID"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "PrivateMsgID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeReasons.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				if(lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					// Reasons parses lazily like the other KeyValueCollection attributes, and the
					// result is cached once a parse stores it.
					lazyParser.Parse( "Reasons" );
				}

				if(properties.Contains("Reasons"))
				{
					return (KeyValueCollection) properties["Reasons"];
				}

				return (KeyValueCollection) NullValues.GetDefault( typeof( KeyValueCollection ) ) ;
			}
			set
			{
				properties[ "Reasons" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeRemoteDN.
		/// </summary>
		public override String RemoteDN
		{
			get
			{
				if(properties.Contains("RemoteDN"))
				{
					return (String) properties["RemoteDN"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "RemoteDN" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeReferenceID.
		/// </summary>
		public override Int32 ReferenceID
		{
			get
			{
				// Unlike RetrieveReference, this getter cannot tell an absent ReferenceID from one
				// that is set. An absent key yields the Int32 default from NullValues.
				if(properties.Contains("ReferenceID"))
				{
					return (Int32) properties["ReferenceID"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				// Writes the same key that UpdateReference and the indexer write. Whichever of
				// them runs last sets the value.
				properties[ "ReferenceID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeRegistrationCode.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				if(properties.Contains("RegistrationCode"))
				{
					// Cast to ServerRole, the same enum the ServerRole property uses, but read
					// from the separate RegistrationCode key.
					return (ServerRole) properties["RegistrationCode"];
				}

				return (ServerRole) NullValues.GetDefault( typeof( ServerRole ) ) ;
			}
			set
			{
				properties[ "RegistrationCode" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeRouteType.
		/// </summary>
		public override RouteType RouteType
		{
			get
			{
				if(properties.Contains("RouteType"))
				{
					return (RouteType) properties["RouteType"];
				}

				return (RouteType) NullValues.GetDefault( typeof( RouteType ) ) ;
			}
			set
			{
				properties[ "RouteType" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeServerRole.
		/// </summary>
		public override ServerRole ServerRole
		{
			get
			{
				if(properties.Contains("ServerRole"))
				{
					return (ServerRole) properties["ServerRole"];
				}

				return (ServerRole) NullValues.GetDefault( typeof( ServerRole ) ) ;
			}
			set
			{
				properties[ "ServerRole" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeServerVersion.
		/// </summary>
		public override String ServerVersion
		{
			get
			{
				if(properties.Contains("ServerVersion"))
				{
					return (String) properties["ServerVersion"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "ServerVersion" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeServerXCapabilities.
		/// </summary>
		public override String ServerXCapabilities
		{
			get
			{
				if(properties.Contains("ServerXCapabilities"))
				{
					return (String) properties["ServerXCapabilities"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "ServerXCapabilities" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeSessionID.
		/// </summary>
		public override Int32 SessionID
		{
			get
			{
				if(properties.Contains("SessionID"))
				{
					return (Int32) properties["SessionID"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "SessionID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeThirdPartyDN.
		/// </summary>
		public override String ThirdPartyDN
		{
			get
			{
				if(properties.Contains("ThirdPartyDN"))
				{
					return (String) properties["ThirdPartyDN"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "ThirdPartyDN" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeThirdPartyDNRole.
		/// </summary>
		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if(properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole) properties["ThirdPartyDNRole"];
				}

				return (DNRole) NullValues.GetDefault( typeof( DNRole ) ) ;
			}
			set
			{
				properties[ "ThirdPartyDNRole" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeThirdPartyQueue.
		/// </summary>
		public override String ThirdPartyQueue
		{
			get
			{
				if(properties.Contains("ThirdPartyQueue"))
				{
					return (String) properties["ThirdPartyQueue"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "ThirdPartyQueue" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeThirdPartyTrunk.
		/// </summary>
		public override Int32 ThirdPartyTrunk
		{
			get
			{
				if(properties.Contains("ThirdPartyTrunk"))
				{
					return (Int32) properties["ThirdPartyTrunk"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "ThirdPartyTrunk" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeThisDN.
		/// </summary>
		public override String ThisDN
		{
			get
			{
				if(properties.Contains("ThisDN"))
				{
					return (String) properties["ThisDN"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "ThisDN" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeThisDNRole.
		/// </summary>
		public override DNRole ThisDNRole
		{
			get
			{
				if(properties.Contains("ThisDNRole"))
				{
					return (DNRole) properties["ThisDNRole"];
				}

				return (DNRole) NullValues.GetDefault( typeof( DNRole ) ) ;
			}
			set
			{
				properties[ "ThisDNRole" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeThisQueue.
		/// </summary>
		public override String ThisQueue
		{
			get
			{
				if(properties.Contains("ThisQueue"))
				{
					return (String) properties["ThisQueue"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "ThisQueue" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeThisTrunk.
		/// </summary>
		public override Int32 ThisTrunk
		{
			get
			{
				if(properties.Contains("ThisTrunk"))
				{
					return (Int32) properties["ThisTrunk"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "ThisTrunk" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeTimeout.
		/// </summary>
		public override Int32 Timeout
		{
			get
			{
				if(properties.Contains("Timeout"))
				{
					return (Int32) properties["Timeout"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "Timeout" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeTransferConnID.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get
			{
				if(lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse( "TransferConnID" );
				}

				if(properties.Contains("TransferConnID"))
				{
					// TransferConnID is the last of the connection-id lazy getters. It keeps the
					// same order: parse if needed, re-check, then fall back.
					return (ConnectionId) properties["TransferConnID"];
				}

				return (ConnectionId) NullValues.GetDefault( typeof( ConnectionId ) ) ;
			}
			set
			{
				properties[ "TransferConnID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeTransferredNetworkCallID.
		/// </summary>
		public override Int32 TransferredNetworkCallID
		{
			get
			{
				if(properties.Contains("TransferredNetworkCallID"))
				{
					// Int32 unboxing here, in contrast with NetworkCallID's Int64. The boxed type
					// stored must match each getter's cast exactly.
					return (Int32) properties["TransferredNetworkCallID"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "TransferredNetworkCallID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeTransferredNetworkNodeID.
		/// </summary>
		public override Int32 TransferredNetworkNodeID
		{
			get
			{
				if(properties.Contains("TransferredNetworkNodeID"))
				{
					return (Int32) properties["TransferredNetworkNodeID"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "TransferredNetworkNodeID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeTreatmentParameters.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{
			get
			{
				if(lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse( "TreatmentParameters" );
				}

				if(properties.Contains("TreatmentParameters"))
				{
					return (KeyValueCollection) properties["TreatmentParameters"];
				}

				return (KeyValueCollection) NullValues.GetDefault( typeof( KeyValueCollection ) ) ;
			}
			set
			{
				properties[ "TreatmentParameters" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeTreatmentType.
		/// </summary>
		public override TreatmentType TreatmentType
		{
			get
			{
				if(properties.Contains("TreatmentType"))
				{
					return (TreatmentType) properties["TreatmentType"];
				}

				return (TreatmentType) NullValues.GetDefault( typeof( TreatmentType ) ) ;
			}
			set
			{
				properties[ "TreatmentType" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeUserData.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				if(lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					// UserData is parsed lazily on first read, unless the initializing constructor
					// or a setter has already stored a value under this key.
					lazyParser.Parse( "UserData" );
				}

				if(properties.Contains("UserData"))
				{
					return (KeyValueCollection) properties["UserData"];
				}

				return (KeyValueCollection) NullValues.GetDefault( typeof( KeyValueCollection ) ) ;
			}
			set
			{
				properties[ "UserData" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeUserEvent.
		/// </summary>
		public override Int32 UserEvent
		{
			get
			{
				if(properties.Contains("UserEvent"))
				{
					return (Int32) properties["UserEvent"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "UserEvent" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeXReferenceID.
		/// </summary>
		public override Int32 XReferenceID
		{
			get
			{
				if(properties.Contains("XReferenceID"))
				{
					return (Int32) properties["XReferenceID"];
				}

				return (Int32) NullValues.GetDefault( typeof( Int32 ) ) ;
			}
			set
			{
				properties[ "XReferenceID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeCallUuid.
		/// </summary>
		public override String CallUuid
		{
			get
			{
				if(properties.Contains("CallUuid"))
				{
					return (String) properties["CallUuid"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "CallUuid" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeNewCallUuid.
		/// </summary>
		public override String NewCallUuid
		{
			get
			{
				if(properties.Contains("NewCallUuid"))
				{
					return (String) properties["NewCallUuid"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "NewCallUuid" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeOriginalCallUuid.
		/// </summary>
		public override String OriginalCallUuid
		{
			get
			{
				if(properties.Contains("OriginalCallUuid"))
				{
					return (String) properties["OriginalCallUuid"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "OriginalCallUuid" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributePartyUuid.
		/// </summary>
		public override String PartyUuid
		{
			get
			{
				if(properties.Contains("PartyUuid"))
				{
					return (String) properties["PartyUuid"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "PartyUuid" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeRefCallUuid.
		/// </summary>
		public override String RefCallUuid
		{
			get
			{
				if(properties.Contains("RefCallUuid"))
				{
					return (String) properties["RefCallUuid"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "RefCallUuid" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeReliability.
		/// </summary>
		public override Reliability Reliability
		{
			get
			{
				if(properties.Contains("Reliability"))
				{
					return (Reliability) properties["Reliability"];
				}

				return (Reliability) NullValues.GetDefault( typeof( Reliability ) ) ;
			}
			set
			{
				properties[ "Reliability" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeServerStartTime.
		/// </summary>
		public override Int64 ServerStartTime
		{
			get
			{
				if(properties.Contains("ServerStartTime"))
				{
					// ServerStartTime and EventSequenceNumber are Int64 values and unbox with
					// Int64 casts. A boxed int stored under either key through Properties fails at
					// this cast.
					return (Int64) properties["ServerStartTime"];
				}

				return (Int64) NullValues.GetDefault( typeof( Int64 ) ) ;
			}
			set
			{
				properties[ "ServerStartTime" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeEventSequenceNumber.
		/// </summary>
		public override Int64 EventSequenceNumber
		{
			get
			{
				if(properties.Contains("EventSequenceNumber"))
				{
					return (Int64) properties["EventSequenceNumber"];
				}

				return (Int64) NullValues.GetDefault( typeof( Int64 ) ) ;
			}
			set
			{
				properties[ "EventSequenceNumber" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeMediaType.
		/// </summary>
		public override MediaType MediaType
		{
			get
			{
				if(properties.Contains("MediaType"))
				{
					return (MediaType) properties["MediaType"];
				}

				return (MediaType) NullValues.GetDefault( typeof( MediaType ) ) ;
			}
			set
			{
				properties[ "MediaType" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeLocalCallType.
		/// </summary>
		public override CallType LocalCallType
		{
			get
			{
				if(properties.Contains("LocalCallType"))
				{
					// LocalCallType reads its own key and does not fall back to CallType. Each of
					// the three CallType properties is independent.
					return (CallType) properties["LocalCallType"];
				}

				return (CallType) NullValues.GetDefault( typeof( CallType ) ) ;
			}
			set
			{
				properties[ "LocalCallType" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributePropagatedCallType.
		/// </summary>
		public override CallType PropagatedCallType
		{
			get
			{
				if(properties.Contains("PropagatedCallType"))
				{
					return (CallType) properties["PropagatedCallType"];
				}

				return (CallType) NullValues.GetDefault( typeof( CallType ) ) ;
			}
			set
			{
				properties[ "PropagatedCallType" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeSubscriptionID.
		/// </summary>
		public override String SubscriptionID
		{
			get
			{
				if(properties.Contains("SubscriptionID"))
				{
					return (String) properties["SubscriptionID"];
				}

				return (String) NullValues.GetDefault( typeof( String ) ) ;
			}
			set
			{
				properties[ "SubscriptionID" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeCallHistory.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if(properties.Contains("CallHistory"))
				{
					// CallHistory is read only from the dictionary, like the other plain getters.
					// It is never parsed lazily.
					return (CallHistoryInfo) properties["CallHistory"];
				}

				return (CallHistoryInfo) NullValues.GetDefault( typeof( CallHistoryInfo ) ) ;
			}
			set
			{
				properties[ "CallHistory" ] = value;
			}
		}

		/// <summary>
		///  This property represents a attributeTime.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				if(properties.Contains("Time"))
				{
					// Time is set by both constructors that take it. After the parameterless
					// constructor it is absent until assigned, so this getter returns the
					// TimeStamp default from NullValues.
					return (TimeStamp) properties["Time"];
				}

				return (TimeStamp) NullValues.GetDefault( typeof( TimeStamp ) ) ;
			}
			set
			{
				properties[ "Time" ] = value;
			}
		}


		/// <summary>
		/// Returns the live dictionary, not a copy. Writes through it bypass the indexer's casts,
		/// so a value of the wrong type only shows up when a typed getter unboxes it.
		/// </summary>
		public IDictionary Properties { get { return properties; } }

		/// <summary>
		/// Returns the static table shared by all instances, not a per-instance copy.
		/// </summary>
		public IDictionary AttrsInfo { get { return attrsInfo; } }

		/// <summary>
		/// Reachable only through an IEndpointSupport reference. The getter reads base.Endpoint
		/// while the setter writes the inherited end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { end_point = value; } }

		public void SetProtocolDescription( ProtocolDescription pd )
		{
			// Stores the description as given into the inherited field. A null argument is stored
			// as null.
			protocolDescr = pd;
		}

		public void SetProtocolId( int prot_id )
		{
			// Replaces the inherited protocol id with the given value, with no range check.
			protId = prot_id;
		}
		

		public IList CustomPackagers
		{
			get
			{
				// Returns the packagers field itself, so every caller gets the same list object.
				return packagers;
			}
		}

		public Object RetrieveReference()
		{
			// Tests the key directly instead of reading ReferenceID, because the getter returns a
			// NullValues default for an absent key. Absent gives null, present gives the boxed
			// Int32. The lazy parser is not consulted, so an id that exists only in the encoded
			// data reads as null.
			return properties.Contains("ReferenceID") ? (Object)this.ReferenceID : null;
		}

		public void UpdateReference(Object reference)
		{
			// A null reference is ignored and the current ReferenceID is kept. A non-null object
			// must be a boxed Int32: anything else throws InvalidCastException at the unboxing
			// cast before the setter runs.
			if (reference != null)
			{
				this.ReferenceID = (Int32)reference;
			}
		}

		private ArrayList packagers;

		/// <summary>
		/// Gives name-based access that works alongside the typed properties and shares the same
		/// dictionary. The getter returns raw objects, and the setter casts each known name to its
		/// property type.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// A stored entry wins, including a stored null. The parser is not asked about
				// names already present.
				if(properties.Contains(name))
				{
					return properties[ name ];
				}

				// Unlike the typed getters, this lets the parser run for any name it reports, not
				// only the ten codec-backed ones.
				if(lazyParser.HasAttribute(name) )
				{
					lazyParser.Parse( name );
				}

				// For an absent key HybridDictionary returns null. On an empty event,
				// this["AgentID"] is therefore null, while the AgentID property returns
				// NullValues.GetDefault(typeof(String)).
				return properties[ name ];
			}
			set
			{
				// Tests names one after another with String.Compare, which is case-sensitive. The
				// first match casts and stores, then returns. A name with no branch, such as
				// "agentid", leaves the dictionary unchanged and raises no error.
				if(String.Compare(name, "AccessNumber") == 0)
				{
					// A null passes the String cast and is stored as null. Any non-string value
					// throws InvalidCastException before anything is stored, so the previous entry
					// remains.
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "AddressInfoStatus") == 0)
				{
					// Unboxing to Int32 throws NullReferenceException for a null value and
					// InvalidCastException for a boxed long. In both cases the earlier entry is
					// kept.
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "AddressInfoType") == 0)
				{
					properties[ name ] = (AddressInfoType) value;
					return;
				}
				if(String.Compare(name, "AddressType") == 0)
				{
					properties[ name ] = (AddressType) value;
					return;
				}
				if(String.Compare(name, "AgentID") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "AgentWorkMode") == 0)
				{
					properties[ name ] = (AgentWorkMode) value;
					return;
				}
				if(String.Compare(name, "ANI") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "ApplicationName") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "CallID") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "CallInfoType") == 0)
				{
					properties[ name ] = (CallInfoType) value;
					return;
				}
				if(String.Compare(name, "CallState") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "CallType") == 0)
				{
					properties[ name ] = (CallType) value;
					return;
				}
				if(String.Compare(name, "Capabilities") == 0)
				{
					// Storing Capabilities through the indexer pre-empts its lazy parse in the
					// same way the typed setter does.
					properties[ name ] = (EventMask) value;
					return;
				}
				if(String.Compare(name, "Cause") == 0)
				{
					properties[ name ] = (Cause) value;
					return;
				}
				if(String.Compare(name, "ClientID") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "CollectedDigits") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "ConnID") == 0)
				{
					properties[ name ] = (ConnectionId) value;
					return;
				}
				if(String.Compare(name, "CustomerID") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "DNIS") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "ErrorCode") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "ErrorMessage") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "Extensions") == 0)
				{
					properties[ name ] = (KeyValueCollection) value;
					return;
				}
				if(String.Compare(name, "FileHandle") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "FirstTransferConnID") == 0)
				{
					properties[ name ] = (ConnectionId) value;
					return;
				}
				if(String.Compare(name, "ForwardMode") == 0)
				{
					properties[ name ] = (ForwardMode) value;
					return;
				}
				if(String.Compare(name, "HomeLocation") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "LastCollectedDigit") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "LastTransferConnID") == 0)
				{
					properties[ name ] = (ConnectionId) value;
					return;
				}
				if(String.Compare(name, "Location") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "LocationInfoType") == 0)
				{
					properties[ name ] = (LocationInfoType) value;
					return;
				}
				if(String.Compare(name, "MakeCallType") == 0)
				{
					properties[ name ] = (MakeCallType) value;
					return;
				}
				if(String.Compare(name, "MonitorNextCallType") == 0)
				{
					properties[ name ] = (MonitorNextCallType) value;
					return;
				}
				if(String.Compare(name, "NetworkCallID") == 0)
				{
					// Needs a boxed Int64. Passing the int 7 throws InvalidCastException, while 7L
					// is stored and reads back through NetworkCallID.
					properties[ name ] = (Int64) value;
					return;
				}
				if(String.Compare(name, "NetworkCallState") == 0)
				{
					properties[ name ] = (NetworkCallState) value;
					return;
				}
				if(String.Compare(name, "NetworkDestDN") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "NetworkDestState") == 0)
				{
					properties[ name ] = (NetworkDestState) value;
					return;
				}
				if(String.Compare(name, "NetworkNodeID") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "NetworkOrigDN") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "NetworkPartyRole") == 0)
				{
					properties[ name ] = (NetworkPartyRole) value;
					return;
				}
				if(String.Compare(name, "OtherDN") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "OtherDNRole") == 0)
				{
					properties[ name ] = (DNRole) value;
					return;
				}
				if(String.Compare(name, "OtherQueue") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "OtherTrunk") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "Place") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "PreviousConnID") == 0)
				{
					properties[ name ] = (ConnectionId) value;
					return;
				}
				if(String.Compare(name, "PrivateMsgID") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "Reasons") == 0)
				{
					properties[ name ] = (KeyValueCollection) value;
					return;
				}
				if(String.Compare(name, "RemoteDN") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "ReferenceID") == 0)
				{
					// ReferenceID is settable by name here, and that is the same entry
					// RetrieveReference reports on.
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "RegistrationCode") == 0)
				{
					// RegistrationCode accepts only a boxed ServerRole, the same type the
					// ServerRole branch below requires.
					properties[ name ] = (ServerRole) value;
					return;
				}
				if(String.Compare(name, "RouteType") == 0)
				{
					properties[ name ] = (RouteType) value;
					return;
				}
				if(String.Compare(name, "ServerRole") == 0)
				{
					properties[ name ] = (ServerRole) value;
					return;
				}
				if(String.Compare(name, "ServerVersion") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "ServerXCapabilities") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "SessionID") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "ThirdPartyDN") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "ThirdPartyDNRole") == 0)
				{
					properties[ name ] = (DNRole) value;
					return;
				}
				if(String.Compare(name, "ThirdPartyQueue") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "ThirdPartyTrunk") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "ThisDN") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "ThisDNRole") == 0)
				{
					properties[ name ] = (DNRole) value;
					return;
				}
				if(String.Compare(name, "ThisQueue") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "ThisTrunk") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "Timeout") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "TransferConnID") == 0)
				{
					properties[ name ] = (ConnectionId) value;
					return;
				}
				if(String.Compare(name, "TransferredNetworkCallID") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					// Each Int32 branch unboxes strictly. A value built as a long or a short must
					// be converted to int by the caller first.
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "TreatmentParameters") == 0)
				{
					properties[ name ] = (KeyValueCollection) value;
					return;
				}
				if(String.Compare(name, "TreatmentType") == 0)
				{
					properties[ name ] = (TreatmentType) value;
					return;
				}
				if(String.Compare(name, "UserData") == 0)
				{
					properties[ name ] = (KeyValueCollection) value;
					return;
				}
				if(String.Compare(name, "UserEvent") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "XReferenceID") == 0)
				{
					properties[ name ] = (Int32) value;
					return;
				}
				if(String.Compare(name, "CallUuid") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "NewCallUuid") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "OriginalCallUuid") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "PartyUuid") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "RefCallUuid") == 0)
				{
					properties[ name ] = (String) value;
					return;
				}
				if(String.Compare(name, "Reliability") == 0)
				{
					properties[ name ] = (Reliability) value;
					return;
				}
				if(String.Compare(name, "ServerStartTime") == 0)
				{
					properties[ name ] = (Int64) value;
					return;
				}
				if(String.Compare(name, "EventSequenceNumber") == 0)
				{
					properties[ name ] = (Int64) value;
					return;
				}
				if(String.Compare(name, "MediaType") == 0)
				{
					properties[ name ] = (MediaType) value;
					return;
				}
				if(String.Compare(name, "LocalCallType") == 0)
				{
					// LocalCallType and PropagatedCallType both require a boxed CallType, matching
					// their getters.
					properties[ name ] = (CallType) value;
					return;
				}
				if(String.Compare(name, "PropagatedCallType") == 0)
				{
					properties[ name ] = (CallType) value;
					return;
				}
				if(String.Compare(name, "SubscriptionID") == 0)
				{
					// SubscriptionID is the last name checked. Any other name passes every branch
					// and the setter returns having stored nothing.
					properties[ name ] = (String) value;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Returns true as soon as the parser reports the name, even before any parse. So
			// Contains can be true while Properties does not yet hold the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Passes this event and both flags to ToStringHelper unchanged, and returns its result
			// as is.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
