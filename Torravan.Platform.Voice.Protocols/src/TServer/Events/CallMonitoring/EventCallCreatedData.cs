/*
 * Holds the attribute values of a call-created monitoring event in one string-keyed dictionary,
 * with a typed property for each attribute that reads and writes that dictionary under the
 * attribute's name. A static table, filled once by the static constructor and shared by every
 * instance, pairs each name with its value type and descriptor data. Values can enter through the
 * full constructor, the typed setters, the string indexer, the exposed Properties dictionary, or a
 * CodecLazyParser that is asked to parse codec-backed attributes on their first read. When a name
 * is absent, typed reads fall back to NullValues.GetDefault, while the indexer returns the
 * dictionary's own null.
 */
using System;
using System.Collections;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring
{
	/// <summary>
	/// Implements the data, endpoint, protocol-description, protocol-id and reference interfaces on
	/// top of EventCallCreated. Every typed property overrides a base member and keeps its value in
	/// the instance's properties dictionary rather than in a field. That makes the dictionary the
	/// single store that the typed getters, the indexer, Contains and Properties all see, so a
	/// value written by any one route is visible through the others.
	/// </summary>
	[Serializable]
	internal sealed class EventCallCreatedData : EventCallCreated, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region CTORS

	    /// <summary>
	    /// Created once by the parameterless constructor, to which every other constructor chains,
	    /// so it is never null after construction. It is consulted only for names still missing
	    /// from properties, so a value already stored there always wins over anything the parser
	    /// could supply.
	    /// </summary>
	    private readonly CodecLazyParser lazyParser;
        public CodecLazyParser LazyParser { get { return lazyParser; } }
	    /// <summary>
	    /// Static, so one table describes the attributes for all instances. It is assigned only in
	    /// the static constructor and is handed out by AttrsInfo as the live object, so a change
	    /// made through that property is seen by every instance of this event.
	    /// </summary>
	    private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Delegates to TServerEnumDescription, passing the enum type and raw integer through
        /// unchanged. It reads no instance state, so the result depends only on the two arguments.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
	    {
	        return TServerEnumDescription.GetDescription(enumType, val);
	    }

		/// <summary>
		/// The properties field initializer has already run when this body executes, because C#
		/// runs field initializers before constructor bodies. The parser is therefore built over an
		/// instance whose dictionary exists but is still empty.
		/// </summary>
		public EventCallCreatedData()
		{
            // The parser receives this event itself, the same object whose properties the
            // codec-backed getters read right after calling Parse.
            lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Writes every parameter into properties under its attribute name, including null strings
		/// and null collections. Afterwards Contains is true for each of those keys, so the typed
		/// getters return exactly the passed value and never the NullValues fallback; passing null
		/// for aNI, for example, makes ANI return null. Because the codec-backed keys are present
		/// too, their getters never call the lazy parser. ReferenceID is not a parameter, so it
		/// stays absent until set later.
		/// </summary>
		public EventCallCreatedData (string accessNumber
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
, string dN
, long cMTimeStamp
, int partyType
, int partyState
, int dbid
, byte[] iSLinkList
, string refParty
, string ctrlParty
, string dialedNumber
, ConnectionId originConnID
, ConnectionId refConnID
)
 : this()
		{
			// Each key must match, character for character, the string that the getter, the
			// indexer setter and attrsInfo use for the same attribute. The lookup is by exact
			// string, so a misspelt key here would leave the typed getter reading its fallback
			// while the stray key sat unused in the dictionary.
			properties[ "AccessNumber"] = accessNumber;
			properties[ "AddressInfoStatus"] = addressInfoStatus;
			properties[ "AddressInfoType"] = addressInfoType;
			properties[ "AddressType"] = addressType;
			properties[ "AgentID"] = agentID;
			properties[ "AgentWorkMode"] = agentWorkMode;
			properties[ "ANI"] = aNI;
			properties[ "ApplicationName"] = applicationName;
			properties[ "CallID"] = callID;
			properties[ "CallInfoType"] = callInfoType;
			properties[ "CallState"] = callState;
			properties[ "CallType"] = callType;
			properties[ "Capabilities"] = capabilities;
			properties[ "Cause"] = cause;
			properties[ "ClientID"] = clientID;
			properties[ "CollectedDigits"] = collectedDigits;
			// Storing connID here, even as null, marks ConnID as present, so the ConnID getter
			// skips the parser and returns this value.
			properties[ "ConnID"] = connID;
			properties[ "CustomerID"] = customerID;
			properties[ "DNIS"] = dNIS;
			properties[ "ErrorCode"] = errorCode;
			properties[ "ErrorMessage"] = errorMessage;
			properties[ "Extensions"] = extensions;
			properties[ "FileHandle"] = fileHandle;
			properties[ "FirstTransferConnID"] = firstTransferConnID;
			properties[ "ForwardMode"] = forwardMode;
			properties[ "HomeLocation"] = homeLocation;
			properties[ "LastCollectedDigit"] = lastCollectedDigit;
			properties[ "LastTransferConnID"] = lastTransferConnID;
			properties[ "Location"] = location;
			properties[ "LocationInfoType"] = locationInfoType;
			properties[ "MakeCallType"] = makeCallType;
			properties[ "MonitorNextCallType"] = monitorNextCallType;
			// networkCallID is a long and is boxed as a long here, matching the (long) unboxing in
			// the NetworkCallID getter; the int-typed TransferredNetworkCallID further down is
			// boxed as an int.
			properties[ "NetworkCallID"] = networkCallID;
			properties[ "NetworkCallState"] = networkCallState;
			properties[ "NetworkDestDN"] = networkDestDN;
			properties[ "NetworkDestState"] = networkDestState;
			properties[ "NetworkNodeID"] = networkNodeID;
			properties[ "NetworkOrigDN"] = networkOrigDN;
			properties[ "NetworkPartyRole"] = networkPartyRole;
			properties[ "OtherDN"] = otherDN;
			properties[ "OtherDNRole"] = otherDNRole;
			properties[ "OtherQueue"] = otherQueue;
			properties[ "OtherTrunk"] = otherTrunk;
			properties[ "Place"] = place;
			properties[ "PreviousConnID"] = previousConnID;
			properties[ "PrivateMsgID"] = privateMsgID;
			// Passing null for a collection such as reasons still adds the key, so Reasons then
			// returns null and the lazy parser is never asked for it.
			properties[ "Reasons"] = reasons;
			properties[ "RemoteDN"] = remoteDN;
			// registrationCode is a ServerRole, the same enum type as serverRole two lines below,
			// but each keeps its own key, so the two can hold different values.
			properties[ "RegistrationCode"] = registrationCode;
			properties[ "RouteType"] = routeType;
			properties[ "ServerRole"] = serverRole;
			properties[ "ServerVersion"] = serverVersion;
			properties[ "ServerXCapabilities"] = serverXCapabilities;
			properties[ "SessionID"] = sessionID;
			properties[ "ThirdPartyDN"] = thirdPartyDN;
			properties[ "ThirdPartyDNRole"] = thirdPartyDNRole;
			properties[ "ThirdPartyQueue"] = thirdPartyQueue;
			properties[ "ThirdPartyTrunk"] = thirdPartyTrunk;
			properties[ "ThisDN"] = thisDN;
			properties[ "ThisDNRole"] = thisDNRole;
			properties[ "ThisQueue"] = thisQueue;
			properties[ "ThisTrunk"] = thisTrunk;
			properties[ "Timeout"] = timeout;
			properties[ "TransferConnID"] = transferConnID;
			properties[ "TransferredNetworkCallID"] = transferredNetworkCallID;
			properties[ "TransferredNetworkNodeID"] = transferredNetworkNodeID;
			properties[ "TreatmentParameters"] = treatmentParameters;
			properties[ "TreatmentType"] = treatmentType;
			properties[ "UserData"] = userData;
			properties[ "UserEvent"] = userEvent;
			properties[ "XReferenceID"] = xReferenceID;
			properties[ "CallUuid"] = callUuid;
			properties[ "NewCallUuid"] = newCallUuid;
			properties[ "OriginalCallUuid"] = originalCallUuid;
			properties[ "PartyUuid"] = partyUuid;
			properties[ "RefCallUuid"] = refCallUuid;
			properties[ "Reliability"] = reliability;
			properties[ "ServerStartTime"] = serverStartTime;
			properties[ "EventSequenceNumber"] = eventSequenceNumber;
			properties[ "MediaType"] = mediaType;
			properties[ "LocalCallType"] = localCallType;
			properties[ "PropagatedCallType"] = propagatedCallType;
			properties[ "SubscriptionID"] = subscriptionID;
			// CallHistory and Time are stored here like the rest, but the string indexer's setter
			// has no branch for either name. After construction they can be changed only through
			// their typed properties or by writing to Properties directly.
			properties[ "CallHistory"] = callHistory;
			properties[ "Time"] = time;
			properties[ "DN"] = dN;
			properties[ "CMTimeStamp"] = cMTimeStamp;
			properties[ "PartyType"] = partyType;
			properties[ "PartyState"] = partyState;
			properties[ "Dbid"] = dbid;
			// The array is stored by reference, so later writes into the caller's array are
			// visible through ISLinkList.
			properties[ "ISLinkList"] = iSLinkList;
			properties[ "RefParty"] = refParty;
			properties[ "CtrlParty"] = ctrlParty;
			properties[ "DialedNumber"] = dialedNumber;
			properties[ "OriginConnID"] = originConnID;
			properties[ "RefConnID"] = refConnID;
		}

		/// <summary>
		/// Runs once, before the first instance is created or any static member is used, so
		/// AttrsInfo is fully populated by the time any instance can return it. Each entry is keyed
		/// by the same string as the properties dictionary and carries the value's CLR type, a
		/// descriptor name, a string code and boolean flags, all passed to AttributeInfo as given.
		/// </summary>
		static EventCallCreatedData()
		{
			attrsInfo = new Hashtable();
			// The typeof argument matches the cast that the typed getter and the indexer setter
			// apply for the same key, for example string for AccessNumber in all three places.
			// Keeping them in step matters because a value stored with one type and cast to
			// another makes the read throw.
			attrsInfo[ "AccessNumber"] = new AttributeInfo(typeof(string) ,"AttributeAccessNumber", "90", false,false, true, false);
			attrsInfo[ "AddressInfoStatus"] = new AttributeInfo(typeof(int) ,"AttributeAddressInfoStatus", "57", false,false, true, false);
			attrsInfo[ "AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType) ,"AttributeAddressInfoType", "56", false,false, true, false);
			attrsInfo[ "AddressType"] = new AttributeInfo(typeof(AddressType) ,"AttributeAddressType", "47", false,false, true, false);
			attrsInfo[ "AgentID"] = new AttributeInfo(typeof(string) ,"AttributeAgentID", "14", false,false, true, false);
			attrsInfo[ "AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode) ,"AttributeAgentWorkMode", "16", false,false, true, false);
			attrsInfo[ "ANI"] = new AttributeInfo(typeof(string) ,"AttributeANI", "19", false,false, true, false);
			attrsInfo[ "ApplicationName"] = new AttributeInfo(typeof(string) ,"AttributeApplicationName", "64", false,false, true, false);
			attrsInfo[ "CallID"] = new AttributeInfo(typeof(int) ,"AttributeCallID", "3", false,false, true, false);
			attrsInfo[ "CallInfoType"] = new AttributeInfo(typeof(CallInfoType) ,"AttributeCallInfoType", "74", false,false, true, false);
			attrsInfo[ "CallState"] = new AttributeInfo(typeof(int) ,"AttributeCallState", "13", false,false, true, false);
			attrsInfo[ "CallType"] = new AttributeInfo(typeof(CallType) ,"AttributeCallType", "54", false,false, true, false);
			// CodecAttributeInfo entries name a codec type. Every key registered this way
			// (Capabilities, ConnID, the KeyValueCollection attributes and the other ConnectionId
			// attributes) is also a key whose typed getter asks the lazy parser before reading
			// properties, and no plain AttributeInfo key does so. A new codec-backed attribute
			// therefore needs both the entry here and the parser check in its getter.
			attrsInfo[ "Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask) ,"AttributeCapabilities", "63", false,false, true, false);
			attrsInfo[ "Cause"] = new AttributeInfo(typeof(Cause) ,"AttributeCause", "114", false,false, true, false);
			attrsInfo[ "ClientID"] = new AttributeInfo(typeof(int) ,"AttributeClientID", "102", false,false, true, false);
			attrsInfo[ "CollectedDigits"] = new AttributeInfo(typeof(string) ,"AttributeCollectedDigits", "43", false,false, true, false);
			attrsInfo[ "ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId) ,"AttributeConnID", "9", false,false, true, false);
			attrsInfo[ "CustomerID"] = new AttributeInfo(typeof(string) ,"AttributeCustomerID", "76", false,false, true, false);
			attrsInfo[ "DNIS"] = new AttributeInfo(typeof(string) ,"AttributeDNIS", "18", false,false, true, false);
			attrsInfo[ "ErrorCode"] = new AttributeInfo(typeof(int) ,"AttributeErrorCode", "46", false,false, true, false);
			attrsInfo[ "ErrorMessage"] = new AttributeInfo(typeof(string) ,"AttributeErrorMessage", "1", false,false, true, false);
			attrsInfo[ "Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection) ,"AttributeExtensions", "53", false,false, true, false);
			attrsInfo[ "FileHandle"] = new AttributeInfo(typeof(int) ,"AttributeFileHandle", "34", false,false, true, false);
			attrsInfo[ "FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId) ,"AttributeFirstTransferConnID", "106", false,false, true, false);
			attrsInfo[ "ForwardMode"] = new AttributeInfo(typeof(ForwardMode) ,"AttributeForwardMode", "67", false,false, true, false);
			attrsInfo[ "HomeLocation"] = new AttributeInfo(typeof(string) ,"AttributeHomeLocation", "75", false,false, true, false);
			attrsInfo[ "LastCollectedDigit"] = new AttributeInfo(typeof(int) ,"AttributeLastCollectedDigit", "44", false,false, true, false);
			attrsInfo[ "LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId) ,"AttributeLastTransferConnID", "107", false,false, true, false);
			attrsInfo[ "Location"] = new AttributeInfo(typeof(string) ,"AttributeLocation", "69", false,false, true, false);
			attrsInfo[ "LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType) ,"AttributeLocationInfoType", "98", false,false, true, false);
			attrsInfo[ "MakeCallType"] = new AttributeInfo(typeof(MakeCallType) ,"AttributeMakeCallType", "73", false,false, true, false);
			attrsInfo[ "MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType) ,"AttributeMonitorNextCallType", "101", false,false, true, false);
			// NetworkCallID is registered as long, while TransferredNetworkCallID below is int.
			// The indexer setter unboxes with the same types, so this["NetworkCallID"] = 5 with a
			// boxed int throws InvalidCastException, and 5L has to be passed instead.
			attrsInfo[ "NetworkCallID"] = new AttributeInfo(typeof(long) ,"AttributeNetworkCallID", "5", false,false, true, false);
			attrsInfo[ "NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState) ,"AttributeNetworkCallState", "136", false,false, true, false);
			attrsInfo[ "NetworkDestDN"] = new AttributeInfo(typeof(string) ,"AttributeNetworkDestDN", "140", false,false, true, false);
			attrsInfo[ "NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState) ,"AttributeNetworkDestState", "137", false,false, true, false);
			attrsInfo[ "NetworkNodeID"] = new AttributeInfo(typeof(int) ,"AttributeNetworkNodeID", "6", false,false, true, false);
			attrsInfo[ "NetworkOrigDN"] = new AttributeInfo(typeof(string) ,"AttributeNetworkOrigDN", "139", false,false, true, false);
			attrsInfo[ "NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole) ,"AttributeNetworkPartyRole", "138", false,false, true, false);
			attrsInfo[ "OtherDN"] = new AttributeInfo(typeof(string) ,"AttributeOtherDN", "24", false,false, true, false);
			attrsInfo[ "OtherDNRole"] = new AttributeInfo(typeof(DNRole) ,"AttributeOtherDNRole", "27", false,false, true, false);
			attrsInfo[ "OtherQueue"] = new AttributeInfo(typeof(string) ,"AttributeOtherQueue", "25", false,false, true, false);
			attrsInfo[ "OtherTrunk"] = new AttributeInfo(typeof(int) ,"AttributeOtherTrunk", "26", false,false, true, false);
			attrsInfo[ "Place"] = new AttributeInfo(typeof(string) ,"AttributePlace", "92", false,false, true, false);
			attrsInfo[ "PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId) ,"AttributePreviousConnID", "10", false,false, true, false);
			attrsInfo[ "PrivateMsgID"] = new AttributeInfo(typeof(int) ,"AttributePrivateMsgID", "105", false,false, true, false);
			attrsInfo[ "Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection) ,"AttributeReasons", "17", false,false, true, false);
			attrsInfo[ "RemoteDN"] = new AttributeInfo(typeof(string) ,"AttributeRemoteDN", "72", false,false, true, false);
			// ReferenceID is registered although the full constructor takes no such parameter. It
			// is written only through the ReferenceID property, the indexer or UpdateReference.
			attrsInfo[ "ReferenceID"] = new AttributeInfo(typeof(int) ,"AttributeReferenceID", "2", false,false, true, false);
			attrsInfo[ "RegistrationCode"] = new AttributeInfo(typeof(ServerRole) ,"AttributeRegistrationCode", "95", false,false, true, false);
			attrsInfo[ "RouteType"] = new AttributeInfo(typeof(RouteType) ,"AttributeRouteType", "60", false,false, true, false);
			attrsInfo[ "ServerRole"] = new AttributeInfo(typeof(ServerRole) ,"AttributeServerRole", "62", false,false, true, false);
			attrsInfo[ "ServerVersion"] = new AttributeInfo(typeof(string) ,"AttributeServerVersion", "61", false,false, true, false);
			attrsInfo[ "ServerXCapabilities"] = new AttributeInfo(typeof(string) ,"AttributeServerXCapabilities", "135", false,false, true, false);
			attrsInfo[ "SessionID"] = new AttributeInfo(typeof(int) ,"AttributeSessionID", "108", false,false, true, false);
			attrsInfo[ "ThirdPartyDN"] = new AttributeInfo(typeof(string) ,"AttributeThirdPartyDN", "28", false,false, true, false);
			attrsInfo[ "ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole) ,"AttributeThirdPartyDNRole", "31", false,false, true, false);
			attrsInfo[ "ThirdPartyQueue"] = new AttributeInfo(typeof(string) ,"AttributeThirdPartyQueue", "29", false,false, true, false);
			attrsInfo[ "ThirdPartyTrunk"] = new AttributeInfo(typeof(int) ,"AttributeThirdPartyTrunk", "30", false,false, true, false);
			attrsInfo[ "ThisDN"] = new AttributeInfo(typeof(string) ,"AttributeThisDN", "20", false,false, true, false);
			attrsInfo[ "ThisDNRole"] = new AttributeInfo(typeof(DNRole) ,"AttributeThisDNRole", "23", false,false, true, false);
			attrsInfo[ "ThisQueue"] = new AttributeInfo(typeof(string) ,"AttributeThisQueue", "21", false,false, true, false);
			attrsInfo[ "ThisTrunk"] = new AttributeInfo(typeof(int) ,"AttributeThisTrunk", "22", false,false, true, false);
			attrsInfo[ "Timeout"] = new AttributeInfo(typeof(int) ,"AttributeTimeout", "42", false,false, true, false);
			attrsInfo[ "TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId) ,"AttributeTransferConnID", "11", false,false, true, false);
			attrsInfo[ "TransferredNetworkCallID"] = new AttributeInfo(typeof(int) ,"AttributeTransferredNetworkCallID", "7", false,false, true, false);
			attrsInfo[ "TransferredNetworkNodeID"] = new AttributeInfo(typeof(int) ,"AttributeTransferredNetworkNodeID", "8", false,false, true, false);
			attrsInfo[ "TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection) ,"AttributeTreatmentParameters", "84", false,false, true, false);
			attrsInfo[ "TreatmentType"] = new AttributeInfo(typeof(TreatmentType) ,"AttributeTreatmentType", "83", false,false, true, false);
			attrsInfo[ "UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection) ,"AttributeUserData", "51", false,false, true, false);
			attrsInfo[ "UserEvent"] = new AttributeInfo(typeof(int) ,"AttributeUserEvent", "58", false,false, true, false);
			attrsInfo[ "XReferenceID"] = new AttributeInfo(typeof(int) ,"AttributeXReferenceID", "91", false,false, true, false);
			attrsInfo[ "CallUuid"] = new AttributeInfo(typeof(string) ,"AttributeCallUuid", "141", false,false, true, false);
			attrsInfo[ "NewCallUuid"] = new AttributeInfo(typeof(string) ,"AttributeNewCallUuid", "142", false,false, true, false);
			attrsInfo[ "OriginalCallUuid"] = new AttributeInfo(typeof(string) ,"AttributeOriginalCallUuid", "143", false,false, true, false);
			attrsInfo[ "PartyUuid"] = new AttributeInfo(typeof(string) ,"AttributePartyUuid", "145", false,false, true, false);
			attrsInfo[ "RefCallUuid"] = new AttributeInfo(typeof(string) ,"AttributeRefCallUuid", "144", false,false, true, false);
			attrsInfo[ "Reliability"] = new AttributeInfo(typeof(Reliability) ,"AttributeReliability", "119", false,false, true, false);
			attrsInfo[ "ServerStartTime"] = new AttributeInfo(typeof(long) ,"AttributeServerStartTime", "147", false,false, true, false);
			attrsInfo[ "EventSequenceNumber"] = new AttributeInfo(typeof(long) ,"AttributeEventSequenceNumber", "148", false,false, true, false);
			attrsInfo[ "MediaType"] = new AttributeInfo(typeof(MediaType) ,"AttributeMediaType", "97", false,false, true, false);
			attrsInfo[ "LocalCallType"] = new AttributeInfo(typeof(CallType) ,"AttributeLocalCallType", "151", false,false, true, false);
			attrsInfo[ "PropagatedCallType"] = new AttributeInfo(typeof(CallType) ,"AttributePropagatedCallType", "152", false,false, true, false);
			attrsInfo[ "SubscriptionID"] = new AttributeInfo(typeof(string) ,"AttributeSubscriptionID", "150", false,false, true, false);
			attrsInfo[ "DN"] = new AttributeInfo(typeof(string) ,"AttributeDN", "115", false,false, true, false);
			// The key CMTimeStamp is paired with the descriptor name AttributeTimeStamp, and Dbid
			// below is paired with AttributeDBID, so a descriptor name cannot be derived from its
			// key by adding a prefix. Code mapping between them has to go through this table.
			attrsInfo[ "CMTimeStamp"] = new AttributeInfo(typeof(long) ,"AttributeTimeStamp", "120", false,false, true, false);
			attrsInfo[ "PartyType"] = new AttributeInfo(typeof(int) ,"AttributePartyType", "123", false,false, true, false);
			attrsInfo[ "PartyState"] = new AttributeInfo(typeof(int) ,"AttributePartyState", "124", false,false, true, false);
			attrsInfo[ "Dbid"] = new AttributeInfo(typeof(int) ,"AttributeDBID", "111", false,false, true, false);
			attrsInfo[ "ISLinkList"] = new AttributeInfo(typeof(byte[]) ,"AttributeISLinkList", "146", false,false, true, false);
			attrsInfo[ "RefParty"] = new AttributeInfo(typeof(string) ,"AttributeRefParty", "125", false,false, true, false);
			attrsInfo[ "CtrlParty"] = new AttributeInfo(typeof(string) ,"AttributeCtrlParty", "126", false,false, true, false);
			attrsInfo[ "DialedNumber"] = new AttributeInfo(typeof(string) ,"AttributeDialedNumber", "116", false,false, true, false);
			attrsInfo[ "OriginConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId) ,"AttributeOriginConnID", "117", false,false, true, false);
			attrsInfo[ "RefConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId) ,"AttributeRefConnID", "118", false,false, true, false);
			// CallHistory and Time are the only entries built with the five-argument AttributeInfo
			// and an empty code string, and their descriptor names have no Attribute prefix. They
			// are also the names without a branch in the indexer setter.
			attrsInfo[ "CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo) ,"CallHistory", "", false,true);
			attrsInfo[ "Time"] = new AttributeInfo(typeof(TimeStamp) ,"Time", "", false,true);
		}


		/// <summary>
		/// Only Time is stored, so every other attribute starts out missing. CallID, for example,
		/// returns NullValues.GetDefault(typeof(int)) until a value is set, and the codec-backed
		/// getters go to the parser on their first read.
		/// </summary>
		public EventCallCreatedData (TimeStamp time)
		 : this()
		{
			properties["Time"] = time;
		}
		#endregion

		#region PROPERTIES

		/// <summary>
		/// Plain attributes read only the dictionary: a present key returns its stored value, even
		/// a stored null, and an absent key returns NullValues.GetDefault for the property type.
		/// Each property below without a parser check follows this same shape.
		/// </summary>
		public override string AccessNumber
		{
			get
			{
				if (properties.Contains("AccessNumber"))
				{
					return (string) properties[ "AccessNumber"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			// Setters add or overwrite the key without validation. Once stored, the key makes
			// Contains true, and nothing in this class removes it again.
			set
			{
				properties[ "AccessNumber"] = value;
			}
		}

		/// <summary>
		/// The (int) cast unboxes, so the stored object must be a boxed int exactly. A value put in
		/// through Properties with another type, such as a long, makes this read throw
		/// InvalidCastException, and a stored null makes it throw NullReferenceException.
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
				if (properties.Contains("AddressInfoStatus"))
				{
					return (int) properties[ "AddressInfoStatus"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "AddressInfoStatus"] = value;
			}
		}

		/// <summary>
		/// Enum attributes are stored boxed. When the key is absent, the result is whatever
		/// NullValues.GetDefault supplies for the enum type, cast back to that enum.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			get
			{
				if (properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType) properties[ "AddressInfoType"];
				}
				else
				{
					return (AddressInfoType) NullValues.GetDefault(typeof(AddressInfoType));
				}
			}
			set
			{
				properties[ "AddressInfoType"] = value;
			}
		}

		public override AddressType AddressType
		{
			get
			{
				if (properties.Contains("AddressType"))
				{
					return (AddressType) properties[ "AddressType"];
				}
				else
				{
					return (AddressType) NullValues.GetDefault(typeof(AddressType));
				}
			}
			set
			{
				properties[ "AddressType"] = value;
			}
		}

		public override string AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
				{
					return (string) properties[ "AgentID"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "AgentID"] = value;
			}
		}

		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				if (properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode) properties[ "AgentWorkMode"];
				}
				else
				{
					return (AgentWorkMode) NullValues.GetDefault(typeof(AgentWorkMode));
				}
			}
			set
			{
				properties[ "AgentWorkMode"] = value;
			}
		}

		public override string ANI
		{
			get
			{
				if (properties.Contains("ANI"))
				{
					return (string) properties[ "ANI"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "ANI"] = value;
			}
		}

		public override string ApplicationName
		{
			get
			{
				if (properties.Contains("ApplicationName"))
				{
					return (string) properties[ "ApplicationName"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "ApplicationName"] = value;
			}
		}

		public override int CallID
		{
			get
			{
				if (properties.Contains("CallID"))
				{
					return (int) properties[ "CallID"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "CallID"] = value;
			}
		}

		public override CallInfoType CallInfoType
		{
			get
			{
				if (properties.Contains("CallInfoType"))
				{
					return (CallInfoType) properties[ "CallInfoType"];
				}
				else
				{
					return (CallInfoType) NullValues.GetDefault(typeof(CallInfoType));
				}
			}
			set
			{
				properties[ "CallInfoType"] = value;
			}
		}

		public override int CallState
		{
			get
			{
				if (properties.Contains("CallState"))
				{
					return (int) properties[ "CallState"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "CallState"] = value;
			}
		}

		public override CallType CallType
		{
			get
			{
				if (properties.Contains("CallType"))
				{
					return (CallType) properties[ "CallType"];
				}
				else
				{
					return (CallType) NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				properties[ "CallType"] = value;
			}
		}

		/// <summary>
		/// Codec-backed property: before the normal dictionary read, Parse is called if the parser
		/// reports the attribute and the dictionary does not yet hold it.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
                // Both tests are needed: HasAttribute alone would run Parse on every read, and the
                // Contains test alone would run Parse for names the parser does not have. For
                // example, on an instance built by the parameterless constructor whose parser has
                // Capabilities, the first read calls Parse; if that stored the value, the second
                // read finds the key and skips the parser.
                if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities")) {
                    lazyParser.Parse("Capabilities");
                }

				// The dictionary is checked again after the possible parse, so a value Parse
				// placed there is returned. If none was placed, the same NullValues fallback as
				// the plain properties applies.
				if (properties.Contains("Capabilities"))
				{
					return (EventMask) properties[ "Capabilities"];
				}
				else
				{
					return (EventMask) NullValues.GetDefault(typeof(EventMask));
				}
			}
			// Setting writes the dictionary directly, so a set value hides any copy the parser
			// still holds: the Contains test in the getter is then true, and Parse is no longer
			// called for this name.
			set
			{
				properties[ "Capabilities"] = value;
			}
		}

		public override Cause Cause
		{
			get
			{
				if (properties.Contains("Cause"))
				{
					return (Cause) properties[ "Cause"];
				}
				else
				{
					return (Cause) NullValues.GetDefault(typeof(Cause));
				}
			}
			set
			{
				properties[ "Cause"] = value;
			}
		}

		public override int ClientID
		{
			get
			{
				if (properties.Contains("ClientID"))
				{
					return (int) properties[ "ClientID"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "ClientID"] = value;
			}
		}

		public override string CollectedDigits
		{
			get
			{
				if (properties.Contains("CollectedDigits"))
				{
					return (string) properties[ "CollectedDigits"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// ConnID follows the Capabilities pattern, ending in
		/// NullValues.GetDefault(typeof(ConnectionId)) when neither the dictionary nor the parser
		/// supplies a value.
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
					return (ConnectionId) properties[ "ConnID"];
				}
				else
				{
					return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties[ "ConnID"] = value;
			}
		}

		public override string CustomerID
		{
			get
			{
				if (properties.Contains("CustomerID"))
				{
					return (string) properties[ "CustomerID"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "CustomerID"] = value;
			}
		}

		public override string DNIS
		{
			get
			{
				if (properties.Contains("DNIS"))
				{
					return (string) properties[ "DNIS"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "DNIS"] = value;
			}
		}

		public override int ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
				{
					return (int) properties[ "ErrorCode"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "ErrorCode"] = value;
			}
		}

		public override string ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
				{
					return (string) properties[ "ErrorMessage"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// Extensions is one of the attributes registered with KeyValueCodec, and like the others
		/// it is parsed only on its first read, not when the event is built.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions")) {
                    lazyParser.Parse("Extensions");
                }

				if (properties.Contains("Extensions"))
				{
					return (KeyValueCollection) properties[ "Extensions"];
				}
				else
				{
					return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties[ "Extensions"] = value;
			}
		}

		public override int FileHandle
		{
			get
			{
				if (properties.Contains("FileHandle"))
				{
					return (int) properties[ "FileHandle"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "FileHandle"] = value;
			}
		}

		/// <summary>
		/// Each ConnectionId property passes only its own name to Parse, so reading
		/// FirstTransferConnID asks the parser for that attribute alone.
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
					return (ConnectionId) properties[ "FirstTransferConnID"];
				}
				else
				{
					return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties[ "FirstTransferConnID"] = value;
			}
		}

		public override ForwardMode ForwardMode
		{
			get
			{
				if (properties.Contains("ForwardMode"))
				{
					return (ForwardMode) properties[ "ForwardMode"];
				}
				else
				{
					return (ForwardMode) NullValues.GetDefault(typeof(ForwardMode));
				}
			}
			set
			{
				properties[ "ForwardMode"] = value;
			}
		}

		public override string HomeLocation
		{
			get
			{
				if (properties.Contains("HomeLocation"))
				{
					return (string) properties[ "HomeLocation"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "HomeLocation"] = value;
			}
		}

		public override int LastCollectedDigit
		{
			get
			{
				if (properties.Contains("LastCollectedDigit"))
				{
					return (int) properties[ "LastCollectedDigit"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "LastCollectedDigit"] = value;
			}
		}

		public override ConnectionId LastTransferConnID
		{
			get
			{
                if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID")) {
                    lazyParser.Parse("LastTransferConnID");
                }

				if (properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId) properties[ "LastTransferConnID"];
				}
				else
				{
					return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties[ "LastTransferConnID"] = value;
			}
		}

		public override string Location
		{
			get
			{
				if (properties.Contains("Location"))
				{
					return (string) properties[ "Location"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "Location"] = value;
			}
		}

		public override LocationInfoType LocationInfoType
		{
			get
			{
				if (properties.Contains("LocationInfoType"))
				{
					return (LocationInfoType) properties[ "LocationInfoType"];
				}
				else
				{
					return (LocationInfoType) NullValues.GetDefault(typeof(LocationInfoType));
				}
			}
			set
			{
				properties[ "LocationInfoType"] = value;
			}
		}

		public override MakeCallType MakeCallType
		{
			get
			{
				if (properties.Contains("MakeCallType"))
				{
					return (MakeCallType) properties[ "MakeCallType"];
				}
				else
				{
					return (MakeCallType) NullValues.GetDefault(typeof(MakeCallType));
				}
			}
			set
			{
				properties[ "MakeCallType"] = value;
			}
		}

		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if (properties.Contains("MonitorNextCallType"))
				{
					return (MonitorNextCallType) properties[ "MonitorNextCallType"];
				}
				else
				{
					return (MonitorNextCallType) NullValues.GetDefault(typeof(MonitorNextCallType));
				}
			}
			set
			{
				properties[ "MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// Read with a (long) unboxing cast, which matches the long registered in attrsInfo and the
		/// long accepted by the full constructor.
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				if (properties.Contains("NetworkCallID"))
				{
					return (long) properties[ "NetworkCallID"];
				}
				else
				{
					return (long) NullValues.GetDefault(typeof(long));
				}
			}
			set
			{
				properties[ "NetworkCallID"] = value;
			}
		}

		public override NetworkCallState NetworkCallState
		{
			get
			{
				if (properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState) properties[ "NetworkCallState"];
				}
				else
				{
					return (NetworkCallState) NullValues.GetDefault(typeof(NetworkCallState));
				}
			}
			set
			{
				properties[ "NetworkCallState"] = value;
			}
		}

		public override string NetworkDestDN
		{
			get
			{
				if (properties.Contains("NetworkDestDN"))
				{
					return (string) properties[ "NetworkDestDN"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "NetworkDestDN"] = value;
			}
		}

		public override NetworkDestState NetworkDestState
		{
			get
			{
				if (properties.Contains("NetworkDestState"))
				{
					return (NetworkDestState) properties[ "NetworkDestState"];
				}
				else
				{
					return (NetworkDestState) NullValues.GetDefault(typeof(NetworkDestState));
				}
			}
			set
			{
				properties[ "NetworkDestState"] = value;
			}
		}

		public override int NetworkNodeID
		{
			get
			{
				if (properties.Contains("NetworkNodeID"))
				{
					return (int) properties[ "NetworkNodeID"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "NetworkNodeID"] = value;
			}
		}

		public override string NetworkOrigDN
		{
			get
			{
				if (properties.Contains("NetworkOrigDN"))
				{
					return (string) properties[ "NetworkOrigDN"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "NetworkOrigDN"] = value;
			}
		}

		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if (properties.Contains("NetworkPartyRole"))
				{
					return (NetworkPartyRole) properties[ "NetworkPartyRole"];
				}
				else
				{
					return (NetworkPartyRole) NullValues.GetDefault(typeof(NetworkPartyRole));
				}
			}
			set
			{
				properties[ "NetworkPartyRole"] = value;
			}
		}

		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
				{
					return (string) properties[ "OtherDN"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "OtherDN"] = value;
			}
		}

		public override DNRole OtherDNRole
		{
			get
			{
				if (properties.Contains("OtherDNRole"))
				{
					return (DNRole) properties[ "OtherDNRole"];
				}
				else
				{
					return (DNRole) NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				properties[ "OtherDNRole"] = value;
			}
		}

		public override string OtherQueue
		{
			get
			{
				if (properties.Contains("OtherQueue"))
				{
					return (string) properties[ "OtherQueue"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "OtherQueue"] = value;
			}
		}

		public override int OtherTrunk
		{
			get
			{
				if (properties.Contains("OtherTrunk"))
				{
					return (int) properties[ "OtherTrunk"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "OtherTrunk"] = value;
			}
		}

		public override string Place
		{
			get
			{
				if (properties.Contains("Place"))
				{
					return (string) properties[ "Place"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "Place"] = value;
			}
		}

		public override ConnectionId PreviousConnID
		{
			get
			{
                if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID")) {
                    lazyParser.Parse("PreviousConnID");
                }

				if (properties.Contains("PreviousConnID"))
				{
					return (ConnectionId) properties[ "PreviousConnID"];
				}
				else
				{
					return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties[ "PreviousConnID"] = value;
			}
		}

		public override int PrivateMsgID
		{
			get
			{
				if (properties.Contains("PrivateMsgID"))
				{
					return (int) properties[ "PrivateMsgID"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// Reasons is another KeyValueCodec attribute; a Reasons key added through the constructor
		/// or setter, even with null, stops the parser from being consulted.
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
					return (KeyValueCollection) properties[ "Reasons"];
				}
				else
				{
					return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties[ "Reasons"] = value;
			}
		}

		public override string RemoteDN
		{
			get
			{
				if (properties.Contains("RemoteDN"))
				{
					return (string) properties[ "RemoteDN"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "RemoteDN"] = value;
			}
		}

		/// <summary>
		/// ReferenceID is also the value IReferenceable uses. RetrieveReference checks the key
		/// itself, so on an absent key this property returns the int default while
		/// RetrieveReference returns null.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
					return (int) properties[ "ReferenceID"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "ReferenceID"] = value;
			}
		}

		/// <summary>
		/// RegistrationCode is typed ServerRole, the same enum as the ServerRole property below,
		/// but each has its own key, so setting one leaves the other unchanged.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				if (properties.Contains("RegistrationCode"))
				{
					return (ServerRole) properties[ "RegistrationCode"];
				}
				else
				{
					return (ServerRole) NullValues.GetDefault(typeof(ServerRole));
				}
			}
			set
			{
				properties[ "RegistrationCode"] = value;
			}
		}

		public override RouteType RouteType
		{
			get
			{
				if (properties.Contains("RouteType"))
				{
					return (RouteType) properties[ "RouteType"];
				}
				else
				{
					return (RouteType) NullValues.GetDefault(typeof(RouteType));
				}
			}
			set
			{
				properties[ "RouteType"] = value;
			}
		}

		public override ServerRole ServerRole
		{
			get
			{
				if (properties.Contains("ServerRole"))
				{
					return (ServerRole) properties[ "ServerRole"];
				}
				else
				{
					return (ServerRole) NullValues.GetDefault(typeof(ServerRole));
				}
			}
			set
			{
				properties[ "ServerRole"] = value;
			}
		}

		public override string ServerVersion
		{
			get
			{
				if (properties.Contains("ServerVersion"))
				{
					return (string) properties[ "ServerVersion"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "ServerVersion"] = value;
			}
		}

		public override string ServerXCapabilities
		{
			get
			{
				if (properties.Contains("ServerXCapabilities"))
				{
					return (string) properties[ "ServerXCapabilities"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "ServerXCapabilities"] = value;
			}
		}

		public override int SessionID
		{
			get
			{
				if (properties.Contains("SessionID"))
				{
					return (int) properties[ "SessionID"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "SessionID"] = value;
			}
		}

		public override string ThirdPartyDN
		{
			get
			{
				if (properties.Contains("ThirdPartyDN"))
				{
					return (string) properties[ "ThirdPartyDN"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "ThirdPartyDN"] = value;
			}
		}

		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if (properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole) properties[ "ThirdPartyDNRole"];
				}
				else
				{
					return (DNRole) NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				properties[ "ThirdPartyDNRole"] = value;
			}
		}

		public override string ThirdPartyQueue
		{
			get
			{
				if (properties.Contains("ThirdPartyQueue"))
				{
					return (string) properties[ "ThirdPartyQueue"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "ThirdPartyQueue"] = value;
			}
		}

		public override int ThirdPartyTrunk
		{
			get
			{
				if (properties.Contains("ThirdPartyTrunk"))
				{
					return (int) properties[ "ThirdPartyTrunk"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "ThirdPartyTrunk"] = value;
			}
		}

		public override string ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
				{
					return (string) properties[ "ThisDN"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "ThisDN"] = value;
			}
		}

		public override DNRole ThisDNRole
		{
			get
			{
				if (properties.Contains("ThisDNRole"))
				{
					return (DNRole) properties[ "ThisDNRole"];
				}
				else
				{
					return (DNRole) NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				properties[ "ThisDNRole"] = value;
			}
		}

		public override string ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue"))
				{
					return (string) properties[ "ThisQueue"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "ThisQueue"] = value;
			}
		}

		public override int ThisTrunk
		{
			get
			{
				if (properties.Contains("ThisTrunk"))
				{
					return (int) properties[ "ThisTrunk"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "ThisTrunk"] = value;
			}
		}

		public override int Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
				{
					return (int) properties[ "Timeout"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "Timeout"] = value;
			}
		}

		/// <summary>
		/// TransferConnID passes its own name to Parse, independently of FirstTransferConnID and
		/// LastTransferConnID.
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
					return (ConnectionId) properties[ "TransferConnID"];
				}
				else
				{
					return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties[ "TransferConnID"] = value;
			}
		}

		public override int TransferredNetworkCallID
		{
			get
			{
				if (properties.Contains("TransferredNetworkCallID"))
				{
					return (int) properties[ "TransferredNetworkCallID"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "TransferredNetworkCallID"] = value;
			}
		}

		public override int TransferredNetworkNodeID
		{
			get
			{
				if (properties.Contains("TransferredNetworkNodeID"))
				{
					return (int) properties[ "TransferredNetworkNodeID"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "TransferredNetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// TreatmentParameters is parsed lazily, while its companion TreatmentType below is a plain
		/// enum read straight from the dictionary.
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
					return (KeyValueCollection) properties[ "TreatmentParameters"];
				}
				else
				{
					return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties[ "TreatmentParameters"] = value;
			}
		}

		public override TreatmentType TreatmentType
		{
			get
			{
				if (properties.Contains("TreatmentType"))
				{
					return (TreatmentType) properties[ "TreatmentType"];
				}
				else
				{
					return (TreatmentType) NullValues.GetDefault(typeof(TreatmentType));
				}
			}
			set
			{
				properties[ "TreatmentType"] = value;
			}
		}

		/// <summary>
		/// UserData follows the same lazy pattern; once a value is stored under UserData, later
		/// reads return it without consulting the parser.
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
					return (KeyValueCollection) properties[ "UserData"];
				}
				else
				{
					return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties[ "UserData"] = value;
			}
		}

		public override int UserEvent
		{
			get
			{
				if (properties.Contains("UserEvent"))
				{
					return (int) properties[ "UserEvent"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "UserEvent"] = value;
			}
		}

		public override int XReferenceID
		{
			get
			{
				if (properties.Contains("XReferenceID"))
				{
					return (int) properties[ "XReferenceID"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "XReferenceID"] = value;
			}
		}

		public override string CallUuid
		{
			get
			{
				if (properties.Contains("CallUuid"))
				{
					return (string) properties[ "CallUuid"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "CallUuid"] = value;
			}
		}

		public override string NewCallUuid
		{
			get
			{
				if (properties.Contains("NewCallUuid"))
				{
					return (string) properties[ "NewCallUuid"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "NewCallUuid"] = value;
			}
		}

		public override string OriginalCallUuid
		{
			get
			{
				if (properties.Contains("OriginalCallUuid"))
				{
					return (string) properties[ "OriginalCallUuid"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "OriginalCallUuid"] = value;
			}
		}

		public override string PartyUuid
		{
			get
			{
				if (properties.Contains("PartyUuid"))
				{
					return (string) properties[ "PartyUuid"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "PartyUuid"] = value;
			}
		}

		public override string RefCallUuid
		{
			get
			{
				if (properties.Contains("RefCallUuid"))
				{
					return (string) properties[ "RefCallUuid"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "RefCallUuid"] = value;
			}
		}

		public override Reliability Reliability
		{
			get
			{
				if (properties.Contains("Reliability"))
				{
					return (Reliability) properties[ "Reliability"];
				}
				else
				{
					return (Reliability) NullValues.GetDefault(typeof(Reliability));
				}
			}
			set
			{
				properties[ "Reliability"] = value;
			}
		}

		/// <summary>
		/// ServerStartTime and EventSequenceNumber below are both long, so values written through
		/// the indexer or Properties must be boxed longs for these getters to unbox them.
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
				if (properties.Contains("ServerStartTime"))
				{
					return (long) properties[ "ServerStartTime"];
				}
				else
				{
					return (long) NullValues.GetDefault(typeof(long));
				}
			}
			set
			{
				properties[ "ServerStartTime"] = value;
			}
		}

		public override long EventSequenceNumber
		{
			get
			{
				if (properties.Contains("EventSequenceNumber"))
				{
					return (long) properties[ "EventSequenceNumber"];
				}
				else
				{
					return (long) NullValues.GetDefault(typeof(long));
				}
			}
			set
			{
				properties[ "EventSequenceNumber"] = value;
			}
		}

		public override MediaType MediaType
		{
			get
			{
				if (properties.Contains("MediaType"))
				{
					return (MediaType) properties[ "MediaType"];
				}
				else
				{
					return (MediaType) NullValues.GetDefault(typeof(MediaType));
				}
			}
			set
			{
				properties[ "MediaType"] = value;
			}
		}

		/// <summary>
		/// LocalCallType and PropagatedCallType share the CallType enum with CallType above, yet
		/// each reads its own key, so the three can differ.
		/// </summary>
		public override CallType LocalCallType
		{
			get
			{
				if (properties.Contains("LocalCallType"))
				{
					return (CallType) properties[ "LocalCallType"];
				}
				else
				{
					return (CallType) NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				properties[ "LocalCallType"] = value;
			}
		}

		public override CallType PropagatedCallType
		{
			get
			{
				if (properties.Contains("PropagatedCallType"))
				{
					return (CallType) properties[ "PropagatedCallType"];
				}
				else
				{
					return (CallType) NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				properties[ "PropagatedCallType"] = value;
			}
		}

		public override string SubscriptionID
		{
			get
			{
				if (properties.Contains("SubscriptionID"))
				{
					return (string) properties[ "SubscriptionID"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// CallHistory has no indexer-setter branch, so this setter and Properties are the only
		/// ways to change it after construction.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if (properties.Contains("CallHistory"))
				{
					return (CallHistoryInfo) properties[ "CallHistory"];
				}
				else
				{
					return (CallHistoryInfo) NullValues.GetDefault(typeof(CallHistoryInfo));
				}
			}
			set
			{
				properties[ "CallHistory"] = value;
			}
		}

		/// <summary>
		/// Time is the only value the TimeStamp constructor stores, and like CallHistory it is left
		/// untouched by the indexer setter.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				if (properties.Contains("Time"))
				{
					return (TimeStamp) properties[ "Time"];
				}
				else
				{
					return (TimeStamp) NullValues.GetDefault(typeof(TimeStamp));
				}
			}
			set
			{
				properties[ "Time"] = value;
			}
		}

		public override string DN
		{
			get
			{
				if (properties.Contains("DN"))
				{
					return (string) properties[ "DN"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "DN"] = value;
			}
		}

		/// <summary>
		/// The dictionary key is CMTimeStamp, though its attrsInfo entry uses the descriptor name
		/// AttributeTimeStamp; the getter looks only at the key.
		/// </summary>
		public override long CMTimeStamp
		{
			get
			{
				if (properties.Contains("CMTimeStamp"))
				{
					return (long) properties[ "CMTimeStamp"];
				}
				else
				{
					return (long) NullValues.GetDefault(typeof(long));
				}
			}
			set
			{
				properties[ "CMTimeStamp"] = value;
			}
		}

		public override int PartyType
		{
			get
			{
				if (properties.Contains("PartyType"))
				{
					return (int) properties[ "PartyType"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "PartyType"] = value;
			}
		}

		public override int PartyState
		{
			get
			{
				if (properties.Contains("PartyState"))
				{
					return (int) properties[ "PartyState"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "PartyState"] = value;
			}
		}

		public override int Dbid
		{
			get
			{
				if (properties.Contains("Dbid"))
				{
					return (int) properties[ "Dbid"];
				}
				else
				{
					return (int) NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "Dbid"] = value;
			}
		}

		/// <summary>
		/// The stored array itself is returned, not a copy, so writing into the returned array
		/// changes the value this event holds.
		/// </summary>
		public override byte[] ISLinkList
		{
			get
			{
				if (properties.Contains("ISLinkList"))
				{
					return (byte[]) properties[ "ISLinkList"];
				}
				else
				{
					return (byte[]) NullValues.GetDefault(typeof(byte[]));
				}
			}
			set
			{
				properties[ "ISLinkList"] = value;
			}
		}

		public override string RefParty
		{
			get
			{
				if (properties.Contains("RefParty"))
				{
					return (string) properties[ "RefParty"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "RefParty"] = value;
			}
		}

		public override string CtrlParty
		{
			get
			{
				if (properties.Contains("CtrlParty"))
				{
					return (string) properties[ "CtrlParty"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "CtrlParty"] = value;
			}
		}

		public override string DialedNumber
		{
			get
			{
				if (properties.Contains("DialedNumber"))
				{
					return (string) properties[ "DialedNumber"];
				}
				else
				{
					return (string) NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "DialedNumber"] = value;
			}
		}

		/// <summary>
		/// OriginConnID is read lazily like the other ConnectionId attributes.
		/// </summary>
		public override ConnectionId OriginConnID
		{
			get
			{
                if (lazyParser.HasAttribute("OriginConnID") && !properties.Contains("OriginConnID")) {
                    lazyParser.Parse("OriginConnID");
                }

				if (properties.Contains("OriginConnID"))
				{
					return (ConnectionId) properties[ "OriginConnID"];
				}
				else
				{
					return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties[ "OriginConnID"] = value;
			}
		}

		/// <summary>
		/// RefConnID is the last codec-backed property; it passes its own name to Parse like the
		/// others.
		/// </summary>
		public override ConnectionId RefConnID
		{
			get
			{
                if (lazyParser.HasAttribute("RefConnID") && !properties.Contains("RefConnID")) {
                    lazyParser.Parse("RefConnID");
                }

				if (properties.Contains("RefConnID"))
				{
					return (ConnectionId) properties[ "RefConnID"];
				}
				else
				{
					return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties[ "RefConnID"] = value;
			}
		}

		#endregion

		#region ADDITIONAL ATTRIBUTES

		/// <summary>
		/// Holds every attribute value, keyed by the same names used throughout this class. It is
		/// created by the field initializer before any constructor body runs, so each constructor
		/// can write into it. Its indexer returns null for an absent key instead of throwing, which
		/// is what the string indexer's getter returns for unknown names.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		/// Returns the live dictionary, so callers can add, change or remove values without going
		/// through the typed setters or the indexer's casts. A value of the wrong type written this
		/// way only shows up when a typed getter casts it.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
		/// <summary>
		/// Returns the shared static table, the same object for every instance of this event.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		/// <summary>
		/// Reads go through the base Endpoint property, while writes go straight to the inherited
		/// end_point field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint {
			get {
				return base.Endpoint;
			}
			set {
				end_point = value;
			}
		}

		/// <summary>
		/// Stores the description in the inherited protocolDescr field as given, without checking
		/// it.
		/// </summary>
		public void SetProtocolDescription (ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
		/// Replaces the inherited protocol id with the given value as is.
		/// </summary>
		public void SetProtocolId (int prot_id)
		{
			protId = prot_id;
		}

		public IList CustomPackagers
		{
			get {
				return packagers;
			}
		}

		private ArrayList packagers;

		#endregion

		#region IReferenceable Members

		/// <summary>
		/// Returns the boxed ReferenceID when the key is present and null otherwise, so an unset
		/// reference can be told apart from one set to 0. For example, after UpdateReference(0) it
		/// returns 0, while on a fresh instance it returns null.
		/// </summary>
		public object RetrieveReference()
		{
			if ( properties.Contains( "ReferenceID" ) )
			{
				return ReferenceID;
			}
			return null;
		}

		/// <summary>
		/// A null reference is ignored and any existing ReferenceID stays in place. Any other value
		/// must be a boxed int: UpdateReference(7) stores 7, but a boxed long such as 7L, or a
		/// string, throws InvalidCastException from the unboxing cast before anything is stored.
		/// </summary>
		public void UpdateReference( object reference )
		{
			if ( reference == null )
			{
				return;
			}
			ReferenceID = ( int )reference;
		}

		#endregion

		/// <summary>
		/// Gives access by name to the same dictionary the typed properties use, so this["ConnID"]
		/// and ConnID read and write the same entry.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// A value already in the dictionary is returned as is, even null, without asking
				// the parser.
				if (properties.Contains(name))
				{
					return properties[ name];
				}

				// For names the parser holds, Parse is called here. Unlike the typed getters, this
				// is tried for any name, not only the codec-backed ones.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}

				// For an unknown name, or one Parse did not store, this returns the
				// HybridDictionary's null, not the NullValues default the typed getters use. For
				// example, this["CallID"] on a fresh instance gives null, while CallID gives the
				// int default.
				return properties[ name];
			}
			set
			{
			     // Matches the name against a fixed chain with string.Compare and stores the value
			     // after casting it to that attribute's type. The cast throws InvalidCastException
			     // for a mismatched type and NullReferenceException for null on a value-type
			     // attribute, and nothing is stored in either case.
			     if (string.Compare(name, "AccessNumber") == 0)
			     {
					 // string.Compare without options is case-sensitive, so "accessnumber" matches
					 // no branch and nothing is stored.
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "AddressInfoStatus") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "AddressInfoType") == 0)
			     {
					 properties[ name] = (AddressInfoType) value;
			     }
			     else  if (string.Compare(name, "AddressType") == 0)
			     {
					 properties[ name] = (AddressType) value;
			     }
			     else  if (string.Compare(name, "AgentID") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "AgentWorkMode") == 0)
			     {
					 properties[ name] = (AgentWorkMode) value;
			     }
			     else  if (string.Compare(name, "ANI") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "ApplicationName") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "CallID") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "CallInfoType") == 0)
			     {
					 properties[ name] = (CallInfoType) value;
			     }
			     else  if (string.Compare(name, "CallState") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "CallType") == 0)
			     {
					 properties[ name] = (CallType) value;
			     }
			     else  if (string.Compare(name, "Capabilities") == 0)
			     {
					 properties[ name] = (EventMask) value;
			     }
			     else  if (string.Compare(name, "Cause") == 0)
			     {
					 properties[ name] = (Cause) value;
			     }
			     else  if (string.Compare(name, "ClientID") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "CollectedDigits") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "ConnID") == 0)
			     {
					 properties[ name] = (ConnectionId) value;
			     }
			     else  if (string.Compare(name, "CustomerID") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "DNIS") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "ErrorCode") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "ErrorMessage") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "Extensions") == 0)
			     {
					 properties[ name] = (KeyValueCollection) value;
			     }
			     else  if (string.Compare(name, "FileHandle") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "FirstTransferConnID") == 0)
			     {
					 properties[ name] = (ConnectionId) value;
			     }
			     else  if (string.Compare(name, "ForwardMode") == 0)
			     {
					 properties[ name] = (ForwardMode) value;
			     }
			     else  if (string.Compare(name, "HomeLocation") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "LastCollectedDigit") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "LastTransferConnID") == 0)
			     {
					 properties[ name] = (ConnectionId) value;
			     }
			     else  if (string.Compare(name, "Location") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "LocationInfoType") == 0)
			     {
					 properties[ name] = (LocationInfoType) value;
			     }
			     else  if (string.Compare(name, "MakeCallType") == 0)
			     {
					 properties[ name] = (MakeCallType) value;
			     }
			     else  if (string.Compare(name, "MonitorNextCallType") == 0)
			     {
					 properties[ name] = (MonitorNextCallType) value;
			     }
			     else  if (string.Compare(name, "NetworkCallID") == 0)
			     {
					 // (long) requires a boxed long; this["NetworkCallID"] = 5 throws, and 5L
					 // succeeds.
					 properties[ name] = (long) value;
			     }
			     else  if (string.Compare(name, "NetworkCallState") == 0)
			     {
					 properties[ name] = (NetworkCallState) value;
			     }
			     else  if (string.Compare(name, "NetworkDestDN") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "NetworkDestState") == 0)
			     {
					 properties[ name] = (NetworkDestState) value;
			     }
			     else  if (string.Compare(name, "NetworkNodeID") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "NetworkOrigDN") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "NetworkPartyRole") == 0)
			     {
					 properties[ name] = (NetworkPartyRole) value;
			     }
			     else  if (string.Compare(name, "OtherDN") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "OtherDNRole") == 0)
			     {
					 properties[ name] = (DNRole) value;
			     }
			     else  if (string.Compare(name, "OtherQueue") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "OtherTrunk") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "Place") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "PreviousConnID") == 0)
			     {
					 properties[ name] = (ConnectionId) value;
			     }
			     else  if (string.Compare(name, "PrivateMsgID") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "Reasons") == 0)
			     {
					 properties[ name] = (KeyValueCollection) value;
			     }
			     else  if (string.Compare(name, "RemoteDN") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "ReferenceID") == 0)
			     {
					 // ReferenceID has a branch here although the full constructor never sets it,
					 // so this indexer, the typed property and UpdateReference are the three ways
					 // to store it.
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "RegistrationCode") == 0)
			     {
					 properties[ name] = (ServerRole) value;
			     }
			     else  if (string.Compare(name, "RouteType") == 0)
			     {
					 properties[ name] = (RouteType) value;
			     }
			     else  if (string.Compare(name, "ServerRole") == 0)
			     {
					 properties[ name] = (ServerRole) value;
			     }
			     else  if (string.Compare(name, "ServerVersion") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "ServerXCapabilities") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "SessionID") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "ThirdPartyDN") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "ThirdPartyDNRole") == 0)
			     {
					 properties[ name] = (DNRole) value;
			     }
			     else  if (string.Compare(name, "ThirdPartyQueue") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "ThirdPartyTrunk") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "ThisDN") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "ThisDNRole") == 0)
			     {
					 properties[ name] = (DNRole) value;
			     }
			     else  if (string.Compare(name, "ThisQueue") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "ThisTrunk") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "Timeout") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "TransferConnID") == 0)
			     {
					 properties[ name] = (ConnectionId) value;
			     }
			     else  if (string.Compare(name, "TransferredNetworkCallID") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "TransferredNetworkNodeID") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "TreatmentParameters") == 0)
			     {
					 properties[ name] = (KeyValueCollection) value;
			     }
			     else  if (string.Compare(name, "TreatmentType") == 0)
			     {
					 properties[ name] = (TreatmentType) value;
			     }
			     else  if (string.Compare(name, "UserData") == 0)
			     {
					 properties[ name] = (KeyValueCollection) value;
			     }
			     else  if (string.Compare(name, "UserEvent") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "XReferenceID") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "CallUuid") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "NewCallUuid") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "OriginalCallUuid") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "PartyUuid") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "RefCallUuid") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "Reliability") == 0)
			     {
					 properties[ name] = (Reliability) value;
			     }
			     else  if (string.Compare(name, "ServerStartTime") == 0)
			     {
					 properties[ name] = (long) value;
			     }
			     else  if (string.Compare(name, "EventSequenceNumber") == 0)
			     {
					 properties[ name] = (long) value;
			     }
			     else  if (string.Compare(name, "MediaType") == 0)
			     {
					 properties[ name] = (MediaType) value;
			     }
			     else  if (string.Compare(name, "LocalCallType") == 0)
			     {
					 properties[ name] = (CallType) value;
			     }
			     else  if (string.Compare(name, "PropagatedCallType") == 0)
			     {
					 properties[ name] = (CallType) value;
			     }
			     else  if (string.Compare(name, "SubscriptionID") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "DN") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "CMTimeStamp") == 0)
			     {
					 properties[ name] = (long) value;
			     }
			     else  if (string.Compare(name, "PartyType") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "PartyState") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "Dbid") == 0)
			     {
					 properties[ name] = (int) value;
			     }
			     else  if (string.Compare(name, "ISLinkList") == 0)
			     {
					 properties[ name] = (byte[]) value;
			     }
			     else  if (string.Compare(name, "RefParty") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "CtrlParty") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "DialedNumber") == 0)
			     {
					 properties[ name] = (string) value;
			     }
			     else  if (string.Compare(name, "OriginConnID") == 0)
			     {
					 properties[ name] = (ConnectionId) value;
			     }
			     else  if (string.Compare(name, "RefConnID") == 0)
			     {
					 // A name that matches no branch, including CallHistory, Time and any name
					 // outside the attribute table, falls off the end of the chain, and the
					 // dictionary is left unchanged.
					 properties[ name] = (ConnectionId) value;
			     }
			}
		}

		/// <summary>
		/// True if the value is stored or the parser reports it, so it can be true for a name whose
		/// value has not been parsed yet. Calling it does not trigger parsing.
		/// </summary>
		public override bool Contains( string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

	    /// <summary>
	    /// Formatting is delegated to ToStringHelper, with both flags passed through unchanged.
	    /// </summary>
	    public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }		
	}
}
