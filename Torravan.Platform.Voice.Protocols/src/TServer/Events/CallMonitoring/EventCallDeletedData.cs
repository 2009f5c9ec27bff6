/*
 * Holds the attributes of one call-deleted monitoring event as named entries in a per-instance
 * HybridDictionary, and exposes them through typed property overrides, a string indexer and the
 * raw Properties dictionary. Values come in two ways. Constructors and setters write the
 * dictionary directly. A CodecLazyParser is asked to decode an attribute only when a getter or the
 * indexer finds that key missing. A static table, attrsInfo, is built once and shared by all
 * instances; it gives each attribute's CLR type, attribute name and, for structured values, a
 * codec type. The remaining members pass endpoint, protocol description, protocol id and reference
 * id through to inherited fields, and hand formatting to ToStringHelper.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring
{
	/// <summary>
	/// This class is internal, you should not use it directly.
	/// Use EventCallDeleted instead of this class.
	/// EventCallDeletedData is only for internal purpose.
	///
	/// </summary>
	/// <remarks>
	///  <para>Subject: Call Monitoring<br />
	///  Initiator: T-Server to Voice Treatment Processor, Stat Server, Universal Router, Nbr. Router<br />
	///  Description: Notifies monitoring clients that a call monitoring session has ended.</para>
	///  <para>This message is identical to the <see cref="EventPartyDeleted"/>. It was introduced in a modification that was made in response to customer request. The change preserves monitoring behavior that made sense with single-step type transfers. Now that multi-step and conference transfers are supported, however, the change made in response to the customer does not support the changes implemented for creating No Hold Conference. The Framework continues to send the EventCallDeleted message so as not to introduce any new behavior into monitoring operations. Also, the TInitate&lt;Type&gt; message with an IMonitoredParties key-value pair in the UserData attribute, where &lt;Type&gt; is one of Consultation, NewCall, Transfer, or Conference, will continue to receive the EventCallDeleted event, permitting monitoring of all parties of a call when No Hold Conference is implemented.</para>
	///  <para>Event Category: Interaction</para>
	/// </remarks>
	[Serializable]
	internal sealed class EventCallDeletedData : EventCallDeleted, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Created once per instance in the parameterless constructor. The getters and the indexer
		/// here call it only for keys missing from properties, so a value already stored in the
		/// dictionary is never decoded again on those paths.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Describes the attributes of this event, keyed by the same strings used as keys in
		/// properties. It is filled once by the static constructor and shared by all instances
		/// through AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Exposes the parser instance the getters use. Because the field is readonly, the
		/// reference cannot change after construction.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
	
		/// <summary>
		/// Passes the enum type and integer straight to TServerEnumDescription.GetDescription and
		/// returns its result. No lookup or caching happens in this class.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType,val);
		}

		/// <summary>
		/// Single store for all attribute values of this instance, keyed by property name, for
		/// example "ConnID". HybridDictionary keeps a few entries in a list and moves to a hash
		/// table as it grows; with default settings keys are compared case-sensitively. The getters
		/// test whether a key is present, not whether its value is non-null. A reference-type key
		/// stored with null therefore reads back as null, not as the type default.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		
		/// <summary>
		/// Used by the other two constructors through this(). The properties field initializer has
		/// already run by the time this body executes, so the dictionary exists before the parser
		/// is built.
		/// </summary>
		public EventCallDeletedData()
		{
			// Hands this instance to the parser. Nothing else is set here, so a message made this
			// way starts with an empty dictionary and gets values only from setters, the indexer
			// or parsing on a miss.
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Builds a fully populated event by writing every argument into properties under its
		/// property name. Each key is written even when its argument is null or zero, so afterwards
		/// Contains returns true for all of them and the getters return the passed value, not a
		/// default. Example: agentID null gives AgentID == null and Contains("AgentID") == true.
		/// ReferenceID is not an argument, so it stays absent.
		/// </summary>
		public EventCallDeletedData(
				string accessNumber
				, System.Int32 addressInfoStatus
				, AddressInfoType addressInfoType
				, AddressType addressType
				, string agentID
				, AgentWorkMode agentWorkMode
				, string aNI
				, string applicationName
				, System.Int32 callID
				, CallInfoType callInfoType
				, System.Int32 callState
				, CallType callType
				, EventMask capabilities
				, Cause cause
				, System.Int32 clientID
				, string collectedDigits
				, ConnectionId connID
				, string customerID
				, string dNIS
				, System.Int32 errorCode
				, string errorMessage
				, KeyValueCollection extensions
				, System.Int32 fileHandle
				, ConnectionId firstTransferConnID
				, ForwardMode forwardMode
				, string homeLocation
				, System.Int32 lastCollectedDigit
				, ConnectionId lastTransferConnID
				, string location
				, LocationInfoType locationInfoType
				, MakeCallType makeCallType
				, MonitorNextCallType monitorNextCallType
				, System.Int64 networkCallID
				, NetworkCallState networkCallState
				, string networkDestDN
				, NetworkDestState networkDestState
				, System.Int32 networkNodeID
				, string networkOrigDN
				, NetworkPartyRole networkPartyRole
				, string otherDN
				, DNRole otherDNRole
				, string otherQueue
				, System.Int32 otherTrunk
				, string place
				, ConnectionId previousConnID
				, System.Int32 privateMsgID
				, KeyValueCollection reasons
				, string remoteDN
				, ServerRole registrationCode
				, RouteType routeType
				, ServerRole serverRole
				, string serverVersion
				, string serverXCapabilities
				, System.Int32 sessionID
				, string thirdPartyDN
				, DNRole thirdPartyDNRole
				, string thirdPartyQueue
				, System.Int32 thirdPartyTrunk
				, string thisDN
				, DNRole thisDNRole
				, string thisQueue
				, System.Int32 thisTrunk
				, System.Int32 timeout
				, ConnectionId transferConnID
				, System.Int32 transferredNetworkCallID
				, System.Int32 transferredNetworkNodeID
				, KeyValueCollection treatmentParameters
				, TreatmentType treatmentType
				, KeyValueCollection userData
				, System.Int32 userEvent
				, System.Int32 xReferenceID
				, string callUuid
				, string newCallUuid
				, string originalCallUuid
				, string partyUuid
				, string refCallUuid
				, Reliability reliability
				, System.Int64 serverStartTime
				, System.Int64 eventSequenceNumber
				, MediaType mediaType
				, CallType localCallType
				, CallType propagatedCallType
				, string subscriptionID
				, CallHistoryInfo callHistory
				, TimeStamp time
				, string dN
				, System.Int64 cMTimeStamp
				, System.Int32 partyType
				, System.Int32 partyState
				, System.Int32 dbid
				, System.Byte[] iSLinkList
				, string refParty
				, string ctrlParty
				, string dialedNumber
				, ConnectionId originConnID
				, ConnectionId refConnID
				) : this()
		{
			
			
			// Runs after this() has created the parser. The lazy getters parse only when a key is
			// missing, so the values written here always win over anything the parser holds.
			properties["AccessNumber"] = accessNumber;
			properties["AddressInfoStatus"] = addressInfoStatus;
			properties["AddressInfoType"] = addressInfoType;
			properties["AddressType"] = addressType;
			// A null string is stored as the entry's value, so AgentID returns null rather than
			// the string default.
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
			// The ConnID getter will not consult the parser after this line, because the key is
			// now present even if connID is null.
			properties["ConnID"] = connID;
			properties["CustomerID"] = customerID;
			properties["DNIS"] = dNIS;
			properties["ErrorCode"] = errorCode;
			properties["ErrorMessage"] = errorMessage;
			// KeyValueCollection arguments are stored as references. Later changes the caller
			// makes to the same collection object therefore show through Extensions.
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
			// UserData is stored the same way, so a message built with this constructor never
			// decodes UserData through the parser.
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
			// CallHistory and Time are stored like the protocol attributes here, although their
			// attrsInfo entries use a shorter AttributeInfo overload.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
			properties["DN"] = dN;
			properties["CMTimeStamp"] = cMTimeStamp;
			properties["PartyType"] = partyType;
			properties["PartyState"] = partyState;
			properties["Dbid"] = dbid;
			// The byte array is stored by reference, not copied, so the caller and ISLinkList
			// share one array.
			properties["ISLinkList"] = iSLinkList;
			properties["RefParty"] = refParty;
			properties["CtrlParty"] = ctrlParty;
			properties["DialedNumber"] = dialedNumber;
			properties["OriginConnID"] = originConnID;
			// Last write. The dictionary now holds one entry per constructor argument and none for
			// ReferenceID.
			properties["RefConnID"] = refConnID;
		}

		/// <summary>
		/// Runs once, before the first instance is created or any static member is used. attrsInfo
		/// is therefore complete before any constructor or AttrsInfo reader can see it.
		/// </summary>
		static EventCallDeletedData()
		{
			// A non-generic Hashtable keyed by property name. Unlike properties, it is one object
			// shared by every instance of this class.
			attrsInfo = new Hashtable();

			// Each entry pairs a property key with its CLR type, an attribute name, a string and
			// four flags, all passed unchanged to AttributeInfo. How the string and flags are used
			// is up to AttributeInfo, not this class.
			attrsInfo["AccessNumber"] =  new AttributeInfo(typeof(System.String), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] =  new AttributeInfo(typeof(System.Int32), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] =  new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] =  new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] =  new AttributeInfo(typeof(System.String), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] =  new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] =  new AttributeInfo(typeof(System.String), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] =  new AttributeInfo(typeof(System.String), "AttributeApplicationName", "64", false, false, true, false);
			// Int32 attributes such as CallID use plain AttributeInfo. Their getters read only the
			// dictionary and do not call the parser.
			attrsInfo["CallID"] =  new AttributeInfo(typeof(System.Int32), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] =  new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] =  new AttributeInfo(typeof(System.Int32), "AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] =  new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
			// CodecAttributeInfo adds a codec type to the entry. Entries built this way
			// (Capabilities, the ConnectionId attributes and the KeyValueCollection attributes)
			// are exactly those whose getters call lazyParser.Parse before reading.
			attrsInfo["Capabilities"] =  new CodecAttributeInfo<Voice.Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] =  new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] =  new AttributeInfo(typeof(System.Int32), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] =  new AttributeInfo(typeof(System.String), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnectionId attributes all name ConnectionIdCodec. Keep this table and the lazy
			// getters matched: a codec entry here pairs with a parse check in its property getter.
			attrsInfo["ConnID"] =  new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] =  new AttributeInfo(typeof(System.String), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] =  new AttributeInfo(typeof(System.String), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] =  new AttributeInfo(typeof(System.Int32), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] =  new AttributeInfo(typeof(System.String), "AttributeErrorMessage", "1", false, false, true, false);
			// The KeyValueCollection attributes Extensions, Reasons, TreatmentParameters and
			// UserData all use KeyValueCodec.
			attrsInfo["Extensions"] =  new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] =  new AttributeInfo(typeof(System.Int32), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] =  new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] =  new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] =  new AttributeInfo(typeof(System.String), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] =  new AttributeInfo(typeof(System.Int32), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] =  new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] =  new AttributeInfo(typeof(System.String), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] =  new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] =  new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] =  new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			attrsInfo["NetworkCallID"] =  new AttributeInfo(typeof(System.Int64), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] =  new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] =  new AttributeInfo(typeof(System.String), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] =  new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] =  new AttributeInfo(typeof(System.Int32), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] =  new AttributeInfo(typeof(System.String), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] =  new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] =  new AttributeInfo(typeof(System.String), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] =  new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] =  new AttributeInfo(typeof(System.String), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] =  new AttributeInfo(typeof(System.Int32), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] =  new AttributeInfo(typeof(System.String), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] =  new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] =  new AttributeInfo(typeof(System.Int32), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] =  new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] =  new AttributeInfo(typeof(System.String), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID is described here and has a property and an indexer branch, but no
			// constructor sets it. It appears only through its setter, the indexer or
			// UpdateReference.
			attrsInfo["ReferenceID"] =  new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
			// RegistrationCode is typed as ServerRole, the same enum used by the ServerRole entry.
			// The two are separate keys.
			attrsInfo["RegistrationCode"] =  new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] =  new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] =  new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] =  new AttributeInfo(typeof(System.String), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] =  new AttributeInfo(typeof(System.String), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] =  new AttributeInfo(typeof(System.Int32), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] =  new AttributeInfo(typeof(System.String), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] =  new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] =  new AttributeInfo(typeof(System.String), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] =  new AttributeInfo(typeof(System.Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] =  new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] =  new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] =  new AttributeInfo(typeof(System.String), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] =  new AttributeInfo(typeof(System.Int32), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] =  new AttributeInfo(typeof(System.Int32), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] =  new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			attrsInfo["TransferredNetworkCallID"] =  new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] =  new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] =  new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] =  new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] =  new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] =  new AttributeInfo(typeof(System.Int32), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] =  new AttributeInfo(typeof(System.Int32), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] =  new AttributeInfo(typeof(System.String), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] =  new AttributeInfo(typeof(System.String), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] =  new AttributeInfo(typeof(System.String), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] =  new AttributeInfo(typeof(System.String), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] =  new AttributeInfo(typeof(System.String), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] =  new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
			attrsInfo["ServerStartTime"] =  new AttributeInfo(typeof(System.Int64), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] =  new AttributeInfo(typeof(System.Int64), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] =  new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
			attrsInfo["LocalCallType"] =  new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] =  new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] =  new AttributeInfo(typeof(System.String), "AttributeSubscriptionID", "150", false, false, true, false);
			attrsInfo["DN"] =  new AttributeInfo(typeof(System.String), "AttributeDN", "115", false, false, true, false);
			// The key CMTimeStamp and the attribute name given here are worded differently. Code
			// that maps keys to attribute names must look them up in this table rather than derive
			// one name from the other.
			attrsInfo["CMTimeStamp"] =  new AttributeInfo(typeof(System.Int64), "AttributeTimeStamp", "120", false, false, true, false);
			attrsInfo["PartyType"] =  new AttributeInfo(typeof(System.Int32), "AttributePartyType", "123", false, false, true, false);
			attrsInfo["PartyState"] =  new AttributeInfo(typeof(System.Int32), "AttributePartyState", "124", false, false, true, false);
			attrsInfo["Dbid"] =  new AttributeInfo(typeof(System.Int32), "AttributeDBID", "111", false, false, true, false);
			// Byte arrays use plain AttributeInfo, so ISLinkList is read straight from properties
			// without lazy parsing.
			attrsInfo["ISLinkList"] =  new AttributeInfo(typeof(System.Byte[]), "AttributeISLinkList", "146", false, false, true, false);
			attrsInfo["RefParty"] =  new AttributeInfo(typeof(System.String), "AttributeRefParty", "125", false, false, true, false);
			attrsInfo["CtrlParty"] =  new AttributeInfo(typeof(System.String), "AttributeCtrlParty", "126", false, false, true, false);
			attrsInfo["DialedNumber"] =  new AttributeInfo(typeof(System.String), "AttributeDialedNumber", "116", false, false, true, false);
			attrsInfo["OriginConnID"] =  new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeOriginConnID", "117", false, false, true, false);
			attrsInfo["RefConnID"] =  new CodecAttributeInfo<Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeRefConnID", "118", false, false, true, false);
			// CallHistory uses a shorter AttributeInfo overload: an empty string in the third
			// position and one flag fewer than the protocol attributes above.
			attrsInfo["CallHistory"] =  new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			// Time is described the same way as CallHistory. It is the only value the TimeStamp
			// constructor sets.
			attrsInfo["Time"] =  new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}
		
		
		/// <summary>
		/// Creates an event carrying only a time stamp. Every other typed getter returns its
		/// default until a setter, the indexer or the parser supplies a value.
		/// </summary>
		public EventCallDeletedData(TimeStamp time) : this()
		{
			// Written after this() has built the parser. Time is the only key present, so Contains
			// for any other name depends on the parser alone.
			properties["Time"] = time;
		}
		
		
		
		/// <summary>
		/// Pattern shared by the plain properties. The getter reads properties and falls back to
		/// NullValues.GetDefault for the property's type when the key is absent. The setter
		/// overwrites the entry.
		/// </summary>
		public override System.String AccessNumber
		{
			get
			{
				// Tests presence rather than value, so a key stored with null returns null here
				// instead of the default.
				if (properties.Contains("AccessNumber"))
				{
					return (System.String)properties["AccessNumber"];
				}
				else
				{
					// Reached when no AccessNumber key was stored. This getter does not consult
					// the parser for this attribute.
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			// Replaces any earlier value. Assigning null keeps the key present, so later reads
			// return null and Contains stays true.
			set
			{
				properties["AccessNumber"] = value;
			}
		}
		
		/// <summary>
		/// The stored object must be a boxed Int32. The typed setter and the indexer store only
		/// Int32 here, but an entry of another type written through Properties makes this cast
		/// throw InvalidCastException.
		/// </summary>
		public override System.Int32 AddressInfoStatus
		{
			get
			{
				if (properties.Contains("AddressInfoStatus"))
				{
					return (System.Int32)properties["AddressInfoStatus"];
				}
				else
				{
					// The default is unboxed as Int32. A null result from NullValues.GetDefault
					// would throw NullReferenceException at this cast.
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["AddressInfoStatus"] = value;
			}
		}
		
		/// <summary>
		/// Enum getter that unboxes the stored object to AddressInfoType. The indexer setter casts
		/// to the same enum before storing, so both paths agree on the type.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			get
			{
				if (properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType)properties["AddressInfoType"];
				}
				else
				{
					return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
				}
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
				if (properties.Contains("AddressType"))
				{
					return (AddressType)properties["AddressType"];
				}
				else
				{
					return (AddressType)NullValues.GetDefault(typeof(AddressType));
				}
			}
			set
			{
				properties["AddressType"] = value;
			}
		}
		
		public override System.String AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
				{
					return (System.String)properties["AgentID"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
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
				if (properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode)properties["AgentWorkMode"];
				}
				else
				{
					return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
				}
			}
			set
			{
				properties["AgentWorkMode"] = value;
			}
		}
		
		public override System.String ANI
		{
			get
			{
				if (properties.Contains("ANI"))
				{
					return (System.String)properties["ANI"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ANI"] = value;
			}
		}
		
		public override System.String ApplicationName
		{
			get
			{
				if (properties.Contains("ApplicationName"))
				{
					return (System.String)properties["ApplicationName"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ApplicationName"] = value;
			}
		}
		
		/// <summary>
		/// Plain Int32 attribute with no lazy parsing. A message built with the TimeStamp
		/// constructor returns the Int32 default here unless CallID was set.
		/// </summary>
		public override System.Int32 CallID
		{
			get
			{
				if (properties.Contains("CallID"))
				{
					return (System.Int32)properties["CallID"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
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
				if (properties.Contains("CallInfoType"))
				{
					return (CallInfoType)properties["CallInfoType"];
				}
				else
				{
					return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
				}
			}
			set
			{
				properties["CallInfoType"] = value;
			}
		}
		
		/// <summary>
		/// Stored as a raw Int32 rather than an enum, so any integer can be set without checks.
		/// </summary>
		public override System.Int32 CallState
		{
			get
			{
				if (properties.Contains("CallState"))
				{
					return (System.Int32)properties["CallState"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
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
				if (properties.Contains("CallType"))
				{
					return (CallType)properties["CallType"];
				}
				else
				{
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				properties["CallType"] = value;
			}
		}
		
		/// <summary>
		/// First of the lazily parsed properties. A raw value held by the parser is decoded only on
		/// a read that finds no Capabilities key. Later reads, and reads after a set, take the
		/// stored value directly.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
				// Both tests are needed. Without the Contains test Parse would run on every read.
				// Without HasAttribute, Parse would be called for attributes the parser does not
				// report.
				if (lazyParser.HasAttribute("Capabilities") && (! properties.Contains("Capabilities")))
				{
					// The getter sees the result only through properties on the next check. A
					// value that Parse does not store in the dictionary is not seen.
					lazyParser.Parse("Capabilities");
				}
				// Trace: the parser has Capabilities and the dictionary is empty, so Parse runs,
				// the key is now present, and the value is cast and returned. If the parser lacks
				// it, nothing is parsed and the default is returned.
				if (properties.Contains("Capabilities"))
				{
					return (EventMask)properties["Capabilities"];
				}
				else
				{
					// If Parse ran but stored nothing, this fallback still returns the EventMask
					// default rather than throwing.
					return (EventMask)NullValues.GetDefault(typeof(EventMask));
				}
			}
			// Setting a value before any read means this getter never decodes the raw attribute,
			// because the key is then present.
			set
			{
				properties["Capabilities"] = value;
			}
		}
		
		public override Cause Cause
		{
			get
			{
				if (properties.Contains("Cause"))
				{
					return (Cause)properties["Cause"];
				}
				else
				{
					return (Cause)NullValues.GetDefault(typeof(Cause));
				}
			}
			set
			{
				properties["Cause"] = value;
			}
		}
		
		public override System.Int32 ClientID
		{
			get
			{
				if (properties.Contains("ClientID"))
				{
					return (System.Int32)properties["ClientID"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["ClientID"] = value;
			}
		}
		
		public override System.String CollectedDigits
		{
			get
			{
				if (properties.Contains("CollectedDigits"))
				{
					return (System.String)properties["CollectedDigits"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["CollectedDigits"] = value;
			}
		}
		
		/// <summary>
		/// Lazy ConnectionId getter with the same decode-on-first-miss rule as Capabilities.
		/// ConnectionIdCodec is registered for it in attrsInfo.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				// Example: a message read twice for ConnID parses only on the first read. The
				// second read finds the key and goes straight to the cast.
				if (lazyParser.HasAttribute("ConnID") && (! properties.Contains("ConnID")))
				{
					lazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
				{
					return (ConnectionId)properties["ConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties["ConnID"] = value;
			}
		}
		
		public override System.String CustomerID
		{
			get
			{
				if (properties.Contains("CustomerID"))
				{
					return (System.String)properties["CustomerID"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["CustomerID"] = value;
			}
		}
		
		public override System.String DNIS
		{
			get
			{
				if (properties.Contains("DNIS"))
				{
					return (System.String)properties["DNIS"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["DNIS"] = value;
			}
		}
		
		public override System.Int32 ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
				{
					return (System.Int32)properties["ErrorCode"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["ErrorCode"] = value;
			}
		}
		
		public override System.String ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
				{
					return (System.String)properties["ErrorMessage"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ErrorMessage"] = value;
			}
		}
		
		/// <summary>
		/// Lazy KeyValueCollection getter. It returns the instance stored in properties, so changes
		/// a caller makes to it alter this message's Extensions.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
				if (lazyParser.HasAttribute("Extensions") && (! properties.Contains("Extensions")))
				{
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
				{
					return (KeyValueCollection)properties["Extensions"];
				}
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties["Extensions"] = value;
			}
		}
		
		public override System.Int32 FileHandle
		{
			get
			{
				if (properties.Contains("FileHandle"))
				{
					return (System.Int32)properties["FileHandle"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["FileHandle"] = value;
			}
		}
		
		/// <summary>
		/// Lazy ConnectionId getter. It parses only when the dictionary lacks the key and the
		/// parser reports it.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("FirstTransferConnID") && (! properties.Contains("FirstTransferConnID")))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				if (properties.Contains("FirstTransferConnID"))
				{
					return (ConnectionId)properties["FirstTransferConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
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
				if (properties.Contains("ForwardMode"))
				{
					return (ForwardMode)properties["ForwardMode"];
				}
				else
				{
					return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
				}
			}
			set
			{
				properties["ForwardMode"] = value;
			}
		}
		
		public override System.String HomeLocation
		{
			get
			{
				if (properties.Contains("HomeLocation"))
				{
					return (System.String)properties["HomeLocation"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["HomeLocation"] = value;
			}
		}
		
		public override System.Int32 LastCollectedDigit
		{
			get
			{
				if (properties.Contains("LastCollectedDigit"))
				{
					return (System.Int32)properties["LastCollectedDigit"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["LastCollectedDigit"] = value;
			}
		}
		
		public override ConnectionId LastTransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("LastTransferConnID") && (! properties.Contains("LastTransferConnID")))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if (properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId)properties["LastTransferConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties["LastTransferConnID"] = value;
			}
		}
		
		public override System.String Location
		{
			get
			{
				if (properties.Contains("Location"))
				{
					return (System.String)properties["Location"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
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
				if (properties.Contains("LocationInfoType"))
				{
					return (LocationInfoType)properties["LocationInfoType"];
				}
				else
				{
					return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
				}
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
				if (properties.Contains("MakeCallType"))
				{
					return (MakeCallType)properties["MakeCallType"];
				}
				else
				{
					return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
				}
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
				if (properties.Contains("MonitorNextCallType"))
				{
					return (MonitorNextCallType)properties["MonitorNextCallType"];
				}
				else
				{
					return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
				}
			}
			set
			{
				properties["MonitorNextCallType"] = value;
			}
		}
		
		/// <summary>
		/// Int64 attribute, so the stored box must hold a long. The indexer setter unboxes with
		/// (System.Int64): this["NetworkCallID"] = 5, a boxed int, throws InvalidCastException
		/// instead of widening.
		/// </summary>
		public override System.Int64 NetworkCallID
		{
			get
			{
				if (properties.Contains("NetworkCallID"))
				{
					return (System.Int64)properties["NetworkCallID"];
				}
				else
				{
					return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
				}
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
				if (properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState)properties["NetworkCallState"];
				}
				else
				{
					return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
				}
			}
			set
			{
				properties["NetworkCallState"] = value;
			}
		}
		
		public override System.String NetworkDestDN
		{
			get
			{
				if (properties.Contains("NetworkDestDN"))
				{
					return (System.String)properties["NetworkDestDN"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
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
				if (properties.Contains("NetworkDestState"))
				{
					return (NetworkDestState)properties["NetworkDestState"];
				}
				else
				{
					return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
				}
			}
			set
			{
				properties["NetworkDestState"] = value;
			}
		}
		
		/// <summary>
		/// Int32 getter. Unlike NetworkCallID, which is Int64, this value must be set with an int.
		/// </summary>
		public override System.Int32 NetworkNodeID
		{
			get
			{
				if (properties.Contains("NetworkNodeID"))
				{
					return (System.Int32)properties["NetworkNodeID"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["NetworkNodeID"] = value;
			}
		}
		
		public override System.String NetworkOrigDN
		{
			get
			{
				if (properties.Contains("NetworkOrigDN"))
				{
					return (System.String)properties["NetworkOrigDN"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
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
				if (properties.Contains("NetworkPartyRole"))
				{
					return (NetworkPartyRole)properties["NetworkPartyRole"];
				}
				else
				{
					return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
				}
			}
			set
			{
				properties["NetworkPartyRole"] = value;
			}
		}
		
		public override System.String OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
				{
					return (System.String)properties["OtherDN"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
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
				if (properties.Contains("OtherDNRole"))
				{
					return (DNRole)properties["OtherDNRole"];
				}
				else
				{
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				properties["OtherDNRole"] = value;
			}
		}
		
		public override System.String OtherQueue
		{
			get
			{
				if (properties.Contains("OtherQueue"))
				{
					return (System.String)properties["OtherQueue"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["OtherQueue"] = value;
			}
		}
		
		public override System.Int32 OtherTrunk
		{
			get
			{
				if (properties.Contains("OtherTrunk"))
				{
					return (System.Int32)properties["OtherTrunk"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["OtherTrunk"] = value;
			}
		}
		
		public override System.String Place
		{
			get
			{
				if (properties.Contains("Place"))
				{
					return (System.String)properties["Place"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["Place"] = value;
			}
		}
		
		/// <summary>
		/// Lazy ConnectionId getter following the same parse-on-miss rule.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{
				if (lazyParser.HasAttribute("PreviousConnID") && (! properties.Contains("PreviousConnID")))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if (properties.Contains("PreviousConnID"))
				{
					return (ConnectionId)properties["PreviousConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties["PreviousConnID"] = value;
			}
		}
		
		public override System.Int32 PrivateMsgID
		{
			get
			{
				if (properties.Contains("PrivateMsgID"))
				{
					return (System.Int32)properties["PrivateMsgID"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["PrivateMsgID"] = value;
			}
		}
		
		/// <summary>
		/// Lazy KeyValueCollection getter. Reasons is also a constructor argument, so an event
		/// built with the full constructor never parses it here.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				if (lazyParser.HasAttribute("Reasons") && (! properties.Contains("Reasons")))
				{
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
				{
					return (KeyValueCollection)properties["Reasons"];
				}
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties["Reasons"] = value;
			}
		}
		
		public override System.String RemoteDN
		{
			get
			{
				if (properties.Contains("RemoteDN"))
				{
					return (System.String)properties["RemoteDN"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["RemoteDN"] = value;
			}
		}
		
		/// <summary>
		/// Serves as the reference id for RetrieveReference and UpdateReference. It is absent after
		/// every constructor in this class, so this getter returns the Int32 default until
		/// something sets it.
		/// </summary>
		public override System.Int32 ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
					return (System.Int32)properties["ReferenceID"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			// Once stored here, RetrieveReference returns the boxed value, because it checks this
			// same key.
			set
			{
				properties["ReferenceID"] = value;
			}
		}
		
		/// <summary>
		/// Typed as ServerRole like the ServerRole property, but stored under its own key.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				if (properties.Contains("RegistrationCode"))
				{
					return (ServerRole)properties["RegistrationCode"];
				}
				else
				{
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
				}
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
				if (properties.Contains("RouteType"))
				{
					return (RouteType)properties["RouteType"];
				}
				else
				{
					return (RouteType)NullValues.GetDefault(typeof(RouteType));
				}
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
				if (properties.Contains("ServerRole"))
				{
					return (ServerRole)properties["ServerRole"];
				}
				else
				{
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
				}
			}
			set
			{
				properties["ServerRole"] = value;
			}
		}
		
		public override System.String ServerVersion
		{
			get
			{
				if (properties.Contains("ServerVersion"))
				{
					return (System.String)properties["ServerVersion"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ServerVersion"] = value;
			}
		}
		
		public override System.String ServerXCapabilities
		{
			get
			{
				if (properties.Contains("ServerXCapabilities"))
				{
					return (System.String)properties["ServerXCapabilities"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ServerXCapabilities"] = value;
			}
		}
		
		public override System.Int32 SessionID
		{
			get
			{
				if (properties.Contains("SessionID"))
				{
					return (System.Int32)properties["SessionID"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["SessionID"] = value;
			}
		}
		
		public override System.String ThirdPartyDN
		{
			get
			{
				if (properties.Contains("ThirdPartyDN"))
				{
					return (System.String)properties["ThirdPartyDN"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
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
				if (properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole)properties["ThirdPartyDNRole"];
				}
				else
				{
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				properties["ThirdPartyDNRole"] = value;
			}
		}
		
		public override System.String ThirdPartyQueue
		{
			get
			{
				if (properties.Contains("ThirdPartyQueue"))
				{
					return (System.String)properties["ThirdPartyQueue"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ThirdPartyQueue"] = value;
			}
		}
		
		public override System.Int32 ThirdPartyTrunk
		{
			get
			{
				if (properties.Contains("ThirdPartyTrunk"))
				{
					return (System.Int32)properties["ThirdPartyTrunk"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["ThirdPartyTrunk"] = value;
			}
		}
		
		public override System.String ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
				{
					return (System.String)properties["ThisDN"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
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
				if (properties.Contains("ThisDNRole"))
				{
					return (DNRole)properties["ThisDNRole"];
				}
				else
				{
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				properties["ThisDNRole"] = value;
			}
		}
		
		public override System.String ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue"))
				{
					return (System.String)properties["ThisQueue"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["ThisQueue"] = value;
			}
		}
		
		public override System.Int32 ThisTrunk
		{
			get
			{
				if (properties.Contains("ThisTrunk"))
				{
					return (System.Int32)properties["ThisTrunk"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["ThisTrunk"] = value;
			}
		}
		
		public override System.Int32 Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
				{
					return (System.Int32)properties["Timeout"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["Timeout"] = value;
			}
		}
		
		/// <summary>
		/// Lazy ConnectionId getter with the same parse-on-miss rule.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("TransferConnID") && (! properties.Contains("TransferConnID")))
				{
					lazyParser.Parse("TransferConnID");
				}
				if (properties.Contains("TransferConnID"))
				{
					return (ConnectionId)properties["TransferConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties["TransferConnID"] = value;
			}
		}
		
		public override System.Int32 TransferredNetworkCallID
		{
			get
			{
				if (properties.Contains("TransferredNetworkCallID"))
				{
					return (System.Int32)properties["TransferredNetworkCallID"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["TransferredNetworkCallID"] = value;
			}
		}
		
		public override System.Int32 TransferredNetworkNodeID
		{
			get
			{
				if (properties.Contains("TransferredNetworkNodeID"))
				{
					return (System.Int32)properties["TransferredNetworkNodeID"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["TransferredNetworkNodeID"] = value;
			}
		}
		
		/// <summary>
		/// Lazy KeyValueCollection getter for the values registered with KeyValueCodec.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{
			get
			{
				if (lazyParser.HasAttribute("TreatmentParameters") && (! properties.Contains("TreatmentParameters")))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				if (properties.Contains("TreatmentParameters"))
				{
					return (KeyValueCollection)properties["TreatmentParameters"];
				}
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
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
				if (properties.Contains("TreatmentType"))
				{
					return (TreatmentType)properties["TreatmentType"];
				}
				else
				{
					return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
				}
			}
			set
			{
				properties["TreatmentType"] = value;
			}
		}
		
		/// <summary>
		/// Lazy UserData getter. The parser is asked on the first miss; later reads return the same
		/// stored collection instance.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				if (lazyParser.HasAttribute("UserData") && (! properties.Contains("UserData")))
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
				{
					return (KeyValueCollection)properties["UserData"];
				}
				else
				{
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				properties["UserData"] = value;
			}
		}
		
		public override System.Int32 UserEvent
		{
			get
			{
				if (properties.Contains("UserEvent"))
				{
					return (System.Int32)properties["UserEvent"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["UserEvent"] = value;
			}
		}
		
		public override System.Int32 XReferenceID
		{
			get
			{
				if (properties.Contains("XReferenceID"))
				{
					return (System.Int32)properties["XReferenceID"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["XReferenceID"] = value;
			}
		}
		
		public override System.String CallUuid
		{
			get
			{
				if (properties.Contains("CallUuid"))
				{
					return (System.String)properties["CallUuid"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["CallUuid"] = value;
			}
		}
		
		public override System.String NewCallUuid
		{
			get
			{
				if (properties.Contains("NewCallUuid"))
				{
					return (System.String)properties["NewCallUuid"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["NewCallUuid"] = value;
			}
		}
		
		public override System.String OriginalCallUuid
		{
			get
			{
				if (properties.Contains("OriginalCallUuid"))
				{
					return (System.String)properties["OriginalCallUuid"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["OriginalCallUuid"] = value;
			}
		}
		
		public override System.String PartyUuid
		{
			get
			{
				if (properties.Contains("PartyUuid"))
				{
					return (System.String)properties["PartyUuid"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["PartyUuid"] = value;
			}
		}
		
		public override System.String RefCallUuid
		{
			get
			{
				if (properties.Contains("RefCallUuid"))
				{
					return (System.String)properties["RefCallUuid"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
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
				if (properties.Contains("Reliability"))
				{
					return (Reliability)properties["Reliability"];
				}
				else
				{
					return (Reliability)NullValues.GetDefault(typeof(Reliability));
				}
			}
			set
			{
				properties["Reliability"] = value;
			}
		}
		
		public override System.Int64 ServerStartTime
		{
			get
			{
				if (properties.Contains("ServerStartTime"))
				{
					return (System.Int64)properties["ServerStartTime"];
				}
				else
				{
					return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
				}
			}
			set
			{
				properties["ServerStartTime"] = value;
			}
		}
		
		/// <summary>
		/// Int64 attribute. As with NetworkCallID, the indexer accepts only a boxed long.
		/// </summary>
		public override System.Int64 EventSequenceNumber
		{
			get
			{
				if (properties.Contains("EventSequenceNumber"))
				{
					return (System.Int64)properties["EventSequenceNumber"];
				}
				else
				{
					return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
				}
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
				if (properties.Contains("MediaType"))
				{
					return (MediaType)properties["MediaType"];
				}
				else
				{
					return (MediaType)NullValues.GetDefault(typeof(MediaType));
				}
			}
			set
			{
				properties["MediaType"] = value;
			}
		}
		
		public override CallType LocalCallType
		{
			get
			{
				if (properties.Contains("LocalCallType"))
				{
					return (CallType)properties["LocalCallType"];
				}
				else
				{
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}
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
				if (properties.Contains("PropagatedCallType"))
				{
					return (CallType)properties["PropagatedCallType"];
				}
				else
				{
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				properties["PropagatedCallType"] = value;
			}
		}
		
		public override System.String SubscriptionID
		{
			get
			{
				if (properties.Contains("SubscriptionID"))
				{
					return (System.String)properties["SubscriptionID"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["SubscriptionID"] = value;
			}
		}
		
		/// <summary>
		/// Plain getter whose key has no branch in the indexer setter. It can be changed through
		/// this property, the full constructor or Properties, but this["CallHistory"] = x stores
		/// nothing.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if (properties.Contains("CallHistory"))
				{
					return (CallHistoryInfo)properties["CallHistory"];
				}
				else
				{
					return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
				}
			}
			set
			{
				properties["CallHistory"] = value;
			}
		}
		
		/// <summary>
		/// Set by both non-default constructors. Like CallHistory, it has no branch in the indexer
		/// setter.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				if (properties.Contains("Time"))
				{
					return (TimeStamp)properties["Time"];
				}
				else
				{
					return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
				}
			}
			set
			{
				properties["Time"] = value;
			}
		}
		
		/// <summary>
		/// Plain string attribute under the key DN, which is distinct from ThisDN, OtherDN and the
		/// other DN keys.
		/// </summary>
		public override System.String DN
		{
			get
			{
				if (properties.Contains("DN"))
				{
					return (System.String)properties["DN"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["DN"] = value;
			}
		}
		
		/// <summary>
		/// Long value stored under the key CMTimeStamp. Its attribute name in attrsInfo is worded
		/// differently from this key.
		/// </summary>
		public override System.Int64 CMTimeStamp
		{
			get
			{
				if (properties.Contains("CMTimeStamp"))
				{
					return (System.Int64)properties["CMTimeStamp"];
				}
				else
				{
					return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
				}
			}
			set
			{
				properties["CMTimeStamp"] = value;
			}
		}
		
		public override System.Int32 PartyType
		{
			get
			{
				if (properties.Contains("PartyType"))
				{
					return (System.Int32)properties["PartyType"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["PartyType"] = value;
			}
		}
		
		public override System.Int32 PartyState
		{
			get
			{
				if (properties.Contains("PartyState"))
				{
					return (System.Int32)properties["PartyState"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["PartyState"] = value;
			}
		}
		
		/// <summary>
		/// Int32 attribute stored under the key Dbid, while attrsInfo gives a differently cased
		/// attribute name.
		/// </summary>
		public override System.Int32 Dbid
		{
			get
			{
				if (properties.Contains("Dbid"))
				{
					return (System.Int32)properties["Dbid"];
				}
				else
				{
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}
			}
			set
			{
				properties["Dbid"] = value;
			}
		}
		
		/// <summary>
		/// Returns the stored array itself, so a caller that modifies its bytes changes the
		/// message's value.
		/// </summary>
		public override System.Byte[] ISLinkList
		{
			get
			{
				if (properties.Contains("ISLinkList"))
				{
					return (System.Byte[])properties["ISLinkList"];
				}
				else
				{
					return (System.Byte[])NullValues.GetDefault(typeof(System.Byte[]));
				}
			}
			set
			{
				properties["ISLinkList"] = value;
			}
		}
		
		public override System.String RefParty
		{
			get
			{
				if (properties.Contains("RefParty"))
				{
					return (System.String)properties["RefParty"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["RefParty"] = value;
			}
		}
		
		public override System.String CtrlParty
		{
			get
			{
				if (properties.Contains("CtrlParty"))
				{
					return (System.String)properties["CtrlParty"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["CtrlParty"] = value;
			}
		}
		
		public override System.String DialedNumber
		{
			get
			{
				if (properties.Contains("DialedNumber"))
				{
					return (System.String)properties["DialedNumber"];
				}
				else
				{
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}
			}
			set
			{
				properties["DialedNumber"] = value;
			}
		}
		
		/// <summary>
		/// Lazy ConnectionId getter with the same parse-on-miss rule.
		/// </summary>
		public override ConnectionId OriginConnID
		{
			get
			{
				if (lazyParser.HasAttribute("OriginConnID") && (! properties.Contains("OriginConnID")))
				{
					lazyParser.Parse("OriginConnID");
				}
				if (properties.Contains("OriginConnID"))
				{
					return (ConnectionId)properties["OriginConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties["OriginConnID"] = value;
			}
		}
		
		/// <summary>
		/// Last lazy property. The lazy getters match the CodecAttributeInfo entries in attrsInfo
		/// one to one, so adding a codec attribute also needs the same parse check in its getter.
		/// </summary>
		public override ConnectionId RefConnID
		{
			get
			{
				if (lazyParser.HasAttribute("RefConnID") && (! properties.Contains("RefConnID")))
				{
					lazyParser.Parse("RefConnID");
				}
				if (properties.Contains("RefConnID"))
				{
					return (ConnectionId)properties["RefConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				properties["RefConnID"] = value;
			}
		}
		/// <summary>
		/// Backing store for message attributes.
		/// This object contains set of key-value pairs
		/// </summary>
		public IDictionary Properties
		{
			// Returns the live dictionary, not a copy. Writes through it skip the casts in the
			// indexer setter, and the typed getters then cast whatever was stored.
			get
			{
				return properties;
			}
		}
		

		/// <summary>
		/// Returns the static shared Hashtable itself, so a change made through this property is
		/// seen by every instance.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		#region IEndpointSupport members
		/// <summary>
		/// Explicit implementation, reachable only through an IEndpointSupport reference. Reads use
		/// the inherited Endpoint member; writes assign the inherited end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return Endpoint;
			}
			set
			{
				end_point = value;
			}
		}
		#endregion

		#region IProtocolDescriptionSupport members

		/// <summary>
		/// Stores pd in the inherited protocolDescr field as given; a null is stored unchecked.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion

		#region IUpdatableProtocolId

		/// <summary>
		/// Replaces the inherited protId with the given value; no range check is made.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#endregion

		#region IDataSupport public properties


		

		private ArrayList packagers;
		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		#endregion

		#region IReferenceable Members

		/// <summary>
		/// Returns the boxed ReferenceID only when that key was stored and null otherwise, so
		/// callers can tell an absent id from one set to zero. It reads properties alone and never
		/// asks the parser.
		/// </summary>
		public object RetrieveReference()
		{
			if (properties.Contains("ReferenceID"))
				return ReferenceID;
			else
				return null;
		}

		/// <summary>
		/// A null reference is ignored and leaves any existing ReferenceID in place. Any other
		/// object must be a boxed int; a boxed long or a string throws InvalidCastException at the
		/// cast.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference != null)
				ReferenceID = (int) reference;
		}

		#endregion


		/// <summary>
		/// The getter parses on a miss for any name the parser reports, not only the codec
		/// attributes. It returns the stored object without the typed getters' defaults.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// An already stored value wins, even null. The parser is asked only when the key
				// is missing.
				if (properties.Contains(name))
					return properties[name];
				else
					if (lazyParser.HasAttribute(name))
						lazyParser.Parse(name);
				// A missing key yields null from the dictionary indexer. Unknown names, and
				// attributes neither store holds, both come back as null. Example: this["CallID"]
				// returns null on a message with no CallID anywhere, while CallID returns the
				// Int32 default.
				return properties[name];
			}

			// Casts value to the attribute's type before storing. A wrongly typed value throws
			// InvalidCastException, and null for a value-type attribute throws
			// NullReferenceException, both before the dictionary changes.
			set
			{
				// Names are matched with string.Compare, which is case-sensitive and
				// culture-aware. A name matching no branch, including CallHistory and Time, stores
				// nothing and raises no error. Example: this["AgentID"] = "x" stores the string;
				// this["agentid"] = "x" changes nothing.
				if (string.Compare(name, "AccessNumber") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "AddressInfoStatus") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "AddressInfoType") == 0)
					properties[name] = (AddressInfoType) value;
				else if (string.Compare(name, "AddressType") == 0)
					properties[name] = (AddressType) value;
				else if (string.Compare(name, "AgentID") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "AgentWorkMode") == 0)
					properties[name] = (AgentWorkMode) value;
				else if (string.Compare(name, "ANI") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "ApplicationName") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "CallID") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "CallInfoType") == 0)
					properties[name] = (CallInfoType) value;
				else if (string.Compare(name, "CallState") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "CallType") == 0)
					properties[name] = (CallType) value;
				else if (string.Compare(name, "Capabilities") == 0)
					properties[name] = (EventMask) value;
				else if (string.Compare(name, "Cause") == 0)
					properties[name] = (Cause) value;
				else if (string.Compare(name, "ClientID") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "CollectedDigits") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "ConnID") == 0)
					properties[name] = (ConnectionId) value;
				else if (string.Compare(name, "CustomerID") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "DNIS") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "ErrorCode") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "ErrorMessage") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "Extensions") == 0)
					properties[name] = (KeyValueCollection) value;
				else if (string.Compare(name, "FileHandle") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "FirstTransferConnID") == 0)
					properties[name] = (ConnectionId) value;
				else if (string.Compare(name, "ForwardMode") == 0)
					properties[name] = (ForwardMode) value;
				else if (string.Compare(name, "HomeLocation") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "LastCollectedDigit") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "LastTransferConnID") == 0)
					properties[name] = (ConnectionId) value;
				else if (string.Compare(name, "Location") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "LocationInfoType") == 0)
					properties[name] = (LocationInfoType) value;
				else if (string.Compare(name, "MakeCallType") == 0)
					properties[name] = (MakeCallType) value;
				else if (string.Compare(name, "MonitorNextCallType") == 0)
					properties[name] = (MonitorNextCallType) value;
				else if (string.Compare(name, "NetworkCallID") == 0)
					properties[name] = (System.Int64) value;
				else if (string.Compare(name, "NetworkCallState") == 0)
					properties[name] = (NetworkCallState) value;
				else if (string.Compare(name, "NetworkDestDN") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "NetworkDestState") == 0)
					properties[name] = (NetworkDestState) value;
				else if (string.Compare(name, "NetworkNodeID") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "NetworkOrigDN") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "NetworkPartyRole") == 0)
					properties[name] = (NetworkPartyRole) value;
				else if (string.Compare(name, "OtherDN") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "OtherDNRole") == 0)
					properties[name] = (DNRole) value;
				else if (string.Compare(name, "OtherQueue") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "OtherTrunk") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "Place") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "PreviousConnID") == 0)
					properties[name] = (ConnectionId) value;
				else if (string.Compare(name, "PrivateMsgID") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "Reasons") == 0)
					properties[name] = (KeyValueCollection) value;
				else if (string.Compare(name, "RemoteDN") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "ReferenceID") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "RegistrationCode") == 0)
					properties[name] = (ServerRole) value;
				else if (string.Compare(name, "RouteType") == 0)
					properties[name] = (RouteType) value;
				else if (string.Compare(name, "ServerRole") == 0)
					properties[name] = (ServerRole) value;
				else if (string.Compare(name, "ServerVersion") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "ServerXCapabilities") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "SessionID") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "ThirdPartyDN") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "ThirdPartyDNRole") == 0)
					properties[name] = (DNRole) value;
				else if (string.Compare(name, "ThirdPartyQueue") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "ThirdPartyTrunk") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "ThisDN") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "ThisDNRole") == 0)
					properties[name] = (DNRole) value;
				else if (string.Compare(name, "ThisQueue") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "ThisTrunk") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "Timeout") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "TransferConnID") == 0)
					properties[name] = (ConnectionId) value;
				else if (string.Compare(name, "TransferredNetworkCallID") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "TransferredNetworkNodeID") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "TreatmentParameters") == 0)
					properties[name] = (KeyValueCollection) value;
				else if (string.Compare(name, "TreatmentType") == 0)
					properties[name] = (TreatmentType) value;
				else if (string.Compare(name, "UserData") == 0)
					properties[name] = (KeyValueCollection) value;
				else if (string.Compare(name, "UserEvent") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "XReferenceID") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "CallUuid") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "NewCallUuid") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "OriginalCallUuid") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "PartyUuid") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "RefCallUuid") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "Reliability") == 0)
					properties[name] = (Reliability) value;
				else if (string.Compare(name, "ServerStartTime") == 0)
					properties[name] = (System.Int64) value;
				else if (string.Compare(name, "EventSequenceNumber") == 0)
					properties[name] = (System.Int64) value;
				else if (string.Compare(name, "MediaType") == 0)
					properties[name] = (MediaType) value;
				else if (string.Compare(name, "LocalCallType") == 0)
					properties[name] = (CallType) value;
				else if (string.Compare(name, "PropagatedCallType") == 0)
					properties[name] = (CallType) value;
				else if (string.Compare(name, "SubscriptionID") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "DN") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "CMTimeStamp") == 0)
					properties[name] = (System.Int64) value;
				else if (string.Compare(name, "PartyType") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "PartyState") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "Dbid") == 0)
					properties[name] = (System.Int32) value;
				else if (string.Compare(name, "ISLinkList") == 0)
					properties[name] = (System.Byte[]) value;
				else if (string.Compare(name, "RefParty") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "CtrlParty") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "DialedNumber") == 0)
					properties[name] = (System.String) value;
				else if (string.Compare(name, "OriginConnID") == 0)
					properties[name] = (ConnectionId) value;
				else if (string.Compare(name, "RefConnID") == 0)
					properties[name] = (ConnectionId) value;
			}
		}

		/// <summary>
		/// True when the value is stored or the parser still holds it raw. It never triggers
		/// parsing, so a true result does not mean a later read returns a non-null value.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Hands this instance and both flags unchanged to ToStringHelper.ToString. What hide and
		/// truncate change is decided there, not in this class.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}

	}
}
