/*
 * Holds one call-data-changed event as a bag of named values. Each typed property reads and writes
 * one shared HybridDictionary under a fixed string key. A static table describes each key's CLR
 * type, wire name and, for some keys, a codec. Values arrive through the constructors, the setters
 * or the string indexer. The twelve keys whose table entry is a CodecAttributeInfo are instead
 * decoded on first read by a CodecLazyParser, which is consulted only while the key is still
 * absent from the dictionary. Absent keys read back as the NullValues default for the property's
 * type.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
namespace Torravan.Platform.Voice.Protocols.TServer.Events.CallMonitoring
{
	/// <summary>
	/// Sealed data class behind the abstract EventCallDataChanged event. Being serializable, its
	/// instance fields are part of runtime serialization: the dictionary, the lazy parser and the
	/// packagers list. The static attrsInfo table is not serialized, because static fields are not.
	/// </summary>
	[Serializable]
	internal sealed class EventCallDataChangedData : EventCallDataChanged, Torravan.Platform.Commons.Protocols.Internal.IDataSupport, Torravan.Platform.Commons.Protocols.IEndpointSupport, Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, Torravan.Platform.Commons.Protocols.IReferenceable
	{
		/// <summary>
		/// Store for every attribute value, keyed by the same strings the properties, the indexer
		/// and attrsInfo use. HybridDictionary starts as a small list and switches to a hash table
		/// as entries grow, and its default keys are case-sensitive, so "connid" and "ConnID" are
		/// different entries. A key that is present with a null value counts as set: getters return
		/// that null instead of the NullValues default, and the lazy parser is no longer asked for
		/// it.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Per-type attribute description, filled once by the static constructor and shared by
		/// every instance. Its keys must match the dictionary keys exactly. Two entries have keys
		/// that differ from their wire names: CMTimeStamp maps to AttributeTimeStamp and Dbid to
		/// AttributeDBID, so lookups must use the dictionary key.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Built once in the parameterless constructor and never reassigned. Every other
		/// constructor chains to that one, so it is never null. The codec-backed getters, the
		/// indexer getter and Contains ask it whether an attribute is still waiting to be decoded.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

		/// <summary>
		/// Returns the instance's own parser object rather than a new one. Whatever the protocol
		/// layer loads into it is what the lazy getters and Contains later consult.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get
            {
				return this.lazyParser;
            }
		}

        /// <summary>
        /// Hands the enum type and its integer value straight to TServerEnumDescription.
        /// Descriptions for this event therefore come from that shared TServer lookup and not from
        /// any logic in this class.
        /// </summary>
        public string GetEnumDescription(Type enumType, Int32 val)
        {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

		/// <summary>
		/// Leaves the dictionary empty, so every getter returns its NullValues default until a
		/// value is set, constructed in or lazily parsed. The parser is given this instance, tying
		/// the two together for the object's lifetime.
		/// </summary>
		public EventCallDataChangedData()
		{
			this.lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		/// <summary>
		/// Chains to the parameterless constructor first so lazyParser exists before any key is
		/// written. It then stores each argument under its key, nulls and zeros included.
		/// Afterwards every listed key is present, so the codec-backed getters never call the
		/// parser and Contains is true for all of them. ReferenceID has no parameter here, so
		/// RetrieveReference returns null until that key is set separately.
		/// </summary>
		public EventCallDataChangedData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time, string dN, long cMTimeStamp, int partyType, int partyState, int dbid, byte[] iSLinkList, string refParty, string ctrlParty, string dialedNumber, ConnectionId originConnID, ConnectionId refConnID) : this()
		{
			// Each key string here must equal the key used by the matching getter and attrsInfo
			// entry. A misspelt key would store a value that no typed property reads back.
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
			// ConnID is one of the seven ConnectionId keys. Writing it here, even as null, makes
			// the key present, so its getter skips the lazy parse branch entirely.
			this.properties["ConnID"] = connID;
			this.properties["CustomerID"] = customerID;
			this.properties["DNIS"] = dNIS;
			this.properties["ErrorCode"] = errorCode;
			this.properties["ErrorMessage"] = errorMessage;
			// Extensions is one of the four KeyValueCollection keys. A null argument is stored as
			// null, and the getter then returns null rather than the KeyValueCollection default.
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
			// NetworkCallID is boxed as a long, while TransferredNetworkCallID is boxed as an int.
			// Each getter unboxes with its own type, so the two keys cannot exchange values
			// without a conversion.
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
			// Boxed as int, to match the int cast in its getter and in the indexer setter branch.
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
			// ServerStartTime and EventSequenceNumber are both boxed as long, matching the long
			// entries in attrsInfo for those keys.
			this.properties["ServerStartTime"] = serverStartTime;
			this.properties["EventSequenceNumber"] = eventSequenceNumber;
			this.properties["MediaType"] = mediaType;
			this.properties["LocalCallType"] = localCallType;
			this.properties["PropagatedCallType"] = propagatedCallType;
			this.properties["SubscriptionID"] = subscriptionID;
			// CallHistory and Time, stored here and in the next line, have no branch in the
			// indexer setter. This constructor, the TimeStamp constructor and their typed setters
			// are the ways to give them a value.
			this.properties["CallHistory"] = callHistory;
			this.properties["Time"] = time;
			this.properties["DN"] = dN;
			// Stored under CMTimeStamp, the key the getter reads, although its attrsInfo entry
			// names the wire attribute AttributeTimeStamp.
			this.properties["CMTimeStamp"] = cMTimeStamp;
			this.properties["PartyType"] = partyType;
			this.properties["PartyState"] = partyState;
			this.properties["Dbid"] = dbid;
			// The byte array is stored as the same array object the caller passed. Later writes
			// into that array by the caller are seen through ISLinkList.
			this.properties["ISLinkList"] = iSLinkList;
			this.properties["RefParty"] = refParty;
			this.properties["CtrlParty"] = ctrlParty;
			this.properties["DialedNumber"] = dialedNumber;
			this.properties["OriginConnID"] = originConnID;
			this.properties["RefConnID"] = refConnID;
		}

		/// <summary>
		/// Runs once, before the type is first used, and fills attrsInfo with one entry per
		/// attribute key. Plain AttributeInfo entries carry a CLR type, a wire attribute name, a
		/// string code and four flags. CodecAttributeInfo entries also name, as a type argument,
		/// the codec that converts the value. The table is read-only in practice only by
		/// convention, since AttrsInfo hands out the same Hashtable.
		/// </summary>
		static EventCallDataChangedData()
		{
			attrsInfo = new Hashtable();
			// Each entry's CLR type must match the cast the getter and the indexer setter use for
			// that key. Values are unboxed with exactly that type, so a mismatch would surface as
			// InvalidCastException on read.
			attrsInfo["AccessNumber"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false);
			// CallID is declared int here and is read and written as int everywhere in the class.
			attrsInfo["CallID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
			// Capabilities uses EventMaskCodec. Each CodecAttributeInfo entry in this table pairs
			// with a getter that asks the lazy parser first, which lets those values stay
			// undecoded until they are read.
			attrsInfo["Capabilities"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnectionIdCodec is shared by ConnID and the six other ConnectionId keys:
			// FirstTransferConnID, LastTransferConnID, PreviousConnID, TransferConnID,
			// OriginConnID and RefConnID.
			attrsInfo["ConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			// KeyValueCodec backs the four KeyValueCollection keys: Extensions, Reasons,
			// TreatmentParameters and UserData.
			attrsInfo["Extensions"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			// NetworkCallID is the one network identifier typed long here. NetworkNodeID and both
			// Transferred entries are int.
			attrsInfo["NetworkCallID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID is described here although the full constructor takes no argument for
			// it. It is reached through its property, the indexer and UpdateReference.
			attrsInfo["ReferenceID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			// RegistrationCode is typed ServerRole, the same enum as the ServerRole entry, so both
			// getters unbox to ServerRole.
			attrsInfo["RegistrationCode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			// TransferredNetworkCallID is int, unlike NetworkCallID's long, matching the int cast
			// its getter uses.
			attrsInfo["TransferredNetworkCallID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false);
			// Reliability is a plain enum entry, so it is stored and read without the lazy parser.
			attrsInfo["Reliability"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
			attrsInfo["ServerStartTime"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
			attrsInfo["LocalCallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
			attrsInfo["DN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeDN", "115", false, false, true, false);
			// The dictionary key is CMTimeStamp while the wire name is AttributeTimeStamp. Code
			// that walks attrsInfo by key will find it under CMTimeStamp.
			attrsInfo["CMTimeStamp"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeTimeStamp", "120", false, false, true, false);
			attrsInfo["PartyType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributePartyType", "123", false, false, true, false);
			attrsInfo["PartyState"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributePartyState", "124", false, false, true, false);
			// The key Dbid pairs with the wire name AttributeDBID; only the key matters for
			// dictionary access.
			attrsInfo["Dbid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeDBID", "111", false, false, true, false);
			// ISLinkList is declared byte[] with a plain AttributeInfo, so it is not lazily
			// decoded and its getter reads the dictionary directly.
			attrsInfo["ISLinkList"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(byte[]), "AttributeISLinkList", "146", false, false, true, false);
			attrsInfo["RefParty"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeRefParty", "125", false, false, true, false);
			attrsInfo["CtrlParty"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCtrlParty", "126", false, false, true, false);
			attrsInfo["DialedNumber"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeDialedNumber", "116", false, false, true, false);
			attrsInfo["OriginConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeOriginConnID", "117", false, false, true, false);
			attrsInfo["RefConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeRefConnID", "118", false, false, true, false);
			// CallHistory and Time use the shorter AttributeInfo constructor, with an empty code
			// string and a different flag pattern. Their names also lack the Attribute prefix the
			// other entries carry.
			attrsInfo["CallHistory"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

        /// <summary>
        /// Sets only Time. Every other getter returns its NullValues default unless the parser or a
        /// setter supplies a value later.
        /// </summary>
        public EventCallDataChangedData(TimeStamp time) : this()
        {
            this.properties["Time"] = time;
        }

		/// <summary>
		/// Plain attribute pattern used by most properties. The getter returns the stored string
		/// whenever the key exists, even if it is null, and otherwise the NullValues default for
		/// string. The setter adds or overwrites the key with no checks.
		/// </summary>
		public override string AccessNumber
		{
			get
			{
				if (this.properties.Contains("AccessNumber"))
				{
					return (string)this.properties["AccessNumber"];
				}
				// The default is fetched on every miss and is not written back. The key stays
				// absent, so Contains remains false after this read.
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["AccessNumber"] = value;
			}
		}

		/// <summary>
		/// Unboxes the stored object as int. A value put in through the raw Properties dictionary
		/// as any other boxed type, such as a long, makes this cast throw InvalidCastException.
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
				if (this.properties.Contains("AddressInfoStatus"))
				{
					return (int)this.properties["AddressInfoStatus"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["AddressInfoStatus"] = value;
			}
		}

		/// <summary>
		/// Enum attribute stored boxed. When the key is absent it falls back to the NullValues
		/// default for AddressInfoType rather than to the enum's zero value directly.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			get
			{
				if (this.properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType)this.properties["AddressInfoType"];
				}
				return (AddressInfoType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(AddressInfoType));
			}
			set {
				this.properties["AddressInfoType"] = value;
			}
		}

		/// <summary>
		/// Filled from the addressType constructor argument, this setter or the indexer's
		/// AddressType branch. All three store a boxed AddressType, which this getter unboxes.
		/// </summary>
		public override AddressType AddressType
		{
			get
			{
				if (this.properties.Contains("AddressType"))
				{
					return (AddressType)this.properties["AddressType"];
				}
				return (AddressType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(AddressType));
			}
			set {
				this.properties["AddressType"] = value;
			}
		}

		/// <summary>
		/// String attribute with no lazy parsing. Assigning null stores the key, after which reads
		/// return null rather than the string default.
		/// </summary>
		public override string AgentID
		{
			get
			{
				if (this.properties.Contains("AgentID"))
				{
					return (string)this.properties["AgentID"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["AgentID"] = value;
			}
		}

		/// <summary>
		/// Reads the boxed AgentWorkMode back. Writes through this setter replace any earlier value
		/// under the same key.
		/// </summary>
		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				if (this.properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode)this.properties["AgentWorkMode"];
				}
				return (AgentWorkMode)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set {
				this.properties["AgentWorkMode"] = value;
			}
		}

		/// <summary>
		/// Same string pattern as AgentID; only the key ANI is shared with attrsInfo and the
		/// indexer.
		/// </summary>
		public override string ANI
		{
			get
			{
				if (this.properties.Contains("ANI"))
				{
					return (string)this.properties["ANI"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["ANI"] = value;
			}
		}

		/// <summary>
		/// Read from the dictionary only. Even if the lazy parser holds this attribute, this getter
		/// does not decode it.
		/// </summary>
		public override string ApplicationName
		{
			get
			{
				if (this.properties.Contains("ApplicationName"))
				{
					return (string)this.properties["ApplicationName"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["ApplicationName"] = value;
			}
		}

		/// <summary>
		/// int attribute. An absent key yields the int default from NullValues, which cannot be
		/// told apart from a stored value equal to it without calling Contains.
		/// </summary>
		public override int CallID
		{
			get
			{
				if (this.properties.Contains("CallID"))
				{
					return (int)this.properties["CallID"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["CallID"] = value;
			}
		}

		/// <summary>
		/// Enum attribute with the plain pattern; the setter stores the boxed CallInfoType as
		/// given.
		/// </summary>
		public override CallInfoType CallInfoType
		{
			get
			{
				if (this.properties.Contains("CallInfoType"))
				{
					return (CallInfoType)this.properties["CallInfoType"];
				}
				return (CallInfoType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallInfoType));
			}
			set {
				this.properties["CallInfoType"] = value;
			}
		}

		/// <summary>
		/// Typed int here, not an enum, so any integer passes through unchanged in both directions.
		/// </summary>
		public override int CallState
		{
			get
			{
				if (this.properties.Contains("CallState"))
				{
					return (int)this.properties["CallState"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["CallState"] = value;
			}
		}

		/// <summary>
		/// Shares the CallType enum with LocalCallType and PropagatedCallType but has its own key.
		/// Setting one leaves the other two untouched.
		/// </summary>
		public override CallType CallType
		{
			get
			{
				if (this.properties.Contains("CallType"))
				{
					return (CallType)this.properties["CallType"];
				}
				return (CallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType));
			}
			set {
				this.properties["CallType"] = value;
			}
		}

		/// <summary>
		/// Codec-backed attribute. A raw value the parser still holds is decoded on the first read
		/// and then served from the dictionary on later reads.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
				// Parses only when the parser has the attribute and nothing is stored yet. A value
				// set through the setter or a constructor therefore wins over the undecoded one,
				// and a decoded value is not parsed a second time.
				if (this.lazyParser.HasAttribute("Capabilities") && (!this.properties.Contains("Capabilities")))
				{
					this.lazyParser.Parse("Capabilities");
				}
				// Checked again after parsing, because the decoded value is returned only if Parse
				// left it in the dictionary. Otherwise the EventMask default is returned.
				if (this.properties.Contains("Capabilities"))
				{
					return (EventMask)this.properties["Capabilities"];
				}
				return (EventMask)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(EventMask));
			}
			// Storing here, even null, marks the key present. Any raw value still in the parser is
			// then never decoded by this getter.
			set {
				this.properties["Capabilities"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read straight from the dictionary, with the Cause default when absent.
		/// </summary>
		public override Cause Cause
		{
			get
			{
				if (this.properties.Contains("Cause"))
				{
					return (Cause)this.properties["Cause"];
				}
				return (Cause)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Cause));
			}
			set {
				this.properties["Cause"] = value;
			}
		}

		/// <summary>
		/// Plain int attribute; both setter paths box it as int.
		/// </summary>
		public override int ClientID
		{
			get
			{
				if (this.properties.Contains("ClientID"))
				{
					return (int)this.properties["ClientID"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["ClientID"] = value;
			}
		}

		/// <summary>
		/// String of digits kept separately from LastCollectedDigit. This class does not keep the
		/// two keys consistent with each other.
		/// </summary>
		public override string CollectedDigits
		{
			get
			{
				if (this.properties.Contains("CollectedDigits"))
				{
					return (string)this.properties["CollectedDigits"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// Decoded through ConnectionIdCodec like the other connection keys. The Parse call is the
		/// only step in this getter that can add the key during a read.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				// Both conditions are needed. Without the Contains test, a value set by the caller
				// would be overwritten by parsing the pending raw attribute.
				if (this.lazyParser.HasAttribute("ConnID") && (!this.properties.Contains("ConnID")))
				{
					this.lazyParser.Parse("ConnID");
				}
				if (this.properties.Contains("ConnID"))
				{
					return (ConnectionId)this.properties["ConnID"];
				}
				return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
			}
			set {
				this.properties["ConnID"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute, not lazily decoded.
		/// </summary>
		public override string CustomerID
		{
			get
			{
				if (this.properties.Contains("CustomerID"))
				{
					return (string)this.properties["CustomerID"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["CustomerID"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute. Absence returns the string default rather than throwing.
		/// </summary>
		public override string DNIS
		{
			get
			{
				if (this.properties.Contains("DNIS"))
				{
					return (string)this.properties["DNIS"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["DNIS"] = value;
			}
		}

		/// <summary>
		/// int attribute. It pairs with ErrorMessage only by convention; neither setter touches the
		/// other key.
		/// </summary>
		public override int ErrorCode
		{
			get
			{
				if (this.properties.Contains("ErrorCode"))
				{
					return (int)this.properties["ErrorCode"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["ErrorCode"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute with the same absent-key fallback as the other strings.
		/// </summary>
		public override string ErrorMessage
		{
			get
			{
				if (this.properties.Contains("ErrorMessage"))
				{
					return (string)this.properties["ErrorMessage"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// Decoded through KeyValueCodec on the first read while still pending. Assigning null
		/// through the setter stores the key and suppresses the pending parse from then on.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			get
			{
				if (this.lazyParser.HasAttribute("Extensions") && (!this.properties.Contains("Extensions")))
				{
					this.lazyParser.Parse("Extensions");
				}
				if (this.properties.Contains("Extensions"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["Extensions"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set {
				this.properties["Extensions"] = value;
			}
		}

		/// <summary>
		/// Plain int attribute with no lazy decoding.
		/// </summary>
		public override int FileHandle
		{
			get
			{
				if (this.properties.Contains("FileHandle"))
				{
					return (int)this.properties["FileHandle"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["FileHandle"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded ConnectionId. It follows the same parse-then-recheck order as ConnID, so
		/// a decoded value is returned only if Parse stored it.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				if (this.lazyParser.HasAttribute("FirstTransferConnID") && (!this.properties.Contains("FirstTransferConnID")))
				{
					this.lazyParser.Parse("FirstTransferConnID");
				}
				if (this.properties.Contains("FirstTransferConnID"))
				{
					return (ConnectionId)this.properties["FirstTransferConnID"];
				}
				return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
			}
			set {
				this.properties["FirstTransferConnID"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read and written directly.
		/// </summary>
		public override ForwardMode ForwardMode
		{
			get
			{
				if (this.properties.Contains("ForwardMode"))
				{
					return (ForwardMode)this.properties["ForwardMode"];
				}
				return (ForwardMode)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ForwardMode));
			}
			set {
				this.properties["ForwardMode"] = value;
			}
		}

		/// <summary>
		/// Plain string; the key is distinct from Location, so each must be set on its own.
		/// </summary>
		public override string HomeLocation
		{
			get
			{
				if (this.properties.Contains("HomeLocation"))
				{
					return (string)this.properties["HomeLocation"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["HomeLocation"] = value;
			}
		}

		/// <summary>
		/// Held as int, separate from the CollectedDigits string.
		/// </summary>
		public override int LastCollectedDigit
		{
			get
			{
				if (this.properties.Contains("LastCollectedDigit"))
				{
					return (int)this.properties["LastCollectedDigit"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["LastCollectedDigit"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded ConnectionId with the same rules as FirstTransferConnID.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get
			{
				if (this.lazyParser.HasAttribute("LastTransferConnID") && (!this.properties.Contains("LastTransferConnID")))
				{
					this.lazyParser.Parse("LastTransferConnID");
				}
				if (this.properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId)this.properties["LastTransferConnID"];
				}
				return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
			}
			set {
				this.properties["LastTransferConnID"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string Location
		{
			get
			{
				if (this.properties.Contains("Location"))
				{
					return (string)this.properties["Location"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["Location"] = value;
			}
		}

		/// <summary>
		/// Enum attribute; LocationInfoType and Location are independent keys.
		/// </summary>
		public override LocationInfoType LocationInfoType
		{
			get
			{
				if (this.properties.Contains("LocationInfoType"))
				{
					return (LocationInfoType)this.properties["LocationInfoType"];
				}
				return (LocationInfoType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(LocationInfoType));
			}
			set {
				this.properties["LocationInfoType"] = value;
			}
		}

		/// <summary>
		/// Enum attribute stored boxed and unboxed as MakeCallType.
		/// </summary>
		public override MakeCallType MakeCallType
		{
			get
			{
				if (this.properties.Contains("MakeCallType"))
				{
					return (MakeCallType)this.properties["MakeCallType"];
				}
				return (MakeCallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(MakeCallType));
			}
			set {
				this.properties["MakeCallType"] = value;
			}
		}

		/// <summary>
		/// Enum attribute with the plain pattern.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if (this.properties.Contains("MonitorNextCallType"))
				{
					return (MonitorNextCallType)this.properties["MonitorNextCallType"];
				}
				return (MonitorNextCallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set {
				this.properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// Unboxed as long. A boxed int stored under this key through Properties would fail this
		/// cast, since unboxing needs the exact type.
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				if (this.properties.Contains("NetworkCallID"))
				{
					return (long)this.properties["NetworkCallID"];
				}
				return (long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
			}
			set {
				this.properties["NetworkCallID"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read directly from the dictionary.
		/// </summary>
		public override NetworkCallState NetworkCallState
		{
			get
			{
				if (this.properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState)this.properties["NetworkCallState"];
				}
				return (NetworkCallState)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkCallState));
			}
			set {
				this.properties["NetworkCallState"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string NetworkDestDN
		{
			get
			{
				if (this.properties.Contains("NetworkDestDN"))
				{
					return (string)this.properties["NetworkDestDN"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["NetworkDestDN"] = value;
			}
		}

		/// <summary>
		/// Enum attribute with the plain pattern.
		/// </summary>
		public override NetworkDestState NetworkDestState
		{
			get
			{
				if (this.properties.Contains("NetworkDestState"))
				{
					return (NetworkDestState)this.properties["NetworkDestState"];
				}
				return (NetworkDestState)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkDestState));
			}
			set {
				this.properties["NetworkDestState"] = value;
			}
		}

		/// <summary>
		/// int attribute, unlike the long NetworkCallID.
		/// </summary>
		public override int NetworkNodeID
		{
			get
			{
				if (this.properties.Contains("NetworkNodeID"))
				{
					return (int)this.properties["NetworkNodeID"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["NetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string NetworkOrigDN
		{
			get
			{
				if (this.properties.Contains("NetworkOrigDN"))
				{
					return (string)this.properties["NetworkOrigDN"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["NetworkOrigDN"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read directly.
		/// </summary>
		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if (this.properties.Contains("NetworkPartyRole"))
				{
					return (NetworkPartyRole)this.properties["NetworkPartyRole"];
				}
				return (NetworkPartyRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set {
				this.properties["NetworkPartyRole"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string OtherDN
		{
			get
			{
				if (this.properties.Contains("OtherDN"))
				{
					return (string)this.properties["OtherDN"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["OtherDN"] = value;
			}
		}

		/// <summary>
		/// Uses the DNRole enum shared with ThisDNRole and ThirdPartyDNRole, each under its own
		/// key.
		/// </summary>
		public override DNRole OtherDNRole
		{
			get
			{
				if (this.properties.Contains("OtherDNRole"))
				{
					return (DNRole)this.properties["OtherDNRole"];
				}
				return (DNRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole));
			}
			set {
				this.properties["OtherDNRole"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string OtherQueue
		{
			get
			{
				if (this.properties.Contains("OtherQueue"))
				{
					return (string)this.properties["OtherQueue"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["OtherQueue"] = value;
			}
		}

		/// <summary>
		/// Plain int attribute.
		/// </summary>
		public override int OtherTrunk
		{
			get
			{
				if (this.properties.Contains("OtherTrunk"))
				{
					return (int)this.properties["OtherTrunk"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["OtherTrunk"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string Place
		{
			get
			{
				if (this.properties.Contains("Place"))
				{
					return (string)this.properties["Place"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["Place"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded ConnectionId, parsed only while the key is absent from the dictionary.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{
				if (this.lazyParser.HasAttribute("PreviousConnID") && (!this.properties.Contains("PreviousConnID")))
				{
					this.lazyParser.Parse("PreviousConnID");
				}
				if (this.properties.Contains("PreviousConnID"))
				{
					return (ConnectionId)this.properties["PreviousConnID"];
				}
				return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
			}
			set {
				this.properties["PreviousConnID"] = value;
			}
		}

		/// <summary>
		/// Plain int attribute.
		/// </summary>
		public override int PrivateMsgID
		{
			get
			{
				if (this.properties.Contains("PrivateMsgID"))
				{
					return (int)this.properties["PrivateMsgID"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded KeyValueCollection through KeyValueCodec, with the same
		/// parse-then-recheck order as Extensions.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get
			{
				if (this.lazyParser.HasAttribute("Reasons") && (!this.properties.Contains("Reasons")))
				{
					this.lazyParser.Parse("Reasons");
				}
				if (this.properties.Contains("Reasons"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["Reasons"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set {
				this.properties["Reasons"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string RemoteDN
		{
			get
			{
				if (this.properties.Contains("RemoteDN"))
				{
					return (string)this.properties["RemoteDN"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// Backs RetrieveReference and UpdateReference. The all-attributes constructor does not set
		/// it, so it reads as the int default until assigned.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				if (this.properties.Contains("ReferenceID"))
				{
					return (int)this.properties["ReferenceID"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// Typed ServerRole rather than a separate enum, matching its attrsInfo entry, so it is
		/// unboxed as ServerRole.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				if (this.properties.Contains("RegistrationCode"))
				{
					return (ServerRole)this.properties["RegistrationCode"];
				}
				return (ServerRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ServerRole));
			}
			set {
				this.properties["RegistrationCode"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read directly.
		/// </summary>
		public override RouteType RouteType
		{
			get
			{
				if (this.properties.Contains("RouteType"))
				{
					return (RouteType)this.properties["RouteType"];
				}
				return (RouteType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(RouteType));
			}
			set {
				this.properties["RouteType"] = value;
			}
		}

		/// <summary>
		/// Its own ServerRole key, independent of RegistrationCode although the type is the same.
		/// </summary>
		public override ServerRole ServerRole
		{
			get
			{
				if (this.properties.Contains("ServerRole"))
				{
					return (ServerRole)this.properties["ServerRole"];
				}
				return (ServerRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ServerRole));
			}
			set {
				this.properties["ServerRole"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string ServerVersion
		{
			get
			{
				if (this.properties.Contains("ServerVersion"))
				{
					return (string)this.properties["ServerVersion"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["ServerVersion"] = value;
			}
		}

		/// <summary>
		/// A plain string read directly, unlike the codec-decoded Capabilities.
		/// </summary>
		public override string ServerXCapabilities
		{
			get
			{
				if (this.properties.Contains("ServerXCapabilities"))
				{
					return (string)this.properties["ServerXCapabilities"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["ServerXCapabilities"] = value;
			}
		}

		/// <summary>
		/// Plain int attribute.
		/// </summary>
		public override int SessionID
		{
			get
			{
				if (this.properties.Contains("SessionID"))
				{
					return (int)this.properties["SessionID"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["SessionID"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string ThirdPartyDN
		{
			get
			{
				if (this.properties.Contains("ThirdPartyDN"))
				{
					return (string)this.properties["ThirdPartyDN"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["ThirdPartyDN"] = value;
			}
		}

		/// <summary>
		/// DNRole value under its own key.
		/// </summary>
		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if (this.properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole)this.properties["ThirdPartyDNRole"];
				}
				return (DNRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole));
			}
			set {
				this.properties["ThirdPartyDNRole"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string ThirdPartyQueue
		{
			get
			{
				if (this.properties.Contains("ThirdPartyQueue"))
				{
					return (string)this.properties["ThirdPartyQueue"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["ThirdPartyQueue"] = value;
			}
		}

		/// <summary>
		/// Plain int attribute.
		/// </summary>
		public override int ThirdPartyTrunk
		{
			get
			{
				if (this.properties.Contains("ThirdPartyTrunk"))
				{
					return (int)this.properties["ThirdPartyTrunk"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["ThirdPartyTrunk"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string ThisDN
		{
			get
			{
				if (this.properties.Contains("ThisDN"))
				{
					return (string)this.properties["ThisDN"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["ThisDN"] = value;
			}
		}

		/// <summary>
		/// DNRole value under its own key.
		/// </summary>
		public override DNRole ThisDNRole
		{
			get
			{
				if (this.properties.Contains("ThisDNRole"))
				{
					return (DNRole)this.properties["ThisDNRole"];
				}
				return (DNRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole));
			}
			set {
				this.properties["ThisDNRole"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string ThisQueue
		{
			get
			{
				if (this.properties.Contains("ThisQueue"))
				{
					return (string)this.properties["ThisQueue"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["ThisQueue"] = value;
			}
		}

		/// <summary>
		/// Plain int attribute.
		/// </summary>
		public override int ThisTrunk
		{
			get
			{
				if (this.properties.Contains("ThisTrunk"))
				{
					return (int)this.properties["ThisTrunk"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["ThisTrunk"] = value;
			}
		}

		/// <summary>
		/// Stored as a bare int; no unit conversion or range check happens here.
		/// </summary>
		public override int Timeout
		{
			get
			{
				if (this.properties.Contains("Timeout"))
				{
					return (int)this.properties["Timeout"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["Timeout"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded ConnectionId.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get
			{
				if (this.lazyParser.HasAttribute("TransferConnID") && (!this.properties.Contains("TransferConnID")))
				{
					this.lazyParser.Parse("TransferConnID");
				}
				if (this.properties.Contains("TransferConnID"))
				{
					return (ConnectionId)this.properties["TransferConnID"];
				}
				return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
			}
			set {
				this.properties["TransferConnID"] = value;
			}
		}

		/// <summary>
		/// Unboxed as int, which is narrower than NetworkCallID's long.
		/// </summary>
		public override int TransferredNetworkCallID
		{
			get
			{
				if (this.properties.Contains("TransferredNetworkCallID"))
				{
					return (int)this.properties["TransferredNetworkCallID"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["TransferredNetworkCallID"] = value;
			}
		}

		/// <summary>
		/// Plain int attribute.
		/// </summary>
		public override int TransferredNetworkNodeID
		{
			get
			{
				if (this.properties.Contains("TransferredNetworkNodeID"))
				{
					return (int)this.properties["TransferredNetworkNodeID"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["TransferredNetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded KeyValueCollection; a stored null counts as present and blocks decoding.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{
			get
			{
				if (this.lazyParser.HasAttribute("TreatmentParameters") && (!this.properties.Contains("TreatmentParameters")))
				{
					this.lazyParser.Parse("TreatmentParameters");
				}
				if (this.properties.Contains("TreatmentParameters"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["TreatmentParameters"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set {
				this.properties["TreatmentParameters"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read directly.
		/// </summary>
		public override TreatmentType TreatmentType
		{
			get
			{
				if (this.properties.Contains("TreatmentType"))
				{
					return (TreatmentType)this.properties["TreatmentType"];
				}
				return (TreatmentType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(TreatmentType));
			}
			set {
				this.properties["TreatmentType"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded KeyValueCollection with the same rules as Extensions and Reasons.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			get
			{
				if (this.lazyParser.HasAttribute("UserData") && (!this.properties.Contains("UserData")))
				{
					this.lazyParser.Parse("UserData");
				}
				if (this.properties.Contains("UserData"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["UserData"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set {
				this.properties["UserData"] = value;
			}
		}

		/// <summary>
		/// Plain int attribute.
		/// </summary>
		public override int UserEvent
		{
			get
			{
				if (this.properties.Contains("UserEvent"))
				{
					return (int)this.properties["UserEvent"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["UserEvent"] = value;
			}
		}

		/// <summary>
		/// Independent of ReferenceID; RetrieveReference and UpdateReference touch only
		/// ReferenceID.
		/// </summary>
		public override int XReferenceID
		{
			get
			{
				if (this.properties.Contains("XReferenceID"))
				{
					return (int)this.properties["XReferenceID"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["XReferenceID"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute; the UUID strings below follow the same pattern.
		/// </summary>
		public override string CallUuid
		{
			get
			{
				if (this.properties.Contains("CallUuid"))
				{
					return (string)this.properties["CallUuid"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["CallUuid"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute under its own key.
		/// </summary>
		public override string NewCallUuid
		{
			get
			{
				if (this.properties.Contains("NewCallUuid"))
				{
					return (string)this.properties["NewCallUuid"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["NewCallUuid"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string OriginalCallUuid
		{
			get
			{
				if (this.properties.Contains("OriginalCallUuid"))
				{
					return (string)this.properties["OriginalCallUuid"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["OriginalCallUuid"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string PartyUuid
		{
			get
			{
				if (this.properties.Contains("PartyUuid"))
				{
					return (string)this.properties["PartyUuid"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["PartyUuid"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string RefCallUuid
		{
			get
			{
				if (this.properties.Contains("RefCallUuid"))
				{
					return (string)this.properties["RefCallUuid"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["RefCallUuid"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read directly.
		/// </summary>
		public override Reliability Reliability
		{
			get
			{
				if (this.properties.Contains("Reliability"))
				{
					return (Reliability)this.properties["Reliability"];
				}
				return (Reliability)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Reliability));
			}
			set {
				this.properties["Reliability"] = value;
			}
		}

		/// <summary>
		/// Unboxed as long, matching the long stored by the constructor and the indexer.
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
				if (this.properties.Contains("ServerStartTime"))
				{
					return (long)this.properties["ServerStartTime"];
				}
				return (long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
			}
			set {
				this.properties["ServerStartTime"] = value;
			}
		}

		/// <summary>
		/// Unboxed as long, like ServerStartTime.
		/// </summary>
		public override long EventSequenceNumber
		{
			get
			{
				if (this.properties.Contains("EventSequenceNumber"))
				{
					return (long)this.properties["EventSequenceNumber"];
				}
				return (long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
			}
			set {
				this.properties["EventSequenceNumber"] = value;
			}
		}

		/// <summary>
		/// Enum attribute read directly.
		/// </summary>
		public override MediaType MediaType
		{
			get
			{
				if (this.properties.Contains("MediaType"))
				{
					return (MediaType)this.properties["MediaType"];
				}
				return (MediaType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(MediaType));
			}
			set {
				this.properties["MediaType"] = value;
			}
		}

		/// <summary>
		/// CallType under its own key, separate from CallType and PropagatedCallType.
		/// </summary>
		public override CallType LocalCallType
		{
			get
			{
				if (this.properties.Contains("LocalCallType"))
				{
					return (CallType)this.properties["LocalCallType"];
				}
				return (CallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType));
			}
			set {
				this.properties["LocalCallType"] = value;
			}
		}

		/// <summary>
		/// CallType under its own key.
		/// </summary>
		public override CallType PropagatedCallType
		{
			get
			{
				if (this.properties.Contains("PropagatedCallType"))
				{
					return (CallType)this.properties["PropagatedCallType"];
				}
				return (CallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType));
			}
			set {
				this.properties["PropagatedCallType"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string SubscriptionID
		{
			get
			{
				if (this.properties.Contains("SubscriptionID"))
				{
					return (string)this.properties["SubscriptionID"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// The getter follows the plain pattern and never calls the parser. The indexer setter has
		/// no branch for this key, so only this property or a constructor can set it.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if (this.properties.Contains("CallHistory"))
				{
					return (CallHistoryInfo)this.properties["CallHistory"];
				}
				return (CallHistoryInfo)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set {
				this.properties["CallHistory"] = value;
			}
		}

		/// <summary>
		/// Likewise has no indexer setter branch; the TimeStamp constructor sets only this key.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				if (this.properties.Contains("Time"))
				{
					return (TimeStamp)this.properties["Time"];
				}
				return (TimeStamp)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(TimeStamp));
			}
			set {
				this.properties["Time"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string DN
		{
			get
			{
				if (this.properties.Contains("DN"))
				{
					return (string)this.properties["DN"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["DN"] = value;
			}
		}

		/// <summary>
		/// Unboxed as long under the CMTimeStamp key.
		/// </summary>
		public override long CMTimeStamp
		{
			get
			{
				if (this.properties.Contains("CMTimeStamp"))
				{
					return (long)this.properties["CMTimeStamp"];
				}
				return (long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
			}
			set {
				this.properties["CMTimeStamp"] = value;
			}
		}

		/// <summary>
		/// Plain int attribute rather than an enum.
		/// </summary>
		public override int PartyType
		{
			get
			{
				if (this.properties.Contains("PartyType"))
				{
					return (int)this.properties["PartyType"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["PartyType"] = value;
			}
		}

		/// <summary>
		/// Plain int attribute rather than an enum.
		/// </summary>
		public override int PartyState
		{
			get
			{
				if (this.properties.Contains("PartyState"))
				{
					return (int)this.properties["PartyState"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["PartyState"] = value;
			}
		}

		/// <summary>
		/// Plain int attribute under the key Dbid.
		/// </summary>
		public override int Dbid
		{
			get
			{
				if (this.properties.Contains("Dbid"))
				{
					return (int)this.properties["Dbid"];
				}
				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set {
				this.properties["Dbid"] = value;
			}
		}

		/// <summary>
		/// Returns the stored array object itself, since arrays are reference types. Writes into it
		/// change what later reads see.
		/// </summary>
		public override byte[] ISLinkList
		{
			get
			{
				if (this.properties.Contains("ISLinkList"))
				{
					return (byte[])this.properties["ISLinkList"];
				}
				return (byte[])Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(byte[]));
			}
			set {
				this.properties["ISLinkList"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string RefParty
		{
			get
			{
				if (this.properties.Contains("RefParty"))
				{
					return (string)this.properties["RefParty"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["RefParty"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string CtrlParty
		{
			get
			{
				if (this.properties.Contains("CtrlParty"))
				{
					return (string)this.properties["CtrlParty"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["CtrlParty"] = value;
			}
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override string DialedNumber
		{
			get
			{
				if (this.properties.Contains("DialedNumber"))
				{
					return (string)this.properties["DialedNumber"];
				}
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set {
				this.properties["DialedNumber"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded ConnectionId, the same as RefConnID below.
		/// </summary>
		public override ConnectionId OriginConnID
		{
			get
			{
				if (this.lazyParser.HasAttribute("OriginConnID") && (!this.properties.Contains("OriginConnID")))
				{
					this.lazyParser.Parse("OriginConnID");
				}
				if (this.properties.Contains("OriginConnID"))
				{
					return (ConnectionId)this.properties["OriginConnID"];
				}
				return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
			}
			set {
				this.properties["OriginConnID"] = value;
			}
		}

		/// <summary>
		/// Lazily decoded ConnectionId.
		/// </summary>
		public override ConnectionId RefConnID
		{
			get
			{
				if (this.lazyParser.HasAttribute("RefConnID") && (!this.properties.Contains("RefConnID")))
				{
					this.lazyParser.Parse("RefConnID");
				}
				if (this.properties.Contains("RefConnID"))
				{
					return (ConnectionId)this.properties["RefConnID"];
				}
				return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
			}
			set {
				this.properties["RefConnID"] = value;
			}
		}

		/// <summary>
		/// Returns the live dictionary, not a copy. Writes through it skip the type casts the
		/// setters and the indexer perform.
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return this.properties;
			}
		}

		/// <summary>
		/// Returns the shared static table. A change made through it is seen by every instance of
		/// this class.
		/// </summary>
		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		/// <summary>
		/// Explicit interface implementation. Reads go through base.Endpoint, while writes assign
		/// the inherited end_point field directly.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set {
				this.end_point = value;
			}
		}

		/// <summary>
		/// Stores the description in the inherited protocolDescr field with no checks.
		/// </summary>
		public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		/// <summary>
		/// Stores the id in the inherited protId field as given.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		private System.Collections.ArrayList packagers;
		public System.Collections.IList CustomPackagers
		{
			get
			{
				return this.packagers;
			}
		}

		/// <summary>
		/// Returns the boxed ReferenceID only when the key is stored, with no fallback to the
		/// default. Callers can therefore tell an unset reference, null, from a stored 0.
		/// </summary>
		public object RetrieveReference()
		{
			if (!this.properties.Contains("ReferenceID"))
			{
				return null;
			}
			return this.ReferenceID;
		}

		/// <summary>
		/// A null reference is ignored and any existing ReferenceID is kept. Any other value must
		/// be a boxed int: a boxed 5 is stored, while a boxed 5L throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			this.ReferenceID = (int)reference;
		}

		/// <summary>
		/// Name-based access over the same dictionary. Unlike the typed getters, the getter asks
		/// the parser for any name, not only the codec-backed ones.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// Stored values, including stored nulls, are returned first, without consulting
				// the parser.
				if (this.properties.Contains(name))
				{
					return this.properties[name];
				}
				// Decodes the named attribute if the parser holds it. The dictionary is then read
				// again for the result.
				if (this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}
				// For a name that is neither stored nor parsed, HybridDictionary returns null for
				// the missing key. The indexer therefore yields null rather than a NullValues
				// default or an exception.
				return this.properties[name];
			}
			// Tests the name against each known key in turn and casts value to that key's type
			// before storing. A name that matches no branch is not stored and raises no error;
			// this includes CallHistory, Time and any name differing only in case.
			set {
				// string.Compare with two arguments is culture-sensitive and case-sensitive.
				// Equality to zero is the match test used in every branch of this chain.
				if (string.Compare(name, "AccessNumber") == 0)
				{
					// Casting null to string succeeds, so string keys can be set to a stored null
					// this way.
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "AddressInfoStatus") == 0)
				{
					this.properties[name] = (int)value;
					// Unboxing null or a boxed value of another type throws here and nothing is
					// stored. For example, a boxed long passed for AddressInfoStatus throws
					// InvalidCastException.
					return;
				}
				if (string.Compare(name, "AddressInfoType") == 0)
				{
					this.properties[name] = (AddressInfoType)value;
					return;
				}
				if (string.Compare(name, "AddressType") == 0)
				{
					this.properties[name] = (AddressType)value;
					return;
				}
				if (string.Compare(name, "AgentID") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "AgentWorkMode") == 0)
				{
					this.properties[name] = (AgentWorkMode)value;
					return;
				}
				if (string.Compare(name, "ANI") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ApplicationName") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "CallID") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "CallInfoType") == 0)
				{
					this.properties[name] = (CallInfoType)value;
					return;
				}
				if (string.Compare(name, "CallState") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "CallType") == 0)
				{
					this.properties[name] = (CallType)value;
					return;
				}
				if (string.Compare(name, "Capabilities") == 0)
				{
					// Storing Capabilities here marks the key present. Any pending raw value in
					// the parser is then no longer decoded by the typed getter or by this
					// indexer's getter.
					this.properties[name] = (EventMask)value;
					return;
				}
				if (string.Compare(name, "Cause") == 0)
				{
					this.properties[name] = (Cause)value;
					return;
				}
				if (string.Compare(name, "ClientID") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "CollectedDigits") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ConnID") == 0)
				{
					// The cast to ConnectionId is a reference or unboxing conversion depending on
					// that type. Either way, a value of the wrong type throws before the
					// dictionary changes.
					this.properties[name] = (ConnectionId)value;
					return;
				}
				if (string.Compare(name, "CustomerID") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "DNIS") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ErrorCode") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "ErrorMessage") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "Extensions") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (string.Compare(name, "FileHandle") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "FirstTransferConnID") == 0)
				{
					this.properties[name] = (ConnectionId)value;
					return;
				}
				if (string.Compare(name, "ForwardMode") == 0)
				{
					this.properties[name] = (ForwardMode)value;
					return;
				}
				if (string.Compare(name, "HomeLocation") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "LastCollectedDigit") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "LastTransferConnID") == 0)
				{
					this.properties[name] = (ConnectionId)value;
					return;
				}
				if (string.Compare(name, "Location") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "LocationInfoType") == 0)
				{
					this.properties[name] = (LocationInfoType)value;
					return;
				}
				if (string.Compare(name, "MakeCallType") == 0)
				{
					this.properties[name] = (MakeCallType)value;
					return;
				}
				if (string.Compare(name, "MonitorNextCallType") == 0)
				{
					this.properties[name] = (MonitorNextCallType)value;
					return;
				}
				if (string.Compare(name, "NetworkCallID") == 0)
				{
					// NetworkCallID requires a boxed long here; a boxed int fails the cast.
					this.properties[name] = (long)value;
					return;
				}
				if (string.Compare(name, "NetworkCallState") == 0)
				{
					this.properties[name] = (NetworkCallState)value;
					return;
				}
				if (string.Compare(name, "NetworkDestDN") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "NetworkDestState") == 0)
				{
					this.properties[name] = (NetworkDestState)value;
					return;
				}
				if (string.Compare(name, "NetworkNodeID") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "NetworkOrigDN") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "NetworkPartyRole") == 0)
				{
					this.properties[name] = (NetworkPartyRole)value;
					return;
				}
				if (string.Compare(name, "OtherDN") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "OtherDNRole") == 0)
				{
					this.properties[name] = (DNRole)value;
					return;
				}
				if (string.Compare(name, "OtherQueue") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "OtherTrunk") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Place") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "PreviousConnID") == 0)
				{
					this.properties[name] = (ConnectionId)value;
					return;
				}
				if (string.Compare(name, "PrivateMsgID") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Reasons") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (string.Compare(name, "RemoteDN") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ReferenceID") == 0)
				{
					// ReferenceID can be set here even though the all-attributes constructor does
					// not take it.
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "RegistrationCode") == 0)
				{
					this.properties[name] = (ServerRole)value;
					return;
				}
				if (string.Compare(name, "RouteType") == 0)
				{
					this.properties[name] = (RouteType)value;
					return;
				}
				if (string.Compare(name, "ServerRole") == 0)
				{
					this.properties[name] = (ServerRole)value;
					return;
				}
				if (string.Compare(name, "ServerVersion") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ServerXCapabilities") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "SessionID") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "ThirdPartyDN") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ThirdPartyDNRole") == 0)
				{
					this.properties[name] = (DNRole)value;
					return;
				}
				if (string.Compare(name, "ThirdPartyQueue") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ThirdPartyTrunk") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "ThisDN") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ThisDNRole") == 0)
				{
					this.properties[name] = (DNRole)value;
					return;
				}
				if (string.Compare(name, "ThisQueue") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ThisTrunk") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Timeout") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "TransferConnID") == 0)
				{
					this.properties[name] = (ConnectionId)value;
					return;
				}
				if (string.Compare(name, "TransferredNetworkCallID") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "TreatmentParameters") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (string.Compare(name, "TreatmentType") == 0)
				{
					this.properties[name] = (TreatmentType)value;
					return;
				}
				if (string.Compare(name, "UserData") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (string.Compare(name, "UserEvent") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "XReferenceID") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "CallUuid") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "NewCallUuid") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "OriginalCallUuid") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "PartyUuid") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "RefCallUuid") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "Reliability") == 0)
				{
					this.properties[name] = (Reliability)value;
					return;
				}
				if (string.Compare(name, "ServerStartTime") == 0)
				{
					// ServerStartTime, and EventSequenceNumber below, require a boxed long.
					this.properties[name] = (long)value;
					return;
				}
				if (string.Compare(name, "EventSequenceNumber") == 0)
				{
					this.properties[name] = (long)value;
					return;
				}
				if (string.Compare(name, "MediaType") == 0)
				{
					this.properties[name] = (MediaType)value;
					return;
				}
				if (string.Compare(name, "LocalCallType") == 0)
				{
					this.properties[name] = (CallType)value;
					return;
				}
				if (string.Compare(name, "PropagatedCallType") == 0)
				{
					this.properties[name] = (CallType)value;
					return;
				}
				if (string.Compare(name, "SubscriptionID") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "DN") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "CMTimeStamp") == 0)
				{
					this.properties[name] = (long)value;
					return;
				}
				if (string.Compare(name, "PartyType") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "PartyState") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Dbid") == 0)
				{
					this.properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "ISLinkList") == 0)
				{
					// The array is stored as the same object passed in.
					this.properties[name] = (byte[])value;
					return;
				}
				if (string.Compare(name, "RefParty") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "CtrlParty") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "DialedNumber") == 0)
				{
					this.properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "OriginConnID") == 0)
				{
					this.properties[name] = (ConnectionId)value;
					return;
				}
				if (string.Compare(name, "RefConnID") == 0)
				{
					// Last branch. A name that reaches past it leaves the dictionary unchanged.
					this.properties[name] = (ConnectionId)value;
					return;
				}
			}
		}

		/// <summary>
		/// Reports a key as present if it is stored or the parser still holds it, without decoding
		/// anything. A stored null counts as present.
		/// </summary>
		public override bool Contains(string name)
		{
			return (this.properties.Contains(name) || this.lazyParser.HasAttribute(name));
		}

		/// <summary>
		/// Formatting is left to ToStringHelper with this instance and both flags passed through
		/// unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}

	}}
