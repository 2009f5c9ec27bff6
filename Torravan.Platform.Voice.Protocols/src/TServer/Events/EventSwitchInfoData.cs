/*
 * Holds the attributes of one switch-information event in a string-keyed dictionary and exposes
 * them through typed overriding properties, a name-based indexer, and interface members that hand
 * the framework the raw table, the endpoint, the protocol metadata and a reference number. Values
 * come in through the constructors and setters, which write straight into the dictionary, or on
 * demand from a CodecLazyParser built over this instance. For the ten attributes whose static
 * description carries a codec, and for any name read through the indexer, a read that finds no
 * stored value asks the parser to decode it first, then reads the dictionary again. The static
 * description table uses the same keys as the dictionary and is shared by every instance. When a
 * key is absent, the typed getters fall back to NullValues defaults, while the indexer returns
 * null.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Static fields belong to the type, not to an instance, so attrsInfo is never part of a
	/// serialized instance; the static constructor fills it again in each process that loads the
	/// type.
	/// </summary>
	[Serializable]
	internal sealed class EventSwitchInfoData : EventSwitchInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Description table keyed by the same strings as properties. It is filled once by the
		/// static constructor and handed out by reference through AttrsInfo, so a change made
		/// through any instance's AttrsInfo is seen by all of them.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Created in the parameterless constructor with this instance as its argument. Both other
		/// constructors chain to this(), so the field is set before any getter, Contains or the
		/// indexer can use it.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Returns the same parser object that the lazy getters, the indexer getter and Contains
		/// consult, so its state as seen here is exactly what those members act on.
		/// </summary>
		public CodecLazyParser LazyParser {
			get { return lazyParser; }
		}

		/// <summary>
		/// Read only by CustomPackagers and not assigned anywhere in this class after its null
		/// initializer.
		/// </summary>
		private ArrayList packagers = null;

		/// <summary>
		/// Hands the enum type and raw integer to TServerEnumDescription and returns its answer
		/// unchanged; no state of this instance takes part, so the result for a given pair does not
		/// depend on which event it is called on.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Single backing store for every attribute value, keyed by property name with ordinal
		/// case-sensitive matching. HybridDictionary starts as a small list and switches to a hash
		/// table as entries grow, which suits events carrying few attributes. It keeps null values
		/// as real entries, so Contains can be true for a key whose value is null.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Produces an empty event: no keys are stored, so each typed getter returns its NullValues
		/// default until a setter, the indexer or the lazy parser supplies a value.
		/// </summary>
		public EventSwitchInfoData()
		{
			// The instance field initializer for properties has already run by this point, so the
			// parser receives an owner whose dictionary exists, even though it is still empty.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores every argument under its property key, null references and zero values included.
		/// Afterwards, Contains and the typed getters treat every listed key as present. A null
		/// agentID, for example, makes AgentID return null rather than the NullValues default. The
		/// ten lazily parsed attributes never consult the parser here, because the key is already
		/// stored. ReferenceID has no parameter, so RetrieveReference returns null until it is set.
		/// </summary>
		public EventSwitchInfoData(String accessNumber, Int32 addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, String agentID, AgentWorkMode agentWorkMode, String aNI, String applicationName, Int32 callID, CallInfoType callInfoType, Int32 callState, CallType callType, EventMask capabilities, Cause cause, Int32 clientID, String collectedDigits, ConnectionId connID, String customerID, String dNIS, Int32 errorCode, String errorMessage, KeyValueCollection extensions, Int32 fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, String homeLocation, Int32 lastCollectedDigit, ConnectionId lastTransferConnID, String location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, Int64 networkCallID, NetworkCallState networkCallState, String networkDestDN, NetworkDestState networkDestState, Int32 networkNodeID, String networkOrigDN, NetworkPartyRole networkPartyRole, String otherDN, DNRole otherDNRole, String otherQueue, Int32 otherTrunk, String place, ConnectionId previousConnID, Int32 privateMsgID, KeyValueCollection reasons, String remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, String serverVersion, String serverXCapabilities, Int32 sessionID, String thirdPartyDN, DNRole thirdPartyDNRole, String thirdPartyQueue, Int32 thirdPartyTrunk, String thisDN, DNRole thisDNRole, String thisQueue, Int32 thisTrunk, Int32 timeout, ConnectionId transferConnID, Int32 transferredNetworkCallID, Int32 transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, Int32 userEvent, Int32 xReferenceID, String callUuid, String newCallUuid, String originalCallUuid, String partyUuid, String refCallUuid, Reliability reliability, Int64 serverStartTime, Int64 eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, String subscriptionID, CallHistoryInfo callHistory, TimeStamp time) : this()
		{
			// Each key written here must match the string its getter reads; a misspelt key would
			// leave the getter returning its default while the stray entry still showed up in
			// Properties.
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
			// Storing connID here, even when it is null, shadows anything the lazy parser could
			// decode for ConnID, because the getter only parses when the key is absent.
			properties["ConnID"] = connID;
			properties["CustomerID"] = customerID;
			properties["DNIS"] = dNIS;
			properties["ErrorCode"] = errorCode;
			properties["ErrorMessage"] = errorMessage;
			// The collection reference is stored as passed, so the caller and this event share the
			// same KeyValueCollection object afterwards.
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
			// NetworkCallID takes an Int64 while TransferredNetworkCallID, stored further down,
			// takes an Int32; each key keeps the width of its own parameter, and the getters unbox
			// to exactly those types.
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
			// RegistrationCode and ServerRole are both ServerRole values but are stored under
			// separate keys, so neither assignment affects the other.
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
			// ServerStartTime and EventSequenceNumber are stored as Int64, matching the Int64
			// unboxing in their getters and in the indexer setter.
			properties["ServerStartTime"] = serverStartTime;
			properties["EventSequenceNumber"] = eventSequenceNumber;
			properties["MediaType"] = mediaType;
			properties["LocalCallType"] = localCallType;
			properties["PropagatedCallType"] = propagatedCallType;
			properties["SubscriptionID"] = subscriptionID;
			// CallHistory and Time are the two keys the indexer setter has no branch for. Apart
			// from writing to Properties directly, they are set through this constructor, the
			// Time-only constructor for Time, or their typed setters.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
		}

		/// <summary>
		/// Runs once, before the first use of the type, and fills attrsInfo. Each entry is built
		/// from the property's CLR type, a name string, a second string and boolean arguments. The
		/// ten entries built as CodecAttributeInfo with a codec type are exactly the attributes
		/// whose typed getters trigger lazy parsing. The second strings are kept as text and are
		/// not read anywhere in this class.
		/// </summary>
		static EventSwitchInfoData()
		{
	        	// Non-generic Hashtable: entries come back as object and must be cast to
	        	// AttributeInfo by whoever reads AttrsInfo.
	        	attrsInfo = new Hashtable();
			// Plain AttributeInfo entries like this one have no codec argument, and the typed
			// getter for each of them reads only the dictionary.
			attrsInfo["AccessNumber"] = new AttributeInfo( typeof(String), "AttributeAccessNumber", "90", false, false, true, false );
			attrsInfo["AddressInfoStatus"] = new AttributeInfo( typeof(System.Int32), "AttributeAddressInfoStatus", "57", false, false, true, false );
			attrsInfo["AddressInfoType"] = new AttributeInfo( typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false );
			attrsInfo["AddressType"] = new AttributeInfo( typeof(AddressType), "AttributeAddressType", "47", false, false, true, false );
			attrsInfo["AgentID"] = new AttributeInfo( typeof(String), "AttributeAgentID", "14", false, false, true, false );
			attrsInfo["AgentWorkMode"] = new AttributeInfo( typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false );
			attrsInfo["ANI"] = new AttributeInfo( typeof(String), "AttributeANI", "19", false, false, true, false );
			attrsInfo["ApplicationName"] = new AttributeInfo( typeof(String), "AttributeApplicationName", "64", false, false, true, false );
			attrsInfo["CallID"] = new AttributeInfo( typeof(System.Int32), "AttributeCallID", "3", false, false, true, false );
			attrsInfo["CallInfoType"] = new AttributeInfo( typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false );
			attrsInfo["CallState"] = new AttributeInfo( typeof(System.Int32), "AttributeCallState", "13", false, false, true, false );
			attrsInfo["CallType"] = new AttributeInfo( typeof(CallType), "AttributeCallType", "54", false, false, true, false );
			// Capabilities is the only EventMask entry and the only one using EventMaskCodec; its
			// getter is among the ten that ask the lazy parser before reading properties.
			attrsInfo["Capabilities"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<EventMaskCodec>( typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false );
			attrsInfo["Cause"] = new AttributeInfo( typeof(Cause), "AttributeCause", "114", false, false, true, false );
			attrsInfo["ClientID"] = new AttributeInfo( typeof(System.Int32), "AttributeClientID", "102", false, false, true, false );
			attrsInfo["CollectedDigits"] = new AttributeInfo( typeof(String), "AttributeCollectedDigits", "43", false, false, true, false );
			// Five ConnectionId entries use ConnectionIdCodec: ConnID, FirstTransferConnID,
			// LastTransferConnID, PreviousConnID and TransferConnID. Each of them has a lazily
			// parsing getter.
			attrsInfo["ConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>( typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false );
			attrsInfo["CustomerID"] = new AttributeInfo( typeof(String), "AttributeCustomerID", "76", false, false, true, false );
			attrsInfo["DNIS"] = new AttributeInfo( typeof(String), "AttributeDNIS", "18", false, false, true, false );
			attrsInfo["ErrorCode"] = new AttributeInfo( typeof(System.Int32), "AttributeErrorCode", "46", false, false, true, false );
			attrsInfo["ErrorMessage"] = new AttributeInfo( typeof(String), "AttributeErrorMessage", "1", false, false, true, false );
			// Four KeyValueCollection entries use KeyValueCodec: Extensions, Reasons,
			// TreatmentParameters and UserData. Each of them has a lazily parsing getter.
			attrsInfo["Extensions"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<KeyValueCodec>( typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false );
			attrsInfo["FileHandle"] = new AttributeInfo( typeof(System.Int32), "AttributeFileHandle", "34", false, false, true, false );
			attrsInfo["FirstTransferConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>( typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false );
			attrsInfo["ForwardMode"] = new AttributeInfo( typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false );
			attrsInfo["HomeLocation"] = new AttributeInfo( typeof(String), "AttributeHomeLocation", "75", false, false, true, false );
			attrsInfo["LastCollectedDigit"] = new AttributeInfo( typeof(System.Int32), "AttributeLastCollectedDigit", "44", false, false, true, false );
			attrsInfo["LastTransferConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>( typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false );
			attrsInfo["Location"] = new AttributeInfo( typeof(String), "AttributeLocation", "69", false, false, true, false );
			attrsInfo["LocationInfoType"] = new AttributeInfo( typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false );
			attrsInfo["MakeCallType"] = new AttributeInfo( typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false );
			attrsInfo["MonitorNextCallType"] = new AttributeInfo( typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false );
			attrsInfo["NetworkCallID"] = new AttributeInfo( typeof(System.Int64), "AttributeNetworkCallID", "5", false, false, true, false );
			attrsInfo["NetworkCallState"] = new AttributeInfo( typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false );
			attrsInfo["NetworkDestDN"] = new AttributeInfo( typeof(String), "AttributeNetworkDestDN", "140", false, false, true, false );
			attrsInfo["NetworkDestState"] = new AttributeInfo( typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false );
			attrsInfo["NetworkNodeID"] = new AttributeInfo( typeof(System.Int32), "AttributeNetworkNodeID", "6", false, false, true, false );
			attrsInfo["NetworkOrigDN"] = new AttributeInfo( typeof(String), "AttributeNetworkOrigDN", "139", false, false, true, false );
			attrsInfo["NetworkPartyRole"] = new AttributeInfo( typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false );
			attrsInfo["OtherDN"] = new AttributeInfo( typeof(String), "AttributeOtherDN", "24", false, false, true, false );
			attrsInfo["OtherDNRole"] = new AttributeInfo( typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false );
			attrsInfo["OtherQueue"] = new AttributeInfo( typeof(String), "AttributeOtherQueue", "25", false, false, true, false );
			attrsInfo["OtherTrunk"] = new AttributeInfo( typeof(System.Int32), "AttributeOtherTrunk", "26", false, false, true, false );
			attrsInfo["Place"] = new AttributeInfo( typeof(String), "AttributePlace", "92", false, false, true, false );
			attrsInfo["PreviousConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>( typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false );
			attrsInfo["PrivateMsgID"] = new AttributeInfo( typeof(System.Int32), "AttributePrivateMsgID", "105", false, false, true, false );
			attrsInfo["Reasons"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<KeyValueCodec>( typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false );
			attrsInfo["RemoteDN"] = new AttributeInfo( typeof(String), "AttributeRemoteDN", "72", false, false, true, false );
			// ReferenceID is described here even though the full constructor takes no value for
			// it. It gets a value only through its property, the indexer, UpdateReference, or the
			// lazy parser if the indexer is read with that name.
			attrsInfo["ReferenceID"] = new AttributeInfo( typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false );
			// Declared with typeof(ServerRole), which matches the ServerRole cast in the
			// RegistrationCode getter and in the indexer setter.
			attrsInfo["RegistrationCode"] = new AttributeInfo( typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false );
			attrsInfo["RouteType"] = new AttributeInfo( typeof(RouteType), "AttributeRouteType", "60", false, false, true, false );
			attrsInfo["ServerRole"] = new AttributeInfo( typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false );
			attrsInfo["ServerVersion"] = new AttributeInfo( typeof(String), "AttributeServerVersion", "61", false, false, true, false );
			attrsInfo["ServerXCapabilities"] = new AttributeInfo( typeof(String), "AttributeServerXCapabilities", "135", false, false, true, false );
			attrsInfo["SessionID"] = new AttributeInfo( typeof(System.Int32), "AttributeSessionID", "108", false, false, true, false );
			attrsInfo["ThirdPartyDN"] = new AttributeInfo( typeof(String), "AttributeThirdPartyDN", "28", false, false, true, false );
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo( typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false );
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo( typeof(String), "AttributeThirdPartyQueue", "29", false, false, true, false );
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo( typeof(System.Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false );
			attrsInfo["ThisDN"] = new AttributeInfo( typeof(String), "AttributeThisDN", "20", false, false, true, false );
			attrsInfo["ThisDNRole"] = new AttributeInfo( typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false );
			attrsInfo["ThisQueue"] = new AttributeInfo( typeof(String), "AttributeThisQueue", "21", false, false, true, false );
			attrsInfo["ThisTrunk"] = new AttributeInfo( typeof(System.Int32), "AttributeThisTrunk", "22", false, false, true, false );
			attrsInfo["Timeout"] = new AttributeInfo( typeof(System.Int32), "AttributeTimeout", "42", false, false, true, false );
			attrsInfo["TransferConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>( typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false );
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo( typeof(System.Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false );
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo( typeof(System.Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false );
			attrsInfo["TreatmentParameters"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<KeyValueCodec>( typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false );
			attrsInfo["TreatmentType"] = new AttributeInfo( typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false );
			attrsInfo["UserData"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<KeyValueCodec>( typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false );
			attrsInfo["UserEvent"] = new AttributeInfo( typeof(System.Int32), "AttributeUserEvent", "58", false, false, true, false );
			attrsInfo["XReferenceID"] = new AttributeInfo( typeof(System.Int32), "AttributeXReferenceID", "91", false, false, true, false );
			attrsInfo["CallUuid"] = new AttributeInfo( typeof(String), "AttributeCallUuid", "141", false, false, true, false );
			attrsInfo["NewCallUuid"] = new AttributeInfo( typeof(String), "AttributeNewCallUuid", "142", false, false, true, false );
			attrsInfo["OriginalCallUuid"] = new AttributeInfo( typeof(String), "AttributeOriginalCallUuid", "143", false, false, true, false );
			attrsInfo["PartyUuid"] = new AttributeInfo( typeof(String), "AttributePartyUuid", "145", false, false, true, false );
			attrsInfo["RefCallUuid"] = new AttributeInfo( typeof(String), "AttributeRefCallUuid", "144", false, false, true, false );
			attrsInfo["Reliability"] = new AttributeInfo( typeof(Reliability), "AttributeReliability", "119", false, false, true, false );
			// Declared as Int64, like EventSequenceNumber below and NetworkCallID above; these are
			// the only three Int64 attributes.
			attrsInfo["ServerStartTime"] = new AttributeInfo( typeof(System.Int64), "AttributeServerStartTime", "147", false, false, true, false );
			attrsInfo["EventSequenceNumber"] = new AttributeInfo( typeof(System.Int64), "AttributeEventSequenceNumber", "148", false, false, true, false );
			attrsInfo["MediaType"] = new AttributeInfo( typeof(MediaType), "AttributeMediaType", "97", false, false, true, false );
			attrsInfo["LocalCallType"] = new AttributeInfo( typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false );
			attrsInfo["PropagatedCallType"] = new AttributeInfo( typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false );
			attrsInfo["SubscriptionID"] = new AttributeInfo( typeof(String), "AttributeSubscriptionID", "150", false, false, true, false );
			// Unlike every other entry, these last two pass an empty second string and only two
			// boolean arguments, and their name strings lack the Attribute prefix the others
			// share.
			attrsInfo["CallHistory"] = new AttributeInfo( typeof(CallHistoryInfo), "CallHistory", "", false, true );
			attrsInfo["Time"] = new AttributeInfo( typeof(TimeStamp), "Time", "", false, true );
		}

		/// <summary>
		/// Only Time is stored, so every other typed getter returns its default, and the ten
		/// codec-backed getters still consult the parser, which is the opposite of the state the
		/// full constructor leaves behind.
		/// </summary>
		public EventSwitchInfoData(TimeStamp time) : this()
		{
			properties["Time"] = time;
		}

		/// <summary>
		/// Plain pattern shared by most properties: the setter overwrites any stored value, and the
		/// getter never calls the parser. A value known only to the parser is therefore invisible
		/// here, though reading this["AccessNumber"] first can make it visible if parsing stores it
		/// under this key.
		/// </summary>
		public override string AccessNumber {
			set { properties["AccessNumber"] = value; }
			get {	
					// An absent key yields NullValues.GetDefault(typeof(string)), cast to string;
					// a key present with a null value yields null instead, so the two cases can
					// differ.
					return (properties.Contains("AccessNumber")) ? (string ) properties["AccessNumber"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override Int32 AddressInfoStatus {
			set { properties["AddressInfoStatus"] = value; }
			get {	
					// The stored object is unboxed straight to Int32, so an entry placed through
					// Properties as another numeric type, such as a boxed Int64, throws
					// InvalidCastException here instead of being converted.
					return (properties.Contains("AddressInfoStatus")) ? (Int32 ) properties["AddressInfoStatus"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		public override AddressInfoType AddressInfoType {
			set { properties["AddressInfoType"] = value; }
			get {	
					return (properties.Contains("AddressInfoType")) ? (AddressInfoType ) properties["AddressInfoType"] : ( AddressInfoType )NullValues.GetDefault(typeof(AddressInfoType));
			}
		}
		public override AddressType AddressType {
			set { properties["AddressType"] = value; }
			get {	
					return (properties.Contains("AddressType")) ? (AddressType ) properties["AddressType"] : ( AddressType )NullValues.GetDefault(typeof(AddressType));
			}
		}
		public override string AgentID {
			set { properties["AgentID"] = value; }
			get {	
					return (properties.Contains("AgentID")) ? (string ) properties["AgentID"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override AgentWorkMode AgentWorkMode {
			set { properties["AgentWorkMode"] = value; }
			get {	
					return (properties.Contains("AgentWorkMode")) ? (AgentWorkMode ) properties["AgentWorkMode"] : ( AgentWorkMode )NullValues.GetDefault(typeof(AgentWorkMode));
			}
		}
		public override string ANI {
			set { properties["ANI"] = value; }
			get {	
					return (properties.Contains("ANI")) ? (string ) properties["ANI"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override string ApplicationName {
			set { properties["ApplicationName"] = value; }
			get {	
					return (properties.Contains("ApplicationName")) ? (string ) properties["ApplicationName"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override Int32 CallID {
			set { properties["CallID"] = value; }
			get {	
					// CallID is unboxed to Int32 on every read; the dictionary holds the boxed
					// value, so reading twice gives equal values but does no parsing or
					// computation.
					return (properties.Contains("CallID")) ? (Int32 ) properties["CallID"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		public override CallInfoType CallInfoType {
			set { properties["CallInfoType"] = value; }
			get {	
					return (properties.Contains("CallInfoType")) ? (CallInfoType ) properties["CallInfoType"] : ( CallInfoType )NullValues.GetDefault(typeof(CallInfoType));
			}
		}
		/// <summary>
		/// Stored as a plain Int32 rather than an enum, so any integer is accepted by the setter
		/// and returned unchanged.
		/// </summary>
		public override Int32 CallState {
			set { properties["CallState"] = value; }
			get {	
					return (properties.Contains("CallState")) ? (Int32 ) properties["CallState"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		/// <summary>
		/// The CallType enum also backs LocalCallType and PropagatedCallType under their own keys;
		/// setting any one of the three leaves the other two as they were.
		/// </summary>
		public override CallType CallType {
			set { properties["CallType"] = value; }
			get {	
					return (properties.Contains("CallType")) ? (CallType ) properties["CallType"] : ( CallType )NullValues.GetDefault(typeof(CallType));
			}
		}
		/// <summary>
		/// The setter stores the value, and from then on the getter returns it without parsing,
		/// even if the parser holds an encoded Capabilities value.
		/// </summary>
		public override EventMask Capabilities {
			set { properties["Capabilities"] = value; }
			get {
				// Parsing happens only when the parser reports this attribute and nothing is
				// stored yet, so a value already set, or decoded by an earlier read, is returned
				// as is and Parse does not run again. If Parse throws, the exception leaves the
				// getter, because there is no handling around it.
				if (this.lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					// The result is taken from properties on the next line, not from this call, so
					// decoding counts only if it lands in properties under this same key;
					// otherwise the NullValues default is returned.
					this.lazyParser.Parse("Capabilities");
				}
				return (properties.Contains("Capabilities")) ? (EventMask ) properties["Capabilities"] : ( EventMask )NullValues.GetDefault(typeof(EventMask));
			}
		}
		public override Cause Cause {
			set { properties["Cause"] = value; }
			get {	
					return (properties.Contains("Cause")) ? (Cause ) properties["Cause"] : ( Cause )NullValues.GetDefault(typeof(Cause));
			}
		}
		public override Int32 ClientID {
			set { properties["ClientID"] = value; }
			get {	
					return (properties.Contains("ClientID")) ? (Int32 ) properties["ClientID"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		public override string CollectedDigits {
			set { properties["CollectedDigits"] = value; }
			get {	
					return (properties.Contains("CollectedDigits")) ? (string ) properties["CollectedDigits"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		/// <summary>
		/// Same lazy pattern as Capabilities, applied to the key ConnID, whose attrsInfo entry
		/// carries ConnectionIdCodec.
		/// </summary>
		public override ConnectionId ConnID {
			set { properties["ConnID"] = value; }
			get {
				if (this.lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					this.lazyParser.Parse("ConnID");
				}
				return (properties.Contains("ConnID")) ? (ConnectionId ) properties["ConnID"] : ( ConnectionId )NullValues.GetDefault(typeof(ConnectionId));
			}
		}
		public override string CustomerID {
			set { properties["CustomerID"] = value; }
			get {	
					return (properties.Contains("CustomerID")) ? (string ) properties["CustomerID"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override string DNIS {
			set { properties["DNIS"] = value; }
			get {	
					return (properties.Contains("DNIS")) ? (string ) properties["DNIS"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		/// <summary>
		/// ErrorCode and ErrorMessage are independent keys; nothing here requires one to be set
		/// when the other is.
		/// </summary>
		public override Int32 ErrorCode {
			set { properties["ErrorCode"] = value; }
			get {	
					return (properties.Contains("ErrorCode")) ? (Int32 ) properties["ErrorCode"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		public override string ErrorMessage {
			set { properties["ErrorMessage"] = value; }
			get {	
					return (properties.Contains("ErrorMessage")) ? (string ) properties["ErrorMessage"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		/// <summary>
		/// When present, the stored KeyValueCollection reference itself is returned, so changes a
		/// caller makes to it alter this event's data without going through the setter.
		/// </summary>
		public override KeyValueCollection Extensions {
			set { properties["Extensions"] = value; }
			get {
				if (this.lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					this.lazyParser.Parse("Extensions");
				}
				return (properties.Contains("Extensions")) ? (KeyValueCollection ) properties["Extensions"] : ( KeyValueCollection )NullValues.GetDefault(typeof(KeyValueCollection));
			}
		}
		public override Int32 FileHandle {
			set { properties["FileHandle"] = value; }
			get {	
					return (properties.Contains("FileHandle")) ? (Int32 ) properties["FileHandle"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		/// <summary>
		/// One of five ConnectionId properties using the lazy pattern; each passes its own key to
		/// HasAttribute and Parse, and the result is read back under that key alone.
		/// </summary>
		public override ConnectionId FirstTransferConnID {
			set { properties["FirstTransferConnID"] = value; }
			get {
				if (this.lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					this.lazyParser.Parse("FirstTransferConnID");
				}
				return (properties.Contains("FirstTransferConnID")) ? (ConnectionId ) properties["FirstTransferConnID"] : ( ConnectionId )NullValues.GetDefault(typeof(ConnectionId));
			}
		}
		public override ForwardMode ForwardMode {
			set { properties["ForwardMode"] = value; }
			get {	
					return (properties.Contains("ForwardMode")) ? (ForwardMode ) properties["ForwardMode"] : ( ForwardMode )NullValues.GetDefault(typeof(ForwardMode));
			}
		}
		public override string HomeLocation {
			set { properties["HomeLocation"] = value; }
			get {	
					return (properties.Contains("HomeLocation")) ? (string ) properties["HomeLocation"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		/// <summary>
		/// LastCollectedDigit is an Int32 held separately from the CollectedDigits string, and
		/// neither is derived from the other here.
		/// </summary>
		public override Int32 LastCollectedDigit {
			set { properties["LastCollectedDigit"] = value; }
			get {	
					return (properties.Contains("LastCollectedDigit")) ? (Int32 ) properties["LastCollectedDigit"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		/// <summary>
		/// Lazy ConnectionId getter keyed LastTransferConnID; a value set through the setter or the
		/// indexer stops the parser from being asked.
		/// </summary>
		public override ConnectionId LastTransferConnID {
			set { properties["LastTransferConnID"] = value; }
			get {
				if (this.lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					this.lazyParser.Parse("LastTransferConnID");
				}
				return (properties.Contains("LastTransferConnID")) ? (ConnectionId ) properties["LastTransferConnID"] : ( ConnectionId )NullValues.GetDefault(typeof(ConnectionId));
			}
		}
		public override string Location {
			set { properties["Location"] = value; }
			get {	
					return (properties.Contains("Location")) ? (string ) properties["Location"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override LocationInfoType LocationInfoType {
			set { properties["LocationInfoType"] = value; }
			get {	
					return (properties.Contains("LocationInfoType")) ? (LocationInfoType ) properties["LocationInfoType"] : ( LocationInfoType )NullValues.GetDefault(typeof(LocationInfoType));
			}
		}
		public override MakeCallType MakeCallType {
			set { properties["MakeCallType"] = value; }
			get {	
					return (properties.Contains("MakeCallType")) ? (MakeCallType ) properties["MakeCallType"] : ( MakeCallType )NullValues.GetDefault(typeof(MakeCallType));
			}
		}
		public override MonitorNextCallType MonitorNextCallType {
			set { properties["MonitorNextCallType"] = value; }
			get {	
					return (properties.Contains("MonitorNextCallType")) ? (MonitorNextCallType ) properties["MonitorNextCallType"] : ( MonitorNextCallType )NullValues.GetDefault(typeof(MonitorNextCallType));
			}
		}
		/// <summary>
		/// Unboxed as Int64, so a boxed Int32 stored under this key through Properties would throw
		/// InvalidCastException on read.
		/// </summary>
		public override Int64 NetworkCallID {
			set { properties["NetworkCallID"] = value; }
			get {	
					return (properties.Contains("NetworkCallID")) ? (Int64 ) properties["NetworkCallID"] : ( Int64 )NullValues.GetDefault(typeof(Int64));
			}
		}
		public override NetworkCallState NetworkCallState {
			set { properties["NetworkCallState"] = value; }
			get {	
					return (properties.Contains("NetworkCallState")) ? (NetworkCallState ) properties["NetworkCallState"] : ( NetworkCallState )NullValues.GetDefault(typeof(NetworkCallState));
			}
		}
		public override string NetworkDestDN {
			set { properties["NetworkDestDN"] = value; }
			get {	
					return (properties.Contains("NetworkDestDN")) ? (string ) properties["NetworkDestDN"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override NetworkDestState NetworkDestState {
			set { properties["NetworkDestState"] = value; }
			get {	
					return (properties.Contains("NetworkDestState")) ? (NetworkDestState ) properties["NetworkDestState"] : ( NetworkDestState )NullValues.GetDefault(typeof(NetworkDestState));
			}
		}
		/// <summary>
		/// NetworkNodeID and TransferredNetworkNodeID are both Int32 but are stored under separate
		/// keys with no relation enforced.
		/// </summary>
		public override Int32 NetworkNodeID {
			set { properties["NetworkNodeID"] = value; }
			get {	
					return (properties.Contains("NetworkNodeID")) ? (Int32 ) properties["NetworkNodeID"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		public override string NetworkOrigDN {
			set { properties["NetworkOrigDN"] = value; }
			get {	
					return (properties.Contains("NetworkOrigDN")) ? (string ) properties["NetworkOrigDN"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override NetworkPartyRole NetworkPartyRole {
			set { properties["NetworkPartyRole"] = value; }
			get {	
					return (properties.Contains("NetworkPartyRole")) ? (NetworkPartyRole ) properties["NetworkPartyRole"] : ( NetworkPartyRole )NullValues.GetDefault(typeof(NetworkPartyRole));
			}
		}
		public override string OtherDN {
			set { properties["OtherDN"] = value; }
			get {	
					return (properties.Contains("OtherDN")) ? (string ) properties["OtherDN"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override DNRole OtherDNRole {
			set { properties["OtherDNRole"] = value; }
			get {	
					return (properties.Contains("OtherDNRole")) ? (DNRole ) properties["OtherDNRole"] : ( DNRole )NullValues.GetDefault(typeof(DNRole));
			}
		}
		public override string OtherQueue {
			set { properties["OtherQueue"] = value; }
			get {	
					return (properties.Contains("OtherQueue")) ? (string ) properties["OtherQueue"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override Int32 OtherTrunk {
			set { properties["OtherTrunk"] = value; }
			get {	
					return (properties.Contains("OtherTrunk")) ? (Int32 ) properties["OtherTrunk"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		public override string Place {
			set { properties["Place"] = value; }
			get {	
					return (properties.Contains("Place")) ? (string ) properties["Place"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		/// <summary>
		/// Lazy ConnectionId getter keyed PreviousConnID; after the full constructor the key is
		/// always stored, so the parser is skipped even if the stored value is null.
		/// </summary>
		public override ConnectionId PreviousConnID {
			set { properties["PreviousConnID"] = value; }
			get {
				if (this.lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					this.lazyParser.Parse("PreviousConnID");
				}
				return (properties.Contains("PreviousConnID")) ? (ConnectionId ) properties["PreviousConnID"] : ( ConnectionId )NullValues.GetDefault(typeof(ConnectionId));
			}
		}
		public override Int32 PrivateMsgID {
			set { properties["PrivateMsgID"] = value; }
			get {	
					return (properties.Contains("PrivateMsgID")) ? (Int32 ) properties["PrivateMsgID"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		/// <summary>
		/// Lazy KeyValueCollection getter; as with Extensions, a stored collection is returned by
		/// reference.
		/// </summary>
		public override KeyValueCollection Reasons {
			set { properties["Reasons"] = value; }
			get {
				if (this.lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					this.lazyParser.Parse("Reasons");
				}
				return (properties.Contains("Reasons")) ? (KeyValueCollection ) properties["Reasons"] : ( KeyValueCollection )NullValues.GetDefault(typeof(KeyValueCollection));
			}
		}
		public override string RemoteDN {
			set { properties["RemoteDN"] = value; }
			get {	
					return (properties.Contains("RemoteDN")) ? (string ) properties["RemoteDN"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}

		/// <summary>
		/// ReferenceID also drives RetrieveReference and UpdateReference; this getter does not
		/// parse, so a ReferenceID known only to the parser reads as the Int32 default here.
		/// </summary>
		public override Int32 ReferenceID {
			set { properties["ReferenceID"] = value; }
			get {	
					return (properties.Contains("ReferenceID")) ? (Int32 ) properties["ReferenceID"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		/// <summary>
		/// RegistrationCode holds a ServerRole value, the same enum as ServerRole but under its own
		/// key.
		/// </summary>
		public override ServerRole RegistrationCode {
			set { properties["RegistrationCode"] = value; }
			get {	
					return (properties.Contains("RegistrationCode")) ? (ServerRole ) properties["RegistrationCode"] : ( ServerRole )NullValues.GetDefault(typeof(ServerRole));
			}
		}
		public override RouteType RouteType {
			set { properties["RouteType"] = value; }
			get {	
					return (properties.Contains("RouteType")) ? (RouteType ) properties["RouteType"] : ( RouteType )NullValues.GetDefault(typeof(RouteType));
			}
		}
		public override ServerRole ServerRole {
			set { properties["ServerRole"] = value; }
			get {	
					return (properties.Contains("ServerRole")) ? (ServerRole ) properties["ServerRole"] : ( ServerRole )NullValues.GetDefault(typeof(ServerRole));
			}
		}
		public override string ServerVersion {
			set { properties["ServerVersion"] = value; }
			get {	
					return (properties.Contains("ServerVersion")) ? (string ) properties["ServerVersion"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override string ServerXCapabilities {
			set { properties["ServerXCapabilities"] = value; }
			get {	
					return (properties.Contains("ServerXCapabilities")) ? (string ) properties["ServerXCapabilities"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		/// <summary>
		/// SessionID is a plain Int32 with no range check, so negative values are stored and
		/// returned as given.
		/// </summary>
		public override Int32 SessionID {
			set { properties["SessionID"] = value; }
			get {	
					return (properties.Contains("SessionID")) ? (Int32 ) properties["SessionID"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		public override string ThirdPartyDN {
			set { properties["ThirdPartyDN"] = value; }
			get {	
					return (properties.Contains("ThirdPartyDN")) ? (string ) properties["ThirdPartyDN"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override DNRole ThirdPartyDNRole {
			set { properties["ThirdPartyDNRole"] = value; }
			get {	
					return (properties.Contains("ThirdPartyDNRole")) ? (DNRole ) properties["ThirdPartyDNRole"] : ( DNRole )NullValues.GetDefault(typeof(DNRole));
			}
		}
		public override string ThirdPartyQueue {
			set { properties["ThirdPartyQueue"] = value; }
			get {	
					return (properties.Contains("ThirdPartyQueue")) ? (string ) properties["ThirdPartyQueue"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override Int32 ThirdPartyTrunk {
			set { properties["ThirdPartyTrunk"] = value; }
			get {	
					return (properties.Contains("ThirdPartyTrunk")) ? (Int32 ) properties["ThirdPartyTrunk"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		public override string ThisDN {
			set { properties["ThisDN"] = value; }
			get {	
					return (properties.Contains("ThisDN")) ? (string ) properties["ThisDN"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override DNRole ThisDNRole {
			set { properties["ThisDNRole"] = value; }
			get {	
					return (properties.Contains("ThisDNRole")) ? (DNRole ) properties["ThisDNRole"] : ( DNRole )NullValues.GetDefault(typeof(DNRole));
			}
		}
		public override string ThisQueue {
			set { properties["ThisQueue"] = value; }
			get {	
					return (properties.Contains("ThisQueue")) ? (string ) properties["ThisQueue"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override Int32 ThisTrunk {
			set { properties["ThisTrunk"] = value; }
			get {	
					return (properties.Contains("ThisTrunk")) ? (Int32 ) properties["ThisTrunk"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		/// <summary>
		/// Any Int32 is accepted, including zero or negative values; no unit or bound is applied in
		/// this class.
		/// </summary>
		public override Int32 Timeout {
			set { properties["Timeout"] = value; }
			get {	
					return (properties.Contains("Timeout")) ? (Int32 ) properties["Timeout"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		/// <summary>
		/// Lazy ConnectionId getter keyed TransferConnID; it follows the same
		/// parse-once-when-absent rule as ConnID.
		/// </summary>
		public override ConnectionId TransferConnID {
			set { properties["TransferConnID"] = value; }
			get {
				if (this.lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					this.lazyParser.Parse("TransferConnID");
				}
				return (properties.Contains("TransferConnID")) ? (ConnectionId ) properties["TransferConnID"] : ( ConnectionId )NullValues.GetDefault(typeof(ConnectionId));
			}
		}
		/// <summary>
		/// TransferredNetworkCallID is unboxed as Int32, unlike NetworkCallID, which uses Int64.
		/// </summary>
		public override Int32 TransferredNetworkCallID {
			set { properties["TransferredNetworkCallID"] = value; }
			get {	
					return (properties.Contains("TransferredNetworkCallID")) ? (Int32 ) properties["TransferredNetworkCallID"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		public override Int32 TransferredNetworkNodeID {
			set { properties["TransferredNetworkNodeID"] = value; }
			get {	
					return (properties.Contains("TransferredNetworkNodeID")) ? (Int32 ) properties["TransferredNetworkNodeID"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		/// <summary>
		/// Lazy KeyValueCollection getter keyed TreatmentParameters; it is independent of the
		/// TreatmentType enum stored just below.
		/// </summary>
		public override KeyValueCollection TreatmentParameters {
			set { properties["TreatmentParameters"] = value; }
			get {
				if (this.lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					this.lazyParser.Parse("TreatmentParameters");
				}
				return (properties.Contains("TreatmentParameters")) ? (KeyValueCollection ) properties["TreatmentParameters"] : ( KeyValueCollection )NullValues.GetDefault(typeof(KeyValueCollection));
			}
		}
		public override TreatmentType TreatmentType {
			set { properties["TreatmentType"] = value; }
			get {	
					return (properties.Contains("TreatmentType")) ? (TreatmentType ) properties["TreatmentType"] : ( TreatmentType )NullValues.GetDefault(typeof(TreatmentType));
			}
		}
		/// <summary>
		/// Lazy KeyValueCollection getter keyed UserData; once decoded or set, the returned
		/// collection is the stored object, shared with every later reader.
		/// </summary>
		public override KeyValueCollection UserData {
			set { properties["UserData"] = value; }
			get {
				if (this.lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					this.lazyParser.Parse("UserData");
				}
				return (properties.Contains("UserData")) ? (KeyValueCollection ) properties["UserData"] : ( KeyValueCollection )NullValues.GetDefault(typeof(KeyValueCollection));
			}
		}
		public override Int32 UserEvent {
			set { properties["UserEvent"] = value; }
			get {	
					return (properties.Contains("UserEvent")) ? (Int32 ) properties["UserEvent"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		public override Int32 XReferenceID {
			set { properties["XReferenceID"] = value; }
			get {	
					return (properties.Contains("XReferenceID")) ? (Int32 ) properties["XReferenceID"] : ( Int32 )NullValues.GetDefault(typeof(Int32));
			}
		}
		/// <summary>
		/// UUID strings are stored and returned exactly as given, with no format check or
		/// normalization in this class.
		/// </summary>
		public override string CallUuid {
			set { properties["CallUuid"] = value; }
			get {	
					return (properties.Contains("CallUuid")) ? (string ) properties["CallUuid"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override string NewCallUuid {
			set { properties["NewCallUuid"] = value; }
			get {	
					return (properties.Contains("NewCallUuid")) ? (string ) properties["NewCallUuid"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override string OriginalCallUuid {
			set { properties["OriginalCallUuid"] = value; }
			get {	
					return (properties.Contains("OriginalCallUuid")) ? (string ) properties["OriginalCallUuid"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override string PartyUuid {
			set { properties["PartyUuid"] = value; }
			get {	
					return (properties.Contains("PartyUuid")) ? (string ) properties["PartyUuid"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override string RefCallUuid {
			set { properties["RefCallUuid"] = value; }
			get {	
					return (properties.Contains("RefCallUuid")) ? (string ) properties["RefCallUuid"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		public override Reliability Reliability {
			set { properties["Reliability"] = value; }
			get {	
					return (properties.Contains("Reliability")) ? (Reliability ) properties["Reliability"] : ( Reliability )NullValues.GetDefault(typeof(Reliability));
			}
		}
		public override Int64 ServerStartTime {
			set { properties["ServerStartTime"] = value; }
			get {	
					return (properties.Contains("ServerStartTime")) ? (Int64 ) properties["ServerStartTime"] : ( Int64 )NullValues.GetDefault(typeof(Int64));
			}
		}
		/// <summary>
		/// Unboxed as Int64; the value is returned as stored, and nothing here compares it with
		/// other events.
		/// </summary>
		public override Int64 EventSequenceNumber {
			set { properties["EventSequenceNumber"] = value; }
			get {	
					return (properties.Contains("EventSequenceNumber")) ? (Int64 ) properties["EventSequenceNumber"] : ( Int64 )NullValues.GetDefault(typeof(Int64));
			}
		}
		public override MediaType MediaType {
			set { properties["MediaType"] = value; }
			get {	
					return (properties.Contains("MediaType")) ? (MediaType ) properties["MediaType"] : ( MediaType )NullValues.GetDefault(typeof(MediaType));
			}
		}
		/// <summary>
		/// Uses the CallType enum under the key LocalCallType, separate from CallType and
		/// PropagatedCallType.
		/// </summary>
		public override CallType LocalCallType {
			set { properties["LocalCallType"] = value; }
			get {	
					return (properties.Contains("LocalCallType")) ? (CallType ) properties["LocalCallType"] : ( CallType )NullValues.GetDefault(typeof(CallType));
			}
		}
		public override CallType PropagatedCallType {
			set { properties["PropagatedCallType"] = value; }
			get {	
					return (properties.Contains("PropagatedCallType")) ? (CallType ) properties["PropagatedCallType"] : ( CallType )NullValues.GetDefault(typeof(CallType));
			}
		}
		public override string SubscriptionID {
			set { properties["SubscriptionID"] = value; }
			get {	
					return (properties.Contains("SubscriptionID")) ? (string ) properties["SubscriptionID"] : ( string )NullValues.GetDefault(typeof(string));
			}
		}
		/// <summary>
		/// No lazy parsing and no indexer setter branch: this setter, the full constructor or a
		/// direct write to Properties are the ways to store it.
		/// </summary>
		public override CallHistoryInfo CallHistory {
			set { properties["CallHistory"] = value; }
			get {	
					return (properties.Contains("CallHistory")) ? (CallHistoryInfo ) properties["CallHistory"] : ( CallHistoryInfo )NullValues.GetDefault(typeof(CallHistoryInfo));
			}
		}
		/// <summary>
		/// Time is the only attribute the second constructor stores, and, like CallHistory, it has
		/// no indexer setter branch.
		/// </summary>
		public override TimeStamp Time {
			set { properties["Time"] = value; }
			get {	
					return (properties.Contains("Time")) ? (TimeStamp ) properties["Time"] : ( TimeStamp )NullValues.GetDefault(typeof(TimeStamp));
			}
		}

		/// <summary>
		/// Returns the live backing dictionary, not a copy. Entries written here skip the casts
		/// done by the setters and indexer, and removing a key sends the typed getter back to lazy
		/// parsing or its default.
		/// </summary>
		public IDictionary Properties { 
			get { return properties; }
		}
		/// <summary>
		/// Instance access to the shared static table; the same Hashtable object is returned for
		/// every instance.
		/// </summary>
		public IDictionary AttrsInfo { get { return attrsInfo; } }

		/// <summary>
		/// Explicit implementation, reachable only through an IEndpointSupport reference. The
		/// setter assigns the inherited end_point field, and the getter returns the base class
		/// Endpoint property.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { 
            set { end_point = value; }

            get { return base.Endpoint; }
        }

		/// <summary>
		/// Assigns the inherited protocolDescr field without a null check, so passing null replaces
		/// any earlier description.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
		/// Assigns the inherited protId field; any int is accepted without a range check.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		/// <summary>
		/// Returns the packagers field, which starts null and is not assigned in this class, so
		/// callers must handle a null list.
		/// </summary>
		public IList CustomPackagers {
            get { return packagers; }
        }	

		/// <summary>
		/// Returns ReferenceID boxed as object when the key is stored, and null otherwise, so
		/// callers can tell a value that was never set from a stored 0. For example, after the full
		/// constructor the key is absent and null comes back; after UpdateReference(7), a boxed 7
		/// comes back. The lazy parser is not consulted.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID")) return null;
			return ReferenceID;
		}

		/// <summary>
		/// A null reference leaves any stored ReferenceID unchanged. Anything else is unboxed to
		/// Int32, so a boxed Int64 or a string throws InvalidCastException before the property is
		/// touched.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null) return;
				ReferenceID = (Int32)reference;
		}

		/// <summary>
		/// Name-based access to the same dictionary the typed properties use, so a value written
		/// through either route is what the other reads for that key.
		/// </summary>
		public override object this[string name]
                {
                    get
                    {
                        // A stored value, even a stored null, is returned at once without
                        // consulting the parser.
                        if (properties.Contains(name))
                        {
                            return properties[name];
                        }
                        // The typed getters parse only the ten codec attributes, but this path
                        // asks the parser for any name it reports. Reading this["AgentID"], for
                        // example, can decode a value the AgentID property alone would never
                        // fetch.
                        if (this.lazyParser.HasAttribute(name))
                        {
                            this.lazyParser.Parse(name);
                        }

                        // When neither the dictionary nor parsing supplies the key, this returns
                        // null rather than the NullValues default, because HybridDictionary's
                        // indexer gives null for a missing key. Unknown names therefore read as
                        // null instead of throwing.
                        return properties[name];
                    }

                    // Each branch matches one property name exactly and case-sensitively, then
                    // casts value to that property's type before storing. A wrong type throws
                    // InvalidCastException, a null value for a value-type property throws
                    // NullReferenceException, and nothing is stored in either case. Names that
                    // match no branch, including CallHistory, Time and any misspelling, fall
                    // through, and the assignment is dropped without error.
                    set
                    {
	                	// Branches are tried top to bottom, and each returns after storing. Every
	                	// name appears once, so the order changes only how many comparisons a late
	                	// name such as SubscriptionID costs.
	                	if(string.Compare( name, "AccessNumber") == 0 ) 
		                {
						// Reference-type branches like this one accept null and store it as a real
						// entry, after which Contains reports the key as present and the typed
						// getter returns null.
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "AddressInfoStatus") == 0 ) 
		                {
						// Unboxing demands a boxed Int32: this["AddressInfoStatus"] = 5 works, but
						// passing 5L or a numeric string throws.
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "AddressInfoType") == 0 ) 
		                {
						properties[name] = (AddressInfoType)value;
						return;
					}

	                	if(string.Compare( name, "AddressType") == 0 ) 
		                {
						properties[name] = (AddressType)value;
						return;
					}

	                	if(string.Compare( name, "AgentID") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "AgentWorkMode") == 0 ) 
		                {
						properties[name] = (AgentWorkMode)value;
						return;
					}

	                	if(string.Compare( name, "ANI") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "ApplicationName") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "CallID") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "CallInfoType") == 0 ) 
		                {
						properties[name] = (CallInfoType)value;
						return;
					}

	                	if(string.Compare( name, "CallState") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "CallType") == 0 ) 
		                {
						properties[name] = (CallType)value;
						return;
					}

	                	// Storing a codec-backed attribute here means the typed getter and the
	                	// indexer getter return this value from then on instead of parsing.
	                	if(string.Compare( name, "Capabilities") == 0 ) 
		                {
						properties[name] = (EventMask)value;
						return;
					}

	                	if(string.Compare( name, "Cause") == 0 ) 
		                {
						properties[name] = (Cause)value;
						return;
					}

	                	if(string.Compare( name, "ClientID") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "CollectedDigits") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "ConnID") == 0 ) 
		                {
						properties[name] = (ConnectionId)value;
						return;
					}

	                	if(string.Compare( name, "CustomerID") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "DNIS") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "ErrorCode") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "ErrorMessage") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "Extensions") == 0 ) 
		                {
						properties[name] = (KeyValueCollection)value;
						return;
					}

	                	if(string.Compare( name, "FileHandle") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "FirstTransferConnID") == 0 ) 
		                {
						properties[name] = (ConnectionId)value;
						return;
					}

	                	if(string.Compare( name, "ForwardMode") == 0 ) 
		                {
						properties[name] = (ForwardMode)value;
						return;
					}

	                	if(string.Compare( name, "HomeLocation") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "LastCollectedDigit") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "LastTransferConnID") == 0 ) 
		                {
						properties[name] = (ConnectionId)value;
						return;
					}

	                	if(string.Compare( name, "Location") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "LocationInfoType") == 0 ) 
		                {
						properties[name] = (LocationInfoType)value;
						return;
					}

	                	if(string.Compare( name, "MakeCallType") == 0 ) 
		                {
						properties[name] = (MakeCallType)value;
						return;
					}

	                	if(string.Compare( name, "MonitorNextCallType") == 0 ) 
		                {
						properties[name] = (MonitorNextCallType)value;
						return;
					}

	                	if(string.Compare( name, "NetworkCallID") == 0 ) 
		                {
						// Unboxes to Int64, so this["NetworkCallID"] = 5 boxes an Int32 and throws
						// InvalidCastException, while this["NetworkCallID"] = 5L is stored.
						properties[name] = (Int64)value;
						return;
					}

	                	if(string.Compare( name, "NetworkCallState") == 0 ) 
		                {
						properties[name] = (NetworkCallState)value;
						return;
					}

	                	if(string.Compare( name, "NetworkDestDN") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "NetworkDestState") == 0 ) 
		                {
						properties[name] = (NetworkDestState)value;
						return;
					}

	                	if(string.Compare( name, "NetworkNodeID") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "NetworkOrigDN") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "NetworkPartyRole") == 0 ) 
		                {
						properties[name] = (NetworkPartyRole)value;
						return;
					}

	                	if(string.Compare( name, "OtherDN") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "OtherDNRole") == 0 ) 
		                {
						properties[name] = (DNRole)value;
						return;
					}

	                	if(string.Compare( name, "OtherQueue") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "OtherTrunk") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "Place") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "PreviousConnID") == 0 ) 
		                {
						properties[name] = (ConnectionId)value;
						return;
					}

	                	if(string.Compare( name, "PrivateMsgID") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "Reasons") == 0 ) 
		                {
						properties[name] = (KeyValueCollection)value;
						return;
					}

	                	if(string.Compare( name, "RemoteDN") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	// Same effect as UpdateReference with a boxed Int32, except that a null
	                	// value throws here instead of being ignored.
	                	if(string.Compare( name, "ReferenceID") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "RegistrationCode") == 0 ) 
		                {
						// Cast to ServerRole, matching both the RegistrationCode getter and its
						// attrsInfo entry.
						properties[name] = (ServerRole)value;
						return;
					}

	                	if(string.Compare( name, "RouteType") == 0 ) 
		                {
						properties[name] = (RouteType)value;
						return;
					}

	                	if(string.Compare( name, "ServerRole") == 0 ) 
		                {
						properties[name] = (ServerRole)value;
						return;
					}

	                	if(string.Compare( name, "ServerVersion") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "ServerXCapabilities") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "SessionID") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "ThirdPartyDN") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "ThirdPartyDNRole") == 0 ) 
		                {
						properties[name] = (DNRole)value;
						return;
					}

	                	if(string.Compare( name, "ThirdPartyQueue") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "ThirdPartyTrunk") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "ThisDN") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "ThisDNRole") == 0 ) 
		                {
						properties[name] = (DNRole)value;
						return;
					}

	                	if(string.Compare( name, "ThisQueue") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "ThisTrunk") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "Timeout") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "TransferConnID") == 0 ) 
		                {
						properties[name] = (ConnectionId)value;
						return;
					}

	                	if(string.Compare( name, "TransferredNetworkCallID") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "TransferredNetworkNodeID") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "TreatmentParameters") == 0 ) 
		                {
						properties[name] = (KeyValueCollection)value;
						return;
					}

	                	if(string.Compare( name, "TreatmentType") == 0 ) 
		                {
						properties[name] = (TreatmentType)value;
						return;
					}

	                	if(string.Compare( name, "UserData") == 0 ) 
		                {
						properties[name] = (KeyValueCollection)value;
						return;
					}

	                	if(string.Compare( name, "UserEvent") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "XReferenceID") == 0 ) 
		                {
						properties[name] = (Int32)value;
						return;
					}

	                	if(string.Compare( name, "CallUuid") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "NewCallUuid") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "OriginalCallUuid") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "PartyUuid") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "RefCallUuid") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

	                	if(string.Compare( name, "Reliability") == 0 ) 
		                {
						properties[name] = (Reliability)value;
						return;
					}

	                	if(string.Compare( name, "ServerStartTime") == 0 ) 
		                {
						properties[name] = (Int64)value;
						return;
					}

	                	if(string.Compare( name, "EventSequenceNumber") == 0 ) 
		                {
						properties[name] = (Int64)value;
						return;
					}

	                	if(string.Compare( name, "MediaType") == 0 ) 
		                {
						properties[name] = (MediaType)value;
						return;
					}

	                	if(string.Compare( name, "LocalCallType") == 0 ) 
		                {
						properties[name] = (CallType)value;
						return;
					}

	                	if(string.Compare( name, "PropagatedCallType") == 0 ) 
		                {
						properties[name] = (CallType)value;
						return;
					}

	                    	// Last branch; a name that gets past it matches nothing and the
	                    	// assignment is ignored.
	                    	if(string.Compare( name, "SubscriptionID") == 0 ) 
		                {
						properties[name] = (string)value;
						return;
					}

                    }
                }

		/// <summary>
		/// True for stored keys, including those holding null, and for keys the parser reports, so
		/// true does not guarantee a non-null read. This method never triggers parsing itself.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formats the whole event through ToStringHelper, passing the hide and truncate flags
		/// through unchanged; how they change the output is decided by that helper.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString((IMessage)this, hide, truncate);
		}
	}
}
