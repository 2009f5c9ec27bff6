/*
 * Holds all attributes of one event in a single key-value map and exposes them three ways: typed
 * property overrides, an untyped string indexer and a Contains check. Plain attributes are read
 * straight from the map with an unboxing cast, and they fall back to the NullValues default when
 * their key is absent. Ten codec-backed attributes are first decoded from a lazy parser that is
 * built with a reference to this object, and only then is the map read. A static table, built
 * once, describes each attribute's type and codec. Reference, endpoint and protocol members let
 * other code tag the event after it is constructed.
 */
#pragma warning disable 1591

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Linq;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Connection;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Voice.Protocols.Internal;

	/// <summary>
	/// Event data kept in one property map. Plain attributes are read straight from the map.
	/// Codec-backed attributes stay encoded in the lazy parser until first read.
	/// </summary>
	[Serializable]
	sealed class EventTransactionStatusData : EventTransactionStatus, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Created in every constructor path, because the codec-backed getters, the indexer and
		/// Contains all use it without a null check.
		/// </summary>
		private readonly Commons.Protocols.Internal.CodecLazyParser lazyParser;

		/// <summary>
		/// Hands out the same parser instance that the getters, the indexer and Contains consult.
		/// Whatever state outside code sees in it is the state those members act on at their next
		/// call.
		/// </summary>
		public Commons.Protocols.Internal.CodecLazyParser LazyParser { get { return this.lazyParser; } }

		/// <summary>
		/// Turns an integer value of the given enum type into its description by delegating to
		/// TServerEnumDescription. No instance data takes part, so every instance gives the same
		/// answer for the same arguments.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}
		
		/// <summary>
		/// Key presence matters, not just the value. A key stored with a null value counts as
		/// present, so getters return that null instead of the NullValues default.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

