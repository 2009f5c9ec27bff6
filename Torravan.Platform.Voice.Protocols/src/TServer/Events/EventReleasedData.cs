/*
 * Holds the attributes of a released-call event in a per-instance dictionary keyed by attribute
 * name, next to a static table that gives each attribute its CLR type, an attribute name and
 * further constructor arguments. Values get in through the constructors, the typed property
 * setters, the string indexer, the live Properties dictionary, or the lazy parser, which is built
 * over this object. Ten typed getters, the ones whose attrsInfo entry is a CodecAttributeInfo, ask
 * the parser only when their key is still absent. The indexer getter asks the parser for any
 * absent name. Typed getters fall back to NullValues.GetDefault for absent keys, whereas the
 * indexer returns null. The reference, endpoint and protocol members read or write inherited
 * state.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Static fields are not part of a serialized instance, so attrsInfo is rebuilt by the static
	/// constructor in each process. The properties dictionary and the parser reference are instance
	/// fields and travel with the object.
	/// </summary>
	[Serializable]
	sealed class EventReleasedData : EventReleased, IDataSupport, IProtocolDescriptionSupport, IReferenceable, IUpdatableProtocolId, IEndpointSupport
	{
		/// <summary>
		/// Shared by every instance and filled once by the static constructor, with one entry per
		/// attribute name. Its keys are a superset of the constructor parameters: ReferenceID is
		/// described here but cannot be passed to the long constructor.
		/// </summary>
		static private readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Assigned only in the parameterless constructor, which both other constructors chain to,
		/// so the getters can call it without a null check. Being readonly, the same parser stays
		/// bound to this object for its whole lifetime.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;
		/// <summary>
		/// Exposes the parser instance that the lazy getters, the indexer and Contains all consult.
		/// </summary>
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		/// <summary>
		/// Needs no instance state. It hands the enum type and the integer value unchanged to
		/// TServerEnumDescription and returns whatever text that lookup gives back.
		/// </summary>
		public String GetEnumDescription(Type enumType, int val)
        {
            return TServerEnumDescription.GetDescription(enumType, val);
        }
		
		public EventReleasedData()
		{
			// Passes this object as IDataSupport, so the parser is tied to this event. C# runs
			// instance field initializers before any constructor body, so the properties
			// dictionary already exists here even though it is declared further down.
			lazyParser = new CodecLazyParser((IDataSupport)this);
		}
			
		/// <summary>
		/// Per-instance store keyed by attribute name. HybridDictionary's default constructor
		/// compares keys case-sensitively, so "ConnID" and "ConnId" are different keys. Getters and
		/// Contains test whether a key is present, not what it holds, so a key stored with a null
		/// value still counts as present.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Chains to the parameterless constructor first, so the parser exists before any value is
		/// stored, and then writes every argument into properties, nulls and zeros included.
		/// Afterwards each listed key is present. Typed getters therefore return these arguments
		/// rather than defaults, and none of the ten lazy getters reaches the parser. ReferenceID
		/// is not a parameter and stays absent, so RetrieveReference returns null until it is set.
		/// </summary>
		public EventReleasedData(
				string prmAccessNumber,
			int prmAddressInfoStatus,
			AddressInfoType prmAddressInfoType,
			AddressType prmAddressType,
			string prmAgentID,
			AgentWorkMode prmAgentWorkMode,
			string prmANI,
			string prmApplicationName,
			int prmCallID,
			CallInfoType prmCallInfoType,
			int prmCallState,
			CallType prmCallType,
			EventMask prmCapabilities,
			Cause prmCause,
			int prmClientID,
			string prmCollectedDigits,
			ConnectionId prmConnID,
			string prmCustomerID,
			string prmDNIS,
			int prmErrorCode,
			string prmErrorMessage,
			KeyValueCollection prmExtensions,
			int prmFileHandle,
			ConnectionId prmFirstTransferConnID,
			ForwardMode prmForwardMode,
			string prmHomeLocation,
			int prmLastCollectedDigit,
			ConnectionId prmLastTransferConnID,
			string prmLocation,
			LocationInfoType prmLocationInfoType,
			MakeCallType prmMakeCallType,
			MonitorNextCallType prmMonitorNextCallType,
			long prmNetworkCallID,
			NetworkCallState prmNetworkCallState,
			string prmNetworkDestDN,
			NetworkDestState prmNetworkDestState,
			int prmNetworkNodeID,
			string prmNetworkOrigDN,
			NetworkPartyRole prmNetworkPartyRole,
			string prmOtherDN,
			DNRole prmOtherDNRole,
			string prmOtherQueue,
			int prmOtherTrunk,
			string prmPlace,
			ConnectionId prmPreviousConnID,
			int prmPrivateMsgID,
			KeyValueCollection prmReasons,
			string prmRemoteDN,
			ServerRole prmRegistrationCode,
			RouteType prmRouteType,
			ServerRole prmServerRole,
			string prmServerVersion,
			string prmServerXCapabilities,
			int prmSessionID,
			string prmThirdPartyDN,
			DNRole prmThirdPartyDNRole,
			string prmThirdPartyQueue,
			int prmThirdPartyTrunk,
			string prmThisDN,
			DNRole prmThisDNRole,
			string prmThisQueue,
			int prmThisTrunk,
			int prmTimeout,
			ConnectionId prmTransferConnID,
			int prmTransferredNetworkCallID,
			int prmTransferredNetworkNodeID,
			KeyValueCollection prmTreatmentParameters,
			TreatmentType prmTreatmentType,
			KeyValueCollection prmUserData,
			int prmUserEvent,
			int prmXReferenceID,
			string prmCallUuid,
			string prmNewCallUuid,
			string prmOriginalCallUuid,
			string prmPartyUuid,
			string prmRefCallUuid,
			Reliability prmReliability,
			long prmServerStartTime,
			long prmEventSequenceNumber,
			MediaType prmMediaType,
			CallType prmLocalCallType,
			CallType prmPropagatedCallType,
			string prmSubscriptionID,
			CallHistoryInfo prmCallHistory,
			TimeStamp prmTime					)
			:this()
		{
			// Each dictionary assignment adds the key or replaces it. Ints, longs and enums are
			// boxed here with exactly the parameter type, which matches the unboxing cast in the
			// corresponding typed getter.
			properties["AccessNumber"] = prmAccessNumber;
			properties["AddressInfoStatus"] = prmAddressInfoStatus;
			properties["AddressInfoType"] = prmAddressInfoType;
			properties["AddressType"] = prmAddressType;
			properties["AgentID"] = prmAgentID;
			properties["AgentWorkMode"] = prmAgentWorkMode;
			properties["ANI"] = prmANI;
			properties["ApplicationName"] = prmApplicationName;
			properties["CallID"] = prmCallID;
			properties["CallInfoType"] = prmCallInfoType;
			properties["CallState"] = prmCallState;
			properties["CallType"] = prmCallType;
			properties["Capabilities"] = prmCapabilities;
			properties["Cause"] = prmCause;
			properties["ClientID"] = prmClientID;
			properties["CollectedDigits"] = prmCollectedDigits;
			properties["ConnID"] = prmConnID;
			properties["CustomerID"] = prmCustomerID;
			properties["DNIS"] = prmDNIS;
			properties["ErrorCode"] = prmErrorCode;
			properties["ErrorMessage"] = prmErrorMessage;
			// Storing even a null collection makes Extensions present, so for this instance its
			// getter never falls back to the lazy parser.
			properties["Extensions"] = prmExtensions;
			properties["FileHandle"] = prmFileHandle;
			properties["FirstTransferConnID"] = prmFirstTransferConnID;
			properties["ForwardMode"] = prmForwardMode;
			properties["HomeLocation"] = prmHomeLocation;
			properties["LastCollectedDigit"] = prmLastCollectedDigit;
			properties["LastTransferConnID"] = prmLastTransferConnID;
			properties["Location"] = prmLocation;
			properties["LocationInfoType"] = prmLocationInfoType;
			properties["MakeCallType"] = prmMakeCallType;
			properties["MonitorNextCallType"] = prmMonitorNextCallType;
			// Stored as a boxed long. The NetworkCallID getter unboxes with (long), while
			// TransferredNetworkCallID further down is an int, so values of these two keys cannot
			// be moved between them without a conversion.
			properties["NetworkCallID"] = prmNetworkCallID;
			properties["NetworkCallState"] = prmNetworkCallState;
			properties["NetworkDestDN"] = prmNetworkDestDN;
			properties["NetworkDestState"] = prmNetworkDestState;
			properties["NetworkNodeID"] = prmNetworkNodeID;
			properties["NetworkOrigDN"] = prmNetworkOrigDN;
			properties["NetworkPartyRole"] = prmNetworkPartyRole;
			properties["OtherDN"] = prmOtherDN;
			properties["OtherDNRole"] = prmOtherDNRole;
			properties["OtherQueue"] = prmOtherQueue;
			properties["OtherTrunk"] = prmOtherTrunk;
			properties["Place"] = prmPlace;
			properties["PreviousConnID"] = prmPreviousConnID;
			properties["PrivateMsgID"] = prmPrivateMsgID;
			properties["Reasons"] = prmReasons;
			properties["RemoteDN"] = prmRemoteDN;
			// RegistrationCode is typed as ServerRole, the same enum as the ServerRole argument,
			// but it is kept under its own key, so the two values are independent.
			properties["RegistrationCode"] = prmRegistrationCode;
			properties["RouteType"] = prmRouteType;
			properties["ServerRole"] = prmServerRole;
			properties["ServerVersion"] = prmServerVersion;
			properties["ServerXCapabilities"] = prmServerXCapabilities;
			properties["SessionID"] = prmSessionID;
			properties["ThirdPartyDN"] = prmThirdPartyDN;
			properties["ThirdPartyDNRole"] = prmThirdPartyDNRole;
			properties["ThirdPartyQueue"] = prmThirdPartyQueue;
			properties["ThirdPartyTrunk"] = prmThirdPartyTrunk;
			properties["ThisDN"] = prmThisDN;
			properties["ThisDNRole"] = prmThisDNRole;
			properties["ThisQueue"] = prmThisQueue;
			properties["ThisTrunk"] = prmThisTrunk;
			properties["Timeout"] = prmTimeout;
			properties["TransferConnID"] = prmTransferConnID;
			properties["TransferredNetworkCallID"] = prmTransferredNetworkCallID;
			properties["TransferredNetworkNodeID"] = prmTransferredNetworkNodeID;
			properties["TreatmentParameters"] = prmTreatmentParameters;
			properties["TreatmentType"] = prmTreatmentType;
			properties["UserData"] = prmUserData;
			properties["UserEvent"] = prmUserEvent;
			properties["XReferenceID"] = prmXReferenceID;
			properties["CallUuid"] = prmCallUuid;
			properties["NewCallUuid"] = prmNewCallUuid;
			properties["OriginalCallUuid"] = prmOriginalCallUuid;
			properties["PartyUuid"] = prmPartyUuid;
			properties["RefCallUuid"] = prmRefCallUuid;
			properties["Reliability"] = prmReliability;
			properties["ServerStartTime"] = prmServerStartTime;
			properties["EventSequenceNumber"] = prmEventSequenceNumber;
			properties["MediaType"] = prmMediaType;
			properties["LocalCallType"] = prmLocalCallType;
			properties["PropagatedCallType"] = prmPropagatedCallType;
			properties["SubscriptionID"] = prmSubscriptionID;
			properties["CallHistory"] = prmCallHistory;
			// Time, like CallHistory, has no branch in the indexer setter. Among the typed
			// members, it can only be stored through a constructor or its own property setter.
			properties["Time"] = prmTime;

		}

		/// <summary>
		/// Runs once, before the first instance is created or any static member is used, so
		/// attrsInfo is complete before any instance can hand it out through AttrsInfo. Every key
		/// used here must equal the key the accessors use in properties. EventMask, ConnectionId
		/// and KeyValueCollection attributes are described with CodecAttributeInfo, which takes the
		/// codec type as its type argument.
		/// </summary>
		static EventReleasedData()
		{
			attrsInfo["AccessNumber"] = new AttributeInfo(typeof(string)
				, "AttributeAccessNumber"
				, "90",false,false,true,false);
			attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(int)
				, "AttributeAddressInfoStatus"
				, "57",false,false,true,false);
			attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType)
				, "AttributeAddressInfoType"
				, "56",false,false,true,false);
			attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType)
				, "AttributeAddressType"
				, "47",false,false,true,false);
			attrsInfo["AgentID"] = new AttributeInfo(typeof(string)
				, "AttributeAgentID"
				, "14",false,false,true,false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode)
				, "AttributeAgentWorkMode"
				, "16",false,false,true,false);
			attrsInfo["ANI"] = new AttributeInfo(typeof(string)
				, "AttributeANI"
				, "19",false,false,true,false);
			attrsInfo["ApplicationName"] = new AttributeInfo(typeof(string)
				, "AttributeApplicationName"
				, "64",false,false,true,false);
			attrsInfo["CallID"] = new AttributeInfo(typeof(int)
				, "AttributeCallID"
				, "3",false,false,true,false);
			attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType)
				, "AttributeCallInfoType"
				, "74",false,false,true,false);
			attrsInfo["CallState"] = new AttributeInfo(typeof(int)
				, "AttributeCallState"
				, "13",false,false,true,false);
			attrsInfo["CallType"] = new AttributeInfo(typeof(CallType)
				, "AttributeCallType"
				, "54",false,false,true,false);
			// Capabilities is the only attribute described with EventMaskCodec. Its getter is one
			// of the ten that ask lazyParser before reading properties.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask)
				, "AttributeCapabilities"
				, "63",false,false,true,false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause)
				, "AttributeCause"
				, "114",false,false,true,false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int)
				, "AttributeClientID"
				, "102",false,false,true,false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string)
				, "AttributeCollectedDigits"
				, "43",false,false,true,false);
			// All five ConnectionId attributes share ConnectionIdCodec: ConnID,
			// FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId)
				, "AttributeConnID"
				, "9",false,false,true,false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string)
				, "AttributeCustomerID"
				, "76",false,false,true,false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string)
				, "AttributeDNIS"
				, "18",false,false,true,false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int)
				, "AttributeErrorCode"
				, "46",false,false,true,false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string)
				, "AttributeErrorMessage"
				, "1",false,false,true,false);
			// KeyValueCodec describes the four KeyValueCollection attributes: Extensions, Reasons,
			// TreatmentParameters and UserData.
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection)
				, "AttributeExtensions"
				, "53",false,false,true,false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(int)
				, "AttributeFileHandle"
				, "34",false,false,true,false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId)
				, "AttributeFirstTransferConnID"
				, "106",false,false,true,false);
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode)
				, "AttributeForwardMode"
				, "67",false,false,true,false);
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string)
				, "AttributeHomeLocation"
				, "75",false,false,true,false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int)
				, "AttributeLastCollectedDigit"
				, "44",false,false,true,false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId)
				, "AttributeLastTransferConnID"
				, "107",false,false,true,false);
			attrsInfo["Location"] = new AttributeInfo(typeof(string)
				, "AttributeLocation"
				, "69",false,false,true,false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType)
				, "AttributeLocationInfoType"
				, "98",false,false,true,false);
			attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType)
				, "AttributeMakeCallType"
				, "73",false,false,true,false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType)
				, "AttributeMonitorNextCallType"
				, "101",false,false,true,false);
			attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(long)
				, "AttributeNetworkCallID"
				, "5",false,false,true,false);
			attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState)
				, "AttributeNetworkCallState"
				, "136",false,false,true,false);
			attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(string)
				, "AttributeNetworkDestDN"
				, "140",false,false,true,false);
			attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState)
				, "AttributeNetworkDestState"
				, "137",false,false,true,false);
			attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(int)
				, "AttributeNetworkNodeID"
				, "6",false,false,true,false);
			attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(string)
				, "AttributeNetworkOrigDN"
				, "139",false,false,true,false);
			attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole)
				, "AttributeNetworkPartyRole"
				, "138",false,false,true,false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(string)
				, "AttributeOtherDN"
				, "24",false,false,true,false);
			attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole)
				, "AttributeOtherDNRole"
				, "27",false,false,true,false);
			attrsInfo["OtherQueue"] = new AttributeInfo(typeof(string)
				, "AttributeOtherQueue"
				, "25",false,false,true,false);
			attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(int)
				, "AttributeOtherTrunk"
				, "26",false,false,true,false);
			attrsInfo["Place"] = new AttributeInfo(typeof(string)
				, "AttributePlace"
				, "92",false,false,true,false);
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId)
				, "AttributePreviousConnID"
				, "10",false,false,true,false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int)
				, "AttributePrivateMsgID"
				, "105",false,false,true,false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection)
				, "AttributeReasons"
				, "17",false,false,true,false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string)
				, "AttributeRemoteDN"
				, "72",false,false,true,false);
			// Described here even though no constructor parameter sets it. RetrieveReference,
			// UpdateReference, the ReferenceID property and its indexer branch all work on this
			// key.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int)
				, "AttributeReferenceID"
				, "2",false,false,true,false);
			attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole)
				, "AttributeRegistrationCode"
				, "95",false,false,true,false);
			attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType)
				, "AttributeRouteType"
				, "60",false,false,true,false);
			attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole)
				, "AttributeServerRole"
				, "62",false,false,true,false);
			attrsInfo["ServerVersion"] = new AttributeInfo(typeof(string)
				, "AttributeServerVersion"
				, "61",false,false,true,false);
			attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(string)
				, "AttributeServerXCapabilities"
				, "135",false,false,true,false);
			attrsInfo["SessionID"] = new AttributeInfo(typeof(int)
				, "AttributeSessionID"
				, "108",false,false,true,false);
			attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(string)
				, "AttributeThirdPartyDN"
				, "28",false,false,true,false);
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole)
				, "AttributeThirdPartyDNRole"
				, "31",false,false,true,false);
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(string)
				, "AttributeThirdPartyQueue"
				, "29",false,false,true,false);
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(int)
				, "AttributeThirdPartyTrunk"
				, "30",false,false,true,false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string)
				, "AttributeThisDN"
				, "20",false,false,true,false);
			attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole)
				, "AttributeThisDNRole"
				, "23",false,false,true,false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(string)
				, "AttributeThisQueue"
				, "21",false,false,true,false);
			attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(int)
				, "AttributeThisTrunk"
				, "22",false,false,true,false);
			attrsInfo["Timeout"] = new AttributeInfo(typeof(int)
				, "AttributeTimeout"
				, "42",false,false,true,false);
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId)
				, "AttributeTransferConnID"
				, "11",false,false,true,false);
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(int)
				, "AttributeTransferredNetworkCallID"
				, "7",false,false,true,false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(int)
				, "AttributeTransferredNetworkNodeID"
				, "8",false,false,true,false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection)
				, "AttributeTreatmentParameters"
				, "84",false,false,true,false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType)
				, "AttributeTreatmentType"
				, "83",false,false,true,false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection)
				, "AttributeUserData"
				, "51",false,false,true,false);
			attrsInfo["UserEvent"] = new AttributeInfo(typeof(int)
				, "AttributeUserEvent"
				, "58",false,false,true,false);
			attrsInfo["XReferenceID"] = new AttributeInfo(typeof(int)
				, "AttributeXReferenceID"
				, "91",false,false,true,false);
			attrsInfo["CallUuid"] = new AttributeInfo(typeof(string)
				, "AttributeCallUuid"
				, "141",false,false,true,false);
			attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(string)
				, "AttributeNewCallUuid"
				, "142",false,false,true,false);
			attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(string)
				, "AttributeOriginalCallUuid"
				, "143",false,false,true,false);
			attrsInfo["PartyUuid"] = new AttributeInfo(typeof(string)
				, "AttributePartyUuid"
				, "145",false,false,true,false);
			attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(string)
				, "AttributeRefCallUuid"
				, "144",false,false,true,false);
			attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability)
				, "AttributeReliability"
				, "119",false,false,true,false);
			attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long)
				, "AttributeServerStartTime"
				, "147",false,false,true,false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long)
				, "AttributeEventSequenceNumber"
				, "148",false,false,true,false);
			attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType)
				, "AttributeMediaType"
				, "97",false,false,true,false);
			attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType)
				, "AttributeLocalCallType"
				, "151",false,false,true,false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType)
				, "AttributePropagatedCallType"
				, "152",false,false,true,false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string)
				, "AttributeSubscriptionID"
				, "150",false,false,true,false);
			// Uses the five-argument AttributeInfo overload with two flags, and its attribute name
			// is the bare key rather than an Attribute-prefixed name. Time below is described the
			// same way.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo)
				, "CallHistory"
				, ""
				,false,true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp)
				, "Time"
				, ""
				,false,true);
		}

		/// <summary>
		/// Chains to the parameterless constructor and stores only Time. Until other values are
		/// set, every other typed getter returns its NullValues default, or for the ten codec
		/// attributes a lazily parsed value if the parser holds one.
		/// </summary>
		public EventReleasedData(TimeStamp prmTime)
			:this()
		{
	  properties["Time"] = prmTime;
		}

		/// <summary>
		/// Plain typed getters follow one pattern. A present key returns the stored value cast to
		/// the property type; an absent key returns NullValues.GetDefault for that type, also cast.
		/// A value of another type written through Properties would make the cast throw
		/// InvalidCastException here.
		/// </summary>
		public override string AccessNumber
		{
			get
			{
				if (properties.Contains("AccessNumber"))
                {
					return (string)properties["AccessNumber"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			// Setters write straight into properties without any check. A later read returns
			// exactly this value, null included, and NullValues.GetDefault is no longer consulted
			// for this key.
			set { properties["AccessNumber"]=value; }
		}

		/// <summary>
		/// Unboxing to int needs a non-null boxed int under this key. The long constructor, this
		/// setter and the indexer branch all store one, but a value written through Properties must
		/// keep to the same rule.
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
				if (properties.Contains("AddressInfoStatus"))
                {
					return (int)properties["AddressInfoStatus"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["AddressInfoStatus"]=value; }
		}

		/// <summary>
		/// Enum getters unbox with the enum type. The setter and the indexer branch only ever store
		/// that enum type, so for values put in that way the unbox matches.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			get
			{
				if (properties.Contains("AddressInfoType"))
                {
					return (AddressInfoType)properties["AddressInfoType"];
				}

				return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			}
			set { properties["AddressInfoType"]=value; }
		}

		public override AddressType AddressType
		{
			get
			{
				if (properties.Contains("AddressType"))
                {
					return (AddressType)properties["AddressType"];
				}

				return (AddressType)NullValues.GetDefault(typeof(AddressType));
			}
			set { properties["AddressType"]=value; }
		}

		public override string AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
                {
					return (string)properties["AgentID"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["AgentID"]=value; }
		}

		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				if (properties.Contains("AgentWorkMode"))
                {
					return (AgentWorkMode)properties["AgentWorkMode"];
				}

				return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set { properties["AgentWorkMode"]=value; }
		}

		/// <summary>
		/// For string keys the cast accepts null, so a key stored as null returns null here rather
		/// than the NullValues default.
		/// </summary>
		public override string ANI
		{
			get
			{
				if (properties.Contains("ANI"))
                {
					return (string)properties["ANI"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ANI"]=value; }
		}

		public override string ApplicationName
		{
			get
			{
				if (properties.Contains("ApplicationName"))
                {
					return (string)properties["ApplicationName"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ApplicationName"]=value; }
		}

		public override int CallID
		{
			get
			{
				if (properties.Contains("CallID"))
                {
					return (int)properties["CallID"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["CallID"]=value; }
		}

		public override CallInfoType CallInfoType
		{
			get
			{
				if (properties.Contains("CallInfoType"))
                {
					return (CallInfoType)properties["CallInfoType"];
				}

				return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			}
			set { properties["CallInfoType"]=value; }
		}

		/// <summary>
		/// CallState is stored and read as a plain int, not an enum, unlike CallType just below.
		/// </summary>
		public override int CallState
		{
			get
			{
				if (properties.Contains("CallState"))
                {
					return (int)properties["CallState"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["CallState"]=value; }
		}

		public override CallType CallType
		{
			get
			{
				if (properties.Contains("CallType"))
                {
					return (CallType)properties["CallType"];
				}

				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set { properties["CallType"]=value; }
		}

		/// <summary>
		/// The parser is asked only when it holds a raw Capabilities attribute and nothing is
		/// stored yet. As long as Parse stores its result, parsing happens once per key, and later
		/// reads take the stored branch.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
				// Testing properties as well keeps the parser from being called for a key that
				// already has a value from a constructor, the setter or the indexer, so an
				// explicit value wins over the raw one.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities")) {
					lazyParser.Parse("Capabilities");
				}
				// Rechecks after the parse step. If the parser holds the attribute but stores
				// nothing, the getter returns the EventMask default instead of failing.
				if (properties.Contains("Capabilities"))
                {
					return (EventMask)properties["Capabilities"];
				}

				return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			// Setting Capabilities before its first read makes the key present, so the lazy branch
			// above is skipped from then on.
			set { properties["Capabilities"]=value; }
		}

		public override Cause Cause
		{
			get
			{
				if (properties.Contains("Cause"))
                {
					return (Cause)properties["Cause"];
				}

				return (Cause)NullValues.GetDefault(typeof(Cause));
			}
			set { properties["Cause"]=value; }
		}

		public override int ClientID
		{
			get
			{
				if (properties.Contains("ClientID"))
                {
					return (int)properties["ClientID"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ClientID"]=value; }
		}

		public override string CollectedDigits
		{
			get
			{
				if (properties.Contains("CollectedDigits"))
                {
					return (string)properties["CollectedDigits"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["CollectedDigits"]=value; }
		}

		/// <summary>
		/// Same lazy pattern as Capabilities. An event built with the long constructor already
		/// holds ConnID, so the parser is reached only on instances where this key was never
		/// stored, such as those made with the parameterless or the Time-only constructor.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID")) {
					lazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
                {
					return (ConnectionId)properties["ConnID"];
				}

				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["ConnID"]=value; }
		}

		public override string CustomerID
		{
			get
			{
				if (properties.Contains("CustomerID"))
                {
					return (string)properties["CustomerID"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["CustomerID"]=value; }
		}

		public override string DNIS
		{
			get
			{
				if (properties.Contains("DNIS"))
                {
					return (string)properties["DNIS"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["DNIS"]=value; }
		}

		public override int ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
                {
					return (int)properties["ErrorCode"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ErrorCode"]=value; }
		}

		public override string ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
                {
					return (string)properties["ErrorMessage"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ErrorMessage"]=value; }
		}

		/// <summary>
		/// The stored KeyValueCollection object itself is returned, so changes a caller makes to it
		/// are seen by later reads of Extensions on this event.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
				// Extensions, Reasons, TreatmentParameters and UserData all take this lazy path,
				// matching their KeyValueCodec entries in attrsInfo.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions")) {
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
                {
					return (KeyValueCollection)properties["Extensions"];
				}

				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["Extensions"]=value; }
		}

		public override int FileHandle
		{
			get
			{
				if (properties.Contains("FileHandle"))
                {
					return (int)properties["FileHandle"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["FileHandle"]=value; }
		}

		/// <summary>
		/// Lazy ConnectionId lookup as in ConnID. Each of the five ConnectionId getters parses only
		/// its own key, so reading one does not make the others present.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID")) {
					lazyParser.Parse("FirstTransferConnID");
				}
				if (properties.Contains("FirstTransferConnID"))
                {
					return (ConnectionId)properties["FirstTransferConnID"];
				}

				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["FirstTransferConnID"]=value; }
		}

		public override ForwardMode ForwardMode
		{
			get
			{
				if (properties.Contains("ForwardMode"))
                {
					return (ForwardMode)properties["ForwardMode"];
				}

				return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
			}
			set { properties["ForwardMode"]=value; }
		}

		public override string HomeLocation
		{
			get
			{
				if (properties.Contains("HomeLocation"))
                {
					return (string)properties["HomeLocation"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["HomeLocation"]=value; }
		}

		public override int LastCollectedDigit
		{
			get
			{
				if (properties.Contains("LastCollectedDigit"))
                {
					return (int)properties["LastCollectedDigit"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["LastCollectedDigit"]=value; }
		}

		/// <summary>
		/// Same lazy ConnectionId pattern, keyed on LastTransferConnID. If the parser does not hold
		/// the attribute, the ConnectionId default from NullValues is returned.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID")) {
					lazyParser.Parse("LastTransferConnID");
				}
				if (properties.Contains("LastTransferConnID"))
                {
					return (ConnectionId)properties["LastTransferConnID"];
				}

				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["LastTransferConnID"]=value; }
		}

		public override string Location
		{
			get
			{
				if (properties.Contains("Location"))
                {
					return (string)properties["Location"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["Location"]=value; }
		}

		public override LocationInfoType LocationInfoType
		{
			get
			{
				if (properties.Contains("LocationInfoType"))
                {
					return (LocationInfoType)properties["LocationInfoType"];
				}

				return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
			}
			set { properties["LocationInfoType"]=value; }
		}

		public override MakeCallType MakeCallType
		{
			get
			{
				if (properties.Contains("MakeCallType"))
                {
					return (MakeCallType)properties["MakeCallType"];
				}

				return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
			}
			set { properties["MakeCallType"]=value; }
		}

		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if (properties.Contains("MonitorNextCallType"))
                {
					return (MonitorNextCallType)properties["MonitorNextCallType"];
				}

				return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set { properties["MonitorNextCallType"]=value; }
		}

		/// <summary>
		/// Unboxes as long. The indexer's (long) cast rejects a boxed int such as 5, so through
		/// that path only a long such as 5L reaches this key.
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				if (properties.Contains("NetworkCallID"))
                {
					return (long)properties["NetworkCallID"];
				}

				return (long)NullValues.GetDefault(typeof(long));
			}
			set { properties["NetworkCallID"]=value; }
		}

		public override NetworkCallState NetworkCallState
		{
			get
			{
				if (properties.Contains("NetworkCallState"))
                {
					return (NetworkCallState)properties["NetworkCallState"];
				}

				return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
			}
			set { properties["NetworkCallState"]=value; }
		}

		public override string NetworkDestDN
		{
			get
			{
				if (properties.Contains("NetworkDestDN"))
                {
					return (string)properties["NetworkDestDN"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["NetworkDestDN"]=value; }
		}

		public override NetworkDestState NetworkDestState
		{
			get
			{
				if (properties.Contains("NetworkDestState"))
                {
					return (NetworkDestState)properties["NetworkDestState"];
				}

				return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			}
			set { properties["NetworkDestState"]=value; }
		}

		public override int NetworkNodeID
		{
			get
			{
				if (properties.Contains("NetworkNodeID"))
                {
					return (int)properties["NetworkNodeID"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["NetworkNodeID"]=value; }
		}

		public override string NetworkOrigDN
		{
			get
			{
				if (properties.Contains("NetworkOrigDN"))
                {
					return (string)properties["NetworkOrigDN"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["NetworkOrigDN"]=value; }
		}

		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if (properties.Contains("NetworkPartyRole"))
                {
					return (NetworkPartyRole)properties["NetworkPartyRole"];
				}

				return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set { properties["NetworkPartyRole"]=value; }
		}

		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
                {
					return (string)properties["OtherDN"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["OtherDN"]=value; }
		}

		public override DNRole OtherDNRole
		{
			get
			{
				if (properties.Contains("OtherDNRole"))
                {
					return (DNRole)properties["OtherDNRole"];
				}

				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set { properties["OtherDNRole"]=value; }
		}

		public override string OtherQueue
		{
			get
			{
				if (properties.Contains("OtherQueue"))
                {
					return (string)properties["OtherQueue"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["OtherQueue"]=value; }
		}

		public override int OtherTrunk
		{
			get
			{
				if (properties.Contains("OtherTrunk"))
                {
					return (int)properties["OtherTrunk"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["OtherTrunk"]=value; }
		}

		public override string Place
		{
			get
			{
				if (properties.Contains("Place"))
                {
					return (string)properties["Place"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["Place"]=value; }
		}

		/// <summary>
		/// Another lazy ConnectionId getter. As in the others, an explicit set before the first
		/// read keeps the parser from being consulted for PreviousConnID.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID")) {
					lazyParser.Parse("PreviousConnID");
				}
				if (properties.Contains("PreviousConnID"))
                {
					return (ConnectionId)properties["PreviousConnID"];
				}

				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["PreviousConnID"]=value; }
		}

		public override int PrivateMsgID
		{
			get
			{
				if (properties.Contains("PrivateMsgID"))
                {
					return (int)properties["PrivateMsgID"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["PrivateMsgID"]=value; }
		}

		/// <summary>
		/// Lazy KeyValueCollection getter for Reasons. As with Extensions, the caller gets the
		/// stored collection object itself.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons")) {
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
                {
					return (KeyValueCollection)properties["Reasons"];
				}

				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["Reasons"]=value; }
		}

		public override string RemoteDN
		{
			get
			{
				if (properties.Contains("RemoteDN"))
                {
					return (string)properties["RemoteDN"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["RemoteDN"]=value; }
		}

		/// <summary>
		/// Has no lazy branch even though attrsInfo describes ReferenceID. It returns only values
		/// set through this setter, the indexer or UpdateReference, and otherwise the int default.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
                {
					return (int)properties["ReferenceID"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ReferenceID"]=value; }
		}

		/// <summary>
		/// Read and written as ServerRole, the same enum type as the ServerRole property, but under
		/// its own key, so setting one leaves the other unchanged.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				if (properties.Contains("RegistrationCode"))
                {
					return (ServerRole)properties["RegistrationCode"];
				}

				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set { properties["RegistrationCode"]=value; }
		}

		public override RouteType RouteType
		{
			get
			{
				if (properties.Contains("RouteType"))
                {
					return (RouteType)properties["RouteType"];
				}

				return (RouteType)NullValues.GetDefault(typeof(RouteType));
			}
			set { properties["RouteType"]=value; }
		}

		public override ServerRole ServerRole
		{
			get
			{
				if (properties.Contains("ServerRole"))
                {
					return (ServerRole)properties["ServerRole"];
				}

				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set { properties["ServerRole"]=value; }
		}

		public override string ServerVersion
		{
			get
			{
				if (properties.Contains("ServerVersion"))
                {
					return (string)properties["ServerVersion"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ServerVersion"]=value; }
		}

		public override string ServerXCapabilities
		{
			get
			{
				if (properties.Contains("ServerXCapabilities"))
                {
					return (string)properties["ServerXCapabilities"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ServerXCapabilities"]=value; }
		}

		public override int SessionID
		{
			get
			{
				if (properties.Contains("SessionID"))
                {
					return (int)properties["SessionID"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["SessionID"]=value; }
		}

		public override string ThirdPartyDN
		{
			get
			{
				if (properties.Contains("ThirdPartyDN"))
                {
					return (string)properties["ThirdPartyDN"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThirdPartyDN"]=value; }
		}

		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if (properties.Contains("ThirdPartyDNRole"))
                {
					return (DNRole)properties["ThirdPartyDNRole"];
				}

				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set { properties["ThirdPartyDNRole"]=value; }
		}

		public override string ThirdPartyQueue
		{
			get
			{
				if (properties.Contains("ThirdPartyQueue"))
                {
					return (string)properties["ThirdPartyQueue"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThirdPartyQueue"]=value; }
		}

		public override int ThirdPartyTrunk
		{
			get
			{
				if (properties.Contains("ThirdPartyTrunk"))
                {
					return (int)properties["ThirdPartyTrunk"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ThirdPartyTrunk"]=value; }
		}

		public override string ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
                {
					return (string)properties["ThisDN"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThisDN"]=value; }
		}

		public override DNRole ThisDNRole
		{
			get
			{
				if (properties.Contains("ThisDNRole"))
                {
					return (DNRole)properties["ThisDNRole"];
				}

				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set { properties["ThisDNRole"]=value; }
		}

		public override string ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue"))
                {
					return (string)properties["ThisQueue"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThisQueue"]=value; }
		}

		public override int ThisTrunk
		{
			get
			{
				if (properties.Contains("ThisTrunk"))
                {
					return (int)properties["ThisTrunk"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ThisTrunk"]=value; }
		}

		public override int Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
                {
					return (int)properties["Timeout"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["Timeout"]=value; }
		}

		/// <summary>
		/// Lazy ConnectionId getter. This is the last of the five ConnectionId attributes to
		/// consult the parser.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID")) {
					lazyParser.Parse("TransferConnID");
				}
				if (properties.Contains("TransferConnID"))
                {
					return (ConnectionId)properties["TransferConnID"];
				}

				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["TransferConnID"]=value; }
		}

		/// <summary>
		/// An int, unlike NetworkCallID, which is a long. Values copied between the two need an
		/// explicit conversion, or the unboxing casts throw.
		/// </summary>
		public override int TransferredNetworkCallID
		{
			get
			{
				if (properties.Contains("TransferredNetworkCallID"))
                {
					return (int)properties["TransferredNetworkCallID"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["TransferredNetworkCallID"]=value; }
		}

		public override int TransferredNetworkNodeID
		{
			get
			{
				if (properties.Contains("TransferredNetworkNodeID"))
                {
					return (int)properties["TransferredNetworkNodeID"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["TransferredNetworkNodeID"]=value; }
		}

		/// <summary>
		/// Lazy KeyValueCollection getter. If nothing was stored and the parser does not hold the
		/// attribute, the KeyValueCollection default from NullValues is returned.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{
			get
			{
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters")) {
					lazyParser.Parse("TreatmentParameters");
				}
				if (properties.Contains("TreatmentParameters"))
                {
					return (KeyValueCollection)properties["TreatmentParameters"];
				}

				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["TreatmentParameters"]=value; }
		}

		public override TreatmentType TreatmentType
		{
			get
			{
				if (properties.Contains("TreatmentType"))
                {
					return (TreatmentType)properties["TreatmentType"];
				}

				return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			}
			set { properties["TreatmentType"]=value; }
		}

		/// <summary>
		/// The last of the ten lazy getters. From here on, every typed getter reads properties
		/// only.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData")) {
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
                {
					return (KeyValueCollection)properties["UserData"];
				}

				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set { properties["UserData"]=value; }
		}

		public override int UserEvent
		{
			get
			{
				if (properties.Contains("UserEvent"))
                {
					return (int)properties["UserEvent"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["UserEvent"]=value; }
		}

		public override int XReferenceID
		{
			get
			{
				if (properties.Contains("XReferenceID"))
                {
					return (int)properties["XReferenceID"];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["XReferenceID"]=value; }
		}

		/// <summary>
		/// CallUuid and the four Uuid keys after it are plain strings with no lazy branch. An
		/// absent key returns the string default from NullValues.
		/// </summary>
		public override string CallUuid
		{
			get
			{
				if (properties.Contains("CallUuid"))
                {
					return (string)properties["CallUuid"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["CallUuid"]=value; }
		}

		public override string NewCallUuid
		{
			get
			{
				if (properties.Contains("NewCallUuid"))
                {
					return (string)properties["NewCallUuid"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["NewCallUuid"]=value; }
		}

		public override string OriginalCallUuid
		{
			get
			{
				if (properties.Contains("OriginalCallUuid"))
                {
					return (string)properties["OriginalCallUuid"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["OriginalCallUuid"]=value; }
		}

		public override string PartyUuid
		{
			get
			{
				if (properties.Contains("PartyUuid"))
                {
					return (string)properties["PartyUuid"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["PartyUuid"]=value; }
		}

		public override string RefCallUuid
		{
			get
			{
				if (properties.Contains("RefCallUuid"))
                {
					return (string)properties["RefCallUuid"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["RefCallUuid"]=value; }
		}

		public override Reliability Reliability
		{
			get
			{
				if (properties.Contains("Reliability"))
                {
					return (Reliability)properties["Reliability"];
				}

				return (Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			set { properties["Reliability"]=value; }
		}

		/// <summary>
		/// ServerStartTime and EventSequenceNumber are both longs, so a boxed int stored under
		/// either key through Properties would fail to unbox here.
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
				if (properties.Contains("ServerStartTime"))
                {
					return (long)properties["ServerStartTime"];
				}

				return (long)NullValues.GetDefault(typeof(long));
			}
			set { properties["ServerStartTime"]=value; }
		}

		public override long EventSequenceNumber
		{
			get
			{
				if (properties.Contains("EventSequenceNumber"))
                {
					return (long)properties["EventSequenceNumber"];
				}

				return (long)NullValues.GetDefault(typeof(long));
			}
			set { properties["EventSequenceNumber"]=value; }
		}

		public override MediaType MediaType
		{
			get
			{
				if (properties.Contains("MediaType"))
                {
					return (MediaType)properties["MediaType"];
				}

				return (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set { properties["MediaType"]=value; }
		}

		/// <summary>
		/// LocalCallType and PropagatedCallType reuse the CallType enum but are kept under their
		/// own keys, independent of the CallType property.
		/// </summary>
		public override CallType LocalCallType
		{
			get
			{
				if (properties.Contains("LocalCallType"))
                {
					return (CallType)properties["LocalCallType"];
				}

				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set { properties["LocalCallType"]=value; }
		}

		public override CallType PropagatedCallType
		{
			get
			{
				if (properties.Contains("PropagatedCallType"))
                {
					return (CallType)properties["PropagatedCallType"];
				}

				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set { properties["PropagatedCallType"]=value; }
		}

		public override string SubscriptionID
		{
			get
			{
				if (properties.Contains("SubscriptionID"))
                {
					return (string)properties["SubscriptionID"];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["SubscriptionID"]=value; }
		}

		/// <summary>
		/// No lazy branch and no indexer-setter branch. Values come only from the long constructor,
		/// this setter or direct writes to Properties.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if (properties.Contains("CallHistory"))
                {
					return (CallHistoryInfo)properties["CallHistory"];
				}

				return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set { properties["CallHistory"]=value; }
		}

		/// <summary>
		/// Time is set by both parameterized constructors. On an instance made with the
		/// parameterless constructor it returns the TimeStamp default until it is assigned.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				if (properties.Contains("Time"))
                {
					return (TimeStamp)properties["Time"];
				}

				return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			}
			set { properties["Time"]=value; }
		}


		/// <summary>
		/// Returns the live dictionary, not a copy. Writes through it skip the indexer's casts, so
		/// a caller must store the exact type that each typed getter unboxes.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Returns the single static Hashtable that all instances share, so any change made through
		/// it is seen by every EventReleasedData.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		/// <summary>
		/// The getter reads through base.Endpoint, while the setter assigns the inherited end_point
		/// field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { end_point = value; } }
		
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			// Stores the argument in the inherited protocolDescr field without any check; null is
			// stored as given.
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			// Overwrites the inherited protId field with the given value, with no range check.
			protId = prot_id;
		}

		public IList CustomPackagers
		{
			get { return packagers; }
		}



		public object RetrieveReference()
		{
			// Returns null rather than the int default when no ReferenceID is stored, so a caller
			// can tell an unset reference from a stored value. When the key is present, the value
			// comes back boxed through the ReferenceID getter.
			if (!properties.Contains("ReferenceID"))
            {
				return null;
			}

			return ReferenceID;
		}

		public void UpdateReference(object reference)
		{
			// A null reference returns early and leaves any stored ReferenceID in place instead of
			// clearing it.
			if (reference == null) { return; }

			// Unboxes to int through the ReferenceID setter. A boxed long or any other type throws
			// InvalidCastException before anything is stored.
			ReferenceID = (int)reference;
		}

		public override object this[string name]
        {
			get
            {
				// A stored entry is returned even when its value is null, and the parser is not
				// asked.
				if (properties.Contains(name))
                {
					return properties[name];
				}
                else if (lazyParser.HasAttribute(name))
                {
					// Any name the parser holds is parsed here, not only the ten codec attributes
					// that the typed getters treat lazily.
					lazyParser.Parse(name);
				}

				// HybridDictionary returns null for a missing key. An unknown name, or one the
				// parser did not store, therefore yields null, where a typed getter such as CallID
				// would return its NullValues default.
				return properties[name];
			}
			// Compares the name with each handled attribute in turn using String.Compare, which in
			// this overload is case-sensitive and uses the current culture. It casts the value to
			// that attribute's type, stores it and returns at the first match. CallHistory, Time
			// and unknown names match no branch, so nothing is stored and no exception is raised.
			set
            {
				if (0 == String.Compare(name, "AccessNumber"))
                {
					// A (string) cast accepts null, so assigning null stores a null entry, and
					// AccessNumber then counts as present.
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "AddressInfoStatus"))
                {
					// Unboxing casts reject mismatches. A boxed long throws InvalidCastException
					// and null throws NullReferenceException, in both cases before the dictionary
					// is touched.
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "AddressInfoType"))
                {
					properties[name] = (AddressInfoType)value;
					return;
				}
				if (0 == String.Compare(name, "AddressType"))
                {
					properties[name] = (AddressType)value;
					return;
				}
				if (0 == String.Compare(name, "AgentID"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "AgentWorkMode"))
                {
					properties[name] = (AgentWorkMode)value;
					return;
				}
				if (0 == String.Compare(name, "ANI"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "ApplicationName"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "CallID"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "CallInfoType"))
                {
					properties[name] = (CallInfoType)value;
					return;
				}
				if (0 == String.Compare(name, "CallState"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "CallType"))
                {
					properties[name] = (CallType)value;
					return;
				}
				if (0 == String.Compare(name, "Capabilities"))
                {
					// Storing Capabilities here makes the key present, so later reads through the
					// typed getter skip the lazy parser.
					properties[name] = (EventMask)value;
					return;
				}
				if (0 == String.Compare(name, "Cause"))
                {
					properties[name] = (Cause)value;
					return;
				}
				if (0 == String.Compare(name, "ClientID"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "CollectedDigits"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "ConnID"))
                {
					// Once stored here, ConnID is returned by the typed getter and by the indexer
					// getter without calling the parser.
					properties[name] = (ConnectionId)value;
					return;
				}
				if (0 == String.Compare(name, "CustomerID"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "DNIS"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "ErrorCode"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "ErrorMessage"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "Extensions"))
                {
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (0 == String.Compare(name, "FileHandle"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "FirstTransferConnID"))
                {
					properties[name] = (ConnectionId)value;
					return;
				}
				if (0 == String.Compare(name, "ForwardMode"))
                {
					properties[name] = (ForwardMode)value;
					return;
				}
				if (0 == String.Compare(name, "HomeLocation"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "LastCollectedDigit"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "LastTransferConnID"))
                {
					properties[name] = (ConnectionId)value;
					return;
				}
				if (0 == String.Compare(name, "Location"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "LocationInfoType"))
                {
					properties[name] = (LocationInfoType)value;
					return;
				}
				if (0 == String.Compare(name, "MakeCallType"))
                {
					properties[name] = (MakeCallType)value;
					return;
				}
				if (0 == String.Compare(name, "MonitorNextCallType"))
                {
					properties[name] = (MonitorNextCallType)value;
					return;
				}
				if (0 == String.Compare(name, "NetworkCallID"))
                {
					// NetworkCallID needs a boxed long: 42L is stored, while a boxed int 42 throws
					// InvalidCastException at this cast.
					properties[name] = (long)value;
					return;
				}
				if (0 == String.Compare(name, "NetworkCallState"))
                {
					properties[name] = (NetworkCallState)value;
					return;
				}
				if (0 == String.Compare(name, "NetworkDestDN"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "NetworkDestState"))
                {
					properties[name] = (NetworkDestState)value;
					return;
				}
				if (0 == String.Compare(name, "NetworkNodeID"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "NetworkOrigDN"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "NetworkPartyRole"))
                {
					properties[name] = (NetworkPartyRole)value;
					return;
				}
				if (0 == String.Compare(name, "OtherDN"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "OtherDNRole"))
                {
					properties[name] = (DNRole)value;
					return;
				}
				if (0 == String.Compare(name, "OtherQueue"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "OtherTrunk"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "Place"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "PreviousConnID"))
                {
					properties[name] = (ConnectionId)value;
					return;
				}
				if (0 == String.Compare(name, "PrivateMsgID"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "Reasons"))
                {
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (0 == String.Compare(name, "RemoteDN"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "ReferenceID"))
                {
					// Together with the property and UpdateReference, this branch is one of three
					// ways ReferenceID gets stored, which is what RetrieveReference checks for.
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "RegistrationCode"))
                {
					properties[name] = (ServerRole)value;
					return;
				}
				if (0 == String.Compare(name, "RouteType"))
                {
					properties[name] = (RouteType)value;
					return;
				}
				if (0 == String.Compare(name, "ServerRole"))
                {
					properties[name] = (ServerRole)value;
					return;
				}
				if (0 == String.Compare(name, "ServerVersion"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "ServerXCapabilities"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "SessionID"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "ThirdPartyDN"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "ThirdPartyDNRole"))
                {
					properties[name] = (DNRole)value;
					return;
				}
				if (0 == String.Compare(name, "ThirdPartyQueue"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "ThirdPartyTrunk"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "ThisDN"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "ThisDNRole"))
                {
					properties[name] = (DNRole)value;
					return;
				}
				if (0 == String.Compare(name, "ThisQueue"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "ThisTrunk"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "Timeout"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "TransferConnID"))
                {
					properties[name] = (ConnectionId)value;
					return;
				}
				if (0 == String.Compare(name, "TransferredNetworkCallID"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "TransferredNetworkNodeID"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "TreatmentParameters"))
                {
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (0 == String.Compare(name, "TreatmentType"))
                {
					properties[name] = (TreatmentType)value;
					return;
				}
				if (0 == String.Compare(name, "UserData"))
                {
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (0 == String.Compare(name, "UserEvent"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "XReferenceID"))
                {
					properties[name] = (int)value;
					return;
				}
				if (0 == String.Compare(name, "CallUuid"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "NewCallUuid"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "OriginalCallUuid"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "PartyUuid"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "RefCallUuid"))
                {
					properties[name] = (string)value;
					return;
				}
				if (0 == String.Compare(name, "Reliability"))
                {
					properties[name] = (Reliability)value;
					return;
				}
				if (0 == String.Compare(name, "ServerStartTime"))
                {
					// ServerStartTime and EventSequenceNumber below both require boxed longs here,
					// the same rule as NetworkCallID.
					properties[name] = (long)value;
					return;
				}
				if (0 == String.Compare(name, "EventSequenceNumber"))
                {
					properties[name] = (long)value;
					return;
				}
				if (0 == String.Compare(name, "MediaType"))
                {
					properties[name] = (MediaType)value;
					return;
				}
				if (0 == String.Compare(name, "LocalCallType"))
                {
					properties[name] = (CallType)value;
					return;
				}
				if (0 == String.Compare(name, "PropagatedCallType"))
                {
					properties[name] = (CallType)value;
					return;
				}
				if (0 == String.Compare(name, "SubscriptionID"))
                {
					// SubscriptionID is the last handled name. A name that reaches the end of this
					// chain leaves properties unchanged.
					properties[name] = (string)value;
					return;
				}
			}
		}

		public override bool Contains(String name)
        {
			// True when a value is stored or the parser holds the raw attribute, so it can report
			// true before anything is parsed. For a name the parser holds but does not store on
			// Parse, Contains is true while the indexer returns null.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is left to ToStringHelper, which receives this object as IMessage and the
			// hide and truncate flags unchanged.
			return ToStringHelper.ToString((IMessage)this, hide, truncate);
		}
	}	// END class EventReleasedData
}	// Torravan.Platform.Voice.Protocols.TServer.Events
