/*
 * Holds one unregistered-line event as a dictionary of values keyed by attribute name, next to a
 * static table that gives each name its value type, wire name and attribute number. Values come in
 * through the two constructors, the typed setters, the string indexer or the lazy parser, which
 * the codec binds to this instance. They are read back through the typed getters, the indexer,
 * Properties and ToString. The ten codec-backed getters and the indexer getter ask the parser for
 * a name only when nothing is stored under it, so a stored value takes priority over raw data.
 * Contains counts both stored names and names the parser still holds. The endpoint,
 * protocol-description, protocol-id and reference members write into the inherited fields or into
 * the ReferenceID entry.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using ValueType = System.ValueType;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Holds one unregistered-device event as a name-keyed property bag. Packed attributes are
	/// decoded on demand by the lazy parser, and the type implements the data, endpoint,
	/// protocol-description, protocol-id and reference interfaces that the protocol layer uses.
	/// </summary>
	[Serializable]
	internal sealed class EventUnregisteredData : EventUnregistered, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Exposes the parser so codec code can fill properties for this instance when a packed
		/// attribute is first read.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser { get { return lazyParser; } }
		/// <summary>
		/// Readonly, and assigned only in the parameterless constructor, which the other two
		/// constructors chain to, so it is set before any of them stores a value. A field
		/// initializer could not create it, because the parser takes this instance and an
		/// initializer cannot refer to this.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		/// <summary>
		/// Maps an enum value to its text through the TServer enum description table, for printing.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val) {
			// Takes the enum's Type and its integer value as separate arguments, so a caller
			// holding a boxed enum converts it to int first. The text returned is whatever the
			// TServer description table holds for that pair, and no lookup happens here beyond
			// that call.
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		#region member fields

		/// <summary>
		/// Holds every value set by a constructor, a setter, the indexer or the lazy parser, keyed
		/// by attribute name. A key that is absent means the attribute was never set. That differs
		/// from a key present with a null or zero value.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		/// Static table shared by all instances, with one entry per attribute name. It gives the
		/// value type, the wire attribute name and the attribute number. It is built once in the
		/// static constructor and must list every name the codec may read or write.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Backs CustomPackagers. Nothing in this class assigns it, so that property returns null
		/// unless other code sets it.
		/// </summary>
		private ArrayList packagers;

		#endregion

		#region CTors and initialization

		/// <summary>
		/// Every constructor chains here, so the lazy parser always exists before any property is
		/// read or written.
		/// </summary>
		public EventUnregisteredData()
			: base()
		{
			// The parser is bound to this instance, so decoded values land in this object's
			// properties.
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		/// <summary>
		/// Stores every argument, including nulls and zeros, so each of these names counts as
		/// present afterwards. Contains and the getters will then report the passed value rather
		/// than the type's default. ReferenceID is not among the arguments and stays absent.
		/// </summary>
		public EventUnregisteredData(
			System.String accessNumber,
			System.Int32 addressInfoStatus,
			Torravan.Platform.Voice.Protocols.TServer.AddressInfoType addressInfoType,
			Torravan.Platform.Voice.Protocols.TServer.AddressType addressType,
			System.String agentID,
			Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode agentWorkMode,
			System.String aNI,
			System.String applicationName,
			System.Int32 callID,
			Torravan.Platform.Voice.Protocols.TServer.CallInfoType callInfoType,
			System.Int32 callState,
			Torravan.Platform.Voice.Protocols.TServer.CallType callType,
			Torravan.Platform.Voice.Protocols.TServer.EventMask capabilities,
			Torravan.Platform.Voice.Protocols.TServer.Cause cause,
			System.Int32 clientID,
			System.String collectedDigits,
			Torravan.Platform.Voice.Protocols.TServer.ConnectionId connID,
			System.String customerID,
			System.String dNIS,
			System.Int32 errorCode,
			System.String errorMessage,
			Torravan.Platform.Commons.Collections.KeyValueCollection extensions,
			System.Int32 fileHandle,
			Torravan.Platform.Voice.Protocols.TServer.ConnectionId firstTransferConnID,
			Torravan.Platform.Voice.Protocols.TServer.ForwardMode forwardMode,
			System.String homeLocation,
			System.Int32 lastCollectedDigit,
			Torravan.Platform.Voice.Protocols.TServer.ConnectionId lastTransferConnID,
			System.String location,
			Torravan.Platform.Voice.Protocols.TServer.LocationInfoType locationInfoType,
			Torravan.Platform.Voice.Protocols.TServer.MakeCallType makeCallType,
			Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType monitorNextCallType,
			System.Int64 networkCallID,
			Torravan.Platform.Voice.Protocols.TServer.NetworkCallState networkCallState,
			System.String networkDestDN,
			Torravan.Platform.Voice.Protocols.TServer.NetworkDestState networkDestState,
			System.Int32 networkNodeID,
			System.String networkOrigDN,
			Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole networkPartyRole,
			System.String otherDN,
			Torravan.Platform.Voice.Protocols.TServer.DNRole otherDNRole,
			System.String otherQueue,
			System.Int32 otherTrunk,
			System.String place,
			Torravan.Platform.Voice.Protocols.TServer.ConnectionId previousConnID,
			System.Int32 privateMsgID,
			Torravan.Platform.Commons.Collections.KeyValueCollection reasons,
			System.String remoteDN,
			Torravan.Platform.Voice.Protocols.TServer.ServerRole registrationCode,
			Torravan.Platform.Voice.Protocols.TServer.RouteType routeType,
			Torravan.Platform.Voice.Protocols.TServer.ServerRole serverRole,
			System.String serverVersion,
			System.String serverXCapabilities,
			System.Int32 sessionID,
			System.String thirdPartyDN,
			Torravan.Platform.Voice.Protocols.TServer.DNRole thirdPartyDNRole,
			System.String thirdPartyQueue,
			System.Int32 thirdPartyTrunk,
			System.String thisDN,
			Torravan.Platform.Voice.Protocols.TServer.DNRole thisDNRole,
			System.String thisQueue,
			System.Int32 thisTrunk,
			System.Int32 timeout,
			Torravan.Platform.Voice.Protocols.TServer.ConnectionId transferConnID,
			System.Int32 transferredNetworkCallID,
			System.Int32 transferredNetworkNodeID,
			Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters,
			Torravan.Platform.Voice.Protocols.TServer.TreatmentType treatmentType,
			Torravan.Platform.Commons.Collections.KeyValueCollection userData,
			System.Int32 userEvent,
			System.Int32 xReferenceID,
			System.String callUuid,
			System.String newCallUuid,
			System.String originalCallUuid,
			System.String partyUuid,
			System.String refCallUuid,
			Torravan.Platform.Voice.Protocols.TServer.Reliability reliability,
			System.Int64 serverStartTime,
			System.Int64 eventSequenceNumber,
			Torravan.Platform.Voice.Protocols.TServer.MediaType mediaType,
			Torravan.Platform.Voice.Protocols.TServer.CallType localCallType,
			Torravan.Platform.Voice.Protocols.TServer.CallType propagatedCallType,
			System.String subscriptionID,
			Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo callHistory,
			Torravan.Platform.Voice.Protocols.TServer.TimeStamp time
		)
			: this()
		{
			// The key strings here must match the attrsInfo keys and the property getters exactly.
			// A misspelt key makes the getter fall back to the default.
			properties[@"AccessNumber"] = accessNumber;
			// Value-type arguments such as this int are boxed as their own type when stored. The
			// getter unboxes with exactly that type, so an int stored here is read back as
			// System.Int32 and is never widened or narrowed.
			properties[@"AddressInfoStatus"] = addressInfoStatus;
			properties[@"AddressInfoType"] = addressInfoType;
			properties[@"AddressType"] = addressType;
			properties[@"AgentID"] = agentID;
			properties[@"AgentWorkMode"] = agentWorkMode;
			properties[@"ANI"] = aNI;
			properties[@"ApplicationName"] = applicationName;
			properties[@"CallID"] = callID;
			properties[@"CallInfoType"] = callInfoType;
			properties[@"CallState"] = callState;
			properties[@"CallType"] = callType;
			properties[@"Capabilities"] = capabilities;
			properties[@"Cause"] = cause;
			properties[@"ClientID"] = clientID;
			properties[@"CollectedDigits"] = collectedDigits;
			// Storing connID marks ConnID present even when it is null. The ConnID getter then
			// skips the lazy parse for that name from the start and returns the argument.
			properties[@"ConnID"] = connID;
			properties[@"CustomerID"] = customerID;
			properties[@"DNIS"] = dNIS;
			properties[@"ErrorCode"] = errorCode;
			properties[@"ErrorMessage"] = errorMessage;
			// A null extensions argument still creates the key. Later reads return that null
			// instead of decoding any raw Extensions, because the getter parses only names that
			// are absent.
			properties[@"Extensions"] = extensions;
			properties[@"FileHandle"] = fileHandle;
			properties[@"FirstTransferConnID"] = firstTransferConnID;
			properties[@"ForwardMode"] = forwardMode;
			properties[@"HomeLocation"] = homeLocation;
			properties[@"LastCollectedDigit"] = lastCollectedDigit;
			properties[@"LastTransferConnID"] = lastTransferConnID;
			properties[@"Location"] = location;
			properties[@"LocationInfoType"] = locationInfoType;
			properties[@"MakeCallType"] = makeCallType;
			properties[@"MonitorNextCallType"] = monitorNextCallType;
			// networkCallID is a long, so it is boxed as Int64. That matches the System.Int64 cast
			// in its getter and the long cast in the indexer case.
			properties[@"NetworkCallID"] = networkCallID;
			properties[@"NetworkCallState"] = networkCallState;
			properties[@"NetworkDestDN"] = networkDestDN;
			properties[@"NetworkDestState"] = networkDestState;
			properties[@"NetworkNodeID"] = networkNodeID;
			properties[@"NetworkOrigDN"] = networkOrigDN;
			properties[@"NetworkPartyRole"] = networkPartyRole;
			properties[@"OtherDN"] = otherDN;
			properties[@"OtherDNRole"] = otherDNRole;
			properties[@"OtherQueue"] = otherQueue;
			properties[@"OtherTrunk"] = otherTrunk;
			properties[@"Place"] = place;
			properties[@"PreviousConnID"] = previousConnID;
			properties[@"PrivateMsgID"] = privateMsgID;
			properties[@"Reasons"] = reasons;
			properties[@"RemoteDN"] = remoteDN;
			// registrationCode and serverRole, two lines down, are both ServerRole values. The
			// factory passes registrationCode before routeType and serverRole after it, and the
			// keys here keep them apart.
			properties[@"RegistrationCode"] = registrationCode;
			properties[@"RouteType"] = routeType;
			properties[@"ServerRole"] = serverRole;
			properties[@"ServerVersion"] = serverVersion;
			properties[@"ServerXCapabilities"] = serverXCapabilities;
			properties[@"SessionID"] = sessionID;
			properties[@"ThirdPartyDN"] = thirdPartyDN;
			properties[@"ThirdPartyDNRole"] = thirdPartyDNRole;
			properties[@"ThirdPartyQueue"] = thirdPartyQueue;
			properties[@"ThirdPartyTrunk"] = thirdPartyTrunk;
			properties[@"ThisDN"] = thisDN;
			properties[@"ThisDNRole"] = thisDNRole;
			properties[@"ThisQueue"] = thisQueue;
			properties[@"ThisTrunk"] = thisTrunk;
			properties[@"Timeout"] = timeout;
			properties[@"TransferConnID"] = transferConnID;
			properties[@"TransferredNetworkCallID"] = transferredNetworkCallID;
			// Unlike networkCallID, this id is an int and is stored as a boxed Int32, which is the
			// cast its getter uses.
			properties[@"TransferredNetworkNodeID"] = transferredNetworkNodeID;
			properties[@"TreatmentParameters"] = treatmentParameters;
			properties[@"TreatmentType"] = treatmentType;
			properties[@"UserData"] = userData;
			properties[@"UserEvent"] = userEvent;
			// XReferenceID is stored here but ReferenceID is not. RetrieveReference therefore
			// still returns null after this constructor, until something writes ReferenceID
			// itself.
			properties[@"XReferenceID"] = xReferenceID;
			properties[@"CallUuid"] = callUuid;
			properties[@"NewCallUuid"] = newCallUuid;
			properties[@"OriginalCallUuid"] = originalCallUuid;
			properties[@"PartyUuid"] = partyUuid;
			properties[@"RefCallUuid"] = refCallUuid;
			properties[@"Reliability"] = reliability;
			properties[@"ServerStartTime"] = serverStartTime;
			properties[@"EventSequenceNumber"] = eventSequenceNumber;
			properties[@"MediaType"] = mediaType;
			properties[@"LocalCallType"] = localCallType;
			properties[@"PropagatedCallType"] = propagatedCallType;
			properties[@"SubscriptionID"] = subscriptionID;
			// CallHistory and Time are the two names with no case in the indexer setter. Outside
			// this constructor, the other constructor and their property setters, nothing in this
			// class writes them.
			properties[@"CallHistory"] = callHistory;
			// Time is written last. Both constructors store it under the same key, and that key is
			// what the Time getter reads.
			properties[@"Time"] = time;
		}

		/// <summary>
		/// Builds the shared attribute table once per AppDomain, before any instance or static
		/// member is first used.
		/// </summary>
		static EventUnregisteredData()
		{
			// The table is filled inside the static constructor, so every entry exists before any
			// instance can read it through AttrsInfo. Its string keys are compared exactly, which
			// matches the literal names used by the properties and the indexer.
			attrsInfo = new Hashtable();
			// The third argument is the attribute number as text. The entries for Capabilities,
			// ConnID, the other connection ids and the key-value collections use
			// CodecAttributeInfo, which names the codec used to pack and unpack them. Those are
			// the same names that the getters decode lazily.
			attrsInfo[@"AccessNumber"] = new AttributeInfo(typeof (System.String), @"AttributeAccessNumber", "90", false, false, true, false);
			// The table keys, the constructor keys, the accessor keys and the indexer case names
			// are matched as exact strings. Renaming an attribute therefore means changing it in
			// the table, the constructor, both accessors and the indexer case together.
			attrsInfo[@"AddressInfoStatus"] = new AttributeInfo(typeof (System.Int32), @"AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo[@"AddressInfoType"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.AddressInfoType), @"AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo[@"AddressType"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.AddressType), @"AttributeAddressType", "47", false, false, true, false);
			attrsInfo[@"AgentID"] = new AttributeInfo(typeof (System.String), @"AttributeAgentID", "14", false, false, true, false);
			attrsInfo[@"AgentWorkMode"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode), @"AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo[@"ANI"] = new AttributeInfo(typeof (System.String), @"AttributeANI", "19", false, false, true, false);
			attrsInfo[@"ApplicationName"] = new AttributeInfo(typeof (System.String), @"AttributeApplicationName", "64", false, false, true, false);
			// CallID is attribute 3 and is typed Int32. Its getter and its indexer case both use
			// the int cast that matches this type.
			attrsInfo[@"CallID"] = new AttributeInfo(typeof (System.Int32), @"AttributeCallID", "3", false, false, true, false);
			attrsInfo[@"CallInfoType"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.CallInfoType), @"AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo[@"CallState"] = new AttributeInfo(typeof (System.Int32), @"AttributeCallState", "13", false, false, true, false);
			attrsInfo[@"CallType"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.CallType), @"AttributeCallType", "54", false, false, true, false);
			// The generic argument picks EventMaskCodec for this one name. The Capabilities getter
			// is the only EventMask-typed getter, and it asks the parser for exactly the key
			// Capabilities.
			attrsInfo[@"Capabilities"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(typeof (global::Torravan.Platform.Voice.Protocols.TServer.EventMask), @"AttributeCapabilities", "63", false, false, true, false);
			attrsInfo[@"Cause"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.Cause), @"AttributeCause", "114", false, false, true, false);
			attrsInfo[@"ClientID"] = new AttributeInfo(typeof (System.Int32), @"AttributeClientID", "102", false, false, true, false);
			attrsInfo[@"CollectedDigits"] = new AttributeInfo(typeof (System.String), @"AttributeCollectedDigits", "43", false, false, true, false);
			// ConnectionIdCodec is shared by ConnID and the four other ConnectionId names:
			// FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID. Each has
			// its own attribute number, 9 in this case.
			attrsInfo[@"ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId), @"AttributeConnID", "9", false, false, true, false);
			attrsInfo[@"CustomerID"] = new AttributeInfo(typeof (System.String), @"AttributeCustomerID", "76", false, false, true, false);
			attrsInfo[@"DNIS"] = new AttributeInfo(typeof (System.String), @"AttributeDNIS", "18", false, false, true, false);
			attrsInfo[@"ErrorCode"] = new AttributeInfo(typeof (System.Int32), @"AttributeErrorCode", "46", false, false, true, false);
			attrsInfo[@"ErrorMessage"] = new AttributeInfo(typeof (System.String), @"AttributeErrorMessage", "1", false, false, true, false);
			// KeyValueCodec is shared by the four KeyValueCollection names, Extensions, Reasons,
			// TreatmentParameters and UserData, numbered 53, 17, 84 and 51.
			attrsInfo[@"Extensions"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof (Torravan.Platform.Commons.Collections.KeyValueCollection), @"AttributeExtensions", "53", false, false, true, false);
			attrsInfo[@"FileHandle"] = new AttributeInfo(typeof (System.Int32), @"AttributeFileHandle", "34", false, false, true, false);
			attrsInfo[@"FirstTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId), @"AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo[@"ForwardMode"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.ForwardMode), @"AttributeForwardMode", "67", false, false, true, false);
			attrsInfo[@"HomeLocation"] = new AttributeInfo(typeof (System.String), @"AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo[@"LastCollectedDigit"] = new AttributeInfo(typeof (System.Int32), @"AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo[@"LastTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId), @"AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo[@"Location"] = new AttributeInfo(typeof (System.String), @"AttributeLocation", "69", false, false, true, false);
			attrsInfo[@"LocationInfoType"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.LocationInfoType), @"AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo[@"MakeCallType"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.MakeCallType), @"AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo[@"MonitorNextCallType"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType), @"AttributeMonitorNextCallType", "101", false, false, true, false);
			// NetworkCallID is declared Int64 here, matching the long property. The table type,
			// the getter cast and the indexer cast must stay the same, or a value stored as
			// another type fails to unbox in the getter.
			attrsInfo[@"NetworkCallID"] = new AttributeInfo(typeof (System.Int64), @"AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo[@"NetworkCallState"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.NetworkCallState), @"AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo[@"NetworkDestDN"] = new AttributeInfo(typeof (System.String), @"AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo[@"NetworkDestState"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.NetworkDestState), @"AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo[@"NetworkNodeID"] = new AttributeInfo(typeof (System.Int32), @"AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo[@"NetworkOrigDN"] = new AttributeInfo(typeof (System.String), @"AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo[@"NetworkPartyRole"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole), @"AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo[@"OtherDN"] = new AttributeInfo(typeof (System.String), @"AttributeOtherDN", "24", false, false, true, false);
			attrsInfo[@"OtherDNRole"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.DNRole), @"AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo[@"OtherQueue"] = new AttributeInfo(typeof (System.String), @"AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo[@"OtherTrunk"] = new AttributeInfo(typeof (System.Int32), @"AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo[@"Place"] = new AttributeInfo(typeof (System.String), @"AttributePlace", "92", false, false, true, false);
			attrsInfo[@"PreviousConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId), @"AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo[@"PrivateMsgID"] = new AttributeInfo(typeof (System.Int32), @"AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo[@"Reasons"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof (Torravan.Platform.Commons.Collections.KeyValueCollection), @"AttributeReasons", "17", false, false, true, false);
			attrsInfo[@"RemoteDN"] = new AttributeInfo(typeof (System.String), @"AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID has a table entry even though the full constructor never sets it. It is
			// filled only by the codec, the ReferenceID setter, the indexer or UpdateReference.
			attrsInfo[@"ReferenceID"] = new AttributeInfo(typeof (System.Int32), @"AttributeReferenceID", "2", false, false, true, false);
			// RegistrationCode uses the ServerRole enum, as ServerRole does at attribute 62. The
			// two are told apart only by key and by number, 95 here.
			attrsInfo[@"RegistrationCode"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.ServerRole), @"AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo[@"RouteType"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.RouteType), @"AttributeRouteType", "60", false, false, true, false);
			attrsInfo[@"ServerRole"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.ServerRole), @"AttributeServerRole", "62", false, false, true, false);
			attrsInfo[@"ServerVersion"] = new AttributeInfo(typeof (System.String), @"AttributeServerVersion", "61", false, false, true, false);
			attrsInfo[@"ServerXCapabilities"] = new AttributeInfo(typeof (System.String), @"AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo[@"SessionID"] = new AttributeInfo(typeof (System.Int32), @"AttributeSessionID", "108", false, false, true, false);
			attrsInfo[@"ThirdPartyDN"] = new AttributeInfo(typeof (System.String), @"AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo[@"ThirdPartyDNRole"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.DNRole), @"AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo[@"ThirdPartyQueue"] = new AttributeInfo(typeof (System.String), @"AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo[@"ThirdPartyTrunk"] = new AttributeInfo(typeof (System.Int32), @"AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo[@"ThisDN"] = new AttributeInfo(typeof (System.String), @"AttributeThisDN", "20", false, false, true, false);
			// The three party groups take consecutive numbers. ThisDN, ThisQueue, ThisTrunk and
			// ThisDNRole are 20 to 23, the Other group is 24 to 27 and the ThirdParty group is 28
			// to 31.
			attrsInfo[@"ThisDNRole"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.DNRole), @"AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo[@"ThisQueue"] = new AttributeInfo(typeof (System.String), @"AttributeThisQueue", "21", false, false, true, false);
			attrsInfo[@"ThisTrunk"] = new AttributeInfo(typeof (System.Int32), @"AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo[@"Timeout"] = new AttributeInfo(typeof (System.Int32), @"AttributeTimeout", "42", false, false, true, false);
			attrsInfo[@"TransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId), @"AttributeTransferConnID", "11", false, false, true, false);
			// TransferredNetworkCallID is Int32 although NetworkCallID is Int64. The two ids
			// therefore need different casts in the getters and in the indexer.
			attrsInfo[@"TransferredNetworkCallID"] = new AttributeInfo(typeof (System.Int32), @"AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo[@"TransferredNetworkNodeID"] = new AttributeInfo(typeof (System.Int32), @"AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo[@"TreatmentParameters"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof (Torravan.Platform.Commons.Collections.KeyValueCollection), @"AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo[@"TreatmentType"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.TreatmentType), @"AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo[@"UserData"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof (Torravan.Platform.Commons.Collections.KeyValueCollection), @"AttributeUserData", "51", false, false, true, false);
			attrsInfo[@"UserEvent"] = new AttributeInfo(typeof (System.Int32), @"AttributeUserEvent", "58", false, false, true, false);
			attrsInfo[@"XReferenceID"] = new AttributeInfo(typeof (System.Int32), @"AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo[@"CallUuid"] = new AttributeInfo(typeof (System.String), @"AttributeCallUuid", "141", false, false, true, false);
			attrsInfo[@"NewCallUuid"] = new AttributeInfo(typeof (System.String), @"AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo[@"OriginalCallUuid"] = new AttributeInfo(typeof (System.String), @"AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo[@"PartyUuid"] = new AttributeInfo(typeof (System.String), @"AttributePartyUuid", "145", false, false, true, false);
			attrsInfo[@"RefCallUuid"] = new AttributeInfo(typeof (System.String), @"AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo[@"Reliability"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.Reliability), @"AttributeReliability", "119", false, false, true, false);
			// ServerStartTime and EventSequenceNumber, 147 and 148, are Int64 like NetworkCallID.
			// They share its rule that only a boxed long unboxes in their getters.
			attrsInfo[@"ServerStartTime"] = new AttributeInfo(typeof (System.Int64), @"AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo[@"EventSequenceNumber"] = new AttributeInfo(typeof (System.Int64), @"AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo[@"MediaType"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.MediaType), @"AttributeMediaType", "97", false, false, true, false);
			// LocalCallType and PropagatedCallType reuse the CallType enum. With CallType they
			// form three names that differ only by key and by number: 54, 151 and 152.
			attrsInfo[@"LocalCallType"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.CallType), @"AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo[@"PropagatedCallType"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.CallType), @"AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo[@"SubscriptionID"] = new AttributeInfo(typeof (System.String), @"AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time use the shorter constructor with an empty attribute number.
			// They do not map to a numbered wire attribute the way the other entries do.
			attrsInfo[@"CallHistory"] = new AttributeInfo(typeof (global::Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo), @"CallHistory", "", false, true);
			// As with CallHistory, the wire name equals the key. The single-argument constructor
			// depends on this entry being keyed exactly Time.
			attrsInfo[@"Time"] = new AttributeInfo(typeof (Torravan.Platform.Voice.Protocols.TServer.TimeStamp), @"Time", "", false, true);
		}

		/// <summary>
		/// Creates an event carrying only a time stamp. Every other attribute stays absent until
		/// set or decoded.
		/// </summary>
		public EventUnregisteredData(TimeStamp time)
			: this()
		{
			// Only the Time key is written, so Contains reports false for every other name unless
			// the lazy parser holds it.
			properties[@"Time"] = time;
		}


		#endregion

		#region IEventData Members

		/// <summary>
		/// Every plain getter returns the stored value when the key is present, and otherwise the
		/// default from NullValues for the type. The getter never adds the key, so reading an
		/// absent attribute does not change Contains.
		/// </summary>
		public override string AccessNumber
		{
			get
			{
				// The cast assumes the stored object has exactly this type. Values written through
				// the indexer setter are cast first, which keeps that true.
				return properties.Contains(@"AccessNumber") ? (string)(properties[@"AccessNumber"]) : (string)NullValues.GetDefault(typeof(string));
			}
			// The setter stores the value as given, including null, and never consults the parser.
			// Afterwards Contains is true and the getter returns this value.
			set
			{
				 properties[@"AccessNumber"] = value;
			}
		}
		/// <summary>
		/// For an int attribute, a stored 0 and an absent key can read alike. After the full
		/// constructor with addressInfoStatus 0 the getter returns 0 with the key present, while an
		/// event from Create() returns the NullValues default with the key absent. Contains tells
		/// the two apart.
		/// </summary>
		public override System.Int32 AddressInfoStatus
		{
			get
			{
				return properties.Contains(@"AddressInfoStatus") ? (System.Int32)(properties[@"AddressInfoStatus"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"AddressInfoStatus"] = value;
			}
		}
		/// <summary>
		/// Written only by the full constructor, this setter and the indexer case. The table lists
		/// it as attribute 56 for the codec.
		/// </summary>
		public override global::Torravan.Platform.Voice.Protocols.TServer.AddressInfoType AddressInfoType
		{
			get
			{
				return properties.Contains(@"AddressInfoType") ? (global::Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)(properties[@"AddressInfoType"]) : (global::Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.AddressInfoType));
			}
			set
			{
				 properties[@"AddressInfoType"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.AddressType AddressType
		{
			get
			{
				return properties.Contains(@"AddressType") ? (global::Torravan.Platform.Voice.Protocols.TServer.AddressType)(properties[@"AddressType"]) : (global::Torravan.Platform.Voice.Protocols.TServer.AddressType)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.AddressType));
			}
			set
			{
				 properties[@"AddressType"] = value;
			}
		}
		/// <summary>
		/// This getter never triggers parsing. Raw AgentID reaches it only after something stores
		/// it, whereas the indexer getter asks the parser for any name it is given.
		/// </summary>
		public override string AgentID
		{
			get
			{
				return properties.Contains(@"AgentID") ? (string)(properties[@"AgentID"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"AgentID"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode AgentWorkMode
		{
			get
			{
				return properties.Contains(@"AgentWorkMode") ? (global::Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)(properties[@"AgentWorkMode"]) : (global::Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode));
			}
			set
			{
				 properties[@"AgentWorkMode"] = value;
			}
		}
		public override string ANI
		{
			get
			{
				return properties.Contains(@"ANI") ? (string)(properties[@"ANI"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"ANI"] = value;
			}
		}
		public override string ApplicationName
		{
			get
			{
				return properties.Contains(@"ApplicationName") ? (string)(properties[@"ApplicationName"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"ApplicationName"] = value;
			}
		}
		/// <summary>
		/// On an event built by Create(TimeStamp), only Time is stored, so this returns the Int32
		/// default from NullValues and Contains reports false unless the parser holds CallID.
		/// </summary>
		public override System.Int32 CallID
		{
			get
			{
				return properties.Contains(@"CallID") ? (System.Int32)(properties[@"CallID"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"CallID"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.CallInfoType CallInfoType
		{
			get
			{
				return properties.Contains(@"CallInfoType") ? (global::Torravan.Platform.Voice.Protocols.TServer.CallInfoType)(properties[@"CallInfoType"]) : (global::Torravan.Platform.Voice.Protocols.TServer.CallInfoType)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.CallInfoType));
			}
			set
			{
				 properties[@"CallInfoType"] = value;
			}
		}
		public override System.Int32 CallState
		{
			get
			{
				return properties.Contains(@"CallState") ? (System.Int32)(properties[@"CallState"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"CallState"] = value;
			}
		}
		/// <summary>
		/// CallType, LocalCallType and PropagatedCallType share this enum. A value put under the
		/// wrong one compiles without complaint, and only the key keeps them apart.
		/// </summary>
		public override global::Torravan.Platform.Voice.Protocols.TServer.CallType CallType
		{
			get
			{
				return properties.Contains(@"CallType") ? (global::Torravan.Platform.Voice.Protocols.TServer.CallType)(properties[@"CallType"]) : (global::Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.CallType));
			}
			set
			{
				 properties[@"CallType"] = value;
			}
		}
		/// <summary>
		/// This getter decodes lazily, unlike the plain getters.
		/// </summary>
		public override global::Torravan.Platform.Voice.Protocols.TServer.EventMask Capabilities
		{
			get
			{
				// Parses only when the raw attribute is available and no value is stored yet. A
				// value that is already set, even one assigned after decoding, is therefore never
				// overwritten by a later parse.
				if (lazyParser.HasAttribute(@"Capabilities") && !properties.Contains(@"Capabilities"))
				  lazyParser.Parse(@"Capabilities");
				// If parsing stored nothing, the type's default is returned and the property stays
				// absent.
				return properties.Contains(@"Capabilities") ? (global::Torravan.Platform.Voice.Protocols.TServer.EventMask)(properties[@"Capabilities"]) : (global::Torravan.Platform.Voice.Protocols.TServer.EventMask)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.EventMask));
			}
			// Setting a value before the first read means the packed form is never decoded for
			// this name.
			set
			{
				 properties[@"Capabilities"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.Cause Cause
		{
			get
			{
				return properties.Contains(@"Cause") ? (global::Torravan.Platform.Voice.Protocols.TServer.Cause)(properties[@"Cause"]) : (global::Torravan.Platform.Voice.Protocols.TServer.Cause)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.Cause));
			}
			set
			{
				 properties[@"Cause"] = value;
			}
		}
		/// <summary>
		/// ClientID is attribute 102 and is a plain int getter. Like every getter without a parse
		/// step, it reads only what is already in the dictionary.
		/// </summary>
		public override System.Int32 ClientID
		{
			get
			{
				return properties.Contains(@"ClientID") ? (System.Int32)(properties[@"ClientID"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"ClientID"] = value;
			}
		}
		public override string CollectedDigits
		{
			get
			{
				return properties.Contains(@"CollectedDigits") ? (string)(properties[@"CollectedDigits"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"CollectedDigits"] = value;
			}
		}
		/// <summary>
		/// Connection ids are decoded on first read through ConnectionIdCodec, following the same
		/// check-parse-return order as Capabilities.
		/// </summary>
		public override global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId ConnID
		{
			get
			{
				if (lazyParser.HasAttribute(@"ConnID") && !properties.Contains(@"ConnID"))
				  lazyParser.Parse(@"ConnID");
				// Worked case: the parser holds raw ConnID and nothing is stored, so Parse runs
				// and stores the decoded id, and this line returns it. A second read finds the
				// key, skips Parse and returns the same stored object.
				return properties.Contains(@"ConnID") ? (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)(properties[@"ConnID"]) : (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			// Assigning null stores a null entry. The key is then present, so later reads return
			// null and never decode the raw ConnID.
			set
			{
				 properties[@"ConnID"] = value;
			}
		}
		public override string CustomerID
		{
			get
			{
				return properties.Contains(@"CustomerID") ? (string)(properties[@"CustomerID"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"CustomerID"] = value;
			}
		}
		public override string DNIS
		{
			get
			{
				return properties.Contains(@"DNIS") ? (string)(properties[@"DNIS"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"DNIS"] = value;
			}
		}
		/// <summary>
		/// ErrorCode, attribute 46, and ErrorMessage, attribute 1, are separate keys. Setting one
		/// leaves the other absent until it is written on its own.
		/// </summary>
		public override System.Int32 ErrorCode
		{
			get
			{
				return properties.Contains(@"ErrorCode") ? (System.Int32)(properties[@"ErrorCode"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"ErrorCode"] = value;
			}
		}
		public override string ErrorMessage
		{
			get
			{
				return properties.Contains(@"ErrorMessage") ? (string)(properties[@"ErrorMessage"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"ErrorMessage"] = value;
			}
		}
		/// <summary>
		/// Key-value collections are decoded on first read, so a large user-data payload is only
		/// unpacked if it is asked for.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			get
			{
				if (lazyParser.HasAttribute(@"Extensions") && !properties.Contains(@"Extensions"))
				  lazyParser.Parse(@"Extensions");
				// When the parser has no Extensions and nothing is stored, HasAttribute is false
				// and Parse is skipped. This line then returns the NullValues default for
				// KeyValueCollection without creating the key.
				return properties.Contains(@"Extensions") ? (Torravan.Platform.Commons.Collections.KeyValueCollection)(properties[@"Extensions"]) : (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				 properties[@"Extensions"] = value;
			}
		}
		public override System.Int32 FileHandle
		{
			get
			{
				return properties.Contains(@"FileHandle") ? (System.Int32)(properties[@"FileHandle"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"FileHandle"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId FirstTransferConnID
		{
			// This follows the same decode order as ConnID, under the key FirstTransferConnID,
			// attribute 106. The getter asks the parser only for its own name.
			get
			{
				if (lazyParser.HasAttribute(@"FirstTransferConnID") && !properties.Contains(@"FirstTransferConnID"))
				  lazyParser.Parse(@"FirstTransferConnID");
				return properties.Contains(@"FirstTransferConnID") ? (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)(properties[@"FirstTransferConnID"]) : (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
				 properties[@"FirstTransferConnID"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.ForwardMode ForwardMode
		{
			get
			{
				return properties.Contains(@"ForwardMode") ? (global::Torravan.Platform.Voice.Protocols.TServer.ForwardMode)(properties[@"ForwardMode"]) : (global::Torravan.Platform.Voice.Protocols.TServer.ForwardMode)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.ForwardMode));
			}
			set
			{
				 properties[@"ForwardMode"] = value;
			}
		}
		public override string HomeLocation
		{
			get
			{
				return properties.Contains(@"HomeLocation") ? (string)(properties[@"HomeLocation"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"HomeLocation"] = value;
			}
		}
		public override System.Int32 LastCollectedDigit
		{
			get
			{
				return properties.Contains(@"LastCollectedDigit") ? (System.Int32)(properties[@"LastCollectedDigit"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"LastCollectedDigit"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId LastTransferConnID
		{
			// Decoded on first read through ConnectionIdCodec under attribute 107. A value
			// assigned through the setter before that read stops the decode for this name.
			get
			{
				if (lazyParser.HasAttribute(@"LastTransferConnID") && !properties.Contains(@"LastTransferConnID"))
				  lazyParser.Parse(@"LastTransferConnID");
				return properties.Contains(@"LastTransferConnID") ? (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)(properties[@"LastTransferConnID"]) : (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
				 properties[@"LastTransferConnID"] = value;
			}
		}
		public override string Location
		{
			get
			{
				return properties.Contains(@"Location") ? (string)(properties[@"Location"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"Location"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.LocationInfoType LocationInfoType
		{
			get
			{
				return properties.Contains(@"LocationInfoType") ? (global::Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)(properties[@"LocationInfoType"]) : (global::Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.LocationInfoType));
			}
			set
			{
				 properties[@"LocationInfoType"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.MakeCallType MakeCallType
		{
			get
			{
				return properties.Contains(@"MakeCallType") ? (global::Torravan.Platform.Voice.Protocols.TServer.MakeCallType)(properties[@"MakeCallType"]) : (global::Torravan.Platform.Voice.Protocols.TServer.MakeCallType)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.MakeCallType));
			}
			set
			{
				 properties[@"MakeCallType"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType MonitorNextCallType
		{
			get
			{
				return properties.Contains(@"MonitorNextCallType") ? (global::Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)(properties[@"MonitorNextCallType"]) : (global::Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType));
			}
			set
			{
				 properties[@"MonitorNextCallType"] = value;
			}
		}
		/// <summary>
		/// The getter unboxes to Int64. A boxed int written straight into Properties would throw
		/// InvalidCastException here, whereas the typed setter and the indexer case both store a
		/// long.
		/// </summary>
		public override System.Int64 NetworkCallID
		{
			get
			{
				return properties.Contains(@"NetworkCallID") ? (System.Int64)(properties[@"NetworkCallID"]) : (System.Int64)NullValues.GetDefault(typeof(System.Int64));
			}
			set
			{
				 properties[@"NetworkCallID"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.NetworkCallState NetworkCallState
		{
			get
			{
				return properties.Contains(@"NetworkCallState") ? (global::Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)(properties[@"NetworkCallState"]) : (global::Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.NetworkCallState));
			}
			set
			{
				 properties[@"NetworkCallState"] = value;
			}
		}
		/// <summary>
		/// NetworkDestDN and NetworkOrigDN, attributes 140 and 139, are plain strings. Their
		/// getters return only stored values and never decode.
		/// </summary>
		public override string NetworkDestDN
		{
			get
			{
				return properties.Contains(@"NetworkDestDN") ? (string)(properties[@"NetworkDestDN"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"NetworkDestDN"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.NetworkDestState NetworkDestState
		{
			get
			{
				return properties.Contains(@"NetworkDestState") ? (global::Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)(properties[@"NetworkDestState"]) : (global::Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.NetworkDestState));
			}
			set
			{
				 properties[@"NetworkDestState"] = value;
			}
		}
		public override System.Int32 NetworkNodeID
		{
			get
			{
				return properties.Contains(@"NetworkNodeID") ? (System.Int32)(properties[@"NetworkNodeID"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"NetworkNodeID"] = value;
			}
		}
		public override string NetworkOrigDN
		{
			get
			{
				return properties.Contains(@"NetworkOrigDN") ? (string)(properties[@"NetworkOrigDN"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"NetworkOrigDN"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole NetworkPartyRole
		{
			get
			{
				return properties.Contains(@"NetworkPartyRole") ? (global::Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)(properties[@"NetworkPartyRole"]) : (global::Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole));
			}
			set
			{
				 properties[@"NetworkPartyRole"] = value;
			}
		}
		public override string OtherDN
		{
			get
			{
				return properties.Contains(@"OtherDN") ? (string)(properties[@"OtherDN"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"OtherDN"] = value;
			}
		}
		/// <summary>
		/// OtherDNRole, ThirdPartyDNRole and ThisDNRole all use DNRole, numbered 27, 31 and 23.
		/// Each is read under its own key.
		/// </summary>
		public override global::Torravan.Platform.Voice.Protocols.TServer.DNRole OtherDNRole
		{
			get
			{
				return properties.Contains(@"OtherDNRole") ? (global::Torravan.Platform.Voice.Protocols.TServer.DNRole)(properties[@"OtherDNRole"]) : (global::Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.DNRole));
			}
			set
			{
				 properties[@"OtherDNRole"] = value;
			}
		}
		public override string OtherQueue
		{
			get
			{
				return properties.Contains(@"OtherQueue") ? (string)(properties[@"OtherQueue"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"OtherQueue"] = value;
			}
		}
		public override System.Int32 OtherTrunk
		{
			get
			{
				return properties.Contains(@"OtherTrunk") ? (System.Int32)(properties[@"OtherTrunk"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"OtherTrunk"] = value;
			}
		}
		public override string Place
		{
			get
			{
				return properties.Contains(@"Place") ? (string)(properties[@"Place"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"Place"] = value;
			}
		}
		/// <summary>
		/// The lazy decode here is keyed PreviousConnID, attribute 10. It runs at most once per
		/// instance, because the parse stores the key that the check tests.
		/// </summary>
		public override global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId PreviousConnID
		{
			get
			{
				if (lazyParser.HasAttribute(@"PreviousConnID") && !properties.Contains(@"PreviousConnID"))
				  lazyParser.Parse(@"PreviousConnID");
				return properties.Contains(@"PreviousConnID") ? (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)(properties[@"PreviousConnID"]) : (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
				 properties[@"PreviousConnID"] = value;
			}
		}
		public override System.Int32 PrivateMsgID
		{
			get
			{
				return properties.Contains(@"PrivateMsgID") ? (System.Int32)(properties[@"PrivateMsgID"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"PrivateMsgID"] = value;
			}
		}
		/// <summary>
		/// Decoded like Extensions through KeyValueCodec, as attribute 17. The collection returned
		/// is the stored object, so edits made to it stay in this event.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get
			{
				if (lazyParser.HasAttribute(@"Reasons") && !properties.Contains(@"Reasons"))
				  lazyParser.Parse(@"Reasons");
				return properties.Contains(@"Reasons") ? (Torravan.Platform.Commons.Collections.KeyValueCollection)(properties[@"Reasons"]) : (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				 properties[@"Reasons"] = value;
			}
		}
		public override string RemoteDN
		{
			get
			{
				return properties.Contains(@"RemoteDN") ? (string)(properties[@"RemoteDN"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"RemoteDN"] = value;
			}
		}
		/// <summary>
		/// RetrieveReference checks the key before it reads through this getter. The NullValues
		/// default returned here for an absent key is therefore never what RetrieveReference
		/// reports; that method returns null instead.
		/// </summary>
		public override System.Int32 ReferenceID
		{
			get
			{
				return properties.Contains(@"ReferenceID") ? (System.Int32)(properties[@"ReferenceID"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			// UpdateReference also writes through this setter. A non-null reference and a direct
			// assignment therefore end up in the same ReferenceID entry.
			set
			{
				 properties[@"ReferenceID"] = value;
			}
		}
		/// <summary>
		/// Attribute 95 in the table, against 62 for ServerRole. The getter casts to the same enum
		/// as ServerRole, so the key alone decides which one is read.
		/// </summary>
		public override global::Torravan.Platform.Voice.Protocols.TServer.ServerRole RegistrationCode
		{
			get
			{
				return properties.Contains(@"RegistrationCode") ? (global::Torravan.Platform.Voice.Protocols.TServer.ServerRole)(properties[@"RegistrationCode"]) : (global::Torravan.Platform.Voice.Protocols.TServer.ServerRole)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.ServerRole));
			}
			set
			{
				 properties[@"RegistrationCode"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.RouteType RouteType
		{
			get
			{
				return properties.Contains(@"RouteType") ? (global::Torravan.Platform.Voice.Protocols.TServer.RouteType)(properties[@"RouteType"]) : (global::Torravan.Platform.Voice.Protocols.TServer.RouteType)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.RouteType));
			}
			set
			{
				 properties[@"RouteType"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.ServerRole ServerRole
		{
			get
			{
				return properties.Contains(@"ServerRole") ? (global::Torravan.Platform.Voice.Protocols.TServer.ServerRole)(properties[@"ServerRole"]) : (global::Torravan.Platform.Voice.Protocols.TServer.ServerRole)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.ServerRole));
			}
			set
			{
				 properties[@"ServerRole"] = value;
			}
		}
		public override string ServerVersion
		{
			get
			{
				return properties.Contains(@"ServerVersion") ? (string)(properties[@"ServerVersion"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"ServerVersion"] = value;
			}
		}
		public override string ServerXCapabilities
		{
			get
			{
				return properties.Contains(@"ServerXCapabilities") ? (string)(properties[@"ServerXCapabilities"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"ServerXCapabilities"] = value;
			}
		}
		public override System.Int32 SessionID
		{
			get
			{
				return properties.Contains(@"SessionID") ? (System.Int32)(properties[@"SessionID"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"SessionID"] = value;
			}
		}
		public override string ThirdPartyDN
		{
			get
			{
				return properties.Contains(@"ThirdPartyDN") ? (string)(properties[@"ThirdPartyDN"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"ThirdPartyDN"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.DNRole ThirdPartyDNRole
		{
			get
			{
				return properties.Contains(@"ThirdPartyDNRole") ? (global::Torravan.Platform.Voice.Protocols.TServer.DNRole)(properties[@"ThirdPartyDNRole"]) : (global::Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.DNRole));
			}
			set
			{
				 properties[@"ThirdPartyDNRole"] = value;
			}
		}
		public override string ThirdPartyQueue
		{
			get
			{
				return properties.Contains(@"ThirdPartyQueue") ? (string)(properties[@"ThirdPartyQueue"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"ThirdPartyQueue"] = value;
			}
		}
		public override System.Int32 ThirdPartyTrunk
		{
			get
			{
				return properties.Contains(@"ThirdPartyTrunk") ? (System.Int32)(properties[@"ThirdPartyTrunk"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"ThirdPartyTrunk"] = value;
			}
		}
		/// <summary>
		/// ThisDN is attribute 20 and is a plain string read straight from the dictionary.
		/// </summary>
		public override string ThisDN
		{
			get
			{
				return properties.Contains(@"ThisDN") ? (string)(properties[@"ThisDN"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"ThisDN"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.DNRole ThisDNRole
		{
			get
			{
				return properties.Contains(@"ThisDNRole") ? (global::Torravan.Platform.Voice.Protocols.TServer.DNRole)(properties[@"ThisDNRole"]) : (global::Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.DNRole));
			}
			set
			{
				 properties[@"ThisDNRole"] = value;
			}
		}
		public override string ThisQueue
		{
			get
			{
				return properties.Contains(@"ThisQueue") ? (string)(properties[@"ThisQueue"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"ThisQueue"] = value;
			}
		}
		public override System.Int32 ThisTrunk
		{
			get
			{
				return properties.Contains(@"ThisTrunk") ? (System.Int32)(properties[@"ThisTrunk"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"ThisTrunk"] = value;
			}
		}
		public override System.Int32 Timeout
		{
			get
			{
				return properties.Contains(@"Timeout") ? (System.Int32)(properties[@"Timeout"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"Timeout"] = value;
			}
		}
		/// <summary>
		/// TransferConnID is attribute 11 and is decoded through ConnectionIdCodec. Reading it does
		/// not affect the stored state of the other connection-id names.
		/// </summary>
		public override global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId TransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute(@"TransferConnID") && !properties.Contains(@"TransferConnID"))
				  lazyParser.Parse(@"TransferConnID");
				return properties.Contains(@"TransferConnID") ? (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)(properties[@"TransferConnID"]) : (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
				 properties[@"TransferConnID"] = value;
			}
		}
		/// <summary>
		/// This getter uses an Int32 cast, unlike NetworkCallID's Int64. The constructor and the
		/// factory take an int for it, so the stored box matches.
		/// </summary>
		public override System.Int32 TransferredNetworkCallID
		{
			get
			{
				return properties.Contains(@"TransferredNetworkCallID") ? (System.Int32)(properties[@"TransferredNetworkCallID"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"TransferredNetworkCallID"] = value;
			}
		}
		public override System.Int32 TransferredNetworkNodeID
		{
			get
			{
				return properties.Contains(@"TransferredNetworkNodeID") ? (System.Int32)(properties[@"TransferredNetworkNodeID"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"TransferredNetworkNodeID"] = value;
			}
		}
		/// <summary>
		/// Lazy like the other KeyValueCodec names. TreatmentType, right after it, is a plain enum
		/// getter and never decodes.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{
			get
			{
				if (lazyParser.HasAttribute(@"TreatmentParameters") && !properties.Contains(@"TreatmentParameters"))
				  lazyParser.Parse(@"TreatmentParameters");
				return properties.Contains(@"TreatmentParameters") ? (Torravan.Platform.Commons.Collections.KeyValueCollection)(properties[@"TreatmentParameters"]) : (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				 properties[@"TreatmentParameters"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.TreatmentType TreatmentType
		{
			get
			{
				return properties.Contains(@"TreatmentType") ? (global::Torravan.Platform.Voice.Protocols.TServer.TreatmentType)(properties[@"TreatmentType"]) : (global::Torravan.Platform.Voice.Protocols.TServer.TreatmentType)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.TreatmentType));
			}
			set
			{
				 properties[@"TreatmentType"] = value;
			}
		}
		/// <summary>
		/// Decoded on first read like Extensions. Once stored, the returned collection is the same
		/// object on every read, so changes to it are visible to later readers of this event.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			get
			{
				if (lazyParser.HasAttribute(@"UserData") && !properties.Contains(@"UserData"))
				  lazyParser.Parse(@"UserData");
				return properties.Contains(@"UserData") ? (Torravan.Platform.Commons.Collections.KeyValueCollection)(properties[@"UserData"]) : (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			// Assigning a new collection replaces the stored entry. Callers that already hold the
			// earlier collection keep that object, and it no longer belongs to this event.
			set
			{
				 properties[@"UserData"] = value;
			}
		}
		public override System.Int32 UserEvent
		{
			get
			{
				return properties.Contains(@"UserEvent") ? (System.Int32)(properties[@"UserEvent"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"UserEvent"] = value;
			}
		}
		/// <summary>
		/// XReferenceID, attribute 91, is a separate key from ReferenceID, attribute 2.
		/// RetrieveReference and UpdateReference read and write only ReferenceID.
		/// </summary>
		public override System.Int32 XReferenceID
		{
			get
			{
				return properties.Contains(@"XReferenceID") ? (System.Int32)(properties[@"XReferenceID"]) : (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
				 properties[@"XReferenceID"] = value;
			}
		}
		/// <summary>
		/// CallUuid, NewCallUuid, OriginalCallUuid, PartyUuid and RefCallUuid are plain strings
		/// numbered 141, 142, 143, 145 and 144. None of them decodes in its getter.
		/// </summary>
		public override string CallUuid
		{
			get
			{
				return properties.Contains(@"CallUuid") ? (string)(properties[@"CallUuid"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"CallUuid"] = value;
			}
		}
		public override string NewCallUuid
		{
			get
			{
				return properties.Contains(@"NewCallUuid") ? (string)(properties[@"NewCallUuid"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"NewCallUuid"] = value;
			}
		}
		public override string OriginalCallUuid
		{
			get
			{
				return properties.Contains(@"OriginalCallUuid") ? (string)(properties[@"OriginalCallUuid"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"OriginalCallUuid"] = value;
			}
		}
		public override string PartyUuid
		{
			get
			{
				return properties.Contains(@"PartyUuid") ? (string)(properties[@"PartyUuid"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"PartyUuid"] = value;
			}
		}
		public override string RefCallUuid
		{
			get
			{
				return properties.Contains(@"RefCallUuid") ? (string)(properties[@"RefCallUuid"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"RefCallUuid"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.Reliability Reliability
		{
			get
			{
				return properties.Contains(@"Reliability") ? (global::Torravan.Platform.Voice.Protocols.TServer.Reliability)(properties[@"Reliability"]) : (global::Torravan.Platform.Voice.Protocols.TServer.Reliability)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.Reliability));
			}
			set
			{
				 properties[@"Reliability"] = value;
			}
		}
		/// <summary>
		/// An absent key yields the NullValues default for Int64, as it does for
		/// EventSequenceNumber below. Contains separates an unset time from a stored zero.
		/// </summary>
		public override System.Int64 ServerStartTime
		{
			get
			{
				return properties.Contains(@"ServerStartTime") ? (System.Int64)(properties[@"ServerStartTime"]) : (System.Int64)NullValues.GetDefault(typeof(System.Int64));
			}
			set
			{
				 properties[@"ServerStartTime"] = value;
			}
		}
		public override System.Int64 EventSequenceNumber
		{
			get
			{
				return properties.Contains(@"EventSequenceNumber") ? (System.Int64)(properties[@"EventSequenceNumber"]) : (System.Int64)NullValues.GetDefault(typeof(System.Int64));
			}
			set
			{
				 properties[@"EventSequenceNumber"] = value;
			}
		}
		/// <summary>
		/// MediaType is attribute 97 and is a plain enum read from the dictionary.
		/// </summary>
		public override global::Torravan.Platform.Voice.Protocols.TServer.MediaType MediaType
		{
			get
			{
				return properties.Contains(@"MediaType") ? (global::Torravan.Platform.Voice.Protocols.TServer.MediaType)(properties[@"MediaType"]) : (global::Torravan.Platform.Voice.Protocols.TServer.MediaType)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.MediaType));
			}
			set
			{
				 properties[@"MediaType"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.CallType LocalCallType
		{
			get
			{
				return properties.Contains(@"LocalCallType") ? (global::Torravan.Platform.Voice.Protocols.TServer.CallType)(properties[@"LocalCallType"]) : (global::Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.CallType));
			}
			set
			{
				 properties[@"LocalCallType"] = value;
			}
		}
		public override global::Torravan.Platform.Voice.Protocols.TServer.CallType PropagatedCallType
		{
			get
			{
				return properties.Contains(@"PropagatedCallType") ? (global::Torravan.Platform.Voice.Protocols.TServer.CallType)(properties[@"PropagatedCallType"]) : (global::Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.CallType));
			}
			set
			{
				 properties[@"PropagatedCallType"] = value;
			}
		}
		public override string SubscriptionID
		{
			get
			{
				return properties.Contains(@"SubscriptionID") ? (string)(properties[@"SubscriptionID"]) : (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				 properties[@"SubscriptionID"] = value;
			}
		}
		/// <summary>
		/// There is no parse step here and no case in the indexer setter. The indexer getter can
		/// still ask the parser for the name CallHistory, and whatever it stores is then returned
		/// here.
		/// </summary>
		public override global::Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo CallHistory
		{
			get
			{
				return properties.Contains(@"CallHistory") ? (global::Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo)(properties[@"CallHistory"]) : (global::Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo)NullValues.GetDefault(typeof(global::Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo));
			}
			set
			{
				 properties[@"CallHistory"] = value;
			}
		}
		/// <summary>
		/// Time is never parsed lazily and has no case in the indexer setter, so it is changed only
		/// through this property or the constructors.
		/// </summary>
		public override TimeStamp Time
		{
			// The TimeStamp default from NullValues is returned when neither constructor nor the
			// setter stored Time. That is the case for Create() and the parameterless constructor.
			get { return properties.Contains(@"Time") ? (TimeStamp)(properties[@"Time"]) : (TimeStamp)NullValues.GetDefault(typeof (TimeStamp)); }
			set { properties[@"Time"] = value; }
		}

		#endregion

		#region IDataSupport Members

		/// <summary>
		/// Returns the live dictionary itself, not a copy. Callers that write to it bypass the type
		/// casts that the indexer setter applies.
		/// </summary>
		public IDictionary Properties { get { return properties; } }
		/// <summary>
		/// Returns the shared static table, so a change made through it affects every instance.
		/// </summary>
		public IDictionary AttrsInfo { get { return attrsInfo; } }
		#endregion

		/// <summary>
		/// The getter returns the inherited Endpoint, while the setter writes the base field
		/// end_point directly.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			// Endpoint is not overridden in this class, so this returns the end_point field that
			// the setter below writes. A set followed by a get returns the same object.
			get
			{
				return Endpoint;
			}
			set
			{
				// This interface setter is the only member of the class that assigns end_point.
				// The public Endpoint property stays null until a caller sets it through
				// IEndpointSupport.
				end_point = value;
			}
		}

		/// <summary>
		/// Replaces the per-instance description that the base class initialized from
		/// TServerProtocolFactory. No null check is made, so passing null makes ProtocolDescription
		/// return null.
		/// </summary>
		public void SetProtocolDescription (Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		/// <summary>
		/// Writes the inherited protId, so ProtocolId changes from its initial 0 to prot_id. Any
		/// int is accepted.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		/// <summary>
		/// Exposed as IList although the field is an ArrayList, so callers get only the list
		/// operations.
		/// </summary>
		public IList CustomPackagers
		{
			get {
				return packagers;
			}
		}

		/// <summary>
		/// Returns null when no reference id has been stored. This lets callers tell "never set"
		/// apart from an id of zero.
		/// </summary>
		public object RetrieveReference()
		{
			// This checks only the stored properties and does not consult the lazy parser.
			if (!properties.Contains("ReferenceID"))
				return null;
			// Returns the boxed int from the getter. A stored id of 0 comes back as 0, and only an
			// absent key gives null.
			return ReferenceID;
		}

		/// <summary>
		/// A null reference is ignored, so the current ReferenceID is kept. Any other value must be
		/// a boxed int, or the cast throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			// Worked case: UpdateReference(7) stores 7 and RetrieveReference then returns 7. A
			// later UpdateReference(null) returns here and leaves 7 in place.
			if (reference == null)
				return;
      		// Writing through the typed setter rather than the dictionary leaves an Int32 box,
      		// which both the getter and RetrieveReference unbox.
      		ReferenceID = (int)reference;
		}


		/// <summary>
		/// Reads by attribute name. The lazy parse runs only when the name is absent, so stored
		/// values take priority over raw data.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// A stored null counts as present and comes back here as null without parsing. An
				// absent key, by contrast, may still be decoded below.
				if (properties.Contains(name))
				    return properties[name];
				// The typed getters parse only the ten codec-backed names, but this path asks the
				// parser for any name. A plain attribute such as AgentID can therefore be decoded
				// here while its property getter would return the default.
				if (lazyParser.HasAttribute(name))
				  lazyParser.Parse(name);
				// For a name that is neither stored nor parsed this returns null, because
				// IDictionary indexing on a missing key gives null rather than throwing.
				return properties[name];
			}

			// Each case casts to the attribute's declared type before storing. A value of the
			// wrong type throws InvalidCastException, and a boxed null throws
			// NullReferenceException for value-type attributes. A name that matches no case is
			// ignored without storing anything.
			set
			{
				// string.Compare with two arguments is case-sensitive and culture-aware. So
				// "accessnumber" matches no case and is dropped.
				if (string.Compare(name, "AccessNumber") == 0) { properties[name] = (string)value; return;}
				// Each case stores under the incoming name, which equals the literal it just
				// matched, so the key written is always the exact table key.
				if (string.Compare(name, "AddressInfoStatus") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "AddressInfoType") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)value; return;}
				if (string.Compare(name, "AddressType") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.AddressType)value; return;}
				// Casting null to string succeeds. Writing null under AgentID therefore stores a
				// present null entry, and Contains then reports true for it.
				if (string.Compare(name, "AgentID") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "AgentWorkMode") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)value; return;}
				if (string.Compare(name, "ANI") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "ApplicationName") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "CallID") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "CallInfoType") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.CallInfoType)value; return;}
				if (string.Compare(name, "CallState") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "CallType") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.CallType)value; return;}
				// Setting a codec-backed name through the indexer stores it directly. The
				// Capabilities getter then finds the key and never decodes the raw Capabilities.
				if (string.Compare(name, "Capabilities") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.EventMask)value; return;}
				if (string.Compare(name, "Cause") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.Cause)value; return;}
				if (string.Compare(name, "ClientID") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "CollectedDigits") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "ConnID") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value; return;}
				if (string.Compare(name, "CustomerID") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "DNIS") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "ErrorCode") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "ErrorMessage") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "Extensions") == 0) { properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;}
				if (string.Compare(name, "FileHandle") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "FirstTransferConnID") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value; return;}
				if (string.Compare(name, "ForwardMode") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.ForwardMode)value; return;}
				if (string.Compare(name, "HomeLocation") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "LastCollectedDigit") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "LastTransferConnID") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value; return;}
				if (string.Compare(name, "Location") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "LocationInfoType") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)value; return;}
				if (string.Compare(name, "MakeCallType") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.MakeCallType)value; return;}
				if (string.Compare(name, "MonitorNextCallType") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)value; return;}
				// NetworkCallID is long, so a boxed int here fails the unboxing cast. The same
				// applies to ServerStartTime and EventSequenceNumber.
				if (string.Compare(name, "NetworkCallID") == 0) { properties[name] = (long)value; return;}
				if (string.Compare(name, "NetworkCallState") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)value; return;}
				if (string.Compare(name, "NetworkDestDN") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "NetworkDestState") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)value; return;}
				if (string.Compare(name, "NetworkNodeID") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "NetworkOrigDN") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "NetworkPartyRole") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)value; return;}
				if (string.Compare(name, "OtherDN") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "OtherDNRole") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.DNRole)value; return;}
				if (string.Compare(name, "OtherQueue") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "OtherTrunk") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "Place") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "PreviousConnID") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value; return;}
				if (string.Compare(name, "PrivateMsgID") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "Reasons") == 0) { properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;}
				if (string.Compare(name, "RemoteDN") == 0) { properties[name] = (string)value; return;}
				// Writing ReferenceID by name has the same effect as UpdateReference with a boxed
				// int. From then on RetrieveReference returns that value instead of null.
				if (string.Compare(name, "ReferenceID") == 0) { properties[name] = (int)value; return;}
				// Casts to ServerRole, as the ServerRole case two lines below does. A value meant
				// for one of these names is accepted under either.
				if (string.Compare(name, "RegistrationCode") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.ServerRole)value; return;}
				if (string.Compare(name, "RouteType") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.RouteType)value; return;}
				if (string.Compare(name, "ServerRole") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.ServerRole)value; return;}
				if (string.Compare(name, "ServerVersion") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "ServerXCapabilities") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "SessionID") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "ThirdPartyDN") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "ThirdPartyDNRole") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.DNRole)value; return;}
				if (string.Compare(name, "ThirdPartyQueue") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "ThirdPartyTrunk") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "ThisDN") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "ThisDNRole") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.DNRole)value; return;}
				if (string.Compare(name, "ThisQueue") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "ThisTrunk") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "Timeout") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "TransferConnID") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value; return;}
				if (string.Compare(name, "TransferredNetworkCallID") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "TransferredNetworkNodeID") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "TreatmentParameters") == 0) { properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;}
				if (string.Compare(name, "TreatmentType") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.TreatmentType)value; return;}
				if (string.Compare(name, "UserData") == 0) { properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;}
				if (string.Compare(name, "UserEvent") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "XReferenceID") == 0) { properties[name] = (int)value; return;}
				if (string.Compare(name, "CallUuid") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "NewCallUuid") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "OriginalCallUuid") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "PartyUuid") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "RefCallUuid") == 0) { properties[name] = (string)value; return;}
				if (string.Compare(name, "Reliability") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.Reliability)value; return;}
				if (string.Compare(name, "ServerStartTime") == 0) { properties[name] = (long)value; return;}
				if (string.Compare(name, "EventSequenceNumber") == 0) { properties[name] = (long)value; return;}
				if (string.Compare(name, "MediaType") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.MediaType)value; return;}
				if (string.Compare(name, "LocalCallType") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.CallType)value; return;}
				if (string.Compare(name, "PropagatedCallType") == 0) { properties[name] = (global::Torravan.Platform.Voice.Protocols.TServer.CallType)value; return;}
				// SubscriptionID is the last case. CallHistory and Time have none, so writes to
				// those names through the indexer fall through every comparison and are dropped
				// without an error; a null name does the same, since it compares unequal to every
				// literal.
				if (string.Compare(name, "SubscriptionID") == 0) { properties[name] = (string)value; return;}

			}
		}

		/// <summary>
		/// True when a value is stored or the raw data still holds the attribute. A name can
		/// therefore count as contained before it has been decoded.
		/// </summary>
		public override bool Contains(string name)
		{
		  // Worked case: the parser holds raw UserData and nothing is stored, so
		  // Contains("UserData") is true. Reading UserData then stores it, and Contains stays true
		  // through the first operand. A null name reaches HybridDictionary.Contains, which throws
		  // ArgumentNullException.
		  return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is delegated to the shared helper. The two flags are passed through
		/// unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			// Nothing is cached here. Each call hands the current instance and both flags to the
			// helper, so the result reflects the state of the event at the time of the call.
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}

	} // EventUnregisteredData
}