/// <summary>
/// Root of the constructor chain. It leaves the property map empty, so right after it every plain
/// getter returns its NullValues default and Properties has no entries at all.
/// </summary>
public EventTransactionStatusData()
{
			 // Every other constructor chains here, so the lazy parser exists before any property
			 // is stored or read.
			 this.lazyParser = new CodecLazyParser(this);
}
/// <summary>
/// Stores every listed argument, nulls included, so Contains is true for each of these keys
/// afterwards. ReferenceID is not among them, so RetrieveReference returns null until it is set.
/// </summary>
public EventTransactionStatusData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
: this()
{ 
           // Keys must match the property names used by the getters and by attrsInfo exactly. A
           // mismatched key would be stored but never read back by its getter.
           properties["AccessNumber"]=accessNumber;
           // Value-type arguments such as this int are boxed when stored. The AddressInfoStatus
           // getter later unboxes with a cast to Int32, which succeeds because the boxed type is
           // exactly Int32.
           properties["AddressInfoStatus"]=addressInfoStatus;
           // Enum arguments are boxed as their enum type, which matches the cast in the matching
           // getter. Reading the value back therefore returns the same member that was passed in.
           properties["AddressInfoType"]=addressInfoType;
           properties["AddressType"]=addressType;
           properties["AgentID"]=agentID;
           properties["AgentWorkMode"]=agentWorkMode;
           // String arguments are stored without trimming or checks. An empty string becomes a
           // present empty value, distinct from an absent key.
           properties["ANI"]=aNI;
           properties["ApplicationName"]=applicationName;
           properties["CallID"]=callID;
           properties["CallInfoType"]=callInfoType;
           properties["CallState"]=callState;
           properties["CallType"]=callType;
           // Storing capabilities puts the key in the map. For objects built by this constructor,
           // the Capabilities getter therefore skips its lazy-parse branch, and the map value
           // decides.
           properties["Capabilities"]=capabilities;
           // cause is boxed as the Cause enum. The indexer's Cause branch casts to that same type,
           // so both paths store identical boxed types and the getter unboxes either.
           properties["Cause"]=cause;
           properties["ClientID"]=clientID;
           properties["CollectedDigits"]=collectedDigits;
           // Because the key is now present, ConnID is never decoded from the lazy parser for this
           // instance. That holds even if a null connection id was passed here.
           properties["ConnID"]=connID;
           properties["CustomerID"]=customerID;
           properties["DNIS"]=dNIS;
           properties["ErrorCode"]=errorCode;
           properties["ErrorMessage"]=errorMessage;
           // Like the other codec-backed arguments, extensions is stored as given. The four
           // key-value collections passed to this constructor never go through lazy decoding
           // afterwards.
           properties["Extensions"]=extensions;
           properties["FileHandle"]=fileHandle;
           properties["FirstTransferConnID"]=firstTransferConnID;
           properties["ForwardMode"]=forwardMode;
           properties["HomeLocation"]=homeLocation;
           properties["LastCollectedDigit"]=lastCollectedDigit;
           properties["LastTransferConnID"]=lastTransferConnID;
           properties["Location"]=location;
           properties["LocationInfoType"]=locationInfoType;
           properties["MakeCallType"]=makeCallType;
           properties["MonitorNextCallType"]=monitorNextCallType;
           // networkCallID is a long parameter, so it is boxed as Int64. That is the only boxed
           // type the NetworkCallID getter can unbox.
           properties["NetworkCallID"]=networkCallID;
           properties["NetworkCallState"]=networkCallState;
           properties["NetworkDestDN"]=networkDestDN;
           properties["NetworkDestState"]=networkDestState;
           properties["NetworkNodeID"]=networkNodeID;
           properties["NetworkOrigDN"]=networkOrigDN;
           properties["NetworkPartyRole"]=networkPartyRole;
           properties["OtherDN"]=otherDN;
           properties["OtherDNRole"]=otherDNRole;
           properties["OtherQueue"]=otherQueue;
           properties["OtherTrunk"]=otherTrunk;
           properties["Place"]=place;
           properties["PreviousConnID"]=previousConnID;
           properties["PrivateMsgID"]=privateMsgID;
           properties["Reasons"]=reasons;
           properties["RemoteDN"]=remoteDN;
           // registrationCode has the same enum type as serverRole two lines below, but it is kept
           // under its own key. The two values are independent and never synchronized.
           properties["RegistrationCode"]=registrationCode;
           properties["RouteType"]=routeType;
           properties["ServerRole"]=serverRole;
           properties["ServerVersion"]=serverVersion;
           properties["ServerXCapabilities"]=serverXCapabilities;
           properties["SessionID"]=sessionID;
           properties["ThirdPartyDN"]=thirdPartyDN;
           properties["ThirdPartyDNRole"]=thirdPartyDNRole;
           properties["ThirdPartyQueue"]=thirdPartyQueue;
           properties["ThirdPartyTrunk"]=thirdPartyTrunk;
           properties["ThisDN"]=thisDN;
           properties["ThisDNRole"]=thisDNRole;
           properties["ThisQueue"]=thisQueue;
           properties["ThisTrunk"]=thisTrunk;
           // timeout is stored with no range check. A negative value such as -1 is kept and read
           // back unchanged.
           properties["Timeout"]=timeout;
           properties["TransferConnID"]=transferConnID;
           properties["TransferredNetworkCallID"]=transferredNetworkCallID;
           properties["TransferredNetworkNodeID"]=transferredNetworkNodeID;
           properties["TreatmentParameters"]=treatmentParameters;
           properties["TreatmentType"]=treatmentType;
           // userData goes straight into the map, so UserData on objects built here always comes
           // from this argument and never from the parser, even when the argument is null.
           properties["UserData"]=userData;
           properties["UserEvent"]=userEvent;
           // xReferenceID has its own key. The separate ReferenceID key stays unset, and
           // RetrieveReference relies on that absence.
           properties["XReferenceID"]=xReferenceID;
           properties["CallUuid"]=callUuid;
           properties["NewCallUuid"]=newCallUuid;
           properties["OriginalCallUuid"]=originalCallUuid;
           properties["PartyUuid"]=partyUuid;
           properties["RefCallUuid"]=refCallUuid;
           properties["Reliability"]=reliability;
           // serverStartTime and eventSequenceNumber are longs, so they are boxed as Int64. This
           // matches their getters and their Int64 entries in attrsInfo.
           properties["ServerStartTime"]=serverStartTime;
           properties["EventSequenceNumber"]=eventSequenceNumber;
           properties["MediaType"]=mediaType;
           // localCallType and propagatedCallType use the same CallType enum as callType, but each
           // is stored and read under its own key.
           properties["LocalCallType"]=localCallType;
           properties["PropagatedCallType"]=propagatedCallType;
           properties["SubscriptionID"]=subscriptionID;
           // callHistory and time are the last keys stored. The indexer setter has no branch for
           // either, so after construction they change only through their typed setters or through
           // the live Properties map.
           properties["CallHistory"]=callHistory;
           properties["Time"]=time;
      }
  	
		/// <summary>
		/// Metadata shared by all instances and filled once by the static constructor. Keys are the
		/// same property names used in the map.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Keys here are the attributes the messaging layer knows about. They include ReferenceID,
		/// which no constructor stores.
		/// </summary>
		static EventTransactionStatusData()
		{
			// The table is created and filled inside the static constructor. The runtime runs that
			// once, before the type is first used, so every instance sees the complete table.
			attrsInfo = new Hashtable();
			// Each entry pairs the property's map key with the attribute's CLR type, an attribute
			// name string and further constructor arguments. The key must equal the string the
			// getters use, or metadata and data will not line up.
			attrsInfo["AccessNumber"]=new AttributeInfo(typeof(System.String),"AttributeAccessNumber","90",false,false,true,false);
			attrsInfo["AddressInfoStatus"]=new AttributeInfo(typeof(System.Int32),"AttributeAddressInfoStatus","57",false,false,true,false);
			attrsInfo["AddressInfoType"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType),"AttributeAddressInfoType","56",false,false,true,false);
			attrsInfo["AddressType"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressType),"AttributeAddressType","47",false,false,true,false);
			attrsInfo["AgentID"]=new AttributeInfo(typeof(System.String),"AttributeAgentID","14",false,false,true,false);
			attrsInfo["AgentWorkMode"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode),"AttributeAgentWorkMode","16",false,false,true,false);
			attrsInfo["ANI"]=new AttributeInfo(typeof(System.String),"AttributeANI","19",false,false,true,false);
			attrsInfo["ApplicationName"]=new AttributeInfo(typeof(System.String),"AttributeApplicationName","64",false,false,true,false);
			// The declared Int32 here matches the unboxing cast in the CallID getter and the cast
			// in the indexer's CallID branch. Changing only one of the three makes reads or writes
			// of CallID throw InvalidCastException.
			attrsInfo["CallID"]=new AttributeInfo(typeof(System.Int32),"AttributeCallID","3",false,false,true,false);
			attrsInfo["CallInfoType"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallInfoType),"AttributeCallInfoType","74",false,false,true,false);
			attrsInfo["CallState"]=new AttributeInfo(typeof(System.Int32),"AttributeCallState","13",false,false,true,false);
			attrsInfo["CallType"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType),"AttributeCallType","54",false,false,true,false);
			// Codec-backed entries (event mask, connection ids, key-value collections) are the
			// ones whose getters go through the lazy parser first.
			attrsInfo["Capabilities"]=new CodecAttributeInfo<EventMaskCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.EventMask),"AttributeCapabilities","63",false,false,true,false);
			// Cause is a plain AttributeInfo entry even though its value is an enum. Its getter
			// therefore reads only the map and never calls the lazy parser.
			attrsInfo["Cause"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.Cause),"AttributeCause","114",false,false,true,false);
			attrsInfo["ClientID"]=new AttributeInfo(typeof(System.Int32),"AttributeClientID","102",false,false,true,false);
			attrsInfo["CollectedDigits"]=new AttributeInfo(typeof(System.String),"AttributeCollectedDigits","43",false,false,true,false);
			// The generic argument selects the codec type. ConnID and the other ConnectionId
			// attributes all name ConnectionIdCodec, and their getters are the ones that call the
			// lazy parser.
			attrsInfo["ConnID"]=new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId),"AttributeConnID","9",false,false,true,false);
			attrsInfo["CustomerID"]=new AttributeInfo(typeof(System.String),"AttributeCustomerID","76",false,false,true,false);
			attrsInfo["DNIS"]=new AttributeInfo(typeof(System.String),"AttributeDNIS","18",false,false,true,false);
			attrsInfo["ErrorCode"]=new AttributeInfo(typeof(System.Int32),"AttributeErrorCode","46",false,false,true,false);
			attrsInfo["ErrorMessage"]=new AttributeInfo(typeof(System.String),"AttributeErrorMessage","1",false,false,true,false);
			// KeyValueCodec is named for all four KeyValueCollection attributes: Extensions,
			// Reasons, TreatmentParameters and UserData. Each of their getters decodes through the
			// parser on first read.
			attrsInfo["Extensions"]=new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection),"AttributeExtensions","53",false,false,true,false);
			attrsInfo["FileHandle"]=new AttributeInfo(typeof(System.Int32),"AttributeFileHandle","34",false,false,true,false);
			// FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID share
			// ConnectionIdCodec with ConnID. Each getter asks the parser only for its own name, so
			// reading one never decodes another.
			attrsInfo["FirstTransferConnID"]=new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId),"AttributeFirstTransferConnID","106",false,false,true,false);
			attrsInfo["ForwardMode"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode),"AttributeForwardMode","67",false,false,true,false);
			attrsInfo["HomeLocation"]=new AttributeInfo(typeof(System.String),"AttributeHomeLocation","75",false,false,true,false);
			attrsInfo["LastCollectedDigit"]=new AttributeInfo(typeof(System.Int32),"AttributeLastCollectedDigit","44",false,false,true,false);
			attrsInfo["LastTransferConnID"]=new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId),"AttributeLastTransferConnID","107",false,false,true,false);
			attrsInfo["Location"]=new AttributeInfo(typeof(System.String),"AttributeLocation","69",false,false,true,false);
			attrsInfo["LocationInfoType"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType),"AttributeLocationInfoType","98",false,false,true,false);
			attrsInfo["MakeCallType"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MakeCallType),"AttributeMakeCallType","73",false,false,true,false);
			attrsInfo["MonitorNextCallType"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType),"AttributeMonitorNextCallType","101",false,false,true,false);
			// NetworkCallID is declared Int64, in line with its long getter and the Int64 cast in
			// the indexer setter. TransferredNetworkCallID further down is declared Int32.
			attrsInfo["NetworkCallID"]=new AttributeInfo(typeof(System.Int64),"AttributeNetworkCallID","5",false,false,true,false);
			attrsInfo["NetworkCallState"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState),"AttributeNetworkCallState","136",false,false,true,false);
			attrsInfo["NetworkDestDN"]=new AttributeInfo(typeof(System.String),"AttributeNetworkDestDN","140",false,false,true,false);
			attrsInfo["NetworkDestState"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState),"AttributeNetworkDestState","137",false,false,true,false);
			attrsInfo["NetworkNodeID"]=new AttributeInfo(typeof(System.Int32),"AttributeNetworkNodeID","6",false,false,true,false);
			attrsInfo["NetworkOrigDN"]=new AttributeInfo(typeof(System.String),"AttributeNetworkOrigDN","139",false,false,true,false);
			attrsInfo["NetworkPartyRole"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole),"AttributeNetworkPartyRole","138",false,false,true,false);
			attrsInfo["OtherDN"]=new AttributeInfo(typeof(System.String),"AttributeOtherDN","24",false,false,true,false);
			attrsInfo["OtherDNRole"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole),"AttributeOtherDNRole","27",false,false,true,false);
			attrsInfo["OtherQueue"]=new AttributeInfo(typeof(System.String),"AttributeOtherQueue","25",false,false,true,false);
			attrsInfo["OtherTrunk"]=new AttributeInfo(typeof(System.Int32),"AttributeOtherTrunk","26",false,false,true,false);
			attrsInfo["Place"]=new AttributeInfo(typeof(System.String),"AttributePlace","92",false,false,true,false);
			attrsInfo["PreviousConnID"]=new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId),"AttributePreviousConnID","10",false,false,true,false);
			attrsInfo["PrivateMsgID"]=new AttributeInfo(typeof(System.Int32),"AttributePrivateMsgID","105",false,false,true,false);
			// Reasons is codec-backed like the other key-value collections, which is why its
			// getter checks the lazy parser before the map.
			attrsInfo["Reasons"]=new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection),"AttributeReasons","17",false,false,true,false);
			attrsInfo["RemoteDN"]=new AttributeInfo(typeof(System.String),"AttributeRemoteDN","72",false,false,true,false);
			attrsInfo["ReferenceID"]=new AttributeInfo(typeof(System.Int32),"AttributeReferenceID","2",false,false,true,false);
			// RegistrationCode reuses the ServerRole enum type, as does the ServerRole entry two
			// lines below. The two keys still hold separate values.
			attrsInfo["RegistrationCode"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole),"AttributeRegistrationCode","95",false,false,true,false);
			attrsInfo["RouteType"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.RouteType),"AttributeRouteType","60",false,false,true,false);
			attrsInfo["ServerRole"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole),"AttributeServerRole","62",false,false,true,false);
			attrsInfo["ServerVersion"]=new AttributeInfo(typeof(System.String),"AttributeServerVersion","61",false,false,true,false);
			attrsInfo["ServerXCapabilities"]=new AttributeInfo(typeof(System.String),"AttributeServerXCapabilities","135",false,false,true,false);
			attrsInfo["SessionID"]=new AttributeInfo(typeof(System.Int32),"AttributeSessionID","108",false,false,true,false);
			attrsInfo["ThirdPartyDN"]=new AttributeInfo(typeof(System.String),"AttributeThirdPartyDN","28",false,false,true,false);
			attrsInfo["ThirdPartyDNRole"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole),"AttributeThirdPartyDNRole","31",false,false,true,false);
			attrsInfo["ThirdPartyQueue"]=new AttributeInfo(typeof(System.String),"AttributeThirdPartyQueue","29",false,false,true,false);
			attrsInfo["ThirdPartyTrunk"]=new AttributeInfo(typeof(System.Int32),"AttributeThirdPartyTrunk","30",false,false,true,false);
			attrsInfo["ThisDN"]=new AttributeInfo(typeof(System.String),"AttributeThisDN","20",false,false,true,false);
			attrsInfo["ThisDNRole"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole),"AttributeThisDNRole","23",false,false,true,false);
			attrsInfo["ThisQueue"]=new AttributeInfo(typeof(System.String),"AttributeThisQueue","21",false,false,true,false);
			attrsInfo["ThisTrunk"]=new AttributeInfo(typeof(System.Int32),"AttributeThisTrunk","22",false,false,true,false);
			attrsInfo["Timeout"]=new AttributeInfo(typeof(System.Int32),"AttributeTimeout","42",false,false,true,false);
			attrsInfo["TransferConnID"]=new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId),"AttributeTransferConnID","11",false,false,true,false);
			// Declared Int32, unlike NetworkCallID. A long assigned through the indexer under this
			// name throws, because that branch casts to Int32.
			attrsInfo["TransferredNetworkCallID"]=new AttributeInfo(typeof(System.Int32),"AttributeTransferredNetworkCallID","7",false,false,true,false);
			attrsInfo["TransferredNetworkNodeID"]=new AttributeInfo(typeof(System.Int32),"AttributeTransferredNetworkNodeID","8",false,false,true,false);
			attrsInfo["TreatmentParameters"]=new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection),"AttributeTreatmentParameters","84",false,false,true,false);
			attrsInfo["TreatmentType"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType),"AttributeTreatmentType","83",false,false,true,false);
			// UserData is the last codec-backed entry. Together with the nine above it, this entry
			// makes ten attributes whose getters consult the parser before the map.
			attrsInfo["UserData"]=new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection),"AttributeUserData","51",false,false,true,false);
			attrsInfo["UserEvent"]=new AttributeInfo(typeof(System.Int32),"AttributeUserEvent","58",false,false,true,false);
			attrsInfo["XReferenceID"]=new AttributeInfo(typeof(System.Int32),"AttributeXReferenceID","91",false,false,true,false);
			attrsInfo["CallUuid"]=new AttributeInfo(typeof(System.String),"AttributeCallUuid","141",false,false,true,false);
			attrsInfo["NewCallUuid"]=new AttributeInfo(typeof(System.String),"AttributeNewCallUuid","142",false,false,true,false);
			attrsInfo["OriginalCallUuid"]=new AttributeInfo(typeof(System.String),"AttributeOriginalCallUuid","143",false,false,true,false);
			attrsInfo["PartyUuid"]=new AttributeInfo(typeof(System.String),"AttributePartyUuid","145",false,false,true,false);
			attrsInfo["RefCallUuid"]=new AttributeInfo(typeof(System.String),"AttributeRefCallUuid","144",false,false,true,false);
			attrsInfo["Reliability"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.Reliability),"AttributeReliability","119",false,false,true,false);
			// ServerStartTime and EventSequenceNumber are the Int64 entries other than
			// NetworkCallID. Their getters and the indexer branches unbox or cast to Int64 to
			// match.
			attrsInfo["ServerStartTime"]=new AttributeInfo(typeof(System.Int64),"AttributeServerStartTime","147",false,false,true,false);
			attrsInfo["EventSequenceNumber"]=new AttributeInfo(typeof(System.Int64),"AttributeEventSequenceNumber","148",false,false,true,false);
			attrsInfo["MediaType"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MediaType),"AttributeMediaType","97",false,false,true,false);
			// LocalCallType and PropagatedCallType are both declared with the CallType enum,
			// matching the casts in their getters and indexer branches.
			attrsInfo["LocalCallType"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType),"AttributeLocalCallType","151",false,false,true,false);
			attrsInfo["PropagatedCallType"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType),"AttributePropagatedCallType","152",false,false,true,false);
			// SubscriptionID is the last entry built with the seven-argument AttributeInfo
			// constructor. The two entries after it use the five-argument overload.
			attrsInfo["SubscriptionID"]=new AttributeInfo(typeof(System.String),"AttributeSubscriptionID","150",false,false,true,false);
			// CallHistory and Time use a shorter AttributeInfo overload with an empty code, unlike
			// the numbered attributes above.
			attrsInfo["CallHistory"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo),"CallHistory","",false,true);
			attrsInfo["Time"]=new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.TimeStamp),"Time","",false,true);
		}
