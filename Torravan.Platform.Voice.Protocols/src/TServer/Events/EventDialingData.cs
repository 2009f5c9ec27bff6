using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;


#pragma warning disable 1591


namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	[Serializable]
	internal sealed class EventDialingData : EventDialing, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// The parser belongs to this instance and is bound to it in the parameterless constructor.
		/// It is readonly so that it cannot be swapped after creation.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		private static readonly Hashtable attrsInfo;
		private ArrayList packagers;

		///<summary>
		/// Returns <see cref="CodecLazyParser"/> for codec based attributes.
		///</summary>
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			// Descriptions come from the shared TServer table, so any enum type that the table
			// lacks is handled there.
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// HybridDictionary keeps small sets in a list and switches to a hashtable as the set
		/// grows. Its indexer returns null for a missing key instead of throwing.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		/// Default empty constructor.
		/// </summary>
		public EventDialingData()
		{
			// The lazy parser is created here because both other constructors chain to this one.
			// Without it the codec getters, the indexer and Contains would hit a null parser.
			lazyParser = new CodecLazyParser(this);
		}

		public EventDialingData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time):this()
		{
			// Every argument is stored, even null or zero, so properties.Contains is true for all
			// of these keys afterwards. Because the lazy getters skip parsing once a key is
			// present, raw data never overrides a value given here.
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
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
		}

		/// <summary>
		/// The table is static, so all instances share it and it is filled once per AppDomain
		/// before first use. Its keys must match the property names exactly, because properties,
		/// the lazy parser and AttrsInfo callers all look attributes up by the same string.
		/// </summary>
		static EventDialingData()
		{
			attrsInfo = new Hashtable();
			// Each entry pairs a property name with its CLR type, its wire attribute name and its
			// numeric tag. The tag is kept as a string. The tags must stay unique within this
			// table so that a decoded attribute maps back to one property.
			attrsInfo["AccessNumber"] = new AttributeInfo(
				typeof (string),
				"AttributeAccessNumber",
				"90",
				false,
				false,
				true,
				false);
			attrsInfo["AddressInfoStatus"] = new AttributeInfo(
				typeof (int),
				"AttributeAddressInfoStatus",
				"57",
				false,
				false,
				true,
				false);
			attrsInfo["AddressInfoType"] = new AttributeInfo(
				typeof (AddressInfoType),
				"AttributeAddressInfoType",
				"56",
				false,
				false,
				true,
				false);
			attrsInfo["AddressType"] = new AttributeInfo(
				typeof (AddressType),
				"AttributeAddressType",
				"47",
				false,
				false,
				true,
				false);
			attrsInfo["AgentID"] = new AttributeInfo(
				typeof (string),
				"AttributeAgentID",
				"14",
				false,
				false,
				true,
				false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(
				typeof (AgentWorkMode),
				"AttributeAgentWorkMode",
				"16",
				false,
				false,
				true,
				false);
			attrsInfo["ANI"] = new AttributeInfo(
				typeof (string),
				"AttributeANI",
				"19",
				false,
				false,
				true,
				false);
			attrsInfo["ApplicationName"] = new AttributeInfo(
				typeof (string),
				"AttributeApplicationName",
				"64",
				false,
				false,
				true,
				false);
			attrsInfo["CallID"] = new AttributeInfo(
				typeof (int),
				"AttributeCallID",
				"3",
				false,
				false,
				true,
				false);
			attrsInfo["CallInfoType"] = new AttributeInfo(
				typeof (CallInfoType),
				"AttributeCallInfoType",
				"74",
				false,
				false,
				true,
				false);
			attrsInfo["CallState"] = new AttributeInfo(
				typeof (int),
				"AttributeCallState",
				"13",
				false,
				false,
				true,
				false);
			attrsInfo["CallType"] = new AttributeInfo(
				typeof (CallType),
				"AttributeCallType",
				"54",
				false,
				false,
				true,
				false);
			// CodecAttributeInfo entries are the ones decoded through a codec. Each has a getter
			// that calls the lazy parser. An attribute moved between the two kinds also needs its
			// getter changed to match.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(
				typeof (EventMask),
				"AttributeCapabilities",
				"63",
				false,
				false,
				true,
				false);
			attrsInfo["Cause"] = new AttributeInfo(
				typeof (Cause),
				"AttributeCause",
				"114",
				false,
				false,
				true,
				false);
			attrsInfo["ClientID"] = new AttributeInfo(
				typeof (int),
				"AttributeClientID",
				"102",
				false,
				false,
				true,
				false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(
				typeof (string),
				"AttributeCollectedDigits",
				"43",
				false,
				false,
				true,
				false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
				typeof (ConnectionId),
				"AttributeConnID",
				"9",
				false,
				false,
				true,
				false);
			attrsInfo["CustomerID"] = new AttributeInfo(
				typeof (string),
				"AttributeCustomerID",
				"76",
				false,
				false,
				true,
				false);
			attrsInfo["DNIS"] = new AttributeInfo(
				typeof (string),
				"AttributeDNIS",
				"18",
				false,
				false,
				true,
				false);
			attrsInfo["ErrorCode"] = new AttributeInfo(
				typeof (int),
				"AttributeErrorCode",
				"46",
				false,
				false,
				true,
				false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(
				typeof (string),
				"AttributeErrorMessage",
				"1",
				false,
				false,
				true,
				false);
			// KeyValueCodec attributes (Extensions, Reasons, TreatmentParameters, UserData) are
			// decoded on demand. Their getters parse before reading.
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(
				typeof (KeyValueCollection),
				"AttributeExtensions",
				"53",
				false,
				false,
				true,
				false);
			attrsInfo["FileHandle"] = new AttributeInfo(
				typeof (int),
				"AttributeFileHandle",
				"34",
				false,
				false,
				true,
				false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
				typeof (ConnectionId),
				"AttributeFirstTransferConnID",
				"106",
				false,
				false,
				true,
				false);
			attrsInfo["ForwardMode"] = new AttributeInfo(
				typeof (ForwardMode),
				"AttributeForwardMode",
				"67",
				false,
				false,
				true,
				false);
			attrsInfo["HomeLocation"] = new AttributeInfo(
				typeof (string),
				"AttributeHomeLocation",
				"75",
				false,
				false,
				true,
				false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(
				typeof (int),
				"AttributeLastCollectedDigit",
				"44",
				false,
				false,
				true,
				false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
				typeof (ConnectionId),
				"AttributeLastTransferConnID",
				"107",
				false,
				false,
				true,
				false);
			attrsInfo["Location"] = new AttributeInfo(
				typeof (string),
				"AttributeLocation",
				"69",
				false,
				false,
				true,
				false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(
				typeof (LocationInfoType),
				"AttributeLocationInfoType",
				"98",
				false,
				false,
				true,
				false);
			attrsInfo["MakeCallType"] = new AttributeInfo(
				typeof (MakeCallType),
				"AttributeMakeCallType",
				"73",
				false,
				false,
				true,
				false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(
				typeof (MonitorNextCallType),
				"AttributeMonitorNextCallType",
				"101",
				false,
				false,
				true,
				false);
			// NetworkCallID is declared long, unlike the other network IDs, which are int. The
			// constructor argument, the getter cast and the indexer cast must all stay long.
			attrsInfo["NetworkCallID"] = new AttributeInfo(
				typeof (long),
				"AttributeNetworkCallID",
				"5",
				false,
				false,
				true,
				false);
			attrsInfo["NetworkCallState"] = new AttributeInfo(
				typeof (NetworkCallState),
				"AttributeNetworkCallState",
				"136",
				false,
				false,
				true,
				false);
			attrsInfo["NetworkDestDN"] = new AttributeInfo(
				typeof (string),
				"AttributeNetworkDestDN",
				"140",
				false,
				false,
				true,
				false);
			attrsInfo["NetworkDestState"] = new AttributeInfo(
				typeof (NetworkDestState),
				"AttributeNetworkDestState",
				"137",
				false,
				false,
				true,
				false);
			attrsInfo["NetworkNodeID"] = new AttributeInfo(
				typeof (int),
				"AttributeNetworkNodeID",
				"6",
				false,
				false,
				true,
				false);
			attrsInfo["NetworkOrigDN"] = new AttributeInfo(
				typeof (string),
				"AttributeNetworkOrigDN",
				"139",
				false,
				false,
				true,
				false);
			attrsInfo["NetworkPartyRole"] = new AttributeInfo(
				typeof (NetworkPartyRole),
				"AttributeNetworkPartyRole",
				"138",
				false,
				false,
				true,
				false);
			attrsInfo["OtherDN"] = new AttributeInfo(
				typeof (string),
				"AttributeOtherDN",
				"24",
				false,
				false,
				true,
				false);
			attrsInfo["OtherDNRole"] = new AttributeInfo(
				typeof (DNRole),
				"AttributeOtherDNRole",
				"27",
				false,
				false,
				true,
				false);
			attrsInfo["OtherQueue"] = new AttributeInfo(
				typeof (string),
				"AttributeOtherQueue",
				"25",
				false,
				false,
				true,
				false);
			attrsInfo["OtherTrunk"] = new AttributeInfo(
				typeof (int),
				"AttributeOtherTrunk",
				"26",
				false,
				false,
				true,
				false);
			attrsInfo["Place"] = new AttributeInfo(
				typeof (string),
				"AttributePlace",
				"92",
				false,
				false,
				true,
				false);
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
				typeof (ConnectionId),
				"AttributePreviousConnID",
				"10",
				false,
				false,
				true,
				false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(
				typeof (int),
				"AttributePrivateMsgID",
				"105",
				false,
				false,
				true,
				false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(
				typeof (KeyValueCollection),
				"AttributeReasons",
				"17",
				false,
				false,
				true,
				false);
			attrsInfo["RemoteDN"] = new AttributeInfo(
				typeof (string),
				"AttributeRemoteDN",
				"72",
				false,
				false,
				true,
				false);
			// ReferenceID has an entry here and in the indexer but is not one of the full
			// constructor's arguments. Objects built that way report it absent until it is set.
			attrsInfo["ReferenceID"] = new AttributeInfo(
				typeof (int),
				"AttributeReferenceID",
				"2",
				false,
				false,
				true,
				false);
			attrsInfo["RegistrationCode"] = new AttributeInfo(
				typeof (ServerRole),
				"AttributeRegistrationCode",
				"95",
				false,
				false,
				true,
				false);
			attrsInfo["RouteType"] = new AttributeInfo(
				typeof (RouteType),
				"AttributeRouteType",
				"60",
				false,
				false,
				true,
				false);
			attrsInfo["ServerRole"] = new AttributeInfo(
				typeof (ServerRole),
				"AttributeServerRole",
				"62",
				false,
				false,
				true,
				false);
			attrsInfo["ServerVersion"] = new AttributeInfo(
				typeof (string),
				"AttributeServerVersion",
				"61",
				false,
				false,
				true,
				false);
			attrsInfo["ServerXCapabilities"] = new AttributeInfo(
				typeof (string),
				"AttributeServerXCapabilities",
				"135",
				false,
				false,
				true,
				false);
			attrsInfo["SessionID"] = new AttributeInfo(
				typeof (int),
				"AttributeSessionID",
				"108",
				false,
				false,
				true,
				false);
			attrsInfo["ThirdPartyDN"] = new AttributeInfo(
				typeof (string),
				"AttributeThirdPartyDN",
				"28",
				false,
				false,
				true,
				false);
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(
				typeof (DNRole),
				"AttributeThirdPartyDNRole",
				"31",
				false,
				false,
				true,
				false);
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(
				typeof (string),
				"AttributeThirdPartyQueue",
				"29",
				false,
				false,
				true,
				false);
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(
				typeof (int),
				"AttributeThirdPartyTrunk",
				"30",
				false,
				false,
				true,
				false);
			attrsInfo["ThisDN"] = new AttributeInfo(
				typeof (string),
				"AttributeThisDN",
				"20",
				false,
				false,
				true,
				false);
			attrsInfo["ThisDNRole"] = new AttributeInfo(
				typeof (DNRole),
				"AttributeThisDNRole",
				"23",
				false,
				false,
				true,
				false);
			attrsInfo["ThisQueue"] = new AttributeInfo(
				typeof (string),
				"AttributeThisQueue",
				"21",
				false,
				false,
				true,
				false);
			attrsInfo["ThisTrunk"] = new AttributeInfo(
				typeof (int),
				"AttributeThisTrunk",
				"22",
				false,
				false,
				true,
				false);
			attrsInfo["Timeout"] = new AttributeInfo(
				typeof (int),
				"AttributeTimeout",
				"42",
				false,
				false,
				true,
				false);
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
				typeof (ConnectionId),
				"AttributeTransferConnID",
				"11",
				false,
				false,
				true,
				false);
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(
				typeof (int),
				"AttributeTransferredNetworkCallID",
				"7",
				false,
				false,
				true,
				false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(
				typeof (int),
				"AttributeTransferredNetworkNodeID",
				"8",
				false,
				false,
				true,
				false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(
				typeof (KeyValueCollection),
				"AttributeTreatmentParameters",
				"84",
				false,
				false,
				true,
				false);
			attrsInfo["TreatmentType"] = new AttributeInfo(
				typeof (TreatmentType),
				"AttributeTreatmentType",
				"83",
				false,
				false,
				true,
				false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(
				typeof (KeyValueCollection),
				"AttributeUserData",
				"51",
				false,
				false,
				true,
				false);
			attrsInfo["UserEvent"] = new AttributeInfo(
				typeof (int),
				"AttributeUserEvent",
				"58",
				false,
				false,
				true,
				false);
			attrsInfo["XReferenceID"] = new AttributeInfo(
				typeof (int),
				"AttributeXReferenceID",
				"91",
				false,
				false,
				true,
				false);
			attrsInfo["CallUuid"] = new AttributeInfo(
				typeof (string),
				"AttributeCallUuid",
				"141",
				false,
				false,
				true,
				false);
			attrsInfo["NewCallUuid"] = new AttributeInfo(
				typeof (string),
				"AttributeNewCallUuid",
				"142",
				false,
				false,
				true,
				false);
			attrsInfo["OriginalCallUuid"] = new AttributeInfo(
				typeof (string),
				"AttributeOriginalCallUuid",
				"143",
				false,
				false,
				true,
				false);
			attrsInfo["PartyUuid"] = new AttributeInfo(
				typeof (string),
				"AttributePartyUuid",
				"145",
				false,
				false,
				true,
				false);
			attrsInfo["RefCallUuid"] = new AttributeInfo(
				typeof (string),
				"AttributeRefCallUuid",
				"144",
				false,
				false,
				true,
				false);
			attrsInfo["Reliability"] = new AttributeInfo(
				typeof (Reliability),
				"AttributeReliability",
				"119",
				false,
				false,
				true,
				false);
			attrsInfo["ServerStartTime"] = new AttributeInfo(
				typeof (long),
				"AttributeServerStartTime",
				"147",
				false,
				false,
				true,
				false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(
				typeof (long),
				"AttributeEventSequenceNumber",
				"148",
				false,
				false,
				true,
				false);
			attrsInfo["MediaType"] = new AttributeInfo(
				typeof (MediaType),
				"AttributeMediaType",
				"97",
				false,
				false,
				true,
				false);
			attrsInfo["LocalCallType"] = new AttributeInfo(
				typeof (CallType),
				"AttributeLocalCallType",
				"151",
				false,
				false,
				true,
				false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(
				typeof (CallType),
				"AttributePropagatedCallType",
				"152",
				false,
				false,
				true,
				false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(
				typeof (string),
				"AttributeSubscriptionID",
				"150",
				false,
				false,
				true,
				false);
			// CallHistory and Time use the shorter constructor with an empty tag. They are
			// described here without a numeric wire tag.
			attrsInfo["CallHistory"] = new AttributeInfo(
				typeof (CallHistoryInfo),
				"CallHistory",
				"",
				false,
				true);
			attrsInfo["Time"] = new AttributeInfo(
				typeof (TimeStamp),
				"Time",
				"",
				false,
				true);
		}

		/// <summary>
		/// Only Time is stored, so every other attribute reads as its default, or as lazily parsed
		/// data, until it is set.
		/// </summary>
		public EventDialingData(TimeStamp time):this()
		{
			properties["Time"] = time;
		}

		/// <summary>
		/// This attribute represents a Direct Inward Dial (DID) number 
		/// collected by TSCP scn/TServer in the call strat event and 
		/// propagated by all other TServers to the client applications 
		/// through the appropriate T-Events.
		///		<para>
		/// One of two conditions is possible:
		/// <list type="number">
		/// <item><term>
		/// The called party=s telephone number (DNIS) is longer than the number 
		/// configured in the [TServer]/extended-dn-length option (if its value is positive); or
		/// 		</term></item>
		/// 		<item><term>
		/// The called party=s telephone number (DNIS) contains an explicit 
		/// prefix of C<b>*n</b>, where n = an integer from 1 to 9.
		/// 		</term></item>
		/// </list>
		/// TServer saves the entire DNIS string in the AccessNumber attribute and 
		/// processes the substring (position=|Offset=, length=LengthOfDNIS|) 
		/// of the DNIS string.
		///		</para>
		/// </summary>
		public override string AccessNumber
		{
			get
			{
				if (properties.Contains("AccessNumber"))
				{
					return (string) properties["AccessNumber"];
				}
				// An absent attribute yields the NullValues default for its type rather than null
				// or an exception. Callers cannot tell an unset value from one explicitly set to
				// that default.
				return (string) NullValues.GetDefault(typeof (string));
			}
			// The setter stores the value as given, including null. Contains then reports the
			// attribute as present.
			set { properties["AccessNumber"] = value; }
		}

		/// <summary>
		/// This attribute defines the status of an address specified in the addition, change,
		/// or deletion of non-local (network or remote) resources in EventInfo.
		///		<para>
		/// Taken from the file stat.h as required by T-Server code
		///		</para>
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
				if (properties.Contains("AddressInfoStatus"))
				{
					return (int) properties["AddressInfoStatus"];
				}
				// For value types the default comes back boxed and is unboxed by this cast. The
				// default must therefore be registered as exactly an int.
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["AddressInfoStatus"] = value; }
		}

		/// <summary>
		/// This attribute provides information on a change in the address origination/destination.
		///		<para>See also: Mode 1.</para>
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			get
			{
				if (properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType) properties["AddressInfoType"];
				}
				return (AddressInfoType) NullValues.GetDefault(typeof (AddressInfoType));
			}
			set { properties["AddressInfoType"] = value; }
		}

		/// <summary>
		/// The character length of numbers depends on your switch specification or
		/// configuration option settings.
		///		<para>
		/// In versions 5.0 and higher of TSCP, address type is determined by the 
		/// c<b>*n</b> prefix of the designated address. This is required because TSCP 
		/// does not have a specific device (s.a., Station or Extension) configured 
		/// to support differentiating standard extensions from prefixed extensions. 
		/// The c<b>*n</b> addresses are sent to Universal Routing Server where the 
		/// prefix (position=|Offset=, length=LengthOfDNIS|) is determined.
		///		</para>
		///		<para><i>
		/// Note: If there is no T-Server connection to URS, the address type 
		/// is always defined as AT_TSCP_Cstn.
		///		</i></para>
		///		<para>
		/// <i>Not all <see cref="AddressType"/> values 
		/// may be supported by all switches.</i><br/>
		/// See also: <see cref="AccessNumber"/>, 
		/// <see cref="DNIS"/>, INCLUDE_CSTN_PREFIX.
		///		</para>
		/// </summary>
		public override AddressType AddressType
		{
			get
			{
				if (properties.Contains("AddressType"))
				{
					return (AddressType) properties["AddressType"];
				}
				return (AddressType) NullValues.GetDefault(typeof (AddressType));
			}
			set { properties["AddressType"] = value; }
		}

		/// <summary>
		/// This attribute indicates the state of an agent.
		/// </summary>
		public override string AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
				{
					return (string) properties["AgentID"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["AgentID"] = value; }
		}

		/// <summary>
		/// This attribute specifies a switch's current availability 
		/// of an agent who is logged in.
		///		<para>
		/// It corresponds to the agent's work mode at the time a the
		/// response is generated (e.g., login, logout, ready, 
		/// not ready, aftercall work, etc.).
		///		</para>
		/// </summary>
		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				if (properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode) properties["AgentWorkMode"];
				}
				return (AgentWorkMode) NullValues.GetDefault(typeof (AgentWorkMode));
			}
			set { properties["AgentWorkMode"] = value; }
		}

		/// <summary>
		/// This attribute shows the telephone number of the card originator
		/// before any specified or performed call treatment takes place.
		/// This attribute is sometimes referred to as originating number.
		///		<para>
		/// In SCP mode: Do remember that your switch must support ANI 
		/// transfer to be able to return this information.
		///		</para>
		///		<para>
		/// See also: <see cref="DNIS"/>.
		///		</para>
		/// </summary>
		public override string ANI
		{
			get
			{
				if (properties.Contains("ANI"))
				{
					return (string) properties["ANI"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["ANI"] = value; }
		}

		/// <summary>
		/// This attribute defines the name of an application that made a request.
		/// </summary>
		public override string ApplicationName
		{
			get
			{
				if (properties.Contains("ApplicationName"))
				{
					return (string) properties["ApplicationName"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["ApplicationName"] = value; }
		}

		/// <summary>
		/// This attribute associates the *Ended and *Released events 
		/// with the messages whose failure retrieved them.
		/// The attribute value may or may not be consistent between 
		/// messages in the failed-retrieved chain.
		///		<para>
		/// This attribute is mainly useful for connections whose 
		/// calls exhibit strange call control-behavior; that is, 
		/// connections on which calls show have new connection IDs 
		/// unique to them, even if they are not consultation calls.
		///		</para>
		/// </summary>
		public override int CallID
		{
			get
			{
				if (properties.Contains("CallID"))
				{
					return (int) properties["CallID"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["CallID"] = value; }
		}

		/// <summary>
		/// This attribute defines the types of CallState reported.
		///		<para>
		/// Used in EventInfo messages for a DN specified when starting monitoring.
		///		</para>
		/// </summary>
		public override CallInfoType CallInfoType
		{
			get
			{
				if (properties.Contains("CallInfoType"))
				{
					return (CallInfoType) properties["CallInfoType"];
				}
				return (CallInfoType) NullValues.GetDefault(typeof (CallInfoType));
			}
			set { properties["CallInfoType"] = value; }
		}

		/// <summary>
		/// This attribute repesents the UR call state when the call failure has occurred.
		/// </summary>
		public override int CallState
		{
			get
			{
				if (properties.Contains("CallState"))
				{
					return (int) properties["CallState"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["CallState"] = value; }
		}

		/// <summary>
		/// This attribute is used to differentiate T-Library clients. 
		/// T-Server and SIP Server use correct data depending 
		/// upon whether the request or event is from AIX or Windows.
		/// </summary>
		public override CallType CallType
		{
			get
			{
				if (properties.Contains("CallType"))
				{
					return (CallType) properties["CallType"];
				}
				return (CallType) NullValues.GetDefault(typeof (CallType));
			}
			set { properties["CallType"] = value; }
		}

		/// <summary>
		/// This attribute defines the event types to generate for the session 
		/// being submitted, based on the types defined for the application 
		/// in the Application object and on the primary TServer Capabilities.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
				// The raw value is decoded only when it has not been decoded or set yet, so a
				// value assigned through the setter always wins over the raw data. Checking
				// properties first also keeps a second read from parsing again.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					lazyParser.Parse("Capabilities");
				}
				// This check runs again after parsing because parsing may not store anything. In
				// that case the NullValues default for EventMask comes back instead of a cast of
				// null.
				if (properties.Contains("Capabilities"))
				{
					return (EventMask) properties["Capabilities"];
				}
				return (EventMask) NullValues.GetDefault(typeof (EventMask));
			}
			set { properties["Capabilities"] = value; }
		}

		/// <summary>
		/// This attribute defines the cause of a call’s release in some events.
		///		<para>
		/// This attribute is present only when recent information is available.
		/// If the cause is not extracted for the previous 
		/// event n the consultation chain, the T-Server looks for this information
		/// in the current event description.
		///		</para>
		/// </summary>
		public override Cause Cause
		{
			get
			{
				if (properties.Contains("Cause"))
				{
					return (Cause) properties["Cause"];
				}
				return (Cause) NullValues.GetDefault(typeof (Cause));
			}
			set { properties["Cause"] = value; }
		}

		/// <summary>
		/// This attribute contains the client ID of the application that 
		/// requested routing of the call. This is reported in the 
		/// EventRouteRequest message only.
		///		<para>
		/// The PSDK is responsible for its value checking. This allows support 
		/// of the F=do not route mode T=in which the target Client ID does 
		/// not need to be embedded in the Request message. Once embedded in 
		/// the message, in routing API transaction, the Client ID is set 
		/// by T-Server and is verified against the actual source of the 
		/// Routing Request.
		///		</para>
		/// </summary>
		public override int ClientID
		{
			get
			{
				if (properties.Contains("ClientID"))
				{
					return (int) properties["ClientID"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["ClientID"] = value; }
		}

		/// <summary>
		/// This attribute contains the string of digits passed by URS 
		/// to T-Server, which are then are sent by T-Server to provide 
		/// customer information. (Prior to 6.5.000, the successfully 
		/// collected digits were always sent with the call. This is now 
		/// controlled by T-Server option [TServer] send-digits-on-route-request.) 
		/// This attribute is for an event that the target application returns 
		/// to T-Server in response to an EventRouteRequest message that has 
		/// been sent by URS.
		///		<para>
		/// This event can provide the digits that were actually collected for the case.
		///		</para>
		///		<para>
		/// See also: <see cref="LastCollectedDigit"/>.
		///		</para>
		/// </summary>
		public override string CollectedDigits
		{
			get
			{
				if (properties.Contains("CollectedDigits"))
				{
					return (string) properties["CollectedDigits"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["CollectedDigits"] = value; }
		}

		/// <summary>
		/// This attribute identifies a given call connection.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				// A ConnectionId arrives undecoded and is parsed on first read. After that it is
				// served from properties, so later reads cost one dictionary lookup.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
				{
					return (ConnectionId) properties["ConnID"];
				}
				return (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set { properties["ConnID"] = value; }
		}

		/// <summary>
		/// This attribute identifies the ID string that passed from CRS into SCP.
		///		<para>
		/// SCP retrieves customer-defined information (stored on a CTI link 
		/// through a CTI call routing event) and passes it as one segment.
		/// At that point the information is retrieved from the T-Server database 
		/// in an event message (EventCustomerInfo).
		///		</para>
		///		<para>
		/// The information contained in the ID string is specified by customers.
		///		</para>
		/// </summary>
		public override string CustomerID
		{
			get
			{
				if (properties.Contains("CustomerID"))
				{
					return (string) properties["CustomerID"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["CustomerID"] = value; }
		}

		/// <summary>
		/// This attribute represents the entire DNIS string collected by 
		/// the commutation system.
		///		<para>
		/// The T-Server processes DNIS according to a specified position=|Offset=, 
		/// length=LengthOfDNIS|.
		///		</para>
		///		<para>
		/// See also: <see cref="AccessNumber"/>.
		///		</para>
		/// </summary>
		public override string DNIS
		{
			get
			{
				if (properties.Contains("DNIS"))
				{
					return (string) properties["DNIS"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["DNIS"] = value; }
		}

		/// <summary>
		/// This attribute indicates the cause of an error indicated in CME_Error.
		///		<para>
		/// Taken from the file errors.h as required by T-Server code
		///		</para>
		///		<para>
		/// Specifies additional error information for the failure (or, error) event returned in 
		/// response to making or maintaining an ROUTER NOTIFY, ROUTE, or ROUTER_REQUEST address 
		/// query, or in response to a request for capabilities or for the version of the connected 
		/// T-Server.
		///		</para>
		///		<para>
		/// In the latter case, the failure message is returned on a per-call basis. 
		/// If the attribute is returned by T-Server in response to a Client request for 
		/// capabilities or for the version of the connected T-Server, then this event is directed only 
		/// to that Client.
		/// </para>
		///		<para>
		/// No attribute name is specified because of its constant value  (see the value and type columns).
		///		</para>
		/// </summary>
		public override int ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
				{
					return (int) properties["ErrorCode"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["ErrorCode"] = value; }
		}

		/// <summary>
		/// This attribute contains a text message that corresponds to 
		/// the numeric error code.
		///		<para>
		/// This allows sending of an arbitrary text message within 
		/// EventError messages, instead of one of the predefined values 
		/// associated with error codes.
		///		</para>
		///		<para>
		/// No attribute name is specified because of its constant value 
		/// (see the value and type columns).
		///		</para>
		/// </summary>
		public override string ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
				{
					return (string) properties["ErrorMessage"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["ErrorMessage"] = value; }
		}

		/// <summary>
		/// This attribute contains an application level key-value pairs, 
		/// which has no special meaning for Message Server.
		///		<para>
		/// See the description of KVPair for the pair format and encoding.
		///		</para>
		///		<para>
		/// Interaction Server supports the following KeyValueCollection data types:
		/// <list type="bullet">
		/// <item><term>
		/// String or BinaryData
		/// </term></item>
		/// <item><term>
		/// Integer
		/// </term></item>
		/// <item><term>
		/// Long
		/// </term></item>
		/// </list>
		///		</para>
		///		<para>
		/// Interaction Server excludes any attributes embedded in a KeyValueCollection 
		/// for any EventParticipantUpdate message from downstream distribution 
		/// when Participant-level monitoring is disabled.
		///		</para>
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					// Extensions decode on first access. A caller that never reads them keeps them
					// as raw data.
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
				{
					return (KeyValueCollection) properties["Extensions"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set { properties["Extensions"] = value; }
		}

		/// <summary>
		/// This attribute identifies a file on the voice mail hub 
		/// or voice system that contains message (audio) information.
		///		<para>
		/// It can also represent handles to devices not located on the local host.
		///		</para>
		/// </summary>
		public override int FileHandle
		{
			get
			{
				if (properties.Contains("FileHandle"))
				{
					return (int) properties["FileHandle"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["FileHandle"] = value; }
		}

		/// <summary>
		/// This attribute identidies the first connection ID that the switch
		/// transfer call to a new connection.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				// Parsing is skipped once the key exists, even if it was stored as null. An
				// explicitly assigned null is never replaced by the raw value.
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				if (properties.Contains("FirstTransferConnID"))
				{
					return (ConnectionId) properties["FirstTransferConnID"];
				}
				return (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set { properties["FirstTransferConnID"] = value; }
		}

		/// <summary>
		/// This attribute specifies whether a call should be diverted go to the forward-to number
		/// when no information is returned from a route request within the specified interval.
		///		<para>
		/// It can also specify how T-Server handles calls that are send to the 
		/// forward-to number configured for ring-no-answer.
		///		</para>
		///		<para>
		/// The T-Server option [TServer] immediate-no-answer, used together 
		/// with ForwardMode=M9, can cause a call to immediately be forwarded 
		/// when the ring count is specified as 0 and CFNA is configured.
		///		</para>
		/// </summary>
		public override ForwardMode ForwardMode
		{
			get
			{
				if (properties.Contains("ForwardMode"))
				{
					return (ForwardMode) properties["ForwardMode"];
				}
				return (ForwardMode) NullValues.GetDefault(typeof (ForwardMode));
			}
			set { properties["ForwardMode"] = value; }
		}

		/// <summary>
		/// This attribute identifies a T-Server Client that the PSDK automatically 
		/// associates with a preferred device, and whose Event Logic switch 
		/// receives from T-server and applies to that device whenever 
		/// requested by T-Server.
		///		<para>
		/// If not defined, the value=0 is applied.
		///		</para>
		/// </summary>
		public override string HomeLocation
		{
			get
			{
				if (properties.Contains("HomeLocation"))
				{
					return (string) properties["HomeLocation"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["HomeLocation"] = value; }
		}

		/// <summary>
		/// This attribute identifies the last collected digit reported by URS at the time of a failure. 
		///	  <para>
		/// The value does not depend on whether or not digit collection was a success or failure
		/// but indicates whether any digits were collected.
		/// </para>
		/// </summary>
		public override int LastCollectedDigit
		{
			get
			{
				if (properties.Contains("LastCollectedDigit"))
				{
					return (int) properties["LastCollectedDigit"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["LastCollectedDigit"] = value; }
		}

		/// <summary>
		/// This attribute identifies the last connection ID that the switch 
		/// returned when it transferred a call to a new connection.
		///		<para>
		/// See also: <see cref="FirstTransferConnID"/>.
		///		</para>
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get
			{
				// This is decoded lazily, with the same precedence rule as FirstTransferConnID.
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if (properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId) properties["LastTransferConnID"];
				}
				return (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set { properties["LastTransferConnID"] = value; }
		}

		/// <summary>
		/// This attribute specifies the location of the party.
		/// </summary>
		public override string Location
		{
			get
			{
				if (properties.Contains("Location"))
				{
					return (string) properties["Location"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["Location"] = value; }
		}

		/// <summary>
		/// This attribute specifies what information to send with EventRouteRequest
		/// (either the information was determined by the switch or
		/// by collecting of digits from the caller).
		/// </summary>
		public override LocationInfoType LocationInfoType
		{
			get
			{
				if (properties.Contains("LocationInfoType"))
				{
					return (LocationInfoType) properties["LocationInfoType"];
				}
				return (LocationInfoType) NullValues.GetDefault(typeof (LocationInfoType));
			}
			set { properties["LocationInfoType"] = value; }
		}

		/// <summary>
		/// This attribute represents a sub-action that the call is currently performing.
		/// </summary>
		public override MakeCallType MakeCallType
		{
			get
			{
				if (properties.Contains("MakeCallType"))
				{
					return (MakeCallType) properties["MakeCallType"];
				}
				return (MakeCallType) NullValues.GetDefault(typeof (MakeCallType));
			}
			set { properties["MakeCallType"] = value; }
		}

		/// <summary>
		/// This attribute specifies the option setting for the 
		/// next monitored call-event on the monitored device.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if (properties.Contains("MonitorNextCallType"))
				{
					return (MonitorNextCallType) properties["MonitorNextCallType"];
				}
				return (MonitorNextCallType) NullValues.GetDefault(typeof (MonitorNextCallType));
			}
			set { properties["MonitorNextCallType"] = value; }
		}

		/// <summary>
		/// This attribute associates multiple calls that lodge at (or pass through)
		/// different points of a network.
		///		<para>
		/// This association is required for reporting 
		/// and administration utilities.
		///		</para>
		///		<para>
		/// A call may not have Network Call ID, or more than one Network Call ID.
		/// In addition, when an intermediate T-server is not configured to 
		/// recognize ISDN private data, one or more of these call attributes can 
		/// pass through the same centralized T-Server (or more than one T-Server)
		/// without recognition.
		///		</para>
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				if (properties.Contains("NetworkCallID"))
				{
					// The cast is to long. A value stored here by other means as a boxed int would
					// throw on read.
					return (long) properties["NetworkCallID"];
				}
				return (long) NullValues.GetDefault(typeof (long));
			}
			set { properties["NetworkCallID"] = value; }
		}

		/// <summary>
		/// This attribute specifies the call availability or capability to service another call.
		/// </summary>
		public override NetworkCallState NetworkCallState
		{
			get
			{
				if (properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState) properties["NetworkCallState"];
				}
				return (NetworkCallState) NullValues.GetDefault(typeof (NetworkCallState));
			}
			set { properties["NetworkCallState"] = value; }
		}

		/// <summary>
		/// This attribute specifies the destination DN to which 
		/// a network call was diverted or transferred.
		/// </summary>
		public override string NetworkDestDN
		{
			get
			{
				if (properties.Contains("NetworkDestDN"))
				{
					return (string) properties["NetworkDestDN"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["NetworkDestDN"] = value; }
		}

		/// <summary>
		/// This attribute specifies the secondary destination DN type 
		/// associated with NetworkCallState for the network call 
		/// as a result of a route.
		/// </summary>
		public override NetworkDestState NetworkDestState
		{
			get
			{
				if (properties.Contains("NetworkDestState"))
				{
					return (NetworkDestState) properties["NetworkDestState"];
				}
				return (NetworkDestState) NullValues.GetDefault(typeof (NetworkDestState));
			}
			set { properties["NetworkDestState"] = value; }
		}

		/// <summary>
		/// This attribute associates multiple calls that originate at different switches.
		/// </summary>
		public override int NetworkNodeID
		{
			get
			{
				if (properties.Contains("NetworkNodeID"))
				{
					return (int) properties["NetworkNodeID"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["NetworkNodeID"] = value; }
		}

		/// <summary>
		/// This attribute specifies the DN to which a network call should be diverted.
		/// </summary>
		public override string NetworkOrigDN
		{
			get
			{
				if (properties.Contains("NetworkOrigDN"))
				{
					return (string) properties["NetworkOrigDN"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["NetworkOrigDN"] = value; }
		}

		/// <summary>
		/// This attribute specifies the role (network origination 
		/// or network destination, etc.) associated with the network call.
		/// </summary>
		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if (properties.Contains("NetworkPartyRole"))
				{
					return (NetworkPartyRole) properties["NetworkPartyRole"];
				}
				return (NetworkPartyRole) NullValues.GetDefault(typeof (NetworkPartyRole));
			}
			set { properties["NetworkPartyRole"] = value; }
		}

		/// <summary>
		/// This attribute shows a directory number (DN) associated with 
		/// a resource different from the one involved in direct activity 
		/// with another switch device.
		///		<para>
		/// See also: <see cref="ThisDN"/>.
		///		</para>
		/// </summary>
		/// <seealso cref="ThisDN"/>.
		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
				{
					return (string) properties["OtherDN"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["OtherDN"] = value; }
		}

		/// <summary>
		/// This attribute defines a device a call ties to. It is equal to the OtherDN attribute.
		/// </summary>
		public override DNRole OtherDNRole
		{
			get
			{
				if (properties.Contains("OtherDNRole"))
				{
					return (DNRole) properties["OtherDNRole"];
				}
				return (DNRole) NullValues.GetDefault(typeof (DNRole));
			}
			set { properties["OtherDNRole"] = value; }
		}

		/// <summary>
		/// This attribute shows the VDN/queue from which the call comes/to which the call is going.
		///		<para>
		/// Though a call may show that it was in a queue, there is no implication 
		/// that this device is a queue. The same call, later in its progress,
		/// may show that it was in another queue or device. The use of the word "queue" 
		/// does not provide definitive information as to whether this device 
		/// listed is a queue or a VDN.
		///		</para>
		/// </summary>
		public override string OtherQueue
		{
			get
			{
				if (properties.Contains("OtherQueue"))
				{
					return (string) properties["OtherQueue"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["OtherQueue"] = value; }
		}

		/// <summary>
		/// This attribute is used to relay trunk information for DEVICE in a switch-depended format.
		/// </summary>
		public override int OtherTrunk
		{
			get
			{
				if (properties.Contains("OtherTrunk"))
				{
					return (int) properties["OtherTrunk"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["OtherTrunk"] = value; }
		}

		/// <summary>
		/// This attribute identifies the location at which the next call was 
		/// requested for redirection immediately after the media complete event.
		///		<para>
		/// The same location will be used by absence of chained requests.
		///		</para>
		/// </summary>
		public override string Place
		{
			get
			{
				if (properties.Contains("Place"))
				{
					return (string) properties["Place"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["Place"] = value; }
		}

		/// <summary>
		/// This attribute identifies the immediately-prior 
		/// call connection within a telephony connection set.
		///		<para>
		/// The attribute value may or may not be consistent between 
		/// messages in the failed-retrieved chain. For more detailed 
		/// information, see Common Warning section on the T-Server page.
		///		</para>
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{
				// The previous connection id is decoded on demand, and only when no value has been
				// stored yet.
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if (properties.Contains("PreviousConnID"))
				{
					return (ConnectionId) properties["PreviousConnID"];
				}
				return (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set { properties["PreviousConnID"] = value; }
		}

		/// <summary>
		/// This attribute cannot be used by any TServer client directly.
		/// It is mainly an internal property.
		///		<para>
		/// The value of this attribute is composed by PSDK and T-Servers
		/// as follows:
		/// <list type="bullet">
		///		<item><term>
		/// For outgoing messages, PSDK automatically fills in the low word of
		/// the PrivateMsgID attribute of any outgoing request using k-l-i-e-n-t-s-e-s-s-i-o-n-#.
		///		</term></item>
		///		<item><term>
		/// For incoming messages, PSDK fills in the message=s ID from the 
		/// PrivateMsgID attribute and removes the attribute k-l-i-e-n-t-s-e-s-s-i-o-n-#.
		///		</term></item>
		///		<item><term>
		/// T-Server fills in the high word with the value representing the TSCP session.
		///		</term></item>
		/// </list>
		///		</para>
		///		<para>
		/// See also: <see cref="SessionID"/>.
		///		</para>
		/// </summary>
		public override int PrivateMsgID
		{
			get
			{
				if (properties.Contains("PrivateMsgID"))
				{
					return (int) properties["PrivateMsgID"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["PrivateMsgID"] = value; }
		}

		/// <summary>
		/// This attribute contains a key-value pair that defines the reason of status or other change.
		///		<para>
		/// See the description of Key-Value Pair for the pair format and encoding.
		///		</para>
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					// Reasons are parsed once and cached in properties.
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
				{
					return (KeyValueCollection) properties["Reasons"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set { properties["Reasons"] = value; }
		}

		/// <summary>
		/// This attribute identifies either the ANI or the DNIS of a calling party.
		///		<para>
		/// See also: <see cref="ANI"/>, <see cref="DNIS"/>.
		///		</para>
		/// </summary>
		/// <seealso cref="ANI"/>
		/// <seealso cref="DNIS"/>
		public override string RemoteDN
		{
			get
			{
				if (properties.Contains("RemoteDN"))
				{
					return (string) properties["RemoteDN"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["RemoteDN"] = value; }
		}

		/// <summary>
		/// This attribute identifies the URS that is associated with a call.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
					return (int) properties["ReferenceID"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["ReferenceID"] = value; }
		}

		/// <summary>
		/// This attribute indicates is a client is server and what type of server it is.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				if (properties.Contains("RegistrationCode"))
				{
					return (ServerRole) properties["RegistrationCode"];
				}
				return (ServerRole) NullValues.GetDefault(typeof (ServerRole));
			}
			set { properties["RegistrationCode"] = value; }
		}

		/// <summary>
		/// This attribute specifies the type of routing strategy to be 
		/// implemented after a Routing Request has been received.
		/// </summary>
		public override RouteType RouteType
		{
			get
			{
				if (properties.Contains("RouteType"))
				{
					return (RouteType) properties["RouteType"];
				}
				return (RouteType) NullValues.GetDefault(typeof (RouteType));
			}
			set { properties["RouteType"] = value; }
		}

		/// <summary>
		/// In unified T-Server protocol, this attribute defines the value 
		/// returned to the client by a T-Server in the RegisterReply message. 
		///		<para>
		/// The value is determined by T-Server and identifies the client type.
		///		</para>
		/// </summary>
		public override ServerRole ServerRole
		{
			get
			{
				if (properties.Contains("ServerRole"))
				{
					return (ServerRole) properties["ServerRole"];
				}
				return (ServerRole) NullValues.GetDefault(typeof (ServerRole));
			}
			set { properties["ServerRole"] = value; }
		}

		/// <summary>
		/// This attribute contains the version number of the server that returns this attribute.
		/// </summary>
		public override string ServerVersion
		{
			get
			{
				if (properties.Contains("ServerVersion"))
				{
					return (string) properties["ServerVersion"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["ServerVersion"] = value; }
		}

		/// <summary>
		/// This attribute lists those capabilities that are not included 
		/// among the standardized capabilities indicated by the ServerCapabilities attribute.
		/// </summary>
		public override string ServerXCapabilities
		{
			get
			{
				if (properties.Contains("ServerXCapabilities"))
				{
					return (string) properties["ServerXCapabilities"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["ServerXCapabilities"] = value; }
		}

		/// <summary>
		/// This attribute identifies a Call Session from which a client directs the request.
		///		<para>
		/// Using the ID of the Call Session instead of connection ID, the PSDK object identifies 
		/// different requests that come on the same Call Session. In turn, the connection ID identifies 
		/// all requests that come on a given phone. In other words, the client sees a Call Session as 
		/// a phone. Note that while a client may have many Call Sessions to a TSCP server, the client 
		/// often uses one Call Session to make all requests to the server. The client deletes such 
		/// Call Session with a call to the appropriate API function.
		///		</para>
		/// </summary>
		public override int SessionID
		{
			get
			{
				if (properties.Contains("SessionID"))
				{
					return (int) properties["SessionID"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["SessionID"] = value; }
		}

		/// <summary>
		/// This attribute indicates the operation type requested.
		///		<para>
		/// See the list of attributes in Event Information.
		///		</para>
		/// </summary>
		public override string ThirdPartyDN
		{
			get
			{
				if (properties.Contains("ThirdPartyDN"))
				{
					return (string) properties["ThirdPartyDN"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["ThirdPartyDN"] = value; }
		}

		/// <summary>
		/// This attribute defines a role of a DN in a call connection.
		/// </summary>
		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if (properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole) properties["ThirdPartyDNRole"];
				}
				return (DNRole) NullValues.GetDefault(typeof (DNRole));
			}
			set { properties["ThirdPartyDNRole"] = value; }
		}

		/// <summary>
		/// This attribute specifies the queue in which the call is enqueued. 
		/// </summary>
		public override string ThirdPartyQueue
		{
			get
			{
				if (properties.Contains("ThirdPartyQueue"))
				{
					return (string) properties["ThirdPartyQueue"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["ThirdPartyQueue"] = value; }
		}

		/// <summary>
		/// This attribute specifies the trunk on which the call is enqueued.
		///		<para>
		/// In order for this attribute to be recognized, 
		/// a call should be in the queue.
		///		</para>
		/// </summary>
		public override int ThirdPartyTrunk
		{
			get
			{
				if (properties.Contains("ThirdPartyTrunk"))
				{
					return (int) properties["ThirdPartyTrunk"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["ThirdPartyTrunk"] = value; }
		}

		/// <summary>
		/// This attribute identifies the actual device (DN) 
		/// on which the event took place.
		/// </summary>
		public override string ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
				{
					return (string) properties["ThisDN"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["ThisDN"] = value; }
		}

		/// <summary>
		/// This attribute specifies connection/device role 
		/// (Active/Held/Monitored/On Hold/DN/Network/Listen) within the current call.
		/// Since it is a bitmask it can be combined with other ThisDNRole values.
		///		<para>
		/// See: DNRole values that are valid for each call state List.
		///		</para>
		/// </summary>
		public override DNRole ThisDNRole
		{
			get
			{
				if (properties.Contains("ThisDNRole"))
				{
					return (DNRole) properties["ThisDNRole"];
				}
				return (DNRole) NullValues.GetDefault(typeof (DNRole));
			}
			set { properties["ThisDNRole"] = value; }
		}

		/// <summary>
		/// This attribute identifies a queue. The name of the queue 
		/// is the same as the digits collected or supplied when the 
		/// call arrived at the queue. Queue ID is formed as follows  -
		/// Switch:QueueNo where Switch is a switch name and QueueNo 
		/// is a DN that is configured as the queue.
		/// </summary>
		public override string ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue"))
				{
					return (string) properties["ThisQueue"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["ThisQueue"] = value; }
		}

		/// <summary>
		/// This attribute is used in route or request events. T-Servers 
		/// that do not support other methods of providing a correct delivery of 
		/// call treatment to a port, can send the DN the call was routed to.
		/// </summary>
		public override int ThisTrunk
		{
			get
			{
				if (properties.Contains("ThisTrunk"))
				{
					return (int) properties["ThisTrunk"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["ThisTrunk"] = value; }
		}

		/// <summary>
		/// This attribute indicates the number of seconds to wait before
		/// auto-canceling the routing request.
		/// </summary>
		public override int Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
				{
					return (int) properties["Timeout"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["Timeout"] = value; }
		}

		/// <summary>
		/// This attribute identifies the new call connection 
		/// within a telephony connection set.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get
			{
				// Like the other connection IDs, this is decoded lazily, and an assigned value
				// takes precedence over the raw data.
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				if (properties.Contains("TransferConnID"))
				{
					return (ConnectionId) properties["TransferConnID"];
				}
				return (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set { properties["TransferConnID"] = value; }
		}

		/// <summary>
		/// This attribute identifies the original part of a network call associated 
		/// with requests to transfer data correlated with the call. 
		/// The call recognized to be part of several switches (with TNetworkCallID
		/// not equal to zero).
		///		<para>
		/// TransferredNetworkCallID/TransferredNetworkNodeID refer 
		/// to previous part of the network call.
		///		</para>
		/// <note>
		/// To avoid a possible ambiguity with zero or undefined value for 
		/// TransferredNetworkCallID, the TransferredNetworkNodeID is always 
		/// set to non-zero value to specify current node.
		/// </note>
		///		<para>
		/// See also: <see cref="NetworkCallID"/>, <see cref="NetworkNodeID"/>,
		/// <see cref="TransferredNetworkNodeID"/>.
		///		</para>
		/// </summary>
		public override int TransferredNetworkCallID
		{
			get
			{
				if (properties.Contains("TransferredNetworkCallID"))
				{
					return (int) properties["TransferredNetworkCallID"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["TransferredNetworkCallID"] = value; }
		}

		/// <summary>
		/// This attribute identifies the original node of a network call 
		/// associated with requests to transfer data correlated with the call. 
		/// The call recognized to be part of several switches network.
		///		<para>
		/// TransferredNetworkCallID/TransferredNetworkNodeID refer to previous 
		/// part of the network call. T-Server always set this attribute
		/// to non-zero value in request originating from it.
		///		</para>
		///		<para>
		/// See also: <see cref="NetworkCallID"/>, <see cref="NetworkNodeID"/>,
		/// <see cref="TransferredNetworkCallID"/>.
		///		</para>
		/// </summary>
		public override int TransferredNetworkNodeID
		{
			get
			{
				if (properties.Contains("TransferredNetworkNodeID"))
				{
					return (int) properties["TransferredNetworkNodeID"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["TransferredNetworkNodeID"] = value; }
		}

		/// <summary>
		/// This attribute specifies a collection of call treatment parameters, 
		/// which have been entered by a calling party after answering the 
		/// attribute TreatmentType for the *Call Back* feature.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{
			get
			{
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					// Treatment parameters follow the same first-read decode and cache rule.
					lazyParser.Parse("TreatmentParameters");
				}
				if (properties.Contains("TreatmentParameters"))
				{
					return (KeyValueCollection) properties["TreatmentParameters"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set { properties["TreatmentParameters"] = value; }
		}

		/// <summary>
		/// This attribute specifies a call treatment type by use of such 
		/// features as *Call back*.
		/// </summary>
		public override TreatmentType TreatmentType
		{
			get
			{
				if (properties.Contains("TreatmentType"))
				{
					return (TreatmentType) properties["TreatmentType"];
				}
				return (TreatmentType) NullValues.GetDefault(typeof (TreatmentType));
			}
			set { properties["TreatmentType"] = value; }
		}

		/// <summary>
		/// This attribute contains a collection of key-value pairs, which has a 
		/// special meaning for URS. The key-value pair consists of three parts, 
		/// where the data type of the first part is short. The next two parts 
		/// (which comprise the pair=s value) consist of the string type and 
		/// the binary type respectively.
		///		<para>
		/// See the description of Key-Value Pair for the pair format and encoding.
		///		</para>
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				// User data is a KeyValueCollection decoded on first access. Code that only
				// forwards the event never pays for decoding it. The decoded collection is stored,
				// so every later read returns that same instance.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
				{
					return (KeyValueCollection) properties["UserData"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set { properties["UserData"] = value; }
		}

		/// <summary>
		/// This attribute identifies the user-event-related information such as 
		/// a detected digit, a key pressed on the device's keypad, 
		/// a detected silence, and so on.
		/// </summary>
		public override int UserEvent
		{
			get
			{
				if (properties.Contains("UserEvent"))
				{
					return (int) properties["UserEvent"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["UserEvent"] = value; }
		}

		/// <summary>
		/// This attribute associates multiple calls where multiple 
		/// URSs are used. 
		///		<para>
		/// This attribute depicts the ID of anonymous URS that originated 
		/// and passed an external routing request to the current URS.
		/// </para>
		///		<para>
		/// This attribute is useful in the environment, where URS 
		/// issues one outgoing request to place call to named URS (e.g., 
		/// URS=ARS). Named URS is able to issue several outgoing requests 
		/// to other named URS(e.g., URS=RS). When both URS are connected 
		/// to the same SCP and the same switch, then call should be correlated 
		/// through Call Associations. If they are not, then the call 
		/// associations can not be established, because the URS are 
		/// connected to the different SCP (based on their configuration). 
		/// This means that there should be some other way to correlate 
		/// the events from one URS to another. 
		/// <br/>NOTE: This attribute is not applicable in the environments, 
		/// where URSs are connected to the single SCP.
		/// </para>
		///		<para>
		/// Without this attribute, when reporting had been processed the URS=RS 
		/// gets the AttributeReferenceID, AttributeOtherDN and 
		/// AttributeOtherTrunk as part of the event EventRouteUsed (if any), then
		/// URS checks these attribute. If URS can not find these attributes in 
		/// its own itor it associates currently processed call with ID=1. 
		///		</para>
		///		<para>
		/// With this attribute allows to keep an original AttributeReferenceID 
		/// in the associated call event from the external URS, which allows URS=RS 
		/// to put it into association list and keep the correct correlation between 
		/// reported call events. If AttributeOtherDN and AttributeOtherDN can be 
		/// associated with some existing attribute, then the ID from this event
		/// will be ignored by URS (while URS will keep the same internal 
		/// ID for associated call as internal id of associated call that had been 
		/// identified by AttributeOtherDN and AttributeOtherDN).
		///		</para>
		/// </summary>
		public override int XReferenceID
		{
			get
			{
				if (properties.Contains("XReferenceID"))
				{
					return (int) properties["XReferenceID"];
				}
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { properties["XReferenceID"] = value; }
		}

		public override string CallUuid
		{
			get
			{
				if (properties.Contains("CallUuid"))
				{
					return (string) properties["CallUuid"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["CallUuid"] = value; }
		}

		public override string NewCallUuid
		{
			get
			{
				if (properties.Contains("NewCallUuid"))
				{
					return (string) properties["NewCallUuid"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["NewCallUuid"] = value; }
		}

		public override string OriginalCallUuid
		{
			get
			{
				if (properties.Contains("OriginalCallUuid"))
				{
					return (string) properties["OriginalCallUuid"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["OriginalCallUuid"] = value; }
		}

		public override string PartyUuid
		{
			get
			{
				if (properties.Contains("PartyUuid"))
				{
					return (string) properties["PartyUuid"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["PartyUuid"] = value; }
		}

		public override string RefCallUuid
		{
			get
			{
				if (properties.Contains("RefCallUuid"))
				{
					return (string) properties["RefCallUuid"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["RefCallUuid"] = value; }
		}

		/// <summary>
		/// This attribute identifies the overall rate of event reporting reliability.
		/// </summary>
		public override Reliability Reliability
		{
			get
			{
				if (properties.Contains("Reliability"))
				{
					return (Reliability) properties["Reliability"];
				}
				return (Reliability) NullValues.GetDefault(typeof (Reliability));
			}
			set { properties["Reliability"] = value; }
		}

		public override long ServerStartTime
		{
			get
			{
				if (properties.Contains("ServerStartTime"))
				{
					return (long) properties["ServerStartTime"];
				}
				return (long) NullValues.GetDefault(typeof (long));
			}
			set { properties["ServerStartTime"] = value; }
		}

		public override long EventSequenceNumber
		{
			get
			{
				if (properties.Contains("EventSequenceNumber"))
				{
					return (long) properties["EventSequenceNumber"];
				}
				return (long) NullValues.GetDefault(typeof (long));
			}
			set { properties["EventSequenceNumber"] = value; }
		}

		public override MediaType MediaType
		{
			get
			{
				if (properties.Contains("MediaType"))
				{
					return (MediaType) properties["MediaType"];
				}
				return (MediaType) NullValues.GetDefault(typeof (MediaType));
			}
			set { properties["MediaType"] = value; }
		}

		public override CallType LocalCallType
		{
			get
			{
				if (properties.Contains("LocalCallType"))
				{
					return (CallType) properties["LocalCallType"];
				}
				return (CallType) NullValues.GetDefault(typeof (CallType));
			}
			set { properties["LocalCallType"] = value; }
		}

		public override CallType PropagatedCallType
		{
			get
			{
				if (properties.Contains("PropagatedCallType"))
				{
					return (CallType) properties["PropagatedCallType"];
				}
				return (CallType) NullValues.GetDefault(typeof (CallType));
			}
			set { properties["PropagatedCallType"] = value; }
		}

		public override string SubscriptionID
		{
			get
			{
				if (properties.Contains("SubscriptionID"))
				{
					return (string) properties["SubscriptionID"];
				}
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { properties["SubscriptionID"] = value; }
		}

		/// <summary>
		/// This attribute identifies the history of previous calls involved in a call.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if (properties.Contains("CallHistory"))
				{
					return (CallHistoryInfo) properties["CallHistory"];
				}
				// CallHistory is never lazily parsed. It is either set directly or read as the
				// default.
				return (CallHistoryInfo) NullValues.GetDefault(typeof (CallHistoryInfo));
			}
			set { properties["CallHistory"] = value; }
		}

		/// <summary>
		/// This attribute defines time. Usually, it is included in all messages.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				if (properties.Contains("Time"))
				{
					return (TimeStamp) properties["Time"];
				}
				// Time has no wire tag in attrsInfo. It is normally stored by the constructors
				// rather than decoded.
				return (TimeStamp) NullValues.GetDefault(typeof (TimeStamp));
			}
			set { properties["Time"] = value; }
		}

		/// <summary>
		/// Package exposed attribute
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			// This returns the live backing dictionary, not a copy. Writes through it bypass the
			// indexer's type casts, and a wrongly typed value only fails later in the typed
			// getter's cast.
			get { return properties; }
		}

		/// <summary>
		/// Package exposed attribute
		/// </summary>
		public System.Collections.IDictionary AttrsInfo
		{
			// This exposes the shared static table. A change made through it affects every
			// instance of this class.
			get { return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			// The getter reads the base property while the setter writes the field. The setter
			// sets only the field without any extra step the base property may apply.
			get { return base.Endpoint; } 
			// Writing the field leaves base.Endpoint to report the new value, as long as the base
			// property reads this same field.
			set { end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd) 
		{
			// Stores the description used by the base message. No null check is made here.
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id) 
		{
			// Updates the protocol id kept by the base message.
			protId = prot_id;
		}

		public IList CustomPackagers
		{
			get { return packagers; }
		}

		/// <summary>
		/// Retrieve reference to another message.
		/// </summary>
		/// <returns>referenced object.</returns>
		public object RetrieveReference() 
			{
			// The result is null when no ReferenceID is stored, so a stored 0 can be told apart
			// from an absent reference. Reading only properties means a reference that exists
			// solely as lazy raw data is not seen here.
			return properties.Contains("ReferenceID") ? (object) ReferenceID : null;
			}

		/// <summary>
		/// Set reference to another message.
		/// </summary>
		/// <param name="reference"> a reference for updating.</param>
		public void UpdateReference(object reference) 
			{
			// A null reference leaves any existing ReferenceID unchanged.
			if (reference == null) return;
			// The unboxing cast requires a boxed int. Any other type throws InvalidCastException,
			// and the value stored before stays as it was.
			ReferenceID = (int) reference;
			}


		/// <summary>
		/// Reading by name covers both stored and lazily decodable attributes. Writing by name
		/// accepts only the names listed in the setter.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else
				{
					// A name with raw data still waiting in the lazy parser is decoded here before
					// the lookup. The lookup after this can still return null when no attribute of
					// that name exists. HybridDictionary returns null for a missing key, so this
					// indexer yields null where the typed getters would yield the NullValues
					// default.
					if (lazyParser.HasAttribute(name))
					{
						lazyParser.Parse(name);
					}
					// This second read is needed even when nothing was parsed. For a parsed name
					// it picks up the value the parser has just stored. For an unknown name it
					// yields null, not an exception.
					return properties[name];
				}
			}
			// Each known name casts the value to its declared type before storing it. A wrong type
			// throws InvalidCastException and leaves the old value in place. The casts are
			// unboxing conversions, so the boxed type must match exactly. A boxed int 5 written to
			// "NetworkCallID", which expects long, throws. Names that match no branch are dropped
			// silently.
			set
			{
				// string.Compare with no options is case-sensitive. "ani" matches no branch and
				// the write is lost, while "ANI" is stored.
				if (string.Compare(name, "AccessNumber") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "AddressInfoStatus") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "AddressInfoType") == 0)
				{
					properties[name] = (AddressInfoType)value;
				}
				else if (string.Compare(name, "AddressType") == 0)
				{
					properties[name] = (AddressType)value;
				}
				else if (string.Compare(name, "AgentID") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "AgentWorkMode") == 0)
				{
					properties[name] = (AgentWorkMode)value;
				}
				else if (string.Compare(name, "ANI") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "ApplicationName") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "CallID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "CallInfoType") == 0)
				{
					properties[name] = (CallInfoType)value;
				}
				else if (string.Compare(name, "CallState") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "CallType") == 0)
				{
					properties[name] = (CallType)value;
				}
				else if (string.Compare(name, "Capabilities") == 0)
				{
					properties[name] = (EventMask)value;
				}
				else if (string.Compare(name, "Cause") == 0)
				{
					properties[name] = (Cause)value;
				}
				else if (string.Compare(name, "ClientID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "CollectedDigits") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "ConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "CustomerID") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "DNIS") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "ErrorMessage") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "Extensions") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if (string.Compare(name, "FileHandle") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "FirstTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "ForwardMode") == 0)
				{
					properties[name] = (ForwardMode)value;
				}
				else if (string.Compare(name, "HomeLocation") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "LastCollectedDigit") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "LastTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "Location") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "LocationInfoType") == 0)
				{
					properties[name] = (LocationInfoType)value;
				}
				else if (string.Compare(name, "MakeCallType") == 0)
				{
					properties[name] = (MakeCallType)value;
				}
				else if (string.Compare(name, "MonitorNextCallType") == 0)
				{
					properties[name] = (MonitorNextCallType)value;
				}
				else if (string.Compare(name, "NetworkCallID") == 0)
				{
					// The declared type here is long, so a boxed int must be widened before it is
					// assigned.
					properties[name] = (long)value;
				}
				else if (string.Compare(name, "NetworkCallState") == 0)
				{
					properties[name] = (NetworkCallState)value;
				}
				else if (string.Compare(name, "NetworkDestDN") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "NetworkDestState") == 0)
				{
					properties[name] = (NetworkDestState)value;
				}
				else if (string.Compare(name, "NetworkNodeID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "NetworkOrigDN") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "NetworkPartyRole") == 0)
				{
					properties[name] = (NetworkPartyRole)value;
				}
				else if (string.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "OtherDNRole") == 0)
				{
					properties[name] = (DNRole)value;
				}
				else if (string.Compare(name, "OtherQueue") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "OtherTrunk") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "Place") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "PreviousConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "PrivateMsgID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "Reasons") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if (string.Compare(name, "RemoteDN") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "RegistrationCode") == 0)
				{
					properties[name] = (ServerRole)value;
				}
				else if (string.Compare(name, "RouteType") == 0)
				{
					properties[name] = (RouteType)value;
				}
				else if (string.Compare(name, "ServerRole") == 0)
				{
					properties[name] = (ServerRole)value;
				}
				else if (string.Compare(name, "ServerVersion") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "ServerXCapabilities") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "SessionID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "ThirdPartyDN") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "ThirdPartyDNRole") == 0)
				{
					properties[name] = (DNRole)value;
				}
				else if (string.Compare(name, "ThirdPartyQueue") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "ThirdPartyTrunk") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "ThisDNRole") == 0)
				{
					properties[name] = (DNRole)value;
				}
				else if (string.Compare(name, "ThisQueue") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "ThisTrunk") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "Timeout") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "TransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "TransferredNetworkCallID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "TreatmentParameters") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if (string.Compare(name, "TreatmentType") == 0)
				{
					properties[name] = (TreatmentType)value;
				}
				else if (string.Compare(name, "UserData") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if (string.Compare(name, "UserEvent") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "XReferenceID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (string.Compare(name, "CallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "NewCallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "OriginalCallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "PartyUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "RefCallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else if (string.Compare(name, "Reliability") == 0)
				{
					properties[name] = (Reliability)value;
				}
				else if (string.Compare(name, "ServerStartTime") == 0)
				{
					properties[name] = (long)value;
				}
				else if (string.Compare(name, "EventSequenceNumber") == 0)
				{
					properties[name] = (long)value;
				}
				else if (string.Compare(name, "MediaType") == 0)
				{
					properties[name] = (MediaType)value;
				}
				else if (string.Compare(name, "LocalCallType") == 0)
				{
					properties[name] = (CallType)value;
				}
				else if (string.Compare(name, "PropagatedCallType") == 0)
				{
					properties[name] = (CallType)value;
				}
				else if (string.Compare(name, "SubscriptionID") == 0)
				{
					properties[name] = (string)value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// This is true both for a decoded or assigned value and for an attribute that is still
			// only raw data in the lazy parser. A caller can test for presence without forcing a
			// decode.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated. The hide and truncate flags are passed through unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
