/*
 * Holds one call-party-deleted event as a set of named attributes. Every typed property reads and
 * writes a per-instance dictionary keyed by string, and a missing key reads back as the NullValues
 * default for its type. A static table, built once, maps each key to its type, attribute name and
 * codec, and it is exposed next to the live dictionary so that generic code can walk both.
 * Attributes carried by a codec (connection ids, key-value collections and the event mask) are
 * decoded on first read through the lazy parser. The default constructor creates that parser, and
 * the other constructors reach it by chaining. The string indexer and Contains see both stored
 * attributes and attributes not yet decoded, while the reference, endpoint, protocol-id and
 * printing members tie the object to the protocol layer.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring
{
	#region Event class EventCallPartyDeleted

	/// <summary>
	/// Internal and sealed, so code outside this assembly reaches the event only through its
	/// EventCallPartyDeleted base or the listed interfaces. Attribute state lives in the instance
	/// dictionary. The members below also assign the inherited endpoint, protocol description and
	/// protocol id fields.
	/// </summary>
	[Serializable]
	internal sealed class EventCallPartyDeletedData : EventCallPartyDeleted, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Created once in the default constructor with this instance as its owner and never
		/// replaced. Every lazy getter, the indexer and Contains therefore consult the same parser.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Returns the parser built in the default constructor. Both other constructors chain to
		/// that one, so the parser is set on every instance by the time any constructor returns.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get {
				return this.lazyParser;
			}

		}

		/// <summary>
		/// Pure delegation to TServerEnumDescription with no instance state read, so any two events
		/// give the same text for the same enumType and val.
		/// </summary>
		public string GetEnumDescription(System.Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Per-instance attribute store, keyed by the same names the properties, attrsInfo and the
		/// indexer use. HybridDictionary stays list-backed while small and moves to a hash table as
		/// it grows, with case-sensitive keys by default. Getters test whether a key is present,
		/// not whether its value is non-null, so storing null under a key makes that getter return
		/// null instead of the NullValues default.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary() ;

		/// <summary>
		/// Leaves the dictionary empty. Until values are set or parsed, each plain getter returns
		/// its NullValues default and each codec-backed getter asks the parser first.
		/// </summary>
		public EventCallPartyDeletedData() : base(){
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores every argument, including nulls and zeros, so all of these keys become present.
		/// Passing callID 0 makes CallID read the stored 0 and makes Contains("CallID") true. A
		/// null extensions argument is stored as well, which stops the Extensions getter from ever
		/// calling the parser. ReferenceID has no parameter, so it stays absent and
		/// RetrieveReference returns null until it is set.
		/// </summary>
		public EventCallPartyDeletedData(
			string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time, string dN, long cMTimeStamp, int partyType, int partyState, int dbid, byte[] iSLinkList, string refParty, string ctrlParty, string dialedNumber, ConnectionId originConnID, ConnectionId refConnID)
			: this() {
			// Each key must match the key its getter and attrsInfo use exactly, because lookups
			// are case-sensitive string compares. A misspelt key here would leave the property
			// reading its default while the value sat under another key.
			this.properties["AccessNumber"] = accessNumber;
			this.properties["AddressInfoStatus"] = addressInfoStatus;
			this.properties["AddressInfoType"] = addressInfoType;
			this.properties["AddressType"] = addressType;
			this.properties["AgentID"] = agentID;
			this.properties["AgentWorkMode"] = agentWorkMode;
			this.properties["ANI"] = aNI;
			this.properties["ApplicationName"] = applicationName;
			this.properties["CallID"] = callID;
			this.properties["CallInfoType"] = callInfoType;
			this.properties["CallState"] = callState;
			this.properties["CallType"] = callType;
			this.properties["Capabilities"] = capabilities;
			this.properties["Cause"] = cause;
			this.properties["ClientID"] = clientID;
			this.properties["CollectedDigits"] = collectedDigits;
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
			// The collection is stored by reference, not copied, so later changes the caller makes
			// to it are visible through UserData.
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
			// CallHistory and Time can be set here, by their typed setters or by the TimeStamp
			// constructor, but not by the string indexer, which has no branch for either name.
			this.properties["CallHistory"] = callHistory;
			this.properties["Time"] = time;
			this.properties["DN"] = dN;
			this.properties["CMTimeStamp"] = cMTimeStamp;
			this.properties["PartyType"] = partyType;
			this.properties["PartyState"] = partyState;
			this.properties["Dbid"] = dbid;
			// The byte array is stored by reference, so edits to the caller's array after
			// construction show up through ISLinkList.
			this.properties["ISLinkList"] = iSLinkList;
			this.properties["RefParty"] = refParty;
			this.properties["CtrlParty"] = ctrlParty;
			this.properties["DialedNumber"] = dialedNumber;
			this.properties["OriginConnID"] = originConnID;
			this.properties["RefConnID"] = refConnID;
		}

		#region Attributes mapping

		/// <summary>
		/// Static, so one table serves every instance. It maps each property key to its
		/// AttributeInfo, is filled by the static constructor, and is handed out through AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();

		/// <summary>
		/// Runs once before the type is first used, so the table is complete before any instance
		/// can expose it. Entry order has no effect because Hashtable is unordered; only the key
		/// strings matter.
		/// </summary>
		static EventCallPartyDeletedData() {
			// Each entry gives the CLR type a value must have, an attribute name, a string code
			// and four flags. Every entry up to RefConnID uses the same flag pattern. What the
			// code and flags mean is decided inside AttributeInfo.
			attrsInfo["AccessNumber"] = new AttributeInfo( typeof(System.String), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new AttributeInfo( typeof(System.Int32), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new AttributeInfo( typeof(System.String), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new AttributeInfo( typeof(System.String), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new AttributeInfo( typeof(System.String), "AttributeApplicationName", "64", false, false, true, false);
			attrsInfo["CallID"] = new AttributeInfo( typeof(System.Int32), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new AttributeInfo( typeof(System.Int32), "AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributeCallType", "54", false, false, true, false);
			// CodecAttributeInfo names the codec for the value. Exactly the attributes registered
			// this way are the ones whose getters call the lazy parser, so the two lists have to
			// be kept in step.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>( typeof(Torravan.Platform.Voice.Protocols.TServer.EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo( typeof(System.Int32), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo( typeof(System.String), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnectionIdCodec serves seven connection-id attributes: ConnID,
			// FirstTransferConnID, LastTransferConnID, PreviousConnID, TransferConnID,
			// OriginConnID and RefConnID.
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>( typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo( typeof(System.String), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo( typeof(System.String), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo( typeof(System.Int32), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo( typeof(System.String), "AttributeErrorMessage", "1", false, false, true, false);
			// KeyValueCodec serves the four KeyValueCollection attributes: Extensions, Reasons,
			// TreatmentParameters and UserData.
			attrsInfo["Extensions"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>( typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo( typeof(System.Int32), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>( typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new AttributeInfo( typeof(System.String), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo( typeof(System.Int32), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>( typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo( typeof(System.String), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			// NetworkCallID is registered as Int64, while TransferredNetworkCallID is Int32. The
			// indexer setter's unboxing casts follow these types, so each needs a boxed value of
			// its own exact type.
			attrsInfo["NetworkCallID"] = new AttributeInfo( typeof(System.Int64), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new AttributeInfo( typeof(System.String), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new AttributeInfo( typeof(System.Int32), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new AttributeInfo( typeof(System.String), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo( typeof(System.String), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new AttributeInfo( typeof(System.String), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new AttributeInfo( typeof(System.Int32), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new AttributeInfo( typeof(System.String), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>( typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo( typeof(System.Int32), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>( typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo( typeof(System.String), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID is the only entry with no constructor parameter. In this class it is
			// written only by its setter, by the indexer setter or by UpdateReference, which goes
			// through the setter.
			attrsInfo["ReferenceID"] = new AttributeInfo( typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
			// RegistrationCode reuses the ServerRole enum but has its own key and attribute name,
			// so it is independent of the ServerRole entry below it.
			attrsInfo["RegistrationCode"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new AttributeInfo( typeof(System.String), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new AttributeInfo( typeof(System.String), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new AttributeInfo( typeof(System.Int32), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new AttributeInfo( typeof(System.String), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo( typeof(System.String), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo( typeof(System.Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo( typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo( typeof(System.String), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new AttributeInfo( typeof(System.Int32), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new AttributeInfo( typeof(System.Int32), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>( typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo( typeof(System.Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo( typeof(System.Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>( typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>( typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new AttributeInfo( typeof(System.Int32), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new AttributeInfo( typeof(System.Int32), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] = new AttributeInfo( typeof(System.String), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new AttributeInfo( typeof(System.String), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new AttributeInfo( typeof(System.String), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new AttributeInfo( typeof(System.String), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new AttributeInfo( typeof(System.String), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.Reliability), "AttributeReliability", "119", false, false, true, false);
			attrsInfo["ServerStartTime"] = new AttributeInfo( typeof(System.Int64), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo( typeof(System.Int64), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.MediaType), "AttributeMediaType", "97", false, false, true, false);
			attrsInfo["LocalCallType"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new AttributeInfo( typeof(System.String), "AttributeSubscriptionID", "150", false, false, true, false);
			attrsInfo["DN"] = new AttributeInfo( typeof(System.String), "AttributeDN", "115", false, false, true, false);
			// The key CMTimeStamp differs from the attribute name AttributeTimeStamp. Property
			// access, the indexer and Contains all use the key, never the attribute name.
			attrsInfo["CMTimeStamp"] = new AttributeInfo( typeof(System.Int64), "AttributeTimeStamp", "120", false, false, true, false);
			attrsInfo["PartyType"] = new AttributeInfo( typeof(System.Int32), "AttributePartyType", "123", false, false, true, false);
			attrsInfo["PartyState"] = new AttributeInfo( typeof(System.Int32), "AttributePartyState", "124", false, false, true, false);
			// The key Dbid and the attribute name AttributeDBID differ in case. The dictionary
			// only ever sees the key form.
			attrsInfo["Dbid"] = new AttributeInfo( typeof(System.Int32), "AttributeDBID", "111", false, false, true, false);
			attrsInfo["ISLinkList"] = new AttributeInfo( typeof(System.Byte[]), "AttributeISLinkList", "146", false, false, true, false);
			attrsInfo["RefParty"] = new AttributeInfo( typeof(System.String), "AttributeRefParty", "125", false, false, true, false);
			attrsInfo["CtrlParty"] = new AttributeInfo( typeof(System.String), "AttributeCtrlParty", "126", false, false, true, false);
			attrsInfo["DialedNumber"] = new AttributeInfo( typeof(System.String), "AttributeDialedNumber", "116", false, false, true, false);
			attrsInfo["OriginConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>( typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeOriginConnID", "117", false, false, true, false);
			attrsInfo["RefConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>( typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeRefConnID", "118", false, false, true, false);
			// CallHistory and Time use a shorter AttributeInfo overload, with an empty code string
			// and two flags instead of four, which sets them apart from every other entry.
			attrsInfo["CallHistory"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo( typeof(Torravan.Platform.Voice.Protocols.TServer.TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Sets only Time and leaves every other key absent. All other getters then return defaults
		/// or fall back to the lazy parser.
		/// </summary>
		public EventCallPartyDeletedData(TimeStamp time) : this() {
			this.properties["Time"] = time;
		}

		#endregion
		#region Public properties
		/// <summary>
		/// Plain accessor pattern shared by most properties. The getter reads only the dictionary
		/// and never the parser, and a missing key yields whatever NullValues.GetDefault supplies
		/// for string. The setter stores without validation, so null is accepted and then counts as
		/// present.
		/// </summary>
		public override System.String AccessNumber
		{
			 get
			 {
				if (this.properties.Contains("AccessNumber")) {
					return (System.String)this.properties["AccessNumber"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["AccessNumber"] = value;
			 }
		}

		/// <summary>
		/// Unboxes a stored Int32. Every write path in this class stores a boxed int, so the cast
		/// holds unless something puts another type in directly through the Properties dictionary.
		/// </summary>
		public override System.Int32 AddressInfoStatus
		{
			 get
			 {
				if (this.properties.Contains("AddressInfoStatus")) {
					return (System.Int32)this.properties["AddressInfoStatus"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["AddressInfoStatus"] = value;
			 }
		}

		/// <summary>
		/// Enum stored boxed. It is registered with plain AttributeInfo, so it is never decoded
		/// lazily and must already be in the dictionary to be read.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			 get
			 {
				if (this.properties.Contains("AddressInfoType")) {
					return (AddressInfoType)this.properties["AddressInfoType"];
				} else {
					return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
				}

			 }
			 set
			 {
				this.properties["AddressInfoType"] = value;
			 }
		}

		/// <summary>
		/// Filled by the addressType constructor argument or a setter. Reading it never triggers
		/// parsing, unlike codec-backed properties such as ConnID.
		/// </summary>
		public override AddressType AddressType
		{
			 get
			 {
				if (this.properties.Contains("AddressType")) {
					return (AddressType)this.properties["AddressType"];
				} else {
					return (AddressType)NullValues.GetDefault(typeof(AddressType));
				}

			 }
			 set
			 {
				this.properties["AddressType"] = value;
			 }
		}

		/// <summary>
		/// A stored string is returned as is, so an empty string set by a caller stays empty rather
		/// than being turned into the default.
		/// </summary>
		public override System.String AgentID
		{
			 get
			 {
				if (this.properties.Contains("AgentID")) {
					return (System.String)this.properties["AgentID"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["AgentID"] = value;
			 }
		}

		/// <summary>
		/// Also reachable through the string indexer under the name AgentWorkMode. Both paths write
		/// the same dictionary entry, so the last write wins.
		/// </summary>
		public override AgentWorkMode AgentWorkMode
		{
			 get
			 {
				if (this.properties.Contains("AgentWorkMode")) {
					return (AgentWorkMode)this.properties["AgentWorkMode"];
				} else {
					return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
				}

			 }
			 set
			 {
				this.properties["AgentWorkMode"] = value;
			 }
		}

		/// <summary>
		/// The key is upper-case ANI although the constructor parameter is aNI. Lookups are
		/// case-sensitive, so the indexer or Contains called with "Ani" finds nothing.
		/// </summary>
		public override System.String ANI
		{
			 get
			 {
				if (this.properties.Contains("ANI")) {
					return (System.String)this.properties["ANI"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["ANI"] = value;
			 }
		}

		/// <summary>
		/// No trimming or conversion is applied; the value read back is the same reference that was
		/// last stored.
		/// </summary>
		public override System.String ApplicationName
		{
			 get
			 {
				if (this.properties.Contains("ApplicationName")) {
					return (System.String)this.properties["ApplicationName"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["ApplicationName"] = value;
			 }
		}

		/// <summary>
		/// After the full constructor this key is always present, even when 0 was passed. On an
		/// instance built with the default constructor it is absent and reads the Int32 default
		/// from NullValues.
		/// </summary>
		public override System.Int32 CallID
		{
			 get
			 {
				if (this.properties.Contains("CallID")) {
					return (System.Int32)this.properties["CallID"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["CallID"] = value;
			 }
		}

		public override CallInfoType CallInfoType
		{
			 get
			 {
				if (this.properties.Contains("CallInfoType")) {
					return (CallInfoType)this.properties["CallInfoType"];
				} else {
					return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
				}

			 }
			 set
			 {
				this.properties["CallInfoType"] = value;
			 }
		}

		/// <summary>
		/// Kept as a raw Int32, not an enum, so stored values get no conversion or range check.
		/// </summary>
		public override System.Int32 CallState
		{
			 get
			 {
				if (this.properties.Contains("CallState")) {
					return (System.Int32)this.properties["CallState"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["CallState"] = value;
			 }
		}

		/// <summary>
		/// Shares the CallType enum with LocalCallType and PropagatedCallType, but each uses its
		/// own key, so setting one leaves the other two unchanged.
		/// </summary>
		public override CallType CallType
		{
			 get
			 {
				if (this.properties.Contains("CallType")) {
					return (CallType)this.properties["CallType"];
				} else {
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}

			 }
			 set
			 {
				this.properties["CallType"] = value;
			 }
		}

		/// <summary>
		/// First of the codec-backed properties. Its value may still sit undecoded in the parser,
		/// so the getter decodes it on demand before reading the dictionary.
		/// </summary>
		public override EventMask Capabilities
		{
			 get
			 {
				// Parses only when the parser reports the attribute and no value is stored yet.
				// Once a value is stored, by the setter or an earlier parse, the parser is not
				// called again for this key.
				if (this.lazyParser.HasAttribute("Capabilities") && !this.properties.Contains("Capabilities")) {
					this.lazyParser.Parse("Capabilities");
				}
				// Presence is checked again after parsing. If Parse stored nothing, the NullValues
				// default for EventMask is returned rather than an error.
				if (this.properties.Contains("Capabilities")) {
					return (EventMask)this.properties["Capabilities"];
				} else {
					return (EventMask)NullValues.GetDefault(typeof(EventMask));
				}

			 }
			 set
			 {
				this.properties["Capabilities"] = value;
			 }
		}

		/// <summary>
		/// Enum read without lazy parsing. An absent key returns the NullValues default for Cause
		/// instead of throwing.
		/// </summary>
		public override Cause Cause
		{
			 get
			 {
				if (this.properties.Contains("Cause")) {
					return (Cause)this.properties["Cause"];
				} else {
					return (Cause)NullValues.GetDefault(typeof(Cause));
				}

			 }
			 set
			 {
				this.properties["Cause"] = value;
			 }
		}

		/// <summary>
		/// The setter stores the boxed value with no range check, so negative values are kept as
		/// given.
		/// </summary>
		public override System.Int32 ClientID
		{
			 get
			 {
				if (this.properties.Contains("ClientID")) {
					return (System.Int32)this.properties["ClientID"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["ClientID"] = value;
			 }
		}

		/// <summary>
		/// Held as a string, while LastCollectedDigit is a separate Int32 key. Neither is derived
		/// from the other in this class.
		/// </summary>
		public override System.String CollectedDigits
		{
			 get
			 {
				if (this.properties.Contains("CollectedDigits")) {
					return (System.String)this.properties["CollectedDigits"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["CollectedDigits"] = value;
			 }
		}

		/// <summary>
		/// Same lazy pattern as Capabilities, decoded with ConnectionIdCodec. Assigning through the
		/// setter before the first read replaces whatever the parser would have produced, because
		/// the getter then finds the key and skips Parse.
		/// </summary>
		public override ConnectionId ConnID
		{
			 get
			 {
				if (this.lazyParser.HasAttribute("ConnID") && !this.properties.Contains("ConnID")) {
					this.lazyParser.Parse("ConnID");
				}
				if (this.properties.Contains("ConnID")) {
					return (ConnectionId)this.properties["ConnID"];
				} else {
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}

			 }
			 set
			 {
				this.properties["ConnID"] = value;
			 }
		}

		/// <summary>
		/// Has no codec, so Contains reports it from the dictionary alone, and it appears only
		/// after the constructor, a setter or the indexer writes it.
		/// </summary>
		public override System.String CustomerID
		{
			 get
			 {
				if (this.properties.Contains("CustomerID")) {
					return (System.String)this.properties["CustomerID"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["CustomerID"] = value;
			 }
		}

		/// <summary>
		/// The key is upper-case DNIS while the constructor parameter is dNIS. Indexer callers must
		/// use the exact key.
		/// </summary>
		public override System.String DNIS
		{
			 get
			 {
				if (this.properties.Contains("DNIS")) {
					return (System.String)this.properties["DNIS"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["DNIS"] = value;
			 }
		}

		/// <summary>
		/// The indexer setter for ErrorCode throws InvalidCastException when given a boxed long
		/// such as 5L, because unboxing needs the exact type Int32.
		/// </summary>
		public override System.Int32 ErrorCode
		{
			 get
			 {
				if (this.properties.Contains("ErrorCode")) {
					return (System.Int32)this.properties["ErrorCode"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["ErrorCode"] = value;
			 }
		}

		/// <summary>
		/// Stored under its own key, independent of ErrorCode, so setting one does not clear or
		/// change the other.
		/// </summary>
		public override System.String ErrorMessage
		{
			 get
			 {
				if (this.properties.Contains("ErrorMessage")) {
					return (System.String)this.properties["ErrorMessage"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["ErrorMessage"] = value;
			 }
		}

		/// <summary>
		/// A lazy KeyValueCollection, so the first read may run the parser and later reads only hit
		/// the dictionary. The getter returns the stored instance itself, so changes made to that
		/// collection persist in the event.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			 get
			 {
				if (this.lazyParser.HasAttribute("Extensions") && !this.properties.Contains("Extensions")) {
					this.lazyParser.Parse("Extensions");
				}
				if (this.properties.Contains("Extensions")) {
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["Extensions"];
				} else {
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}

			 }
			 set
			 {
				this.properties["Extensions"] = value;
			 }
		}

		/// <summary>
		/// Int32 stored with no check and returned unchanged.
		/// </summary>
		public override System.Int32 FileHandle
		{
			 get
			 {
				if (this.properties.Contains("FileHandle")) {
					return (System.Int32)this.properties["FileHandle"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["FileHandle"] = value;
			 }
		}

		/// <summary>
		/// Lazy ConnectionId like ConnID. Contains reports it as true while it is still undecoded,
		/// even though Properties does not yet hold the key.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			 get
			 {
				if (this.lazyParser.HasAttribute("FirstTransferConnID") && !this.properties.Contains("FirstTransferConnID")) {
					this.lazyParser.Parse("FirstTransferConnID");
				}
				if (this.properties.Contains("FirstTransferConnID")) {
					return (ConnectionId)this.properties["FirstTransferConnID"];
				} else {
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}

			 }
			 set
			 {
				this.properties["FirstTransferConnID"] = value;
			 }
		}

		public override ForwardMode ForwardMode
		{
			 get
			 {
				if (this.properties.Contains("ForwardMode")) {
					return (ForwardMode)this.properties["ForwardMode"];
				} else {
					return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
				}

			 }
			 set
			 {
				this.properties["ForwardMode"] = value;
			 }
		}

		/// <summary>
		/// Separate key from Location; the two strings are stored and read independently.
		/// </summary>
		public override System.String HomeLocation
		{
			 get
			 {
				if (this.properties.Contains("HomeLocation")) {
					return (System.String)this.properties["HomeLocation"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["HomeLocation"] = value;
			 }
		}

		/// <summary>
		/// An Int32 key, unlike the string CollectedDigits. The indexer setter needs a boxed int
		/// for this name.
		/// </summary>
		public override System.Int32 LastCollectedDigit
		{
			 get
			 {
				if (this.properties.Contains("LastCollectedDigit")) {
					return (System.Int32)this.properties["LastCollectedDigit"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["LastCollectedDigit"] = value;
			 }
		}

		/// <summary>
		/// Lazy ConnectionId. A read through the string indexer also triggers parsing, so typed and
		/// untyped reads give the same decoded value.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			 get
			 {
				if (this.lazyParser.HasAttribute("LastTransferConnID") && !this.properties.Contains("LastTransferConnID")) {
					this.lazyParser.Parse("LastTransferConnID");
				}
				if (this.properties.Contains("LastTransferConnID")) {
					return (ConnectionId)this.properties["LastTransferConnID"];
				} else {
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}

			 }
			 set
			 {
				this.properties["LastTransferConnID"] = value;
			 }
		}

		public override System.String Location
		{
			 get
			 {
				if (this.properties.Contains("Location")) {
					return (System.String)this.properties["Location"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["Location"] = value;
			 }
		}

		/// <summary>
		/// Enum with a plain entry in attrsInfo, so it is never parsed lazily. It is absent until
		/// it is written.
		/// </summary>
		public override LocationInfoType LocationInfoType
		{
			 get
			 {
				if (this.properties.Contains("LocationInfoType")) {
					return (LocationInfoType)this.properties["LocationInfoType"];
				} else {
					return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
				}

			 }
			 set
			 {
				this.properties["LocationInfoType"] = value;
			 }
		}

		public override MakeCallType MakeCallType
		{
			 get
			 {
				if (this.properties.Contains("MakeCallType")) {
					return (MakeCallType)this.properties["MakeCallType"];
				} else {
					return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
				}

			 }
			 set
			 {
				this.properties["MakeCallType"] = value;
			 }
		}

		/// <summary>
		/// Read and written only through the dictionary. The indexer setter casts to
		/// MonitorNextCallType, so a string value for this name throws InvalidCastException.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType
		{
			 get
			 {
				if (this.properties.Contains("MonitorNextCallType")) {
					return (MonitorNextCallType)this.properties["MonitorNextCallType"];
				} else {
					return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
				}

			 }
			 set
			 {
				this.properties["MonitorNextCallType"] = value;
			 }
		}

		/// <summary>
		/// Int64, not Int32. The getter unboxes as long, so a boxed int placed directly into
		/// Properties under this key would make the cast throw InvalidCastException.
		/// </summary>
		public override System.Int64 NetworkCallID
		{
			 get
			 {
				if (this.properties.Contains("NetworkCallID")) {
					return (System.Int64)this.properties["NetworkCallID"];
				} else {
					return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
				}

			 }
			 set
			 {
				this.properties["NetworkCallID"] = value;
			 }
		}

		public override NetworkCallState NetworkCallState
		{
			 get
			 {
				if (this.properties.Contains("NetworkCallState")) {
					return (NetworkCallState)this.properties["NetworkCallState"];
				} else {
					return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
				}

			 }
			 set
			 {
				this.properties["NetworkCallState"] = value;
			 }
		}

		/// <summary>
		/// Pairs with NetworkOrigDN by name only; each is its own string key and neither is filled
		/// from the other.
		/// </summary>
		public override System.String NetworkDestDN
		{
			 get
			 {
				if (this.properties.Contains("NetworkDestDN")) {
					return (System.String)this.properties["NetworkDestDN"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["NetworkDestDN"] = value;
			 }
		}

		public override NetworkDestState NetworkDestState
		{
			 get
			 {
				if (this.properties.Contains("NetworkDestState")) {
					return (NetworkDestState)this.properties["NetworkDestState"];
				} else {
					return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
				}

			 }
			 set
			 {
				this.properties["NetworkDestState"] = value;
			 }
		}

		/// <summary>
		/// Int32 node id, stored under its own key apart from TransferredNetworkNodeID.
		/// </summary>
		public override System.Int32 NetworkNodeID
		{
			 get
			 {
				if (this.properties.Contains("NetworkNodeID")) {
					return (System.Int32)this.properties["NetworkNodeID"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["NetworkNodeID"] = value;
			 }
		}

		public override System.String NetworkOrigDN
		{
			 get
			 {
				if (this.properties.Contains("NetworkOrigDN")) {
					return (System.String)this.properties["NetworkOrigDN"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["NetworkOrigDN"] = value;
			 }
		}

		public override NetworkPartyRole NetworkPartyRole
		{
			 get
			 {
				if (this.properties.Contains("NetworkPartyRole")) {
					return (NetworkPartyRole)this.properties["NetworkPartyRole"];
				} else {
					return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
				}

			 }
			 set
			 {
				this.properties["NetworkPartyRole"] = value;
			 }
		}

		/// <summary>
		/// First of the Other group (DN, DNRole, Queue, Trunk). Each is an independent key, so
		/// setting only some leaves the rest at their defaults.
		/// </summary>
		public override System.String OtherDN
		{
			 get
			 {
				if (this.properties.Contains("OtherDN")) {
					return (System.String)this.properties["OtherDN"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["OtherDN"] = value;
			 }
		}

		/// <summary>
		/// Uses the DNRole enum that ThisDNRole and ThirdPartyDNRole also use; separate keys keep
		/// the three roles apart.
		/// </summary>
		public override DNRole OtherDNRole
		{
			 get
			 {
				if (this.properties.Contains("OtherDNRole")) {
					return (DNRole)this.properties["OtherDNRole"];
				} else {
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}

			 }
			 set
			 {
				this.properties["OtherDNRole"] = value;
			 }
		}

		public override System.String OtherQueue
		{
			 get
			 {
				if (this.properties.Contains("OtherQueue")) {
					return (System.String)this.properties["OtherQueue"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["OtherQueue"] = value;
			 }
		}

		/// <summary>
		/// Int32 kept as stored, with the same unboxing rule as the other Int32 properties.
		/// </summary>
		public override System.Int32 OtherTrunk
		{
			 get
			 {
				if (this.properties.Contains("OtherTrunk")) {
					return (System.Int32)this.properties["OtherTrunk"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["OtherTrunk"] = value;
			 }
		}

		public override System.String Place
		{
			 get
			 {
				if (this.properties.Contains("Place")) {
					return (System.String)this.properties["Place"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["Place"] = value;
			 }
		}

		/// <summary>
		/// Lazy ConnectionId. If a value is already stored, the parser is bypassed, so a value set
		/// before the first read replaces the decoded one.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			 get
			 {
				if (this.lazyParser.HasAttribute("PreviousConnID") && !this.properties.Contains("PreviousConnID")) {
					this.lazyParser.Parse("PreviousConnID");
				}
				if (this.properties.Contains("PreviousConnID")) {
					return (ConnectionId)this.properties["PreviousConnID"];
				} else {
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}

			 }
			 set
			 {
				this.properties["PreviousConnID"] = value;
			 }
		}

		/// <summary>
		/// Int32 read from the dictionary only; it has no codec and no lazy path.
		/// </summary>
		public override System.Int32 PrivateMsgID
		{
			 get
			 {
				if (this.properties.Contains("PrivateMsgID")) {
					return (System.Int32)this.properties["PrivateMsgID"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["PrivateMsgID"] = value;
			 }
		}

		/// <summary>
		/// A lazy KeyValueCollection decoded with KeyValueCodec. An absent attribute returns the
		/// NullValues default for KeyValueCollection rather than a new empty collection created
		/// here.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			 get
			 {
				if (this.lazyParser.HasAttribute("Reasons") && !this.properties.Contains("Reasons")) {
					this.lazyParser.Parse("Reasons");
				}
				if (this.properties.Contains("Reasons")) {
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["Reasons"];
				} else {
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}

			 }
			 set
			 {
				this.properties["Reasons"] = value;
			 }
		}

		public override System.String RemoteDN
		{
			 get
			 {
				if (this.properties.Contains("RemoteDN")) {
					return (System.String)this.properties["RemoteDN"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["RemoteDN"] = value;
			 }
		}

		/// <summary>
		/// The key that RetrieveReference reads and UpdateReference writes. Because this getter
		/// returns a default when the key is absent, RetrieveReference checks presence itself so
		/// that it can report null.
		/// </summary>
		public override System.Int32 ReferenceID
		{
			 get
			 {
				if (this.properties.Contains("ReferenceID")) {
					return (System.Int32)this.properties["ReferenceID"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["ReferenceID"] = value;
			 }
		}

		/// <summary>
		/// ServerRole-typed, but stored under RegistrationCode, so it never reads or changes the
		/// ServerRole property.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			 get
			 {
				if (this.properties.Contains("RegistrationCode")) {
					return (ServerRole)this.properties["RegistrationCode"];
				} else {
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
				}

			 }
			 set
			 {
				this.properties["RegistrationCode"] = value;
			 }
		}

		public override RouteType RouteType
		{
			 get
			 {
				if (this.properties.Contains("RouteType")) {
					return (RouteType)this.properties["RouteType"];
				} else {
					return (RouteType)NullValues.GetDefault(typeof(RouteType));
				}

			 }
			 set
			 {
				this.properties["RouteType"] = value;
			 }
		}

		public override ServerRole ServerRole
		{
			 get
			 {
				if (this.properties.Contains("ServerRole")) {
					return (ServerRole)this.properties["ServerRole"];
				} else {
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
				}

			 }
			 set
			 {
				this.properties["ServerRole"] = value;
			 }
		}

		/// <summary>
		/// ServerVersion and ServerXCapabilities below are plain strings under separate keys, read
		/// back exactly as stored.
		/// </summary>
		public override System.String ServerVersion
		{
			 get
			 {
				if (this.properties.Contains("ServerVersion")) {
					return (System.String)this.properties["ServerVersion"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["ServerVersion"] = value;
			 }
		}

		public override System.String ServerXCapabilities
		{
			 get
			 {
				if (this.properties.Contains("ServerXCapabilities")) {
					return (System.String)this.properties["ServerXCapabilities"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["ServerXCapabilities"] = value;
			 }
		}

		/// <summary>
		/// Int32 with no lazy decoding; it is present only once written.
		/// </summary>
		public override System.Int32 SessionID
		{
			 get
			 {
				if (this.properties.Contains("SessionID")) {
					return (System.Int32)this.properties["SessionID"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["SessionID"] = value;
			 }
		}

		/// <summary>
		/// First of the ThirdParty group, which mirrors the Other and This groups with its own four
		/// keys.
		/// </summary>
		public override System.String ThirdPartyDN
		{
			 get
			 {
				if (this.properties.Contains("ThirdPartyDN")) {
					return (System.String)this.properties["ThirdPartyDN"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["ThirdPartyDN"] = value;
			 }
		}

		public override DNRole ThirdPartyDNRole
		{
			 get
			 {
				if (this.properties.Contains("ThirdPartyDNRole")) {
					return (DNRole)this.properties["ThirdPartyDNRole"];
				} else {
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}

			 }
			 set
			 {
				this.properties["ThirdPartyDNRole"] = value;
			 }
		}

		public override System.String ThirdPartyQueue
		{
			 get
			 {
				if (this.properties.Contains("ThirdPartyQueue")) {
					return (System.String)this.properties["ThirdPartyQueue"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["ThirdPartyQueue"] = value;
			 }
		}

		public override System.Int32 ThirdPartyTrunk
		{
			 get
			 {
				if (this.properties.Contains("ThirdPartyTrunk")) {
					return (System.Int32)this.properties["ThirdPartyTrunk"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["ThirdPartyTrunk"] = value;
			 }
		}

		/// <summary>
		/// First of the This group (DN, DNRole, Queue, Trunk). Like the Other and ThirdParty
		/// groups, each member is an independent key.
		/// </summary>
		public override System.String ThisDN
		{
			 get
			 {
				if (this.properties.Contains("ThisDN")) {
					return (System.String)this.properties["ThisDN"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["ThisDN"] = value;
			 }
		}

		public override DNRole ThisDNRole
		{
			 get
			 {
				if (this.properties.Contains("ThisDNRole")) {
					return (DNRole)this.properties["ThisDNRole"];
				} else {
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}

			 }
			 set
			 {
				this.properties["ThisDNRole"] = value;
			 }
		}

		public override System.String ThisQueue
		{
			 get
			 {
				if (this.properties.Contains("ThisQueue")) {
					return (System.String)this.properties["ThisQueue"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["ThisQueue"] = value;
			 }
		}

		public override System.Int32 ThisTrunk
		{
			 get
			 {
				if (this.properties.Contains("ThisTrunk")) {
					return (System.Int32)this.properties["ThisTrunk"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["ThisTrunk"] = value;
			 }
		}

		/// <summary>
		/// Int32 stored as given. No unit or range is applied in this class.
		/// </summary>
		public override System.Int32 Timeout
		{
			 get
			 {
				if (this.properties.Contains("Timeout")) {
					return (System.Int32)this.properties["Timeout"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["Timeout"] = value;
			 }
		}

		/// <summary>
		/// Lazy ConnectionId decoded with ConnectionIdCodec, following the same check-parse-recheck
		/// order as ConnID.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			 get
			 {
				if (this.lazyParser.HasAttribute("TransferConnID") && !this.properties.Contains("TransferConnID")) {
					this.lazyParser.Parse("TransferConnID");
				}
				if (this.properties.Contains("TransferConnID")) {
					return (ConnectionId)this.properties["TransferConnID"];
				} else {
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}

			 }
			 set
			 {
				this.properties["TransferConnID"] = value;
			 }
		}

		/// <summary>
		/// Int32 here, unlike the Int64 NetworkCallID. A boxed long passed to the indexer for this
		/// name fails the unboxing cast.
		/// </summary>
		public override System.Int32 TransferredNetworkCallID
		{
			 get
			 {
				if (this.properties.Contains("TransferredNetworkCallID")) {
					return (System.Int32)this.properties["TransferredNetworkCallID"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["TransferredNetworkCallID"] = value;
			 }
		}

		public override System.Int32 TransferredNetworkNodeID
		{
			 get
			 {
				if (this.properties.Contains("TransferredNetworkNodeID")) {
					return (System.Int32)this.properties["TransferredNetworkNodeID"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["TransferredNetworkNodeID"] = value;
			 }
		}

		/// <summary>
		/// A lazy KeyValueCollection. TreatmentType below is a separate plain enum key, so reading
		/// one never parses or sets the other.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{
			 get
			 {
				if (this.lazyParser.HasAttribute("TreatmentParameters") && !this.properties.Contains("TreatmentParameters")) {
					this.lazyParser.Parse("TreatmentParameters");
				}
				if (this.properties.Contains("TreatmentParameters")) {
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["TreatmentParameters"];
				} else {
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}

			 }
			 set
			 {
				this.properties["TreatmentParameters"] = value;
			 }
		}

		public override TreatmentType TreatmentType
		{
			 get
			 {
				if (this.properties.Contains("TreatmentType")) {
					return (TreatmentType)this.properties["TreatmentType"];
				} else {
					return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
				}

			 }
			 set
			 {
				this.properties["TreatmentType"] = value;
			 }
		}

		/// <summary>
		/// A lazy KeyValueCollection. A null stored through the setter or the constructor counts as
		/// present, so the parser is skipped and null is returned.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			 get
			 {
				if (this.lazyParser.HasAttribute("UserData") && !this.properties.Contains("UserData")) {
					this.lazyParser.Parse("UserData");
				}
				if (this.properties.Contains("UserData")) {
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["UserData"];
				} else {
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}

			 }
			 set
			 {
				this.properties["UserData"] = value;
			 }
		}

		/// <summary>
		/// Int32 with no lazy path, distinct from every enum-typed key.
		/// </summary>
		public override System.Int32 UserEvent
		{
			 get
			 {
				if (this.properties.Contains("UserEvent")) {
					return (System.Int32)this.properties["UserEvent"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["UserEvent"] = value;
			 }
		}

		/// <summary>
		/// Int32 key distinct from ReferenceID. The IReferenceable members below use ReferenceID
		/// only, never this one.
		/// </summary>
		public override System.Int32 XReferenceID
		{
			 get
			 {
				if (this.properties.Contains("XReferenceID")) {
					return (System.Int32)this.properties["XReferenceID"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["XReferenceID"] = value;
			 }
		}

		/// <summary>
		/// First of five string uuid keys (CallUuid, NewCallUuid, OriginalCallUuid, PartyUuid,
		/// RefCallUuid). Each is stored and read independently, with no format check.
		/// </summary>
		public override System.String CallUuid
		{
			 get
			 {
				if (this.properties.Contains("CallUuid")) {
					return (System.String)this.properties["CallUuid"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["CallUuid"] = value;
			 }
		}

		public override System.String NewCallUuid
		{
			 get
			 {
				if (this.properties.Contains("NewCallUuid")) {
					return (System.String)this.properties["NewCallUuid"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["NewCallUuid"] = value;
			 }
		}

		public override System.String OriginalCallUuid
		{
			 get
			 {
				if (this.properties.Contains("OriginalCallUuid")) {
					return (System.String)this.properties["OriginalCallUuid"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["OriginalCallUuid"] = value;
			 }
		}

		public override System.String PartyUuid
		{
			 get
			 {
				if (this.properties.Contains("PartyUuid")) {
					return (System.String)this.properties["PartyUuid"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["PartyUuid"] = value;
			 }
		}

		public override System.String RefCallUuid
		{
			 get
			 {
				if (this.properties.Contains("RefCallUuid")) {
					return (System.String)this.properties["RefCallUuid"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["RefCallUuid"] = value;
			 }
		}

		/// <summary>
		/// Enum read only from the dictionary, with the NullValues default when absent.
		/// </summary>
		public override Reliability Reliability
		{
			 get
			 {
				if (this.properties.Contains("Reliability")) {
					return (Reliability)this.properties["Reliability"];
				} else {
					return (Reliability)NullValues.GetDefault(typeof(Reliability));
				}

			 }
			 set
			 {
				this.properties["Reliability"] = value;
			 }
		}

		/// <summary>
		/// Int64 like EventSequenceNumber below. Both unbox as long, so only boxed long values are
		/// valid under these keys.
		/// </summary>
		public override System.Int64 ServerStartTime
		{
			 get
			 {
				if (this.properties.Contains("ServerStartTime")) {
					return (System.Int64)this.properties["ServerStartTime"];
				} else {
					return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
				}

			 }
			 set
			 {
				this.properties["ServerStartTime"] = value;
			 }
		}

		public override System.Int64 EventSequenceNumber
		{
			 get
			 {
				if (this.properties.Contains("EventSequenceNumber")) {
					return (System.Int64)this.properties["EventSequenceNumber"];
				} else {
					return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
				}

			 }
			 set
			 {
				this.properties["EventSequenceNumber"] = value;
			 }
		}

		public override MediaType MediaType
		{
			 get
			 {
				if (this.properties.Contains("MediaType")) {
					return (MediaType)this.properties["MediaType"];
				} else {
					return (MediaType)NullValues.GetDefault(typeof(MediaType));
				}

			 }
			 set
			 {
				this.properties["MediaType"] = value;
			 }
		}

		/// <summary>
		/// CallType-typed like CallType and PropagatedCallType, but stored under its own key.
		/// </summary>
		public override CallType LocalCallType
		{
			 get
			 {
				if (this.properties.Contains("LocalCallType")) {
					return (CallType)this.properties["LocalCallType"];
				} else {
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}

			 }
			 set
			 {
				this.properties["LocalCallType"] = value;
			 }
		}

		public override CallType PropagatedCallType
		{
			 get
			 {
				if (this.properties.Contains("PropagatedCallType")) {
					return (CallType)this.properties["PropagatedCallType"];
				} else {
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}

			 }
			 set
			 {
				this.properties["PropagatedCallType"] = value;
			 }
		}

		/// <summary>
		/// Plain string key with no codec; Contains finds it only after it has been written.
		/// </summary>
		public override System.String SubscriptionID
		{
			 get
			 {
				if (this.properties.Contains("SubscriptionID")) {
					return (System.String)this.properties["SubscriptionID"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["SubscriptionID"] = value;
			 }
		}
		/// <summary>
		/// Writable through this setter or the constructor, but not through the string indexer,
		/// whose setter has no CallHistory branch.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			 get
			 {
				if (this.properties.Contains("CallHistory")) {
					return (CallHistoryInfo)this.properties["CallHistory"];
				} else {
					return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
				}

			 }
			 set
			 {
				this.properties["CallHistory"] = value;
			 }
		}

		/// <summary>
		/// Also the only value set by the TimeStamp constructor. Like CallHistory, it cannot be
		/// assigned through the string indexer.
		/// </summary>
		public override TimeStamp Time
		{
			 get
			 {
				if (this.properties.Contains("Time")) {
					return (TimeStamp)this.properties["Time"];
				} else {
					return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
				}

			 }
			 set
			 {
				this.properties["Time"] = value;
			 }
		}

		/// <summary>
		/// Key DN, registered in attrsInfo as AttributeDN. Lookups use the key only.
		/// </summary>
		public override System.String DN
		{
			 get
			 {
				if (this.properties.Contains("DN")) {
					return (System.String)this.properties["DN"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["DN"] = value;
			 }
		}

		/// <summary>
		/// Int64 stored under CMTimeStamp even though attrsInfo names the attribute
		/// AttributeTimeStamp; lookups by "TimeStamp" find nothing.
		/// </summary>
		public override System.Int64 CMTimeStamp
		{
			 get
			 {
				if (this.properties.Contains("CMTimeStamp")) {
					return (System.Int64)this.properties["CMTimeStamp"];
				} else {
					return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
				}

			 }
			 set
			 {
				this.properties["CMTimeStamp"] = value;
			 }
		}

		/// <summary>
		/// PartyType and PartyState below are raw Int32 values with no enum conversion in this
		/// class.
		/// </summary>
		public override System.Int32 PartyType
		{
			 get
			 {
				if (this.properties.Contains("PartyType")) {
					return (System.Int32)this.properties["PartyType"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["PartyType"] = value;
			 }
		}

		public override System.Int32 PartyState
		{
			 get
			 {
				if (this.properties.Contains("PartyState")) {
					return (System.Int32)this.properties["PartyState"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["PartyState"] = value;
			 }
		}

		/// <summary>
		/// Int32 under the key Dbid; Contains("DBID") is false because keys are case-sensitive.
		/// </summary>
		public override System.Int32 Dbid
		{
			 get
			 {
				if (this.properties.Contains("Dbid")) {
					return (System.Int32)this.properties["Dbid"];
				} else {
					return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
				}

			 }
			 set
			 {
				this.properties["Dbid"] = value;
			 }
		}

		/// <summary>
		/// Returns the stored array itself, not a copy, so a caller writing into it changes the
		/// event's value.
		/// </summary>
		public override System.Byte[] ISLinkList
		{
			 get
			 {
				if (this.properties.Contains("ISLinkList")) {
					return (System.Byte[])this.properties["ISLinkList"];
				} else {
					return (System.Byte[])NullValues.GetDefault(typeof(System.Byte[]));
				}

			 }
			 set
			 {
				this.properties["ISLinkList"] = value;
			 }
		}

		/// <summary>
		/// RefParty and CtrlParty below are plain strings under separate keys.
		/// </summary>
		public override System.String RefParty
		{
			 get
			 {
				if (this.properties.Contains("RefParty")) {
					return (System.String)this.properties["RefParty"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["RefParty"] = value;
			 }
		}

		public override System.String CtrlParty
		{
			 get
			 {
				if (this.properties.Contains("CtrlParty")) {
					return (System.String)this.properties["CtrlParty"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["CtrlParty"] = value;
			 }
		}

		public override System.String DialedNumber
		{
			 get
			 {
				if (this.properties.Contains("DialedNumber")) {
					return (System.String)this.properties["DialedNumber"];
				} else {
					return (System.String)NullValues.GetDefault(typeof(System.String));
				}

			 }
			 set
			 {
				this.properties["DialedNumber"] = value;
			 }
		}

		/// <summary>
		/// Lazy ConnectionId decoded with ConnectionIdCodec. Its presence is reported by Contains
		/// before decoding.
		/// </summary>
		public override ConnectionId OriginConnID
		{
			 get
			 {
				if (this.lazyParser.HasAttribute("OriginConnID") && !this.properties.Contains("OriginConnID")) {
					this.lazyParser.Parse("OriginConnID");
				}
				if (this.properties.Contains("OriginConnID")) {
					return (ConnectionId)this.properties["OriginConnID"];
				} else {
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}

			 }
			 set
			 {
				this.properties["OriginConnID"] = value;
			 }
		}

		/// <summary>
		/// Last lazy ConnectionId. The getter follows the same parse-if-absent-then-recheck order
		/// as every other codec-backed property.
		/// </summary>
		public override ConnectionId RefConnID
		{
			 get
			 {
				if (this.lazyParser.HasAttribute("RefConnID") && !this.properties.Contains("RefConnID")) {
					this.lazyParser.Parse("RefConnID");
				}
				if (this.properties.Contains("RefConnID")) {
					return (ConnectionId)this.properties["RefConnID"];
				} else {
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}

			 }
			 set
			 {
				this.properties["RefConnID"] = value;
			 }
		}

		/// <summary>
		/// Returns the live per-instance dictionary, not a copy. Entries added through it are seen
		/// by the getters at once and skip the type casts the indexer setter applies.
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Returns the shared static table. A change made through one instance is seen by every
		/// instance.
		/// </summary>
		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		#endregion

		/// <summary>
		/// Implemented explicitly, so it is reached only through an IEndpointSupport reference. The
		/// getter reads base.Endpoint, while the setter assigns the inherited end_point field
		/// directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				this.end_point = value;
			}
		}

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// set protocol description
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			// Stores the description in the inherited protocolDescr field with no check. A null is
			// accepted, and the last call wins.
			protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId Members

		/// <summary>
		/// Set protocol id.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			// Overwrites the inherited protId on each call, with no range or duplicate check.
			protId = prot_id;
		}

		#endregion

		System.Collections.ArrayList packagers;
		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		#region IReferenceable Members

		/// <summary>
		/// Reports null rather than the Int32 default when ReferenceID was never stored, so callers
		/// can tell "no reference" apart from a stored 0.
		/// </summary>
		public object RetrieveReference()
		{
			if (!this.properties.Contains("ReferenceID")) {
				return null;
			}

			// ReferenceID is returned boxed as object. For a stored 42 the caller receives a boxed
			// Int32 42.
			return this.ReferenceID;
		}

		/// <summary>
		/// Ignores null so that an absent reference never clears or overwrites a stored
		/// ReferenceID.
		/// </summary>
		public void UpdateReference( object reference)
		{
			if (reference == null) {
				return;
			}

			// Unboxing needs a boxed Int32. A boxed long such as 42L throws InvalidCastException,
			// and no value is stored.
			this.ReferenceID = ( System.Int32 ) reference;
		}

		#endregion

		/// <summary>
		/// Gets or sets the value of the specified attribute from the set of extended tags.
		/// If the attribute is not found in the data then its value is null.
		/// </summary>
		public override object this[string name] {
			// Looks in the dictionary first, so stored values, including nulls, win over the
			// parser.
			get	{
				if (this.properties.Contains(name)) {
					return this.properties[name];
				}
				// Parses only names the parser reports. Unknown names go straight to the final
				// lookup.
				if (this.lazyParser.HasAttribute(name)) {
					this.lazyParser.Parse(name);
				}
				// The dictionary indexer returns null for a missing key. Here an absent Int32 such
				// as CallID reads as null, unlike the typed getter, which returns the NullValues
				// default.
				return this.properties[name];
			} //get
			// Matches the name against each known key in turn and stores the value cast to that
			// key's type. A name with no branch, including CallHistory and Time, falls through and
			// nothing is stored.
			set	{
				// string.Compare is case-sensitive here, so "accessnumber" matches no branch. A
				// null name compares unequal to every literal and is ignored.
				if ( string.Compare(name, "AccessNumber" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "AddressInfoStatus" ) == 0 ) {
					// Unboxing to Int32 requires a boxed int. Passing 7L throws
					// InvalidCastException, and passing null for a value-type key throws
					// NullReferenceException.
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "AddressInfoType" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.AddressInfoType ) value;
					return;
				}				 
				if ( string.Compare(name, "AddressType" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.AddressType ) value;
					return;
				}				 
				if ( string.Compare(name, "AgentID" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "AgentWorkMode" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode ) value;
					return;
				}				 
				if ( string.Compare(name, "ANI" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "ApplicationName" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "CallID" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "CallInfoType" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.CallInfoType ) value;
					return;
				}				 
				if ( string.Compare(name, "CallState" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "CallType" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.CallType ) value;
					return;
				}				 
				if ( string.Compare(name, "Capabilities" ) == 0 ) {
					// The value must be an EventMask. Storing it here means the Capabilities
					// getter later skips the parser for this key.
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.EventMask ) value;
					return;
				}				 
				if ( string.Compare(name, "Cause" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.Cause ) value;
					return;
				}				 
				if ( string.Compare(name, "ClientID" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "CollectedDigits" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "ConnID" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.ConnectionId ) value;
					return;
				}				 
				if ( string.Compare(name, "CustomerID" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "DNIS" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "ErrorCode" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "ErrorMessage" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "Extensions" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Commons.Collections.KeyValueCollection ) value;
					return;
				}				 
				if ( string.Compare(name, "FileHandle" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "FirstTransferConnID" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.ConnectionId ) value;
					return;
				}				 
				if ( string.Compare(name, "ForwardMode" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.ForwardMode ) value;
					return;
				}				 
				if ( string.Compare(name, "HomeLocation" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "LastCollectedDigit" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "LastTransferConnID" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.ConnectionId ) value;
					return;
				}				 
				if ( string.Compare(name, "Location" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "LocationInfoType" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.LocationInfoType ) value;
					return;
				}				 
				if ( string.Compare(name, "MakeCallType" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.MakeCallType ) value;
					return;
				}				 
				if ( string.Compare(name, "MonitorNextCallType" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType ) value;
					return;
				}				 
				if ( string.Compare(name, "NetworkCallID" ) == 0 ) {
					// This branch needs a boxed long. Passing an int literal such as 5 throws
					// InvalidCastException, while 5L is stored.
					this.properties[name] = ( System.Int64 ) value;
					return;
				}				 
				if ( string.Compare(name, "NetworkCallState" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.NetworkCallState ) value;
					return;
				}				 
				if ( string.Compare(name, "NetworkDestDN" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "NetworkDestState" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.NetworkDestState ) value;
					return;
				}				 
				if ( string.Compare(name, "NetworkNodeID" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "NetworkOrigDN" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "NetworkPartyRole" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole ) value;
					return;
				}				 
				if ( string.Compare(name, "OtherDN" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "OtherDNRole" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.DNRole ) value;
					return;
				}				 
				if ( string.Compare(name, "OtherQueue" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "OtherTrunk" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "Place" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "PreviousConnID" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.ConnectionId ) value;
					return;
				}				 
				if ( string.Compare(name, "PrivateMsgID" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "Reasons" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Commons.Collections.KeyValueCollection ) value;
					return;
				}				 
				if ( string.Compare(name, "RemoteDN" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				// Setting ReferenceID here makes RetrieveReference return it from then on.
				if ( string.Compare(name, "ReferenceID" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "RegistrationCode" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.ServerRole ) value;
					return;
				}				 
				if ( string.Compare(name, "RouteType" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.RouteType ) value;
					return;
				}				 
				if ( string.Compare(name, "ServerRole" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.ServerRole ) value;
					return;
				}				 
				if ( string.Compare(name, "ServerVersion" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "ServerXCapabilities" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "SessionID" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "ThirdPartyDN" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "ThirdPartyDNRole" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.DNRole ) value;
					return;
				}				 
				if ( string.Compare(name, "ThirdPartyQueue" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "ThirdPartyTrunk" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "ThisDN" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "ThisDNRole" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.DNRole ) value;
					return;
				}				 
				if ( string.Compare(name, "ThisQueue" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "ThisTrunk" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "Timeout" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "TransferConnID" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.ConnectionId ) value;
					return;
				}				 
				if ( string.Compare(name, "TransferredNetworkCallID" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "TransferredNetworkNodeID" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "TreatmentParameters" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Commons.Collections.KeyValueCollection ) value;
					return;
				}				 
				if ( string.Compare(name, "TreatmentType" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.TreatmentType ) value;
					return;
				}				 
				if ( string.Compare(name, "UserData" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Commons.Collections.KeyValueCollection ) value;
					return;
				}				 
				if ( string.Compare(name, "UserEvent" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "XReferenceID" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "CallUuid" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "NewCallUuid" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "OriginalCallUuid" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "PartyUuid" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "RefCallUuid" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "Reliability" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.Reliability ) value;
					return;
				}				 
				if ( string.Compare(name, "ServerStartTime" ) == 0 ) {
					this.properties[name] = ( System.Int64 ) value;
					return;
				}				 
				if ( string.Compare(name, "EventSequenceNumber" ) == 0 ) {
					this.properties[name] = ( System.Int64 ) value;
					return;
				}				 
				if ( string.Compare(name, "MediaType" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.MediaType ) value;
					return;
				}				 
				if ( string.Compare(name, "LocalCallType" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.CallType ) value;
					return;
				}				 
				if ( string.Compare(name, "PropagatedCallType" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.CallType ) value;
					return;
				}				 
				if ( string.Compare(name, "SubscriptionID" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "DN" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "CMTimeStamp" ) == 0 ) {
					this.properties[name] = ( System.Int64 ) value;
					return;
				}				 
				if ( string.Compare(name, "PartyType" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "PartyState" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "Dbid" ) == 0 ) {
					this.properties[name] = ( System.Int32 ) value;
					return;
				}				 
				if ( string.Compare(name, "ISLinkList" ) == 0 ) {
					// A byte array passes the cast by reference, so the stored value is the
					// caller's own array.
					this.properties[name] = ( System.Byte[] ) value;
					return;
				}				 
				if ( string.Compare(name, "RefParty" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "CtrlParty" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "DialedNumber" ) == 0 ) {
					this.properties[name] = ( System.String ) value;
					return;
				}				 
				if ( string.Compare(name, "OriginConnID" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.ConnectionId ) value;
					return;
				}				 
				if ( string.Compare(name, "RefConnID" ) == 0 ) {
					this.properties[name] = ( Torravan.Platform.Voice.Protocols.TServer.ConnectionId ) value;
					return;
				}				 
			} //set
		} 

		/// <summary>
		/// True for keys already stored and for attributes still waiting in the parser. Checking
		/// Properties alone would miss the codec-backed attributes that have not yet been read.
		/// </summary>
		public override bool Contains(string name) {
			return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Delegates to ToStringHelper with the hide and truncate flags as given. This class
		/// applies neither flag itself.
		/// </summary>
		public override String ToString(bool hide, bool truncate) {
			return ToStringHelper.ToString(this, hide, truncate);
		} //ToString
	}
#endregion
}