/// <summary>
/// Sets only Time. Every other getter falls back to the NullValues default, except the codec-backed
/// ones, which still decode from the lazy parser if it holds them.
/// </summary>
public EventTransactionStatusData(TimeStamp time) : this()
			{
				// Only this key is stored. Contains is therefore true for Time and for any name
				// the lazy parser holds, and false for everything else.
				properties["Time"]=time;
			}

		/// <summary>
		/// Every plain getter has this shape: test presence with Contains, return the map value
		/// cast to the property type, and otherwise return NullValues.GetDefault for that type,
		/// cast the same way.
		/// </summary>
		public override System.String  AccessNumber
{
			get
			{
				// Values are unboxed with an exact-type cast. A value of another type stored under
				// this key would throw InvalidCastException here.
				if (properties.Contains("AccessNumber"))
					return (System.String) properties["AccessNumber"];

				// The default is also cast to string, so whatever NullValues returns for the
				// string type must itself be a string or null for this line to succeed.
				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				// The setter adds or overwrites the key. Its parameter is typed, so a value stored
				// this way always matches the getter's cast.
				properties["AccessNumber"]=value;				
			}
}
		public override System.Int32  AddressInfoStatus
{
			get
			{
				// Unboxing needs the exact boxed type. A boxed long under this key throws
				// InvalidCastException rather than converting.
				if (properties.Contains("AddressInfoStatus"))
					return (System.Int32) properties["AddressInfoStatus"];

				// Same fallback for Int32. The NullValues result must be a boxed Int32, because
				// unboxing any other type here, null included, throws.
				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				// The value is boxed as Int32 when stored, so the next read unboxes it without
				// conversion. For example, setting 12 and reading back returns 12.
				properties["AddressInfoStatus"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.AddressInfoType  AddressInfoType
{
			get
			{
				// Enum getters work like the integer ones. A boxed AddressInfoType from the
				// setter, the constructor or the indexer unboxes directly.
				if (properties.Contains("AddressInfoType"))
					return (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType) properties["AddressInfoType"];

				return (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType));				
			}
			set
			{
				properties["AddressInfoType"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.AddressType  AddressType
{
			get
			{
				if (properties.Contains("AddressType"))
					return (Torravan.Platform.Voice.Protocols.TServer.AddressType) properties["AddressType"];

				return (Torravan.Platform.Voice.Protocols.TServer.AddressType) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressType));				
			}
			set
			{
				properties["AddressType"]=value;				
			}
}
		public override System.String  AgentID
{
			get
			{
				if (properties.Contains("AgentID"))
					return (System.String) properties["AgentID"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["AgentID"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode  AgentWorkMode
{
			get
			{
				if (properties.Contains("AgentWorkMode"))
					return (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode) properties["AgentWorkMode"];

				return (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode));				
			}
			set
			{
				properties["AgentWorkMode"]=value;				
			}
}
		public override System.String  ANI
{
			get
			{
				if (properties.Contains("ANI"))
					return (System.String) properties["ANI"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["ANI"]=value;				
			}
}
		public override System.String  ApplicationName
{
			get
			{
				if (properties.Contains("ApplicationName"))
					return (System.String) properties["ApplicationName"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["ApplicationName"]=value;				
			}
}
		public override System.Int32  CallID
{
			get
			{
				// Example: after the Time-only constructor, CallID has no key, so this test fails
				// and the Int32 default from NullValues is returned. After CallID = 7, the key
				// exists and 7 comes back.
				if (properties.Contains("CallID"))
					return (System.Int32) properties["CallID"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["CallID"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.CallInfoType  CallInfoType
{
			get
			{
				if (properties.Contains("CallInfoType"))
					return (Torravan.Platform.Voice.Protocols.TServer.CallInfoType) properties["CallInfoType"];

				return (Torravan.Platform.Voice.Protocols.TServer.CallInfoType) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallInfoType));				
			}
			set
			{
				properties["CallInfoType"]=value;				
			}
}
		public override System.Int32  CallState
{
			get
			{
				if (properties.Contains("CallState"))
					return (System.Int32) properties["CallState"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["CallState"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.CallType  CallType
{
			get
			{
				if (properties.Contains("CallType"))
					return (Torravan.Platform.Voice.Protocols.TServer.CallType) properties["CallType"];

				return (Torravan.Platform.Voice.Protocols.TServer.CallType) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType));				
			}
			set
			{
				properties["CallType"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.EventMask  Capabilities
{
			get
			{
				// Decode only when still encoded and not yet in the map. A value set through the
				// setter therefore takes precedence and is never overwritten by the encoded one.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
					lazyParser.Parse("Capabilities");

				// Parse is expected to put the decoded value into the map. If it does not, the
				// default below is returned.
				if (properties.Contains("Capabilities"))
					return (Torravan.Platform.Voice.Protocols.TServer.EventMask) properties["Capabilities"];

				// Fallback when no value is stored and none was decoded: the NullValues default is
				// cast to EventMask, which requires that default to be an EventMask.
				return (Torravan.Platform.Voice.Protocols.TServer.EventMask) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.EventMask));				
			}
			set
			{
				properties["Capabilities"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.Cause  Cause
{
			get
			{
				// Cause has no lazy step because its attrsInfo entry is a plain AttributeInfo.
				// Only the ten codec-backed attributes get the parse branch.
				if (properties.Contains("Cause"))
					return (Torravan.Platform.Voice.Protocols.TServer.Cause) properties["Cause"];

				return (Torravan.Platform.Voice.Protocols.TServer.Cause) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.Cause));				
			}
			set
			{
				properties["Cause"]=value;				
			}
}
		public override System.Int32  ClientID
{
			get
			{
				if (properties.Contains("ClientID"))
					return (System.Int32) properties["ClientID"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["ClientID"]=value;				
			}
}
		public override System.String  CollectedDigits
{
			get
			{
				if (properties.Contains("CollectedDigits"))
					return (System.String) properties["CollectedDigits"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["CollectedDigits"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId  ConnID
{
			get
			{
				// Same decode-once rule: the first read moves the ConnID value into the map, and
				// later reads use the map only.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
					lazyParser.Parse("ConnID");

				if (properties.Contains("ConnID"))
					return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["ConnID"];

				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));				
			}
			set
			{
				// A null stored through this setter is still a present key. It therefore also
				// stops the getter from decoding an encoded ConnID.
				properties["ConnID"]=value;				
			}
}
		public override System.String  CustomerID
{
			get
			{
				if (properties.Contains("CustomerID"))
					return (System.String) properties["CustomerID"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["CustomerID"]=value;				
			}
}
		public override System.String  DNIS
{
			get
			{
				if (properties.Contains("DNIS"))
					return (System.String) properties["DNIS"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["DNIS"]=value;				
			}
}
		public override System.Int32  ErrorCode
{
			get
			{
				// ErrorCode and ErrorMessage are independent keys. Setting one never fills the
				// other, so an ErrorCode can be present while ErrorMessage still returns its
				// default.
				if (properties.Contains("ErrorCode"))
					return (System.Int32) properties["ErrorCode"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["ErrorCode"]=value;				
			}
}
		public override System.String  ErrorMessage
{
			get
			{
				if (properties.Contains("ErrorMessage"))
					return (System.String) properties["ErrorMessage"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["ErrorMessage"]=value;				
			}
}
		public override Torravan.Platform.Commons.Collections.KeyValueCollection  Extensions
{
			get
			{
				// Both conditions matter. Without the HasAttribute test, Parse would be asked for
				// a name the parser lacks. Without the Contains test, every read would call Parse
				// again and could replace a value the caller set.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
					lazyParser.Parse("Extensions");

				if (properties.Contains("Extensions"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["Extensions"];

				return (Torravan.Platform.Commons.Collections.KeyValueCollection) NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));				
			}
			set
			{
				// Writing here does not remove the encoded copy from the parser, so Contains stays
				// true for Extensions through either source.
				properties["Extensions"]=value;				
			}
}
		public override System.Int32  FileHandle
{
			get
			{
				if (properties.Contains("FileHandle"))
					return (System.Int32) properties["FileHandle"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["FileHandle"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId  FirstTransferConnID
{
			get
			{
				// Decoding happens only on the first read that finds FirstTransferConnID missing
				// from the map. Later reads and the indexer take the stored value.
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
					lazyParser.Parse("FirstTransferConnID");

				if (properties.Contains("FirstTransferConnID"))
					return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["FirstTransferConnID"];

				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));				
			}
			set
			{
				properties["FirstTransferConnID"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.ForwardMode  ForwardMode
{
			get
			{
				if (properties.Contains("ForwardMode"))
					return (Torravan.Platform.Voice.Protocols.TServer.ForwardMode) properties["ForwardMode"];

				return (Torravan.Platform.Voice.Protocols.TServer.ForwardMode) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode));				
			}
			set
			{
				properties["ForwardMode"]=value;				
			}
}
		public override System.String  HomeLocation
{
			get
			{
				if (properties.Contains("HomeLocation"))
					return (System.String) properties["HomeLocation"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["HomeLocation"]=value;				
			}
}
		public override System.Int32  LastCollectedDigit
{
			get
			{
				if (properties.Contains("LastCollectedDigit"))
					return (System.Int32) properties["LastCollectedDigit"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["LastCollectedDigit"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId  LastTransferConnID
{
			get
			{
				// Reading LastTransferConnID does not touch FirstTransferConnID. Each name is
				// parsed separately, and only on its own first read.
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
					lazyParser.Parse("LastTransferConnID");

				if (properties.Contains("LastTransferConnID"))
					return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["LastTransferConnID"];

				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));				
			}
			set
			{
				properties["LastTransferConnID"]=value;				
			}
}
		public override System.String  Location
{
			get
			{
				if (properties.Contains("Location"))
					return (System.String) properties["Location"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["Location"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.LocationInfoType  LocationInfoType
{
			get
			{
				if (properties.Contains("LocationInfoType"))
					return (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType) properties["LocationInfoType"];

				return (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType));				
			}
			set
			{
				properties["LocationInfoType"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.MakeCallType  MakeCallType
{
			get
			{
				if (properties.Contains("MakeCallType"))
					return (Torravan.Platform.Voice.Protocols.TServer.MakeCallType) properties["MakeCallType"];

				return (Torravan.Platform.Voice.Protocols.TServer.MakeCallType) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MakeCallType));				
			}
			set
			{
				properties["MakeCallType"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType  MonitorNextCallType
{
			get
			{
				if (properties.Contains("MonitorNextCallType"))
					return (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType) properties["MonitorNextCallType"];

				return (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType));				
			}
			set
			{
				properties["MonitorNextCallType"]=value;				
			}
}
		/// <summary>
		/// Stored as Int64. A boxed Int32 under this key, for example 5, fails the unbox here even
		/// though 5 fits.
		/// </summary>
		public override System.Int64  NetworkCallID
{
			get
			{
				if (properties.Contains("NetworkCallID"))
					return (System.Int64) properties["NetworkCallID"];

				return (System.Int64) NullValues.GetDefault(typeof(System.Int64));				
			}
			set
			{
				// The long parameter means a value assigned through this property is always boxed
				// as Int64. For example, 5 is stored as 5L and reads back without error.
				properties["NetworkCallID"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.NetworkCallState  NetworkCallState
{
			get
			{
				if (properties.Contains("NetworkCallState"))
					return (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState) properties["NetworkCallState"];

				return (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState));				
			}
			set
			{
				properties["NetworkCallState"]=value;				
			}
}
		public override System.String  NetworkDestDN
{
			get
			{
				if (properties.Contains("NetworkDestDN"))
					return (System.String) properties["NetworkDestDN"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["NetworkDestDN"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.NetworkDestState  NetworkDestState
{
			get
			{
				if (properties.Contains("NetworkDestState"))
					return (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState) properties["NetworkDestState"];

				return (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState));				
			}
			set
			{
				properties["NetworkDestState"]=value;				
			}
}
		public override System.Int32  NetworkNodeID
{
			get
			{
				if (properties.Contains("NetworkNodeID"))
					return (System.Int32) properties["NetworkNodeID"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["NetworkNodeID"]=value;				
			}
}
		public override System.String  NetworkOrigDN
{
			get
			{
				if (properties.Contains("NetworkOrigDN"))
					return (System.String) properties["NetworkOrigDN"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["NetworkOrigDN"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole  NetworkPartyRole
{
			get
			{
				if (properties.Contains("NetworkPartyRole"))
					return (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole) properties["NetworkPartyRole"];

				return (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole));				
			}
			set
			{
				properties["NetworkPartyRole"]=value;				
			}
}
		public override System.String  OtherDN
{
			get
			{
				if (properties.Contains("OtherDN"))
					return (System.String) properties["OtherDN"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["OtherDN"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.DNRole  OtherDNRole
{
			get
			{
				if (properties.Contains("OtherDNRole"))
					return (Torravan.Platform.Voice.Protocols.TServer.DNRole) properties["OtherDNRole"];

				return (Torravan.Platform.Voice.Protocols.TServer.DNRole) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole));				
			}
			set
			{
				properties["OtherDNRole"]=value;				
			}
}
		public override System.String  OtherQueue
{
			get
			{
				if (properties.Contains("OtherQueue"))
					return (System.String) properties["OtherQueue"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["OtherQueue"]=value;				
			}
}
		public override System.Int32  OtherTrunk
{
			get
			{
				if (properties.Contains("OtherTrunk"))
					return (System.Int32) properties["OtherTrunk"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["OtherTrunk"]=value;				
			}
}
		public override System.String  Place
{
			get
			{
				if (properties.Contains("Place"))
					return (System.String) properties["Place"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["Place"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId  PreviousConnID
{
			get
			{
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
					lazyParser.Parse("PreviousConnID");

				if (properties.Contains("PreviousConnID"))
					return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["PreviousConnID"];

				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));				
			}
			set
			{
				properties["PreviousConnID"]=value;				
			}
}
		public override System.Int32  PrivateMsgID
{
			get
			{
				if (properties.Contains("PrivateMsgID"))
					return (System.Int32) properties["PrivateMsgID"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["PrivateMsgID"]=value;				
			}
}
		public override Torravan.Platform.Commons.Collections.KeyValueCollection  Reasons
{
			get
			{
				// Reasons decodes with KeyValueCodec, as its attrsInfo entry declares, the first
				// time this getter runs without a stored value.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
					lazyParser.Parse("Reasons");

				if (properties.Contains("Reasons"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["Reasons"];

				return (Torravan.Platform.Commons.Collections.KeyValueCollection) NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));				
			}
			set
			{
				properties["Reasons"]=value;				
			}
}
		public override System.String  RemoteDN
{
			get
			{
				if (properties.Contains("RemoteDN"))
					return (System.String) properties["RemoteDN"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["RemoteDN"]=value;				
			}
}
		/// <summary>
		/// Present in attrsInfo but never set by any constructor. It reaches the map through this
		/// setter, the indexer or UpdateReference.
		/// </summary>
		public override System.Int32  ReferenceID
{
			get
			{
				// RetrieveReference calls this getter only after checking that the key exists, so
				// on that path the default below is never reached.
				if (properties.Contains("ReferenceID"))
					return (System.Int32) properties["ReferenceID"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				// UpdateReference writes through this setter, so a restored reference is stored as
				// a boxed Int32 like any other assignment.
				properties["ReferenceID"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.ServerRole  RegistrationCode
{
			get
			{
				if (properties.Contains("RegistrationCode"))
					return (Torravan.Platform.Voice.Protocols.TServer.ServerRole) properties["RegistrationCode"];

				return (Torravan.Platform.Voice.Protocols.TServer.ServerRole) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole));				
			}
			set
			{
				properties["RegistrationCode"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.RouteType  RouteType
{
			get
			{
				if (properties.Contains("RouteType"))
					return (Torravan.Platform.Voice.Protocols.TServer.RouteType) properties["RouteType"];

				return (Torravan.Platform.Voice.Protocols.TServer.RouteType) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.RouteType));				
			}
			set
			{
				properties["RouteType"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.ServerRole  ServerRole
{
			get
			{
				// Reads only its own key. RegistrationCode holds a value of the same enum type
				// under a different key, and the two are never synchronized.
				if (properties.Contains("ServerRole"))
					return (Torravan.Platform.Voice.Protocols.TServer.ServerRole) properties["ServerRole"];

				return (Torravan.Platform.Voice.Protocols.TServer.ServerRole) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole));				
			}
			set
			{
				properties["ServerRole"]=value;				
			}
}
		public override System.String  ServerVersion
{
			get
			{
				if (properties.Contains("ServerVersion"))
					return (System.String) properties["ServerVersion"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["ServerVersion"]=value;				
			}
}
		public override System.String  ServerXCapabilities
{
			get
			{
				// A plain string read from the map. It is unrelated to the codec-backed
				// Capabilities mask and never goes through the parser.
				if (properties.Contains("ServerXCapabilities"))
					return (System.String) properties["ServerXCapabilities"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["ServerXCapabilities"]=value;				
			}
}
		public override System.Int32  SessionID
{
			get
			{
				if (properties.Contains("SessionID"))
					return (System.Int32) properties["SessionID"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["SessionID"]=value;				
			}
}
		public override System.String  ThirdPartyDN
{
			get
			{
				if (properties.Contains("ThirdPartyDN"))
					return (System.String) properties["ThirdPartyDN"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["ThirdPartyDN"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.DNRole  ThirdPartyDNRole
{
			get
			{
				if (properties.Contains("ThirdPartyDNRole"))
					return (Torravan.Platform.Voice.Protocols.TServer.DNRole) properties["ThirdPartyDNRole"];

				return (Torravan.Platform.Voice.Protocols.TServer.DNRole) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole));				
			}
			set
			{
				properties["ThirdPartyDNRole"]=value;				
			}
}
		public override System.String  ThirdPartyQueue
{
			get
			{
				if (properties.Contains("ThirdPartyQueue"))
					return (System.String) properties["ThirdPartyQueue"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["ThirdPartyQueue"]=value;				
			}
}
		public override System.Int32  ThirdPartyTrunk
{
			get
			{
				if (properties.Contains("ThirdPartyTrunk"))
					return (System.Int32) properties["ThirdPartyTrunk"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["ThirdPartyTrunk"]=value;				
			}
}
		public override System.String  ThisDN
{
			get
			{
				if (properties.Contains("ThisDN"))
					return (System.String) properties["ThisDN"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["ThisDN"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.DNRole  ThisDNRole
{
			get
			{
				// ThisDNRole, OtherDNRole and ThirdPartyDNRole all unbox to DNRole but use
				// separate keys, so each party's role is read independently.
				if (properties.Contains("ThisDNRole"))
					return (Torravan.Platform.Voice.Protocols.TServer.DNRole) properties["ThisDNRole"];

				return (Torravan.Platform.Voice.Protocols.TServer.DNRole) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole));				
			}
			set
			{
				properties["ThisDNRole"]=value;				
			}
}
		public override System.String  ThisQueue
{
			get
			{
				if (properties.Contains("ThisQueue"))
					return (System.String) properties["ThisQueue"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["ThisQueue"]=value;				
			}
}
		public override System.Int32  ThisTrunk
{
			get
			{
				if (properties.Contains("ThisTrunk"))
					return (System.Int32) properties["ThisTrunk"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["ThisTrunk"]=value;				
			}
}
		public override System.Int32  Timeout
{
			get
			{
				// Returns the stored int as is, with no unit conversion or range check. A stored
				// -1 is read back as -1.
				if (properties.Contains("Timeout"))
					return (System.Int32) properties["Timeout"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["Timeout"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId  TransferConnID
{
			get
			{
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
					lazyParser.Parse("TransferConnID");

				if (properties.Contains("TransferConnID"))
					return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["TransferConnID"];

				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));				
			}
			set
			{
				properties["TransferConnID"]=value;				
			}
}
		public override System.Int32  TransferredNetworkCallID
{
			get
			{
				if (properties.Contains("TransferredNetworkCallID"))
					return (System.Int32) properties["TransferredNetworkCallID"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["TransferredNetworkCallID"]=value;				
			}
}
		public override System.Int32  TransferredNetworkNodeID
{
			get
			{
				if (properties.Contains("TransferredNetworkNodeID"))
					return (System.Int32) properties["TransferredNetworkNodeID"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["TransferredNetworkNodeID"]=value;				
			}
}
		public override Torravan.Platform.Commons.Collections.KeyValueCollection  TreatmentParameters
{
			get
			{
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
					lazyParser.Parse("TreatmentParameters");

				if (properties.Contains("TreatmentParameters"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["TreatmentParameters"];

				return (Torravan.Platform.Commons.Collections.KeyValueCollection) NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));				
			}
			set
			{
				properties["TreatmentParameters"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.TreatmentType  TreatmentType
{
			get
			{
				if (properties.Contains("TreatmentType"))
					return (Torravan.Platform.Voice.Protocols.TServer.TreatmentType) properties["TreatmentType"];

				return (Torravan.Platform.Voice.Protocols.TServer.TreatmentType) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType));				
			}
			set
			{
				properties["TreatmentType"]=value;				
			}
}
		public override Torravan.Platform.Commons.Collections.KeyValueCollection  UserData
{
			get
			{
				// Example: the parser holds UserData and the map does not. Contains("UserData") is
				// true, this read calls Parse, and from then on the map answers both this getter
				// and the indexer.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
					lazyParser.Parse("UserData");

				if (properties.Contains("UserData"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection) properties["UserData"];

				return (Torravan.Platform.Commons.Collections.KeyValueCollection) NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));				
			}
			set
			{
				// Assigning here before any read means the encoded UserData in the parser is never
				// decoded by this getter. The assigned collection is what every later read
				// returns.
				properties["UserData"]=value;				
			}
}
		public override System.Int32  UserEvent
{
			get
			{
				if (properties.Contains("UserEvent"))
					return (System.Int32) properties["UserEvent"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["UserEvent"]=value;				
			}
}
		public override System.Int32  XReferenceID
{
			get
			{
				// XReferenceID is a separate key from ReferenceID. Reading or setting one never
				// affects the other, and RetrieveReference looks only at ReferenceID.
				if (properties.Contains("XReferenceID"))
					return (System.Int32) properties["XReferenceID"];

				return (System.Int32) NullValues.GetDefault(typeof(System.Int32));				
			}
			set
			{
				properties["XReferenceID"]=value;				
			}
}
		public override System.String  CallUuid
{
			get
			{
				// The five uuid strings are independent keys. None is derived from another here,
				// so each must be set on its own.
				if (properties.Contains("CallUuid"))
					return (System.String) properties["CallUuid"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["CallUuid"]=value;				
			}
}
		public override System.String  NewCallUuid
{
			get
			{
				if (properties.Contains("NewCallUuid"))
					return (System.String) properties["NewCallUuid"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["NewCallUuid"]=value;				
			}
}
		public override System.String  OriginalCallUuid
{
			get
			{
				if (properties.Contains("OriginalCallUuid"))
					return (System.String) properties["OriginalCallUuid"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["OriginalCallUuid"]=value;				
			}
}
		public override System.String  PartyUuid
{
			get
			{
				if (properties.Contains("PartyUuid"))
					return (System.String) properties["PartyUuid"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["PartyUuid"]=value;				
			}
}
		public override System.String  RefCallUuid
{
			get
			{
				if (properties.Contains("RefCallUuid"))
					return (System.String) properties["RefCallUuid"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["RefCallUuid"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.Reliability  Reliability
{
			get
			{
				if (properties.Contains("Reliability"))
					return (Torravan.Platform.Voice.Protocols.TServer.Reliability) properties["Reliability"];

				return (Torravan.Platform.Voice.Protocols.TServer.Reliability) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.Reliability));				
			}
			set
			{
				properties["Reliability"]=value;				
			}
}
		public override System.Int64  ServerStartTime
{
			get
			{
				// Unboxed as Int64, like NetworkCallID. The long constructor parameter, the setter
				// and the indexer branch all store an Int64.
				if (properties.Contains("ServerStartTime"))
					return (System.Int64) properties["ServerStartTime"];

				return (System.Int64) NullValues.GetDefault(typeof(System.Int64));				
			}
			set
			{
				properties["ServerStartTime"]=value;				
			}
}
		public override System.Int64  EventSequenceNumber
{
			get
			{
				if (properties.Contains("EventSequenceNumber"))
					return (System.Int64) properties["EventSequenceNumber"];

				return (System.Int64) NullValues.GetDefault(typeof(System.Int64));				
			}
			set
			{
				properties["EventSequenceNumber"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.MediaType  MediaType
{
			get
			{
				if (properties.Contains("MediaType"))
					return (Torravan.Platform.Voice.Protocols.TServer.MediaType) properties["MediaType"];

				return (Torravan.Platform.Voice.Protocols.TServer.MediaType) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MediaType));				
			}
			set
			{
				properties["MediaType"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.CallType  LocalCallType
{
			get
			{
				if (properties.Contains("LocalCallType"))
					return (Torravan.Platform.Voice.Protocols.TServer.CallType) properties["LocalCallType"];

				return (Torravan.Platform.Voice.Protocols.TServer.CallType) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType));				
			}
			set
			{
				properties["LocalCallType"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.CallType  PropagatedCallType
{
			get
			{
				if (properties.Contains("PropagatedCallType"))
					return (Torravan.Platform.Voice.Protocols.TServer.CallType) properties["PropagatedCallType"];

				return (Torravan.Platform.Voice.Protocols.TServer.CallType) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType));				
			}
			set
			{
				properties["PropagatedCallType"]=value;				
			}
}
		public override System.String  SubscriptionID
{
			get
			{
				if (properties.Contains("SubscriptionID"))
					return (System.String) properties["SubscriptionID"];

				return (System.String) NullValues.GetDefault(typeof(System.String));				
			}
			set
			{
				properties["SubscriptionID"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo  CallHistory
{
			get
			{
				// No indexer branch writes CallHistory. The key reaches the map only through the
				// long constructor, this setter or direct use of Properties.
				if (properties.Contains("CallHistory"))
					return (Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo) properties["CallHistory"];

				return (Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo));				
			}
			set
			{
				properties["CallHistory"]=value;				
			}
}
		public override Torravan.Platform.Voice.Protocols.TServer.TimeStamp  Time
{
			get
			{
				// Time is the only key the Time-only constructor stores. For such objects this
				// test succeeds while most other getters fall back to defaults.
				if (properties.Contains("Time"))
					return (Torravan.Platform.Voice.Protocols.TServer.TimeStamp) properties["Time"];

				return (Torravan.Platform.Voice.Protocols.TServer.TimeStamp) NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.TimeStamp));				
			}
			set
			{
				properties["Time"]=value;				
			}
}

			/// <summary>
			/// Exposes the live map, not a copy, so callers' changes bypass the typed setters and
			/// their casts.
			/// </summary>
			public IDictionary Properties
			{
				// Removing a key through this map makes its getter fall back to the default again.
				// For a codec-backed key, the next read may decode from the parser once more.
				get { return properties; }
			}

			/// <summary>
			/// Returns the shared static table. Changes through it affect every instance.
			/// </summary>
			public IDictionary AttrsInfo
			{
				// Every instance returns the same Hashtable object, so AttrsInfo from two
				// instances compares equal by reference.
				get { return attrsInfo; }
			}
		
			Endpoint IEndpointSupport.Endpoint
			{
				// Explicit interface implementation: the getter returns the inherited Endpoint,
				// and the setter assigns the inherited end_point field directly.
				get { return Endpoint; }
				set { end_point = value; }
			}

			public void SetProtocolDescription(ProtocolDescription pd)
			{
				// Overwrites any description stored before. A null argument is stored as is.
				this.protocolDescr = pd;
			}

			public void SetProtocolId(int prot_id)
			{
				// Overwrites the inherited protId with the given id and performs no range check,
				// so any int, negative included, is kept.
				this.protId = prot_id;
			}

		private ArrayList packagers;
		
		public IList CustomPackagers
			{
				get
				{
					// Returns the packagers field itself, not a copy.
					return packagers;
				}
			}
			
		/// <summary>
		/// Returns null when ReferenceID was never stored, so callers can tell "unset" apart from a
		/// stored 0, which the ReferenceID getter could not show.
		/// </summary>
		public object RetrieveReference()
			{
			  // Presence is tested on the map only. The lazy parser is not consulted, since
			  // ReferenceID has a plain AttributeInfo entry and no codec.
			  if (!properties.Contains("ReferenceID"))
			    return null;
			  // Boxes the Int32, so UpdateReference can unbox the same object back.
			  return (this.ReferenceID);
			}

		/// <summary>
		/// Null means "no reference" and leaves any stored ReferenceID untouched.
		/// </summary>
		public void UpdateReference(object reference)
			{
			  // Example: calling UpdateReference(RetrieveReference()) on an object whose
			  // ReferenceID is 9 stores 9 again. On an object with no ReferenceID, it passes null
			  // and changes nothing.
			  if (reference == null)
			    return;
			  // The reference must be a boxed Int32. A boxed long or a string throws
			  // InvalidCastException.
			  this.ReferenceID = (System.Int32) reference;
			}

		/// <summary>
		/// Untyped access by attribute name, used where the name is known only at run time.
		/// </summary>
		public override object this[string name]
			{
				// Unlike the typed getters, this path never falls back to NullValues. A missing
				// attribute yields null even for value types such as CallID.
				get
				{
				  // Already stored values win, even if the lazy parser still holds an encoded
				  // copy.
				  if (properties.Contains(name))
				    return properties[name];
				  // Decodes on demand. If the name is neither stored nor encoded, the map lookup
				  // below yields null and nothing throws.
				  if (lazyParser.HasAttribute(name))
				    lazyParser.Parse(name);
				  return properties[name];
				}
				// The setter writes only to the map, never to the lazy parser. An encoded copy of
				// the same attribute stays in the parser, and Contains remains true for it.
				set
				{
				  					// Each branch casts to the attribute's declared type, so a
				  					// wrongly typed value throws here instead of failing later in
				  					// a getter's unbox. Example: assigning a boxed int to
				  					// "NetworkCallID" throws, because it must be a boxed long.
				  					if (string.Compare(name, "AccessNumber")==0)
					{
						// A null value passes this string cast and is stored as a present null. A
						// non-string value throws InvalidCastException before the map is touched.
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					// Branches compare names with a culture-sensitive string.Compare, one after
					// another. The first match stores the value and returns.
					if (string.Compare(name, "AddressInfoStatus")==0)
					{
						// Unboxing to Int32 takes a boxed Int32. A boxed short 3 throws
						// InvalidCastException, a null throws NullReferenceException, and in both
						// cases the map is unchanged.
						properties[name]=(System.Int32) value;
                                                                                                // Each return ends the chain right after storing, so
                                                                                                // a matched name never reaches the later
                                                                                                // comparisons.
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "AddressInfoType")==0)
					{
						// Enum branches unbox to the enum type, so the stored object is a boxed
						// enum that the typed getter can unbox without conversion.
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "AddressType")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.AddressType) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "AgentID")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "AgentWorkMode")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ANI")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ApplicationName")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "CallID")==0)
					{
						// Example: this["CallID"] = 42 stores a boxed 42, and CallID then returns
						// 42. this["callid"] = 42 matches no branch, because the comparison is
						// case-sensitive, so nothing is stored.
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "CallInfoType")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.CallInfoType) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "CallState")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "CallType")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.CallType) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "Capabilities")==0)
					{
						// Storing Capabilities by name marks the key present, so the typed getter
						// stops decoding the parser's copy from then on.
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.EventMask) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "Cause")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.Cause) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ClientID")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "CollectedDigits")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ConnID")==0)
					{
						// Setting ConnID by name has the same effect as the typed setter. The
						// value enters the map, and the getter no longer decodes the encoded form.
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "CustomerID")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "DNIS")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ErrorCode")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ErrorMessage")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "Extensions")==0)
					{
						// A null collection passes this cast and becomes a present null. The
						// Extensions getter returns that null from then on.
						properties[name]=(Torravan.Platform.Commons.Collections.KeyValueCollection) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "FileHandle")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "FirstTransferConnID")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ForwardMode")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.ForwardMode) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "HomeLocation")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "LastCollectedDigit")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "LastTransferConnID")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "Location")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "LocationInfoType")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "MakeCallType")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.MakeCallType) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "MonitorNextCallType")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "NetworkCallID")==0)
					{
						properties[name]=(System.Int64) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "NetworkCallState")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "NetworkDestDN")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "NetworkDestState")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "NetworkNodeID")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "NetworkOrigDN")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "NetworkPartyRole")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "OtherDN")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "OtherDNRole")==0)
					{
						// The DNRole cast is used for three names: OtherDNRole here, and
						// ThirdPartyDNRole and ThisDNRole below. Each branch stores under its own
						// name.
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.DNRole) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "OtherQueue")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "OtherTrunk")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "Place")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "PreviousConnID")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "PrivateMsgID")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "Reasons")==0)
					{
						properties[name]=(Torravan.Platform.Commons.Collections.KeyValueCollection) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "RemoteDN")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ReferenceID")==0)
					{
						// Setting ReferenceID by name makes RetrieveReference return it
						// afterwards. The value must be a boxed Int32, as in UpdateReference.
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "RegistrationCode")==0)
					{
						// RegistrationCode casts to ServerRole, the same cast the ServerRole
						// branch uses. Only the key differs.
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.ServerRole) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "RouteType")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.RouteType) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ServerRole")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.ServerRole) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ServerVersion")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ServerXCapabilities")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "SessionID")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ThirdPartyDN")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ThirdPartyDNRole")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.DNRole) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ThirdPartyQueue")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ThirdPartyTrunk")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ThisDN")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ThisDNRole")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.DNRole) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ThisQueue")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ThisTrunk")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "Timeout")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "TransferConnID")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "TransferredNetworkCallID")==0)
					{
						// TransferredNetworkCallID is cast to Int32, unlike NetworkCallID, so the
						// two call ids need different boxed types when set by name.
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "TransferredNetworkNodeID")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "TreatmentParameters")==0)
					{
						properties[name]=(Torravan.Platform.Commons.Collections.KeyValueCollection) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "TreatmentType")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.TreatmentType) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "UserData")==0)
					{
						// Setting UserData by name leaves the parser as it is. The map copy simply
						// takes precedence on every later read.
						properties[name]=(Torravan.Platform.Commons.Collections.KeyValueCollection) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "UserEvent")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "XReferenceID")==0)
					{
						properties[name]=(System.Int32) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "CallUuid")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "NewCallUuid")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "OriginalCallUuid")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "PartyUuid")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "RefCallUuid")==0)
					{
						properties[name]=(System.String) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "Reliability")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.Reliability) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "ServerStartTime")==0)
					{
						// ServerStartTime also needs a boxed long. 1000L is stored, while 1000
						// passed as an int throws before anything is stored.
						properties[name]=(System.Int64) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "EventSequenceNumber")==0)
					{
						properties[name]=(System.Int64) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "MediaType")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.MediaType) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "LocalCallType")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.CallType) value;
                                                                                                return;
                                                                            					}
					if (string.Compare(name, "PropagatedCallType")==0)
					{
						properties[name]=(Torravan.Platform.Voice.Protocols.TServer.CallType) value;
                                                                                                return;
                                                                            					}
					// A name that matches none of the branches, such as "Time" or "CallHistory",
					// leaves the map unchanged.
					if (string.Compare(name, "SubscriptionID")==0)
					{
						// No return is needed here because the setter ends after this branch.
						properties[name]=(System.String) value;
                                        }                               
                }
        }
		
        /// <summary>
        /// True for attributes still waiting in encoded form, so a name can be reported as present
        /// before it has been decoded into the map.
        /// </summary>
        public override bool Contains(string name)
        {
            // The map is checked first, and the parser is asked only when the key is absent. If
            // the parser reports a name whose typed getter has no parse branch, Contains is true
            // while that getter still returns its default.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }
        
        /// <summary>
        /// Formatting goes through the shared helper. hide and truncate are passed on unchanged.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
          // The whole object is handed to ToStringHelper, so the text is built from the instance's
          // state at the moment of the call.
          return Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
        }	
	}
}
#pragma warning restore 1591
