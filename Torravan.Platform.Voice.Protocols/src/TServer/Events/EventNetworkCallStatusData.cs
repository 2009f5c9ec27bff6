/*
 * Holds every attribute of a network call status event in one name-keyed dictionary, and describes
 * each attribute's CLR type and wire identity in a static table so that a generic codec can
 * serialize the message and rebuild it. The typed properties, the string indexer and Contains all
 * read that same dictionary. Getters for the ten codec-backed attributes first ask the lazy parser
 * to decode a pending raw value into it. A missing key yields a per-type default from NullValues
 * instead of an exception, and the indexer setter casts each known name to its declared type
 * before storing it. Properties and AttrsInfo hand the live dictionary and the shared metadata
 * table to serialization code, while the endpoint, protocol and reference members write inherited
 * fields or the ReferenceID entry.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Voice.Protocols.Internal;
using Attributes = System.Collections.Hashtable;
using KVList = Torravan.Platform.Commons.Collections.KeyValueCollection;
#endregion

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// This class is the container for all attributes contained in the EventNetworkCallStatus event message, and is
	/// used for the serialization and de-serialization operations.
	/// </summary>

	[Serializable]
	internal sealed class EventNetworkCallStatusData : EventNetworkCallStatus, IDataSupport
	 , IEndpointSupport
	 , IProtocolDescriptionSupport
	 , IUpdatableProtocolId
	 , IReferenceable
	{
		#region IDataSupport implementation

		/// <summary>
		/// Shared by every instance and filled once by the static constructor. It maps the same key
		/// strings used in the properties dictionary to an AttributeInfo describing that attribute,
		/// so a value and its metadata are found under one name. Because AttrsInfo returns this
		/// table itself, any change made through it is seen by all instances.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created in the default constructor with a reference to this event, and every other
		/// constructor chains to that one, so the field is set on every instance these constructors
		/// build. The getters of the codec-backed attributes, the indexer getter and Contains all
		/// consult it for values not yet present in the dictionary.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// Gets the lazy parser.
		/// </summary>
		/// <value>The lazy parser.</value>
		public CodecLazyParser LazyParser
		{
			get
			{
				// Hands out the one parser instance held by this event, so whatever a caller does
				// with it is shared with the getters, the indexer and Contains of this same
				// object.
				return this.lazyParser;
			}
		}

		/// <summary>
		/// Gets the description of an enumeration type value.
		/// </summary>
		/// <param name="enumType">Type of the enum.</param>
		/// <param name="val">The value to describe.</param>
		/// <returns></returns>
		public string GetEnumDescription(Type enumType, int val)
		{
			// Delegates to TServerEnumDescription with the enum type and its integer value;
			// nothing here checks that the value is a defined member, so the result for an
			// out-of-range value is whatever that helper produces.
			return TServerEnumDescription.GetDescription(enumType, val);
		}


		/// <summary>
		/// Main properties container
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// EventNetworkCallStatusData default constructor.
		/// </summary>
		public EventNetworkCallStatusData()
		{
			// The field initializer for properties has already run when this executes, so the
			// dictionary exists before the parser receives this event. The full constructor and
			// the Time constructor chain here with : this(), so their dictionary writes happen
			// only after the parser is in place.
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// EventNetworkCallStatusData constructor.
		/// </summary>
		public EventNetworkCallStatusData(
			string accessNumber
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
			, KVList extensions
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
			, KVList reasons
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
			, KVList treatmentParameters
			, TreatmentType treatmentType
			, KVList userData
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
			) : this()
		{
			// Every argument is stored without checks, so after this constructor each of these
			// names is present in the dictionary, null strings and zero numbers included. Contains
			// then reports true for all of them, and a getter returns the stored null rather than
			// the NullValues default. ReferenceID has no parameter and stays absent, so
			// RetrieveReference returns null until something sets it.
			this.properties["AccessNumber"] = accessNumber;
			this.properties["AddressInfoStatus"] = addressInfoStatus;
			this.properties["AddressInfoType"] = addressInfoType;
			this.properties["AddressType"] = addressType;
			this.properties["AgentID"] = agentID;
			this.properties["AgentWorkMode"] = agentWorkMode;
			this.properties["ANI"] = aNI;
			this.properties["ApplicationName"] = applicationName;
			// Stored boxed as int; the CallID getter unboxes with an int cast, so the stored type
			// and the getter's cast have to agree.
			this.properties["CallID"] = callID;
			this.properties["CallInfoType"] = callInfoType;
			this.properties["CallState"] = callState;
			this.properties["CallType"] = callType;
			this.properties["Capabilities"] = capabilities;
			this.properties["Cause"] = cause;
			this.properties["ClientID"] = clientID;
			this.properties["CollectedDigits"] = collectedDigits;
			// With ConnID stored here, the lazy-parser branch of the ConnID getter never runs for
			// this instance, because its Contains check is already true; the same holds for every
			// other codec-backed attribute this constructor sets.
			this.properties["ConnID"] = connID;
			this.properties["CustomerID"] = customerID;
			this.properties["DNIS"] = dNIS;
			this.properties["ErrorCode"] = errorCode;
			this.properties["ErrorMessage"] = errorMessage;
			this.properties["Extensions"] = extensions;
			this.properties["FileHandle"] = fileHandle;
			this.properties["FirstTransferConnID"] = firstTransferConnID;
			this.properties["ForwardMode"] = forwardMode;
			this.properties["HomeLocation"] = homeLocation;
			this.properties["LastCollectedDigit"] = lastCollectedDigit;
			this.properties["LastTransferConnID"] = lastTransferConnID;
			this.properties["Location"] = location;
			this.properties["LocationInfoType"] = locationInfoType;
			this.properties["MakeCallType"] = makeCallType;
			this.properties["MonitorNextCallType"] = monitorNextCallType;
			// Kept as a boxed long, matching the long type recorded for NetworkCallID in
			// attrsInfo, whereas TransferredNetworkCallID further down is an int.
			this.properties["NetworkCallID"] = networkCallID;
			this.properties["NetworkCallState"] = networkCallState;
			this.properties["NetworkDestDN"] = networkDestDN;
			this.properties["NetworkDestState"] = networkDestState;
			this.properties["NetworkNodeID"] = networkNodeID;
			this.properties["NetworkOrigDN"] = networkOrigDN;
			this.properties["NetworkPartyRole"] = networkPartyRole;
			this.properties["OtherDN"] = otherDN;
			this.properties["OtherDNRole"] = otherDNRole;
			this.properties["OtherQueue"] = otherQueue;
			this.properties["OtherTrunk"] = otherTrunk;
			this.properties["Place"] = place;
			this.properties["PreviousConnID"] = previousConnID;
			this.properties["PrivateMsgID"] = privateMsgID;
			this.properties["Reasons"] = reasons;
			this.properties["RemoteDN"] = remoteDN;
			// The registrationCode parameter is typed ServerRole, the same enum as serverRole
			// below, and attrsInfo records that type for both keys.
			this.properties["RegistrationCode"] = registrationCode;
			this.properties["RouteType"] = routeType;
			this.properties["ServerRole"] = serverRole;
			this.properties["ServerVersion"] = serverVersion;
			this.properties["ServerXCapabilities"] = serverXCapabilities;
			this.properties["SessionID"] = sessionID;
			this.properties["ThirdPartyDN"] = thirdPartyDN;
			this.properties["ThirdPartyDNRole"] = thirdPartyDNRole;
			this.properties["ThirdPartyQueue"] = thirdPartyQueue;
			this.properties["ThirdPartyTrunk"] = thirdPartyTrunk;
			this.properties["ThisDN"] = thisDN;
			this.properties["ThisDNRole"] = thisDNRole;
			this.properties["ThisQueue"] = thisQueue;
			this.properties["ThisTrunk"] = thisTrunk;
			this.properties["Timeout"] = timeout;
			this.properties["TransferConnID"] = transferConnID;
			this.properties["TransferredNetworkCallID"] = transferredNetworkCallID;
			this.properties["TransferredNetworkNodeID"] = transferredNetworkNodeID;
			this.properties["TreatmentParameters"] = treatmentParameters;
			this.properties["TreatmentType"] = treatmentType;
			this.properties["UserData"] = userData;
			this.properties["UserEvent"] = userEvent;
			this.properties["XReferenceID"] = xReferenceID;
			this.properties["CallUuid"] = callUuid;
			this.properties["NewCallUuid"] = newCallUuid;
			this.properties["OriginalCallUuid"] = originalCallUuid;
			this.properties["PartyUuid"] = partyUuid;
			this.properties["RefCallUuid"] = refCallUuid;
			this.properties["Reliability"] = reliability;
			this.properties["ServerStartTime"] = serverStartTime;
			this.properties["EventSequenceNumber"] = eventSequenceNumber;
			this.properties["MediaType"] = mediaType;
			this.properties["LocalCallType"] = localCallType;
			this.properties["PropagatedCallType"] = propagatedCallType;
			this.properties["SubscriptionID"] = subscriptionID;
			// CallHistory and Time are set here, through their typed setters or through
			// Properties; the indexer setter has no branch for either name.
			this.properties["CallHistory"] = callHistory;
			this.properties["Time"] = time;
		}

		/// <summary>
		/// Runs once, before the first instance is created or a static member is used, so attrsInfo
		/// is complete before any instance exposes it through AttrsInfo.
		/// </summary>
		static EventNetworkCallStatusData()
		{
			attrsInfo = new Hashtable();
			// Each entry pairs a property key with its metadata: the CLR type the matching getter
			// casts to (string here), the wire attribute name, an identifying string and four
			// flags, whose meaning is defined by AttributeInfo.
			attrsInfo["AccessNumber"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false);
			attrsInfo["CallID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
			// CodecAttributeInfo names a codec type as its generic argument, and Capabilities uses
			// EventMaskCodec. The ten keys registered this way are exactly the ten whose typed
			// getters first ask the lazy parser to decode a pending value.
			attrsInfo["Capabilities"] = new Platform.Commons.Protocols.Internal.CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnectionIdCodec serves five keys, ConnID, FirstTransferConnID, LastTransferConnID,
			// PreviousConnID and TransferConnID, all typed ConnectionId.
			attrsInfo["ConnID"] = new Platform.Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			// KeyValueCodec serves the four KVList keys: Extensions, Reasons, TreatmentParameters
			// and UserData.
			attrsInfo["Extensions"] = new Platform.Commons.Protocols.Internal.CodecAttributeInfo<KeyValueCodec>(typeof(KVList), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new Platform.Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new Platform.Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			// NetworkCallID is registered as long, and both its getter and its indexer branch cast
			// to long; changing one of these without the others would make the unboxing casts
			// throw.
			attrsInfo["NetworkCallID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new Platform.Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new Platform.Commons.Protocols.Internal.CodecAttributeInfo<KeyValueCodec>(typeof(KVList), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID has metadata and a typed property but no parameter in the full
			// constructor; it is filled only through its setter, the indexer or UpdateReference.
			attrsInfo["ReferenceID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["RegistrationCode"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new Platform.Commons.Protocols.Internal.CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			// TransferredNetworkCallID is registered as int, unlike NetworkCallID. The two cannot
			// share a boxed value: an int stored under NetworkCallID would fail the long unbox in
			// its getter.
			attrsInfo["TransferredNetworkCallID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new Platform.Commons.Protocols.Internal.CodecAttributeInfo<KeyValueCodec>(typeof(KVList), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new Platform.Commons.Protocols.Internal.CodecAttributeInfo<KeyValueCodec>(typeof(KVList), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
			attrsInfo["ServerStartTime"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
			attrsInfo["LocalCallType"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time use the five-argument AttributeInfo overload, and their wire
			// names lack the Attribute prefix that every other entry carries.
			attrsInfo["CallHistory"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new Platform.Commons.Protocols.Internal.AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// EventNetworkCallStatusData constructor.
		/// </summary>
		public EventNetworkCallStatusData(TimeStamp time)
			: this()
		{
			// Only Time is stored, so every other typed getter returns its NullValues default
			// unless a setter, the indexer or the lazy parser supplies the value. Contains is
			// false for every other name except those the parser reports.
			this.properties["Time"] = time;
		}

		#region Public properties

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string AccessNumber
		{
			get
			{
				// Contains is checked before the read so that an absent key can be told apart from
				// a stored null. A null placed here by the full constructor or the setter comes
				// back as null, while a key that was never set falls through to the default below.
				// Every typed getter in this class uses the same two-step read.
				if (this.properties.Contains( "AccessNumber" ))
				{
					return (string) this.properties[ "AccessNumber" ];
				}

				// For an absent key the value comes from NullValues.GetDefault for string, cast
				// back; this is what a reader sees on an event built only with a time stamp.
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				// Writing the key, even with null, makes it present for Contains and for whatever
				// reads Properties during serialization.
				this.properties["AccessNumber"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int AddressInfoStatus
		{
			get
			{
				// AddressInfoStatus is a plain int with no codec, so no parser step comes before
				// the dictionary check.
				if (this.properties.Contains( "AddressInfoStatus" ))
				{
					// An unboxing cast, so the stored object has to be a boxed int. A value put in
					// through Properties as another numeric type, or as null, makes this line
					// throw instead of returning.
					return (int) this.properties[ "AddressInfoStatus" ];
				}

				// Returns whatever NullValues supplies for int when the key is absent, cast back
				// to int.
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				// The int is boxed into the dictionary; reading it back through the indexer yields
				// that same boxed object.
				this.properties["AddressInfoStatus"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override AddressInfoType AddressInfoType
		{
			get
			{
				if (this.properties.Contains( "AddressInfoType" ))
				{
					// The dictionary holds the enum value boxed, and the cast restores it. Only
					// the string key takes part in the lookup, not the enum type that shares its
					// name.
					return (AddressInfoType) this.properties[ "AddressInfoType" ];
				}

				// If the key was never set, the result is whatever NullValues supplies for
				// AddressInfoType.
				return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			}
			set
			{
				this.properties["AddressInfoType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override AddressType AddressType
		{
			get
			{
				if (this.properties.Contains( "AddressType" ))
				{
					// The HybridDictionary is created with its default constructor, so keys
					// compare case-sensitively. AddressType must therefore be spelled and cased
					// identically here, in the constructor, in attrsInfo and in the indexer.
					return (AddressType) this.properties[ "AddressType" ];
				}

				return (AddressType)NullValues.GetDefault(typeof(AddressType));
			}
			set
			{
				this.properties["AddressType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string AgentID
		{
			get
			{
				if (this.properties.Contains( "AgentID" ))
				{
					return (string) this.properties[ "AgentID" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				// AgentID, like the other string attributes, stores an empty string or null
				// exactly as given; only an absent key produces the NullValues default.
				this.properties["AgentID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				if (this.properties.Contains( "AgentWorkMode" ))
				{
					return (AgentWorkMode) this.properties[ "AgentWorkMode" ];
				}

				return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set
			{
				this.properties["AgentWorkMode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string ANI
		{
			get
			{
				if (this.properties.Contains( "ANI" ))
				{
					return (string) this.properties[ "ANI" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["ANI"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string ApplicationName
		{
			get
			{
				if (this.properties.Contains( "ApplicationName" ))
				{
					return (string) this.properties[ "ApplicationName" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["ApplicationName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int CallID
		{
			get
			{
				if (this.properties.Contains( "CallID" ))
				{
					// RetrieveReference does not use CallID; it reads ReferenceID, which is a
					// separate int key.
					return (int) this.properties[ "CallID" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["CallID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override CallInfoType CallInfoType
		{
			get
			{
				if (this.properties.Contains( "CallInfoType" ))
				{
					return (CallInfoType) this.properties[ "CallInfoType" ];
				}

				return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			}
			set
			{
				this.properties["CallInfoType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int CallState
		{
			get
			{
				if (this.properties.Contains( "CallState" ))
				{
					// CallState is an int, not an enum, both in this getter and in attrsInfo, so
					// any stored integer is returned unchanged with no range check.
					return (int) this.properties[ "CallState" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["CallState"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override CallType CallType
		{
			get
			{
				if (this.properties.Contains( "CallType" ))
				{
					// CallType, LocalCallType and PropagatedCallType all hold the CallType enum
					// under three separate keys; setting one never changes the others.
					return (CallType) this.properties[ "CallType" ];
				}

				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				this.properties["CallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override EventMask Capabilities
		{
			get
			{
				// Capabilities is codec-backed. When the parser reports a raw value for this name
				// and nothing is stored yet, Parse is asked to decode it. The !Contains test keeps
				// a value that a setter or an earlier read already stored from being replaced, so
				// once the key is present, later reads skip the parser.
				if (this.lazyParser.HasAttribute("Capabilities") && !this.properties.Contains("Capabilities"))
				{
					// Parse is called for this one name only, so other pending attributes stay
					// undecoded until their own getters or the indexer ask for them.
					this.lazyParser.Parse("Capabilities");
				}

				// The dictionary is read again after Parse. This getter returns a decoded value
				// only if Parse left it under the Capabilities key; otherwise it falls through to
				// the default.
				if (this.properties.Contains( "Capabilities" ))
				{
					return (EventMask) this.properties[ "Capabilities" ];
				}

				// Reached when there is neither a stored value nor a parsable one; the EventMask
				// default comes from NullValues.
				return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			set
			{
				// Setting the key here makes the getter bypass the parser from then on, even if
				// the parser still holds a raw Capabilities value.
				this.properties["Capabilities"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override Cause Cause
		{
			get
			{
				if (this.properties.Contains( "Cause" ))
				{
					// Cause is a plain enum attribute, so its getter reads the dictionary directly
					// and never consults the lazy parser.
					return (Cause) this.properties[ "Cause" ];
				}

				return (Cause)NullValues.GetDefault(typeof(Cause));
			}
			set
			{
				this.properties["Cause"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int ClientID
		{
			get
			{
				if (this.properties.Contains( "ClientID" ))
				{
					return (int) this.properties[ "ClientID" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["ClientID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string CollectedDigits
		{
			get
			{
				if (this.properties.Contains( "CollectedDigits" ))
				{
					return (string) this.properties[ "CollectedDigits" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override ConnectionId ConnID
		{
			get
			{
				// ConnID follows the same lazy path as Capabilities, with ConnectionIdCodec
				// registered for it in attrsInfo. Once the decoded id is in the dictionary, later
				// reads return it without parsing again.
				if (this.lazyParser.HasAttribute("ConnID") && !this.properties.Contains("ConnID"))
				{
					this.lazyParser.Parse("ConnID");
				}

				if (this.properties.Contains( "ConnID" ))
				{
					// Example: on an event rebuilt by the codec with a raw ConnID and nothing
					// stored, the first read parses and returns the decoded id. A second read
					// finds the key at once and comes straight here.
					return (ConnectionId) this.properties[ "ConnID" ];
				}

				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				// Replaces any decoded ConnID; from then on this getter no longer consults the
				// parser's raw value for the name.
				this.properties["ConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string CustomerID
		{
			get
			{
				if (this.properties.Contains( "CustomerID" ))
				{
					return (string) this.properties[ "CustomerID" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["CustomerID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string DNIS
		{
			get
			{
				if (this.properties.Contains( "DNIS" ))
				{
					return (string) this.properties[ "DNIS" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["DNIS"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int ErrorCode
		{
			get
			{
				if (this.properties.Contains( "ErrorCode" ))
				{
					// ErrorCode is an int and ErrorMessage a string, stored under separate keys;
					// nothing sets either one from the other.
					return (int) this.properties[ "ErrorCode" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["ErrorCode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string ErrorMessage
		{
			get
			{
				if (this.properties.Contains( "ErrorMessage" ))
				{
					return (string) this.properties[ "ErrorMessage" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override KVList Extensions
		{
			get
			{
				// Extensions is a KVList decoded by KeyValueCodec. As with the other codec-backed
				// attributes, reading it can start decoding work rather than a plain lookup.
				if (this.lazyParser.HasAttribute("Extensions") && !this.properties.Contains("Extensions"))
				{
					this.lazyParser.Parse("Extensions");
				}

				if (this.properties.Contains( "Extensions" ))
				{
					return (KVList) this.properties[ "Extensions" ];
				}

				// With no stored or parsable Extensions, the NullValues default for KVList is
				// returned.
				return (KVList)NullValues.GetDefault(typeof(KVList));
			}
			set
			{
				this.properties["Extensions"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int FileHandle
		{
			get
			{
				if (this.properties.Contains( "FileHandle" ))
				{
					return (int) this.properties[ "FileHandle" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["FileHandle"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				// FirstTransferConnID, LastTransferConnID and TransferConnID are three separate
				// keys, and the parser decodes each one on its own when it is first read.
				if (this.lazyParser.HasAttribute("FirstTransferConnID") && !this.properties.Contains("FirstTransferConnID"))
				{
					this.lazyParser.Parse("FirstTransferConnID");
				}

				if (this.properties.Contains( "FirstTransferConnID" ))
				{
					return (ConnectionId) this.properties[ "FirstTransferConnID" ];
				}

				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				this.properties["FirstTransferConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override ForwardMode ForwardMode
		{
			get
			{
				if (this.properties.Contains( "ForwardMode" ))
				{
					return (ForwardMode) this.properties[ "ForwardMode" ];
				}

				return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
			}
			set
			{
				this.properties["ForwardMode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string HomeLocation
		{
			get
			{
				if (this.properties.Contains( "HomeLocation" ))
				{
					return (string) this.properties[ "HomeLocation" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["HomeLocation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int LastCollectedDigit
		{
			get
			{
				if (this.properties.Contains( "LastCollectedDigit" ))
				{
					// LastCollectedDigit is an int held apart from the CollectedDigits string, and
					// nothing here keeps the two consistent.
					return (int) this.properties[ "LastCollectedDigit" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["LastCollectedDigit"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override ConnectionId LastTransferConnID
		{
			get
			{
				if (this.lazyParser.HasAttribute("LastTransferConnID") && !this.properties.Contains("LastTransferConnID"))
				{
					this.lazyParser.Parse("LastTransferConnID");
				}

				if (this.properties.Contains( "LastTransferConnID" ))
				{
					return (ConnectionId) this.properties[ "LastTransferConnID" ];
				}

				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				this.properties["LastTransferConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string Location
		{
			get
			{
				if (this.properties.Contains( "Location" ))
				{
					// Location and HomeLocation are independent string keys.
					return (string) this.properties[ "Location" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["Location"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override LocationInfoType LocationInfoType
		{
			get
			{
				if (this.properties.Contains( "LocationInfoType" ))
				{
					return (LocationInfoType) this.properties[ "LocationInfoType" ];
				}

				return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
			}
			set
			{
				this.properties["LocationInfoType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override MakeCallType MakeCallType
		{
			get
			{
				if (this.properties.Contains( "MakeCallType" ))
				{
					return (MakeCallType) this.properties[ "MakeCallType" ];
				}

				return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
			}
			set
			{
				this.properties["MakeCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if (this.properties.Contains( "MonitorNextCallType" ))
				{
					return (MonitorNextCallType) this.properties[ "MonitorNextCallType" ];
				}

				return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set
			{
				this.properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override long NetworkCallID
		{
			get
			{
				if (this.properties.Contains( "NetworkCallID" ))
				{
					// The stored object must be a boxed long. A boxed int put in through
					// Properties under this key throws here rather than widening.
					return (long) this.properties[ "NetworkCallID" ];
				}

				return (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				// The setter's long parameter guarantees the boxed type the getter expects; the
				// indexer enforces the same thing with a long cast.
				this.properties["NetworkCallID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override NetworkCallState NetworkCallState
		{
			get
			{
				if (this.properties.Contains( "NetworkCallState" ))
				{
					// NetworkCallState, NetworkDestState and NetworkPartyRole are distinct enums
					// under distinct keys, each read without the parser.
					return (NetworkCallState) this.properties[ "NetworkCallState" ];
				}

				return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
			}
			set
			{
				this.properties["NetworkCallState"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string NetworkDestDN
		{
			get
			{
				if (this.properties.Contains( "NetworkDestDN" ))
				{
					return (string) this.properties[ "NetworkDestDN" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["NetworkDestDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override NetworkDestState NetworkDestState
		{
			get
			{
				if (this.properties.Contains( "NetworkDestState" ))
				{
					return (NetworkDestState) this.properties[ "NetworkDestState" ];
				}

				return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			}
			set
			{
				this.properties["NetworkDestState"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int NetworkNodeID
		{
			get
			{
				if (this.properties.Contains( "NetworkNodeID" ))
				{
					// NetworkNodeID is an int, like TransferredNetworkNodeID, while NetworkCallID
					// is a long.
					return (int) this.properties[ "NetworkNodeID" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["NetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string NetworkOrigDN
		{
			get
			{
				if (this.properties.Contains( "NetworkOrigDN" ))
				{
					return (string) this.properties[ "NetworkOrigDN" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["NetworkOrigDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if (this.properties.Contains( "NetworkPartyRole" ))
				{
					return (NetworkPartyRole) this.properties[ "NetworkPartyRole" ];
				}

				return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set
			{
				this.properties["NetworkPartyRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string OtherDN
		{
			get
			{
				if (this.properties.Contains( "OtherDN" ))
				{
					return (string) this.properties[ "OtherDN" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["OtherDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override DNRole OtherDNRole
		{
			get
			{
				if (this.properties.Contains( "OtherDNRole" ))
				{
					// OtherDNRole, ThirdPartyDNRole and ThisDNRole share the DNRole enum but are
					// separate keys.
					return (DNRole) this.properties[ "OtherDNRole" ];
				}

				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set
			{
				this.properties["OtherDNRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string OtherQueue
		{
			get
			{
				if (this.properties.Contains( "OtherQueue" ))
				{
					return (string) this.properties[ "OtherQueue" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["OtherQueue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int OtherTrunk
		{
			get
			{
				if (this.properties.Contains( "OtherTrunk" ))
				{
					return (int) this.properties[ "OtherTrunk" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["OtherTrunk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string Place
		{
			get
			{
				if (this.properties.Contains( "Place" ))
				{
					return (string) this.properties[ "Place" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["Place"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override ConnectionId PreviousConnID
		{
			get
			{
				// PreviousConnID is another ConnectionIdCodec attribute, decoded on first read
				// only when the parser has it and nothing is stored.
				if (this.lazyParser.HasAttribute("PreviousConnID") && !this.properties.Contains("PreviousConnID"))
				{
					this.lazyParser.Parse("PreviousConnID");
				}

				if (this.properties.Contains( "PreviousConnID" ))
				{
					return (ConnectionId) this.properties[ "PreviousConnID" ];
				}

				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				this.properties["PreviousConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int PrivateMsgID
		{
			get
			{
				if (this.properties.Contains( "PrivateMsgID" ))
				{
					return (int) this.properties[ "PrivateMsgID" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override KVList Reasons
		{
			get
			{
				// Reasons is a KeyValueCodec attribute, so a read may decode the raw list before
				// the dictionary is checked again.
				if (this.lazyParser.HasAttribute("Reasons") && !this.properties.Contains("Reasons"))
				{
					this.lazyParser.Parse("Reasons");
				}

				if (this.properties.Contains( "Reasons" ))
				{
					return (KVList) this.properties[ "Reasons" ];
				}

				return (KVList)NullValues.GetDefault(typeof(KVList));
			}
			set
			{
				this.properties["Reasons"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string RemoteDN
		{
			get
			{
				if (this.properties.Contains( "RemoteDN" ))
				{
					return (string) this.properties[ "RemoteDN" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int ReferenceID
		{
			get
			{
				// The full constructor does not set this key, so on such an event it is absent:
				// this getter gives the NullValues default, while RetrieveReference gives null.
				if (this.properties.Contains( "ReferenceID" ))
				{
					return (int) this.properties[ "ReferenceID" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				// Setting it, directly or through UpdateReference or the indexer, makes
				// RetrieveReference return the boxed value from then on.
				this.properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override ServerRole RegistrationCode
		{
			get
			{
				if (this.properties.Contains( "RegistrationCode" ))
				{
					// Read as ServerRole, the same enum that ServerRole uses, but under its own
					// key.
					return (ServerRole) this.properties[ "RegistrationCode" ];
				}

				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set
			{
				this.properties["RegistrationCode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override RouteType RouteType
		{
			get
			{
				if (this.properties.Contains( "RouteType" ))
				{
					return (RouteType) this.properties[ "RouteType" ];
				}

				return (RouteType)NullValues.GetDefault(typeof(RouteType));
			}
			set
			{
				this.properties["RouteType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override ServerRole ServerRole
		{
			get
			{
				if (this.properties.Contains( "ServerRole" ))
				{
					return (ServerRole) this.properties[ "ServerRole" ];
				}

				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set
			{
				this.properties["ServerRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string ServerVersion
		{
			get
			{
				if (this.properties.Contains( "ServerVersion" ))
				{
					return (string) this.properties[ "ServerVersion" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["ServerVersion"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string ServerXCapabilities
		{
			get
			{
				if (this.properties.Contains( "ServerXCapabilities" ))
				{
					return (string) this.properties[ "ServerXCapabilities" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["ServerXCapabilities"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int SessionID
		{
			get
			{
				if (this.properties.Contains( "SessionID" ))
				{
					return (int) this.properties[ "SessionID" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["SessionID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string ThirdPartyDN
		{
			get
			{
				if (this.properties.Contains( "ThirdPartyDN" ))
				{
					return (string) this.properties[ "ThirdPartyDN" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["ThirdPartyDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if (this.properties.Contains( "ThirdPartyDNRole" ))
				{
					return (DNRole) this.properties[ "ThirdPartyDNRole" ];
				}

				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set
			{
				this.properties["ThirdPartyDNRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string ThirdPartyQueue
		{
			get
			{
				if (this.properties.Contains( "ThirdPartyQueue" ))
				{
					return (string) this.properties[ "ThirdPartyQueue" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["ThirdPartyQueue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int ThirdPartyTrunk
		{
			get
			{
				if (this.properties.Contains( "ThirdPartyTrunk" ))
				{
					return (int) this.properties[ "ThirdPartyTrunk" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["ThirdPartyTrunk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string ThisDN
		{
			get
			{
				if (this.properties.Contains( "ThisDN" ))
				{
					return (string) this.properties[ "ThisDN" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["ThisDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override DNRole ThisDNRole
		{
			get
			{
				if (this.properties.Contains( "ThisDNRole" ))
				{
					return (DNRole) this.properties[ "ThisDNRole" ];
				}

				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set
			{
				this.properties["ThisDNRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string ThisQueue
		{
			get
			{
				if (this.properties.Contains( "ThisQueue" ))
				{
					return (string) this.properties[ "ThisQueue" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["ThisQueue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int ThisTrunk
		{
			get
			{
				if (this.properties.Contains( "ThisTrunk" ))
				{
					return (int) this.properties[ "ThisTrunk" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["ThisTrunk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int Timeout
		{
			get
			{
				if (this.properties.Contains( "Timeout" ))
				{
					// Timeout is returned as the stored int, with no unit conversion or range
					// check.
					return (int) this.properties[ "Timeout" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["Timeout"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override ConnectionId TransferConnID
		{
			get
			{
				// TransferConnID is decoded by ConnectionIdCodec on first read, independently of
				// FirstTransferConnID and LastTransferConnID.
				if (this.lazyParser.HasAttribute("TransferConnID") && !this.properties.Contains("TransferConnID"))
				{
					this.lazyParser.Parse("TransferConnID");
				}

				if (this.properties.Contains( "TransferConnID" ))
				{
					return (ConnectionId) this.properties[ "TransferConnID" ];
				}

				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				this.properties["TransferConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int TransferredNetworkCallID
		{
			get
			{
				if (this.properties.Contains( "TransferredNetworkCallID" ))
				{
					// Unboxed as int, matching attrsInfo; unlike NetworkCallID, this is not a
					// long.
					return (int) this.properties[ "TransferredNetworkCallID" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["TransferredNetworkCallID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int TransferredNetworkNodeID
		{
			get
			{
				if (this.properties.Contains( "TransferredNetworkNodeID" ))
				{
					return (int) this.properties[ "TransferredNetworkNodeID" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["TransferredNetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override KVList TreatmentParameters
		{
			get
			{
				// TreatmentParameters is decoded lazily by KeyValueCodec, while TreatmentType is a
				// plain enum with no parser step.
				if (this.lazyParser.HasAttribute("TreatmentParameters") && !this.properties.Contains("TreatmentParameters"))
				{
					this.lazyParser.Parse("TreatmentParameters");
				}

				if (this.properties.Contains( "TreatmentParameters" ))
				{
					return (KVList) this.properties[ "TreatmentParameters" ];
				}

				return (KVList)NullValues.GetDefault(typeof(KVList));
			}
			set
			{
				this.properties["TreatmentParameters"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override TreatmentType TreatmentType
		{
			get
			{
				if (this.properties.Contains( "TreatmentType" ))
				{
					return (TreatmentType) this.properties[ "TreatmentType" ];
				}

				return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			}
			set
			{
				this.properties["TreatmentType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override KVList UserData
		{
			get
			{
				// UserData is the last of the ten codec-backed getters; like the others, it
				// returns the parsed KVList only if Parse stores it under this key.
				if (this.lazyParser.HasAttribute("UserData") && !this.properties.Contains("UserData"))
				{
					this.lazyParser.Parse("UserData");
				}

				if (this.properties.Contains( "UserData" ))
				{
					return (KVList) this.properties[ "UserData" ];
				}

				return (KVList)NullValues.GetDefault(typeof(KVList));
			}
			set
			{
				this.properties["UserData"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int UserEvent
		{
			get
			{
				if (this.properties.Contains( "UserEvent" ))
				{
					return (int) this.properties[ "UserEvent" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["UserEvent"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override int XReferenceID
		{
			get
			{
				if (this.properties.Contains( "XReferenceID" ))
				{
					return (int) this.properties[ "XReferenceID" ];
				}

				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["XReferenceID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string CallUuid
		{
			get
			{
				if (this.properties.Contains( "CallUuid" ))
				{
					// CallUuid, NewCallUuid, OriginalCallUuid, PartyUuid and RefCallUuid are plain
					// strings, and no format check is made on any of them.
					return (string) this.properties[ "CallUuid" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["CallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string NewCallUuid
		{
			get
			{
				if (this.properties.Contains( "NewCallUuid" ))
				{
					return (string) this.properties[ "NewCallUuid" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["NewCallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string OriginalCallUuid
		{
			get
			{
				if (this.properties.Contains( "OriginalCallUuid" ))
				{
					return (string) this.properties[ "OriginalCallUuid" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["OriginalCallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string PartyUuid
		{
			get
			{
				if (this.properties.Contains( "PartyUuid" ))
				{
					return (string) this.properties[ "PartyUuid" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["PartyUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string RefCallUuid
		{
			get
			{
				if (this.properties.Contains( "RefCallUuid" ))
				{
					return (string) this.properties[ "RefCallUuid" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["RefCallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override Reliability Reliability
		{
			get
			{
				if (this.properties.Contains( "Reliability" ))
				{
					return (Reliability) this.properties[ "Reliability" ];
				}

				return (Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			set
			{
				this.properties["Reliability"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override long ServerStartTime
		{
			get
			{
				if (this.properties.Contains( "ServerStartTime" ))
				{
					// ServerStartTime and EventSequenceNumber are longs, so, as with
					// NetworkCallID, the stored object must be a boxed long.
					return (long) this.properties[ "ServerStartTime" ];
				}

				return (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				this.properties["ServerStartTime"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override long EventSequenceNumber
		{
			get
			{
				if (this.properties.Contains( "EventSequenceNumber" ))
				{
					return (long) this.properties[ "EventSequenceNumber" ];
				}

				return (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				this.properties["EventSequenceNumber"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override MediaType MediaType
		{
			get
			{
				if (this.properties.Contains( "MediaType" ))
				{
					return (MediaType) this.properties[ "MediaType" ];
				}

				return (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set
			{
				this.properties["MediaType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override CallType LocalCallType
		{
			get
			{
				if (this.properties.Contains( "LocalCallType" ))
				{
					return (CallType) this.properties[ "LocalCallType" ];
				}

				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				this.properties["LocalCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override CallType PropagatedCallType
		{
			get
			{
				if (this.properties.Contains( "PropagatedCallType" ))
				{
					return (CallType) this.properties[ "PropagatedCallType" ];
				}

				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				this.properties["PropagatedCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override string SubscriptionID
		{
			get
			{
				if (this.properties.Contains( "SubscriptionID" ))
				{
					return (string) this.properties[ "SubscriptionID" ];
				}

				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if (this.properties.Contains( "CallHistory" ))
				{
					// CallHistory has no codec and no indexer branch; its value arrives only
					// through the full constructor, this setter or Properties.
					return (CallHistoryInfo) this.properties[ "CallHistory" ];
				}

				return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set
			{
				this.properties["CallHistory"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		/// <value></value>
		public override TimeStamp Time
		{
			get
			{
				if (this.properties.Contains( "Time" ))
				{
					// Time is the only key stored by the TimeStamp constructor, so on an event
					// built that way this getter returns a stored value from the start.
					return (TimeStamp) this.properties[ "Time" ];
				}

				return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			}
			set
			{
				this.properties["Time"] = value;
			}
		}


		/// <summary>
		/// Gets the contained attributes for serialization.
		/// </summary>
		/// <value>Contained attributes.</value>
		public IDictionary Properties
		{
			get
			{
				// Returns the live dictionary, not a copy. Entries written through it skip the
				// indexer's type casts, so a value of the wrong type shows up only later, as a
				// failed cast in a typed getter.
				return this.properties;
			}
		}

		/// <summary>
		/// Gets the attributes information.
		/// </summary>
		/// <value>Attributes information.</value>
		public IDictionary AttrsInfo
		{
			get
			{
				// Returns the static table, which all instances of this class share.
				return attrsInfo;
			}
		}


		#endregion

		#endregion

		#region IEndpointSupport implementation

		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				// An explicit interface member, reachable only through an IEndpointSupport
				// reference. The getter reads the base class's Endpoint property, while the setter
				// assigns the inherited end_point field directly.
				return base.Endpoint;
			}
			set 
			{
				this.end_point = value;
			}
		}
		#endregion

		#region IProtocolDescriptionSupport implementation
		/// <summary>
		/// Sets the protocol description.
		/// </summary>
		/// <param name="pd">The protocol description.</param>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			// Stores the description in an inherited field exactly as given; nothing here checks
			// it for null.
			this.protocolDescr = pd;
		}
		#endregion

		#region IUpdatableProtocolId implementation
		/// <summary>
		/// Updates the protocol Id.
		/// </summary>
		/// <param name="prot_id">The protocol id.</param>

		public void SetProtocolId(int prot_id)
		{
			// Overwrites the inherited protId field with no range check on the new id.
			this.protId = prot_id;
		}
		#endregion

		#region Custom packager implementation		

		private ArrayList packagers;

		/// <summary>
		/// Gets the custom packagers list.
		/// </summary>
		/// <value>The custom packagers list.</value>
		public IList CustomPackagers
		{
			get
			{
				return this.packagers;
			}
		}
		#endregion

		
		#region IReferenceable implementation
		/// <summary>
		/// Retrieves the reference, containing the correlation identifier.
		/// </summary>
		public object RetrieveReference()
		{
			// Checks the dictionary directly rather than using the ReferenceID getter, so an
			// absent reference gives null instead of the NullValues int default, and callers can
			// tell no reference apart from a stored value.
			if (!properties.Contains("ReferenceID")) return null;
			// Returns the stored int, boxed again as an object.
			return ReferenceID;
		}

		/// <summary>
		/// Updates the reference.
		/// </summary>
		/// <param name="reference">The reference.</param>
		public void UpdateReference(object reference)
		{
			// A null reference leaves any existing ReferenceID untouched, so this method cannot
			// clear the key.
			if (reference == null) return;

			// Unboxing requires a boxed int: a boxed long or a string throws InvalidCastException.
			// Callers must therefore pass back the same kind of object RetrieveReference produced.
			ReferenceID = (int)reference;
		}
		#endregion

		#region Indexer

		/// <summary>
		/// Gets the <see cref="System.Object"/> with the specified name.
		/// </summary>
		/// <value></value>
		public override object this[string name]
		{
			get
			{
				// Stored values, stored nulls included, win over the parser, the same order the
				// typed getters use.
				if( this.properties.Contains(name) )
				{
					return this.properties[name];
				}

				// Unlike the typed getters, this path works for any name the parser knows, not
				// only for the ten codec-backed ones.
				if (this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}

				// For a name that is neither stored nor decoded, the HybridDictionary indexer
				// yields null. So this["CallID"] on an empty event is null, whereas the CallID
				// property returns the NullValues default for int.
				return this.properties[name];
			}

			set
			{
				// Each known name is matched with string.Compare, which is case-sensitive, so
				// "accessnumber" falls through every branch. The cast on each branch enforces the
				// attribute's declared type before the value is stored.
				if (string.Compare(name, "AccessNumber") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "AddressInfoStatus") == 0) 
				{
					// An unboxing cast: the value must be a boxed int, and a null value throws
					// instead of being stored.
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "AddressInfoType") == 0) 
				{
					this.properties[name] = (AddressInfoType)value;
				}
				else
				if (string.Compare(name, "AddressType") == 0) 
				{
					this.properties[name] = (AddressType)value;
				}
				else
				if (string.Compare(name, "AgentID") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "AgentWorkMode") == 0) 
				{
					this.properties[name] = (AgentWorkMode)value;
				}
				else
				if (string.Compare(name, "ANI") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "ApplicationName") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "CallID") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "CallInfoType") == 0) 
				{
					this.properties[name] = (CallInfoType)value;
				}
				else
				if (string.Compare(name, "CallState") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "CallType") == 0) 
				{
					this.properties[name] = (CallType)value;
				}
				else
				if (string.Compare(name, "Capabilities") == 0) 
				{
					// Once cast to EventMask the value is stored as given, and from then on the
					// Capabilities getter no longer consults the parser.
					this.properties[name] = (EventMask)value;
				}
				else
				if (string.Compare(name, "Cause") == 0) 
				{
					this.properties[name] = (Cause)value;
				}
				else
				if (string.Compare(name, "ClientID") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "CollectedDigits") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "ConnID") == 0) 
				{
					// Cast to ConnectionId; as with the typed setter, the stored id takes
					// precedence over any raw ConnID the parser holds.
					this.properties[name] = (ConnectionId)value;
				}
				else
				if (string.Compare(name, "CustomerID") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "DNIS") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "ErrorCode") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "ErrorMessage") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "Extensions") == 0) 
				{
					this.properties[name] = (KVList)value;
				}
				else
				if (string.Compare(name, "FileHandle") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "FirstTransferConnID") == 0) 
				{
					this.properties[name] = (ConnectionId)value;
				}
				else
				if (string.Compare(name, "ForwardMode") == 0) 
				{
					this.properties[name] = (ForwardMode)value;
				}
				else
				if (string.Compare(name, "HomeLocation") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "LastCollectedDigit") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "LastTransferConnID") == 0) 
				{
					this.properties[name] = (ConnectionId)value;
				}
				else
				if (string.Compare(name, "Location") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "LocationInfoType") == 0) 
				{
					this.properties[name] = (LocationInfoType)value;
				}
				else
				if (string.Compare(name, "MakeCallType") == 0) 
				{
					this.properties[name] = (MakeCallType)value;
				}
				else
				if (string.Compare(name, "MonitorNextCallType") == 0) 
				{
					this.properties[name] = (MonitorNextCallType)value;
				}
				else
				if (string.Compare(name, "NetworkCallID") == 0) 
				{
					// NetworkCallID must arrive as a boxed long: this["NetworkCallID"] = 5 passes
					// a boxed int and throws InvalidCastException, while 5L is stored.
					this.properties[name] = (long)value;
				}
				else
				if (string.Compare(name, "NetworkCallState") == 0) 
				{
					this.properties[name] = (NetworkCallState)value;
				}
				else
				if (string.Compare(name, "NetworkDestDN") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "NetworkDestState") == 0) 
				{
					this.properties[name] = (NetworkDestState)value;
				}
				else
				if (string.Compare(name, "NetworkNodeID") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "NetworkOrigDN") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "NetworkPartyRole") == 0) 
				{
					this.properties[name] = (NetworkPartyRole)value;
				}
				else
				if (string.Compare(name, "OtherDN") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "OtherDNRole") == 0) 
				{
					this.properties[name] = (DNRole)value;
				}
				else
				if (string.Compare(name, "OtherQueue") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "OtherTrunk") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "Place") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "PreviousConnID") == 0) 
				{
					this.properties[name] = (ConnectionId)value;
				}
				else
				if (string.Compare(name, "PrivateMsgID") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "Reasons") == 0) 
				{
					this.properties[name] = (KVList)value;
				}
				else
				if (string.Compare(name, "RemoteDN") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "ReferenceID") == 0) 
				{
					// The indexer can also set ReferenceID, which RetrieveReference then reports.
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "RegistrationCode") == 0) 
				{
					this.properties[name] = (ServerRole)value;
				}
				else
				if (string.Compare(name, "RouteType") == 0) 
				{
					this.properties[name] = (RouteType)value;
				}
				else
				if (string.Compare(name, "ServerRole") == 0) 
				{
					this.properties[name] = (ServerRole)value;
				}
				else
				if (string.Compare(name, "ServerVersion") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "ServerXCapabilities") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "SessionID") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "ThirdPartyDN") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "ThirdPartyDNRole") == 0) 
				{
					this.properties[name] = (DNRole)value;
				}
				else
				if (string.Compare(name, "ThirdPartyQueue") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "ThirdPartyTrunk") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "ThisDN") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "ThisDNRole") == 0) 
				{
					this.properties[name] = (DNRole)value;
				}
				else
				if (string.Compare(name, "ThisQueue") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "ThisTrunk") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "Timeout") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "TransferConnID") == 0) 
				{
					this.properties[name] = (ConnectionId)value;
				}
				else
				if (string.Compare(name, "TransferredNetworkCallID") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "TransferredNetworkNodeID") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "TreatmentParameters") == 0) 
				{
					this.properties[name] = (KVList)value;
				}
				else
				if (string.Compare(name, "TreatmentType") == 0) 
				{
					this.properties[name] = (TreatmentType)value;
				}
				else
				if (string.Compare(name, "UserData") == 0) 
				{
					this.properties[name] = (KVList)value;
				}
				else
				if (string.Compare(name, "UserEvent") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "XReferenceID") == 0) 
				{
					this.properties[name] = (int)value;
				}
				else
				if (string.Compare(name, "CallUuid") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "NewCallUuid") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "OriginalCallUuid") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "PartyUuid") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "RefCallUuid") == 0) 
				{
					this.properties[name] = (string)value;
				}
				else
				if (string.Compare(name, "Reliability") == 0) 
				{
					this.properties[name] = (Reliability)value;
				}
				else
				if (string.Compare(name, "ServerStartTime") == 0) 
				{
					this.properties[name] = (long)value;
				}
				else
				if (string.Compare(name, "EventSequenceNumber") == 0) 
				{
					// EventSequenceNumber, like ServerStartTime, needs a boxed long.
					this.properties[name] = (long)value;
				}
				else
				if (string.Compare(name, "MediaType") == 0) 
				{
					this.properties[name] = (MediaType)value;
				}
				else
				if (string.Compare(name, "LocalCallType") == 0) 
				{
					this.properties[name] = (CallType)value;
				}
				else
				if (string.Compare(name, "PropagatedCallType") == 0) 
				{
					this.properties[name] = (CallType)value;
				}
				else
				if (string.Compare(name, "SubscriptionID") == 0) 
				{
					// This is the last branch. Any other name, including CallHistory and Time,
					// which do have attrsInfo entries, matches nothing, and the assignment stores
					// nothing without raising an error.
					this.properties[name] = (string)value;
				}
			}
		}
		#endregion
		
		#region Contains
		/// <summary>
		/// Tells whether or not this message contains the specified item.
		/// </summary>
		/// <param name="name">Item name.</param>
		/// <returns>True if message contains specified item.</returns>
		public override bool Contains(string name)
		{
			// Reports a name as present if it is stored or if the parser holds a raw value for it.
			// Contains can therefore be true while Properties lacks the key; reading that name
			// through the indexer then triggers parsing.
			return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}
		#endregion
		
		#region ToString
		/// <summary>
		/// Returns a string representation of the message.
		/// </summary>
		/// <param name="hide">Hides data in output like credentials if true.</param>
		/// <param name="truncate">Truncates long values in output if true.</param>
		/// <returns></returns>
		public override string ToString( bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper, with the hide and truncate flags passed
			// through unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
