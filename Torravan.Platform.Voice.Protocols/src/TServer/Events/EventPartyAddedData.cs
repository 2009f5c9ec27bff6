/*
 * Holds the decoded or caller-built attributes of one party-added voice event and exposes them as
 * typed properties. All values live in one per-instance dictionary keyed by attribute name, and a
 * shared static table records each attribute's type, wire name and id for the protocol machinery.
 * Ten attributes with their own codecs stay encoded until first read; their getters, the string
 * indexer and Contains consult the bound lazy parser before giving up on a name. Reads of absent
 * values fall back to NullValues defaults, while the indexer returns the raw stored object. The
 * remaining members hand the dictionary, endpoint, protocol id and reference id to the surrounding
 * framework interfaces.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Concrete data carrier for the party-added event: it overrides each abstract property of
	/// EventPartyAdded with a lookup in the properties dictionary and implements the framework
	/// interfaces that let codecs, transports and reference tracking read and write that same
	/// dictionary.
	/// </summary>
	[Serializable]
	internal sealed class EventPartyAddedData : EventPartyAdded, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Static per-type table from property name to attribute metadata, built once in the static
		/// constructor and shared by every instance. Keys must match the strings used with
		/// properties, because both tables are indexed by the same names.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Bound to this instance in the parameterless constructor and never replaced. Every other
		/// constructor chains to that one, so getters can dereference it without a null check.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		/// <summary>
		/// Exposes the same parser the lazy getters use, so outside code sees its parse state and
		/// can drive parsing for this instance.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		/// <summary>
		/// Provides the best description for an enumerator, if any.
		/// </summary>
		/// <param name="enumType">The enumerator type to inspect.</param>
		/// <param name="val">The enumeration value.</param>
		/// <returns>The description of the value in the provided enumerator type.</returns>
		public string GetEnumDescription(Type enumType, int val)
		{
			// Delegates to TServerEnumDescription with no caching or fallback here, so any enum
			// type and value the helper cannot describe is handled entirely by that helper.
			return TServerEnumDescription.GetDescription(enumType, val);
		}


		/// <summary>
		/// Single store for every attribute value of this instance, keyed by the property name
		/// string with case-sensitive keys. A key that is present with a null value counts as set:
		/// typed getters return that null instead of the NullValues default. This initializer runs
		/// before any constructor body, so the dictionary already exists when the lazy parser is
		/// handed this instance.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Base constructor for every path: the other two constructors chain here through this(),
		/// which is what guarantees lazyParser is never null.
		/// </summary>
		public EventPartyAddedData()
		{
			// Passing this gives the parser the instance whose properties it serves. The lazy
			// getters re-read properties right after calling Parse, so they rely on Parse leaving
			// the decoded value there.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Builds a fully populated event by storing every argument under its property name.
		/// ReferenceID has no parameter, so it stays absent until set through its property, the
		/// indexer or UpdateReference.
		/// </summary>
		public EventPartyAddedData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
			: this()
		{
			// Each argument is stored even when it is null or a default value, so Contains is true
			// for every one of these names afterward, and a null string or collection argument is
			// returned as null rather than as the NullValues default.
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
			// Because ConnID is now present in properties, its getter will never ask the lazy
			// parser for it; the same holds for the other codec-backed arguments stored here.
			properties["ConnID"] = connID;
			properties["CustomerID"] = customerID;
			properties["DNIS"] = dNIS;
			properties["ErrorCode"] = errorCode;
			properties["ErrorMessage"] = errorMessage;
			// A null collection passed here is stored as a present null entry, so Extensions
			// returns null and the parser is skipped for this name.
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
			// RegistrationCode is typed as ServerRole both here and in attrsInfo, so a caller must
			// pass a ServerRole value for it.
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
			// Time is set the same way as the others, and is also the only value stored by the
			// single-argument constructor.
			properties["Time"] = time;
		}

		/// <summary>
		/// Runs once per type before first use, so all instances share one table and its contents
		/// never depend on how an instance was built.
		/// </summary>
		static EventPartyAddedData()
		{
			attrsInfo = new Hashtable();
			// Each entry pairs the property name key with its CLR type, the wire attribute name,
			// an id string and four flags. The ids are kept exactly as given and must stay
			// consistent with whatever codec reads this table.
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
			// Registered as a CodecAttributeInfo with EventMaskCodec, matching the Capabilities
			// getter, which defers decoding of this value to the lazy parser.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnID and the four other ConnectionId attributes use ConnectionIdCodec; each one
			// has a getter that parses on first access.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			// Extensions, Reasons, TreatmentParameters and UserData all use KeyValueCodec and are
			// decoded only when their getters or the indexer first need them.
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
			// NetworkCallID is declared long here while TransferredNetworkCallID below is int; the
			// property getters cast with the same types, so a stored value must match exactly.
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
			// ReferenceID is described here and readable and writable by property and indexer,
			// though the full constructor takes no value for it; it backs the IReferenceable
			// members near the end of the class.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			// RegistrationCode reuses the ServerRole enum type, the same type as the ServerRole
			// entry two lines below.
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
			// TransferredNetworkCallID and TransferredNetworkNodeID are int while NetworkCallID is
			// long; unboxing a stored value of the other width throws InvalidCastException in the
			// getter.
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
			// ServerStartTime and EventSequenceNumber below are both long, and their getters unbox
			// to long.
			attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
			attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
			// LocalCallType and PropagatedCallType reuse the CallType enum, just as the CallType
			// attribute does.
			attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time are built with the five-argument AttributeInfo overload and a
			// different flag pattern from every wire attribute above, and they are the two names
			// the indexer setter has no branch for.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Lightweight constructor that records only the timestamp; every other typed getter then
		/// returns its NullValues default until a value is set or lazily parsed.
		/// </summary>
		public EventPartyAddedData(TimeStamp time)
			: this()
		{
			// Only Time becomes present, so Contains reports false for every other name unless the
			// lazy parser holds it.
			properties["Time"] = time;
		}

		#region Property accessors

		/// <summary>
		/// Plain attribute accessor: the getter returns the stored string when the key is present
		/// and otherwise the NullValues default for string; the setter stores the value, including
		/// null, without validation.
		/// </summary>
		public override string AccessNumber
		{
			get
			{
				// Contains decides between the two branches, so a key explicitly set to null
				// yields null here rather than the NullValues default.
				return properties.Contains("AccessNumber") ? (string)properties["AccessNumber"] : (string) NullValues.GetDefault(typeof (string));
			}
			set
			{
				properties["AccessNumber"] = value;
			}
		}

		public override int AddressInfoStatus
		{
			get
			{
				// For value-type attributes the stored object is unboxed to int; for example,
				// after AddressInfoStatus = 3 the getter returns 3, while a fresh instance returns
				// the NullValues default for int.
				return properties.Contains("AddressInfoStatus") ? (int)properties["AddressInfoStatus"] : (int) NullValues.GetDefault(typeof (int));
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
				// Enum getters follow the same pattern, unboxing the stored value to the enum type
				// and falling back to the NullValues default for that enum.
				return properties.Contains("AddressInfoType") ? (AddressInfoType)properties["AddressInfoType"] : (AddressInfoType) NullValues.GetDefault(typeof (AddressInfoType));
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
				return properties.Contains("AddressType") ? (AddressType)properties["AddressType"] : (AddressType) NullValues.GetDefault(typeof (AddressType));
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
				return properties.Contains("AgentID") ? (string)properties["AgentID"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("AgentWorkMode") ? (AgentWorkMode)properties["AgentWorkMode"] : (AgentWorkMode) NullValues.GetDefault(typeof (AgentWorkMode));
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
				return properties.Contains("ANI") ? (string)properties["ANI"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("ApplicationName") ? (string)properties["ApplicationName"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("CallID") ? (int)properties["CallID"] : (int) NullValues.GetDefault(typeof (int));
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
				return properties.Contains("CallInfoType") ? (CallInfoType)properties["CallInfoType"] : (CallInfoType) NullValues.GetDefault(typeof (CallInfoType));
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
				return properties.Contains("CallState") ? (int)properties["CallState"] : (int) NullValues.GetDefault(typeof (int));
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
				return properties.Contains("CallType") ? (CallType)properties["CallType"] : (CallType) NullValues.GetDefault(typeof (CallType));
			}
			set
			{
				properties["CallType"] = value;
			}
		}

		/// <summary>
		/// First of the ten codec-backed getters; the setter stores directly, so a value set here
		/// wins over anything the parser holds and the parser is then never asked for it.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
				// Parses only when the parser still holds the raw attribute and no decoded value
				// exists yet, so the decode cost is paid on the first read and later reads hit the
				// dictionary.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					lazyParser.Parse("Capabilities");
				}
				// Re-checks properties after the parse; if the parser held nothing for this name,
				// the NullValues default for EventMask is returned.
				return properties.Contains("Capabilities") ? (EventMask)properties["Capabilities"] : (EventMask) NullValues.GetDefault(typeof (EventMask));
			}
			set
			{
				properties["Capabilities"] = value;
			}
		}

		public override Cause Cause
		{
			get
			{
				return properties.Contains("Cause") ? (Cause)properties["Cause"] : (Cause) NullValues.GetDefault(typeof (Cause));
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
				return properties.Contains("ClientID") ? (int)properties["ClientID"] : (int) NullValues.GetDefault(typeof (int));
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
				return properties.Contains("CollectedDigits") ? (string)properties["CollectedDigits"] : (string) NullValues.GetDefault(typeof (string));
			}
			set
			{
				properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// ConnID getter: a set value always takes priority, and reading triggers at most one
		/// decode through the parser.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				// Example: a received event with an undecoded ConnID; the first read finds
				// HasAttribute true and no key, calls Parse("ConnID"), then returns the stored
				// ConnectionId, and a second read skips straight to the lookup.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				return properties.Contains("ConnID") ? (ConnectionId)properties["ConnID"] : (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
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
				return properties.Contains("CustomerID") ? (string)properties["CustomerID"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("DNIS") ? (string)properties["DNIS"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("ErrorCode") ? (int)properties["ErrorCode"] : (int) NullValues.GetDefault(typeof (int));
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
				return properties.Contains("ErrorMessage") ? (string)properties["ErrorMessage"] : (string) NullValues.GetDefault(typeof (string));
			}
			set
			{
				properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// Extensions read as a collection object returned by reference, so changes a caller makes
		/// to it are visible to later reads of this property.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
				// Decodes the key-value collection only on first read when the parser holds it and
				// no value has been stored.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				return properties.Contains("Extensions") ? (KeyValueCollection)properties["Extensions"] : (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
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
				return properties.Contains("FileHandle") ? (int)properties["FileHandle"] : (int) NullValues.GetDefault(typeof (int));
			}
			set
			{
				properties["FileHandle"] = value;
			}
		}

		/// <summary>
		/// Same lazy pattern as ConnID, keyed by FirstTransferConnID.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				// Parse is called with the same name string used as the dictionary key, so a
				// renamed key here must also be renamed in attrsInfo and the indexer.
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				return properties.Contains("FirstTransferConnID") ? (ConnectionId)properties["FirstTransferConnID"] : (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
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
				return properties.Contains("ForwardMode") ? (ForwardMode)properties["ForwardMode"] : (ForwardMode) NullValues.GetDefault(typeof (ForwardMode));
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
				return properties.Contains("HomeLocation") ? (string)properties["HomeLocation"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("LastCollectedDigit") ? (int)properties["LastCollectedDigit"] : (int) NullValues.GetDefault(typeof (int));
			}
			set
			{
				properties["LastCollectedDigit"] = value;
			}
		}

		/// <summary>
		/// Same lazy pattern, keyed by LastTransferConnID.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get
			{
				// Skips parsing when a value already exists, so a value assigned before the first
				// read is never overwritten by the decoded one.
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				return properties.Contains("LastTransferConnID") ? (ConnectionId)properties["LastTransferConnID"] : (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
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
				return properties.Contains("Location") ? (string)properties["Location"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("LocationInfoType") ? (LocationInfoType)properties["LocationInfoType"] : (LocationInfoType) NullValues.GetDefault(typeof (LocationInfoType));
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
				return properties.Contains("MakeCallType") ? (MakeCallType)properties["MakeCallType"] : (MakeCallType) NullValues.GetDefault(typeof (MakeCallType));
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
				return properties.Contains("MonitorNextCallType") ? (MonitorNextCallType)properties["MonitorNextCallType"] : (MonitorNextCallType) NullValues.GetDefault(typeof (MonitorNextCallType));
			}
			set
			{
				properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// Unboxes to long, matching the long type registered in attrsInfo and used by the full
		/// constructor.
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				return properties.Contains("NetworkCallID") ? (long)properties["NetworkCallID"] : (long) NullValues.GetDefault(typeof (long));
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
				return properties.Contains("NetworkCallState") ? (NetworkCallState)properties["NetworkCallState"] : (NetworkCallState) NullValues.GetDefault(typeof (NetworkCallState));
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
				return properties.Contains("NetworkDestDN") ? (string)properties["NetworkDestDN"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("NetworkDestState") ? (NetworkDestState)properties["NetworkDestState"] : (NetworkDestState) NullValues.GetDefault(typeof (NetworkDestState));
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
				return properties.Contains("NetworkNodeID") ? (int)properties["NetworkNodeID"] : (int) NullValues.GetDefault(typeof (int));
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
				return properties.Contains("NetworkOrigDN") ? (string)properties["NetworkOrigDN"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("NetworkPartyRole") ? (NetworkPartyRole)properties["NetworkPartyRole"] : (NetworkPartyRole) NullValues.GetDefault(typeof (NetworkPartyRole));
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
				return properties.Contains("OtherDN") ? (string)properties["OtherDN"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("OtherDNRole") ? (DNRole)properties["OtherDNRole"] : (DNRole) NullValues.GetDefault(typeof (DNRole));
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
				return properties.Contains("OtherQueue") ? (string)properties["OtherQueue"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("OtherTrunk") ? (int)properties["OtherTrunk"] : (int) NullValues.GetDefault(typeof (int));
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
				return properties.Contains("Place") ? (string)properties["Place"] : (string) NullValues.GetDefault(typeof (string));
			}
			set
			{
				properties["Place"] = value;
			}
		}

		/// <summary>
		/// Same lazy pattern, keyed by PreviousConnID.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					// Parses at most once; after the dictionary holds the key, later reads skip
					// the parser.
					lazyParser.Parse("PreviousConnID");
				}
				return properties.Contains("PreviousConnID") ? (ConnectionId)properties["PreviousConnID"] : (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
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
				return properties.Contains("PrivateMsgID") ? (int)properties["PrivateMsgID"] : (int) NullValues.GetDefault(typeof (int));
			}
			set
			{
				properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// Reasons is a key-value collection decoded lazily like Extensions and UserData.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				// Decodes only if the parser still has Reasons and nothing was stored under that
				// key.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				return properties.Contains("Reasons") ? (KeyValueCollection)properties["Reasons"] : (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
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
				return properties.Contains("RemoteDN") ? (string)properties["RemoteDN"] : (string) NullValues.GetDefault(typeof (string));
			}
			set
			{
				properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// ReferenceID is a plain int accessor with no lazy parse; RetrieveReference and
		/// UpdateReference below read and write it.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				// On an instance built without a ReferenceID this returns the NullValues default
				// for int, whereas RetrieveReference returns null in the same state.
				return properties.Contains("ReferenceID") ? (int)properties["ReferenceID"] : (int) NullValues.GetDefault(typeof (int));
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// RegistrationCode is read as a ServerRole, matching its attrsInfo type.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				return properties.Contains("RegistrationCode") ? (ServerRole)properties["RegistrationCode"] : (ServerRole) NullValues.GetDefault(typeof (ServerRole));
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
				return properties.Contains("RouteType") ? (RouteType)properties["RouteType"] : (RouteType) NullValues.GetDefault(typeof (RouteType));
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
				return properties.Contains("ServerRole") ? (ServerRole)properties["ServerRole"] : (ServerRole) NullValues.GetDefault(typeof (ServerRole));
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
				return properties.Contains("ServerVersion") ? (string)properties["ServerVersion"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("ServerXCapabilities") ? (string)properties["ServerXCapabilities"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("SessionID") ? (int)properties["SessionID"] : (int) NullValues.GetDefault(typeof (int));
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
				return properties.Contains("ThirdPartyDN") ? (string)properties["ThirdPartyDN"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("ThirdPartyDNRole") ? (DNRole)properties["ThirdPartyDNRole"] : (DNRole) NullValues.GetDefault(typeof (DNRole));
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
				return properties.Contains("ThirdPartyQueue") ? (string)properties["ThirdPartyQueue"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("ThirdPartyTrunk") ? (int)properties["ThirdPartyTrunk"] : (int) NullValues.GetDefault(typeof (int));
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
				return properties.Contains("ThisDN") ? (string)properties["ThisDN"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("ThisDNRole") ? (DNRole)properties["ThisDNRole"] : (DNRole) NullValues.GetDefault(typeof (DNRole));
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
				return properties.Contains("ThisQueue") ? (string)properties["ThisQueue"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("ThisTrunk") ? (int)properties["ThisTrunk"] : (int) NullValues.GetDefault(typeof (int));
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
				return properties.Contains("Timeout") ? (int)properties["Timeout"] : (int) NullValues.GetDefault(typeof (int));
			}
			set
			{
				properties["Timeout"] = value;
			}
		}

		/// <summary>
		/// Same lazy pattern, keyed by TransferConnID.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get
			{
				// Parses on first read only when the parser still holds the attribute.
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				return properties.Contains("TransferConnID") ? (ConnectionId)properties["TransferConnID"] : (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set
			{
				properties["TransferConnID"] = value;
			}
		}

		/// <summary>
		/// Unboxes to int, not long, unlike NetworkCallID.
		/// </summary>
		public override int TransferredNetworkCallID
		{
			get
			{
				return properties.Contains("TransferredNetworkCallID") ? (int)properties["TransferredNetworkCallID"] : (int) NullValues.GetDefault(typeof (int));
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
				return properties.Contains("TransferredNetworkNodeID") ? (int)properties["TransferredNetworkNodeID"] : (int) NullValues.GetDefault(typeof (int));
			}
			set
			{
				properties["TransferredNetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// TreatmentParameters is the fourth KeyValueCodec attribute and follows the same lazy
		/// pattern.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{
			get
			{
				// Parse is skipped once a value is present, including a null stored by the full
				// constructor.
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				return properties.Contains("TreatmentParameters") ? (KeyValueCollection)properties["TreatmentParameters"] : (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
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
				return properties.Contains("TreatmentType") ? (TreatmentType)properties["TreatmentType"] : (TreatmentType) NullValues.GetDefault(typeof (TreatmentType));
			}
			set
			{
				properties["TreatmentType"] = value;
			}
		}

		/// <summary>
		/// UserData is the last codec-backed getter and is decoded lazily like the other
		/// collections.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				// Example: UserData was never set and the parser holds it, so the first read calls
				// Parse("UserData") and returns the decoded collection; with nothing in the parser
				// the NullValues default is returned.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				return properties.Contains("UserData") ? (KeyValueCollection)properties["UserData"] : (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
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
				return properties.Contains("UserEvent") ? (int)properties["UserEvent"] : (int) NullValues.GetDefault(typeof (int));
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
				return properties.Contains("XReferenceID") ? (int)properties["XReferenceID"] : (int) NullValues.GetDefault(typeof (int));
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
				return properties.Contains("CallUuid") ? (string)properties["CallUuid"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("NewCallUuid") ? (string)properties["NewCallUuid"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("OriginalCallUuid") ? (string)properties["OriginalCallUuid"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("PartyUuid") ? (string)properties["PartyUuid"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("RefCallUuid") ? (string)properties["RefCallUuid"] : (string) NullValues.GetDefault(typeof (string));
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
				return properties.Contains("Reliability") ? (Reliability)properties["Reliability"] : (Reliability) NullValues.GetDefault(typeof (Reliability));
			}
			set
			{
				properties["Reliability"] = value;
			}
		}

		/// <summary>
		/// Both this and EventSequenceNumber unbox to long, so an int stored under either key
		/// through Properties throws on read.
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
				return properties.Contains("ServerStartTime") ? (long)properties["ServerStartTime"] : (long) NullValues.GetDefault(typeof (long));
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
				return properties.Contains("EventSequenceNumber") ? (long)properties["EventSequenceNumber"] : (long) NullValues.GetDefault(typeof (long));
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
				return properties.Contains("MediaType") ? (MediaType)properties["MediaType"] : (MediaType) NullValues.GetDefault(typeof (MediaType));
			}
			set
			{
				properties["MediaType"] = value;
			}
		}

		/// <summary>
		/// LocalCallType and PropagatedCallType both read back as CallType, matching attrsInfo.
		/// </summary>
		public override CallType LocalCallType
		{
			get
			{
				return properties.Contains("LocalCallType") ? (CallType)properties["LocalCallType"] : (CallType) NullValues.GetDefault(typeof (CallType));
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
				return properties.Contains("PropagatedCallType") ? (CallType)properties["PropagatedCallType"] : (CallType) NullValues.GetDefault(typeof (CallType));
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
				return properties.Contains("SubscriptionID") ? (string)properties["SubscriptionID"] : (string) NullValues.GetDefault(typeof (string));
			}
			set
			{
				properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// CallHistory never goes through the lazy parser; it is only present when a constructor or
		/// this setter stored it.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				// Returns the stored CallHistoryInfo or the NullValues default; the indexer setter
				// has no branch for this name, so this property is how it is assigned.
				return properties.Contains("CallHistory") ? (CallHistoryInfo)properties["CallHistory"] : (CallHistoryInfo) NullValues.GetDefault(typeof (CallHistoryInfo));
			}
			set
			{
				properties["CallHistory"] = value;
			}
		}

		/// <summary>
		/// Time is set by both non-default constructors or by this setter; the indexer setter does
		/// not handle this name.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				// A fresh parameterless instance has no Time entry, so this returns the NullValues
				// default for TimeStamp.
				return properties.Contains("Time") ? (TimeStamp)properties["Time"] : (TimeStamp) NullValues.GetDefault(typeof (TimeStamp));
			}
			set
			{
				properties["Time"] = value;
			}
		}

		#endregion

		#region IDataSupport Members

		/// <summary>
		/// Hands out the live per-instance dictionary, not a copy; writes through it skip the type
		/// casts of the indexer setter and are seen by every getter.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Returns the shared static table, so it is the same object for every instance of this
		/// class.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		#endregion

		#region IEndpointSupport Members

		/// <summary>
		/// Explicit implementation so the endpoint is reachable only through IEndpointSupport.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				// Reads through the base class Endpoint property.
				return base.Endpoint;
			}
			set
			{
				// Writes the inherited end_point field directly rather than going through a base
				// property.
				end_point = value;
			}
		}

		#endregion

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Records the protocol description in the inherited protocolDescr field, replacing any
		/// earlier one.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			   protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId Members

		/// <summary>
		/// Overwrites the inherited protId field with the given value, with no range check.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			   protId = prot_id;
		}

		#endregion

		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		#region IReferenceable Members

		/// <summary>
		/// Returns the reference id boxed as an object, or null when none has been stored.
		/// </summary>
		public object RetrieveReference()
		{
            // Checks presence instead of reading ReferenceID, because the getter would return a
            // NullValues default that cannot be told apart from a real id.
            if (!properties.Contains("ReferenceID")) {
			    return null;
            }
			// Example: after UpdateReference(42) this returns a boxed 42; on a fresh instance it
			// returned null at the check above.
			return ReferenceID;
		}

		/// <summary>
		/// Stores the given reference as ReferenceID so a later RetrieveReference returns it.
		/// </summary>
		public void UpdateReference(object reference)
		{
			// A null reference is ignored, leaving any existing ReferenceID in place.
			if (reference == null)
			{
				return;
			}
			// Unboxes to int, so only a boxed int is accepted; a boxed long such as 5L throws
			// InvalidCastException and leaves the value unchanged.
			ReferenceID = (int)reference;
		}

		#endregion

		#region IMessageData Members

		/// <summary>
		/// Returns a named value (such as an attribute or header) from this message as object. 
		/// Note: this method will call the setter method internally.
		/// </summary>
		/// <param name="name"> the name of value.</param>
		public override object this[string name]
		{
			// Unlike the typed getters, this returns the raw stored object and no NullValues
			// default, so a missing non-lazy name yields null.
			get
			{
				// HybridDictionary.Contains throws ArgumentNullException for a null key, so a null
				// name fails here.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else if (lazyParser.HasAttribute(name))
				{
					// Parses only when the value is absent, the same rule the typed lazy getters
					// use, so any name the parser holds can be read here too.
					lazyParser.Parse(name);
				}
				// Reads after the possible parse; the HybridDictionary indexer returns null for a
				// missing key, so an unknown name such as "Foo" gives null rather than an
				// exception.
				return properties[name];
			}
			// Matches the name against each supported attribute in a long if-else chain and stores
			// the value cast to that attribute's type, so a value of the wrong type throws
			// InvalidCastException before anything is stored.
			set
			{
				// String.Compare is case-sensitive, so "accessnumber" matches no branch and is
				// silently ignored; a null name compares unequal to every literal and is ignored
				// as well.
				if(String.Compare(name, "AccessNumber")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "AddressInfoStatus")==0)
				{
				    // Unboxing requires a boxed int: a boxed long throws InvalidCastException and
				    // a null value throws NullReferenceException, while reference-type branches
				    // accept null.
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "AddressInfoType")==0)
				{
				    this.properties[name] = (AddressInfoType)value;
				}
				else if(String.Compare(name, "AddressType")==0)
				{
				    this.properties[name] = (AddressType)value;
				}
				else if(String.Compare(name, "AgentID")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "AgentWorkMode")==0)
				{
				    this.properties[name] = (AgentWorkMode)value;
				}
				else if(String.Compare(name, "ANI")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "ApplicationName")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "CallID")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "CallInfoType")==0)
				{
				    this.properties[name] = (CallInfoType)value;
				}
				else if(String.Compare(name, "CallState")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "CallType")==0)
				{
				    this.properties[name] = (CallType)value;
				}
				else if(String.Compare(name, "Capabilities")==0)
				{
				    // The cast stores an EventMask directly, which also means a later Capabilities
				    // read skips the lazy parser.
				    this.properties[name] = (EventMask)value;
				}
				else if(String.Compare(name, "Cause")==0)
				{
				    this.properties[name] = (Cause)value;
				}
				else if(String.Compare(name, "ClientID")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "CollectedDigits")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "ConnID")==0)
				{
				    this.properties[name] = (ConnectionId)value;
				}
				else if(String.Compare(name, "CustomerID")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "DNIS")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "ErrorCode")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "ErrorMessage")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "Extensions")==0)
				{
				    this.properties[name] = (KeyValueCollection)value;
				}
				else if(String.Compare(name, "FileHandle")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "FirstTransferConnID")==0)
				{
				    this.properties[name] = (ConnectionId)value;
				}
				else if(String.Compare(name, "ForwardMode")==0)
				{
				    this.properties[name] = (ForwardMode)value;
				}
				else if(String.Compare(name, "HomeLocation")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "LastCollectedDigit")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "LastTransferConnID")==0)
				{
				    this.properties[name] = (ConnectionId)value;
				}
				else if(String.Compare(name, "Location")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "LocationInfoType")==0)
				{
				    this.properties[name] = (LocationInfoType)value;
				}
				else if(String.Compare(name, "MakeCallType")==0)
				{
				    this.properties[name] = (MakeCallType)value;
				}
				else if(String.Compare(name, "MonitorNextCallType")==0)
				{
				    this.properties[name] = (MonitorNextCallType)value;
				}
				else if(String.Compare(name, "NetworkCallID")==0)
				{
				    // NetworkCallID must arrive as a boxed long; a boxed int of the same number is
				    // rejected by the cast.
				    this.properties[name] = (long)value;
				}
				else if(String.Compare(name, "NetworkCallState")==0)
				{
				    this.properties[name] = (NetworkCallState)value;
				}
				else if(String.Compare(name, "NetworkDestDN")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "NetworkDestState")==0)
				{
				    this.properties[name] = (NetworkDestState)value;
				}
				else if(String.Compare(name, "NetworkNodeID")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "NetworkOrigDN")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "NetworkPartyRole")==0)
				{
				    this.properties[name] = (NetworkPartyRole)value;
				}
				else if(String.Compare(name, "OtherDN")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "OtherDNRole")==0)
				{
				    this.properties[name] = (DNRole)value;
				}
				else if(String.Compare(name, "OtherQueue")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "OtherTrunk")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "Place")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "PreviousConnID")==0)
				{
				    this.properties[name] = (ConnectionId)value;
				}
				else if(String.Compare(name, "PrivateMsgID")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "Reasons")==0)
				{
				    this.properties[name] = (KeyValueCollection)value;
				}
				else if(String.Compare(name, "RemoteDN")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "ReferenceID")==0)
				{
				    // ReferenceID can be set here, which also makes RetrieveReference return it
				    // afterward.
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "RegistrationCode")==0)
				{
				    this.properties[name] = (ServerRole)value;
				}
				else if(String.Compare(name, "RouteType")==0)
				{
				    this.properties[name] = (RouteType)value;
				}
				else if(String.Compare(name, "ServerRole")==0)
				{
				    this.properties[name] = (ServerRole)value;
				}
				else if(String.Compare(name, "ServerVersion")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "ServerXCapabilities")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "SessionID")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "ThirdPartyDN")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "ThirdPartyDNRole")==0)
				{
				    this.properties[name] = (DNRole)value;
				}
				else if(String.Compare(name, "ThirdPartyQueue")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "ThirdPartyTrunk")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "ThisDN")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "ThisDNRole")==0)
				{
				    this.properties[name] = (DNRole)value;
				}
				else if(String.Compare(name, "ThisQueue")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "ThisTrunk")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "Timeout")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "TransferConnID")==0)
				{
				    this.properties[name] = (ConnectionId)value;
				}
				else if(String.Compare(name, "TransferredNetworkCallID")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "TransferredNetworkNodeID")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "TreatmentParameters")==0)
				{
				    this.properties[name] = (KeyValueCollection)value;
				}
				else if(String.Compare(name, "TreatmentType")==0)
				{
				    this.properties[name] = (TreatmentType)value;
				}
				else if(String.Compare(name, "UserData")==0)
				{
				    this.properties[name] = (KeyValueCollection)value;
				}
				else if(String.Compare(name, "UserEvent")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "XReferenceID")==0)
				{
				    this.properties[name] = (int)value;
				}
				else if(String.Compare(name, "CallUuid")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "NewCallUuid")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "OriginalCallUuid")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "PartyUuid")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "RefCallUuid")==0)
				{
				    this.properties[name] = (string)value;
				}
				else if(String.Compare(name, "Reliability")==0)
				{
				    this.properties[name] = (Reliability)value;
				}
				else if(String.Compare(name, "ServerStartTime")==0)
				{
				    this.properties[name] = (long)value;
				}
				else if(String.Compare(name, "EventSequenceNumber")==0)
				{
				    this.properties[name] = (long)value;
				}
				else if(String.Compare(name, "MediaType")==0)
				{
				    this.properties[name] = (MediaType)value;
				}
				else if(String.Compare(name, "LocalCallType")==0)
				{
				    this.properties[name] = (CallType)value;
				}
				else if(String.Compare(name, "PropagatedCallType")==0)
				{
				    this.properties[name] = (CallType)value;
				}
				else if(String.Compare(name, "SubscriptionID")==0)
				{
				    // Last branch; names with no branch, including CallHistory and Time, fall
				    // through and leave properties unchanged.
				    this.properties[name] = (string)value;
				}
            }
		}

		/// <summary>
		/// Determines whether a named value exists in this instance. 
		/// </summary>
		/// <param name="name">the name of value.</param>
		public override bool Contains(string name)
		{
			// True when the value is stored or the parser still holds it; this check never
			// triggers a parse, so a later read can still incur the decode cost.
			return properties.Contains(name) ||
				lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Returns the text description for this instance. 
		/// </summary>
		/// <param name="hide">"true" if Text_* of Blob must be hidden.</param>
		/// <param name="truncate">"true" if string should be truncated.</param>
		public override string ToString(bool hide, bool truncate)
		{
			// Delegates formatting to ToStringHelper, passing this instance and both flags
			// unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
