/*
 * Stores the data of a party-changed voice event as a bag of values keyed by name, with one typed
 * property override for each attribute. All values sit in one dictionary per instance. Typed
 * getters return the stored value, or a per-type default from NullValues when the key is absent.
 * Ten codec-backed attributes are decoded on first read through a CodecLazyParser bound to this
 * instance. A static table, filled once by the static constructor, records each attribute's type,
 * codec and attribute name, and AttrsInfo hands it to other protocol code. The string indexer,
 * Contains and the typed properties all read the same dictionary, so a value written one way is
 * seen the other ways, and writing a codec-backed attribute stops any later lazy decode of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Cryptography;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;

using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events {
  /// <summary>
  /// Lets the runtime serializer include the instance fields: the property dictionary, the parser
  /// and the packager list. The static attribute table belongs to the type, not to an instance, so
  /// it is not part of a serialized object.
  /// </summary>
  [Serializable]
  internal sealed class EventPartyChangedData : EventPartyChanged, 
      IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable

	{

        /// <summary>
        /// Returns the parser created in the parameterless constructor. Both other constructors
        /// chain to that one through this(), so all three constructors leave the parser assigned.
        /// </summary>
        public CodecLazyParser LazyParser => lazyParser;

        /// <summary>
        /// Hands enum-to-text lookup to TServerEnumDescription, passing the enum type and the raw
        /// integer. This class adds no mapping of its own, so every attribute enum it carries is
        /// described by that shared helper.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        #region Attribute descriptions

        /// <summary>
        /// One table shared by every instance and keyed by the same strings used in properties. It
        /// is filled before first use and then holds 86 entries: the 84 names the indexer setter
        /// knows, plus CallHistory and Time.
        /// </summary>
        private static readonly Hashtable attrsInfo = new Hashtable();

        /// <summary>
        /// Each entry pairs the .NET type the value is stored as with an Attribute-prefixed name, a
        /// numeric string and four flags. The flags are read by AttributeInfo and its users, not by
        /// this class. The dictionary keys must match the strings the getters, setters and indexer
        /// use; a misspelled key here would leave that attribute without a description.
        /// </summary>
        static EventPartyChangedData()
        {
            attrsInfo["AccessNumber"] = new AttributeInfo(
                typeof(string),
                "AttributeAccessNumber", "90", false, false, true, false);

            attrsInfo["AddressInfoStatus"] = new AttributeInfo(
                typeof(int),
                "AttributeAddressInfoStatus", "57", false, false, true, false);

            attrsInfo["AddressInfoType"] = new AttributeInfo(
                typeof(AddressInfoType),
                "AttributeAddressInfoType", "56", false, false, true, false);

            attrsInfo["AddressType"] = new AttributeInfo(
                typeof(AddressType),
                "AttributeAddressType", "47", false, false, true, false);

            attrsInfo["AgentID"] = new AttributeInfo(
                typeof(string),
                "AttributeAgentID", "14", false, false, true, false);

            attrsInfo["AgentWorkMode"] = new AttributeInfo(
                typeof(AgentWorkMode),
                "AttributeAgentWorkMode", "16", false, false, true, false);

            attrsInfo["ANI"] = new AttributeInfo(
                typeof(string),
                "AttributeANI", "19", false, false, true, false);

            attrsInfo["ApplicationName"] = new AttributeInfo(
                typeof(string),
                "AttributeApplicationName", "64", false, false, true, false);

            attrsInfo["CallID"] = new AttributeInfo(
                typeof(int),
                "AttributeCallID", "3", false, false, true, false);

            attrsInfo["CallInfoType"] = new AttributeInfo(
                typeof(CallInfoType),
                "AttributeCallInfoType", "74", false, false, true, false);

            attrsInfo["CallState"] = new AttributeInfo(
                typeof(int),
                "AttributeCallState", "13", false, false, true, false);

            attrsInfo["CallType"] = new AttributeInfo(
                typeof(CallType),
                "AttributeCallType", "54", false, false, true, false);

            // Capabilities is the only entry built on EventMaskCodec, and it is one of the ten
            // entries whose getter consults the lazy parser. The generic argument records the
            // codec next to the EventMask value type.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(
                typeof(EventMask),
                "AttributeCapabilities", "63", false, false, true, false);

            attrsInfo["Cause"] = new AttributeInfo(
                typeof(Cause),
                "AttributeCause", "114", false, false, true, false);

            attrsInfo["ClientID"] = new AttributeInfo(
                typeof(int),
                "AttributeClientID", "102", false, false, true, false);

            attrsInfo["CollectedDigits"] = new AttributeInfo(
                typeof(string),
                "AttributeCollectedDigits", "43", false, false, true, false);

            // ConnectionIdCodec backs five entries: ConnID, FirstTransferConnID,
            // LastTransferConnID, PreviousConnID and TransferConnID. Each of the five has a getter
            // that decodes lazily.
            attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
                typeof(ConnectionId),
                "AttributeConnID", "9", false, false, true, false);

            attrsInfo["CustomerID"] = new AttributeInfo(
                typeof(string),
                "AttributeCustomerID", "76", false, false, true, false);

            attrsInfo["DNIS"] = new AttributeInfo(
                typeof(string),
                "AttributeDNIS", "18", false, false, true, false);

            attrsInfo["ErrorCode"] = new AttributeInfo(
                typeof(int),
                "AttributeErrorCode", "46", false, false, true, false);

            attrsInfo["ErrorMessage"] = new AttributeInfo(
                typeof(string),
                "AttributeErrorMessage", "1", false, false, true, false);

            // KeyValueCodec from the Commons namespace backs four collection entries: Extensions,
            // Reasons, TreatmentParameters and UserData. Together with Capabilities and the five
            // connection ids, these make the ten lazily decoded attributes.
            attrsInfo["Extensions"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(
                typeof(KeyValueCollection),
                "AttributeExtensions", "53", false, false, true, false);

            attrsInfo["FileHandle"] = new AttributeInfo(
                typeof(int),
                "AttributeFileHandle", "34", false, false, true, false);

            attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
                typeof(ConnectionId),
                "AttributeFirstTransferConnID", "106", false, false, true, false);

            attrsInfo["ForwardMode"] = new AttributeInfo(
                typeof(ForwardMode),
                "AttributeForwardMode", "67", false, false, true, false);

            attrsInfo["HomeLocation"] = new AttributeInfo(
                typeof(string),
                "AttributeHomeLocation", "75", false, false, true, false);

            attrsInfo["LastCollectedDigit"] = new AttributeInfo(
                typeof(int),
                "AttributeLastCollectedDigit", "44", false, false, true, false);

            attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
                typeof(ConnectionId),
                "AttributeLastTransferConnID", "107", false, false, true, false);

            attrsInfo["Location"] = new AttributeInfo(
                typeof(string),
                "AttributeLocation", "69", false, false, true, false);

            attrsInfo["LocationInfoType"] = new AttributeInfo(
                typeof(LocationInfoType),
                "AttributeLocationInfoType", "98", false, false, true, false);

            attrsInfo["MakeCallType"] = new AttributeInfo(
                typeof(MakeCallType),
                "AttributeMakeCallType", "73", false, false, true, false);

            attrsInfo["MonitorNextCallType"] = new AttributeInfo(
                typeof(MonitorNextCallType),
                "AttributeMonitorNextCallType", "101", false, false, true, false);

            // NetworkCallID is registered as long. Its getter and indexer branch cast to Int64, so
            // a value boxed as int is not accepted for this key.
            attrsInfo["NetworkCallID"] = new AttributeInfo(
                typeof(long),
                "AttributeNetworkCallID", "5", false, false, true, false);

            attrsInfo["NetworkCallState"] = new AttributeInfo(
                typeof(NetworkCallState),
                "AttributeNetworkCallState", "136", false, false, true, false);

            attrsInfo["NetworkDestDN"] = new AttributeInfo(
                typeof(string),
                "AttributeNetworkDestDN", "140", false, false, true, false);

            attrsInfo["NetworkDestState"] = new AttributeInfo(
                typeof(NetworkDestState),
                "AttributeNetworkDestState", "137", false, false, true, false);

            attrsInfo["NetworkNodeID"] = new AttributeInfo(
                typeof(int),
                "AttributeNetworkNodeID", "6", false, false, true, false);

            attrsInfo["NetworkOrigDN"] = new AttributeInfo(
                typeof(string),
                "AttributeNetworkOrigDN", "139", false, false, true, false);

            attrsInfo["NetworkPartyRole"] = new AttributeInfo(
                typeof(NetworkPartyRole),
                "AttributeNetworkPartyRole", "138", false, false, true, false);

            attrsInfo["OtherDN"] = new AttributeInfo(
                typeof(string),
                "AttributeOtherDN", "24", false, false, true, false);

            attrsInfo["OtherDNRole"] = new AttributeInfo(
                typeof(DNRole),
                "AttributeOtherDNRole", "27", false, false, true, false);

            attrsInfo["OtherQueue"] = new AttributeInfo(
                typeof(string),
                "AttributeOtherQueue", "25", false, false, true, false);

            attrsInfo["OtherTrunk"] = new AttributeInfo(
                typeof(int),
                "AttributeOtherTrunk", "26", false, false, true, false);

            attrsInfo["Place"] = new AttributeInfo(
                typeof(string),
                "AttributePlace", "92", false, false, true, false);

            attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
                typeof(ConnectionId),
                "AttributePreviousConnID", "10", false, false, true, false);

            attrsInfo["PrivateMsgID"] = new AttributeInfo(
                typeof(int),
                "AttributePrivateMsgID", "105", false, false, true, false);

            attrsInfo["Reasons"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(
                typeof(KeyValueCollection),
                "AttributeReasons", "17", false, false, true, false);

            attrsInfo["RemoteDN"] = new AttributeInfo(
                typeof(string),
                "AttributeRemoteDN", "72", false, false, true, false);

            attrsInfo["ReferenceID"] = new AttributeInfo(
                typeof(int),
                "AttributeReferenceID", "2", false, false, true, false);

            // RegistrationCode is registered with the ServerRole enum, the same type as the
            // ServerRole entry below. Its typed property and its indexer cast both use ServerRole
            // as well.
            attrsInfo["RegistrationCode"] = new AttributeInfo(
                typeof(ServerRole),
                "AttributeRegistrationCode", "95", false, false, true, false);

            attrsInfo["RouteType"] = new AttributeInfo(
                typeof(RouteType),
                "AttributeRouteType", "60", false, false, true, false);

            attrsInfo["ServerRole"] = new AttributeInfo(
                typeof(ServerRole),
                "AttributeServerRole", "62", false, false, true, false);

            attrsInfo["ServerVersion"] = new AttributeInfo(
                typeof(string),
                "AttributeServerVersion", "61", false, false, true, false);

            attrsInfo["ServerXCapabilities"] = new AttributeInfo(
                typeof(string),
                "AttributeServerXCapabilities", "135", false, false, true, false);

            attrsInfo["SessionID"] = new AttributeInfo(
                typeof(int),
                "AttributeSessionID", "108", false, false, true, false);

            attrsInfo["ThirdPartyDN"] = new AttributeInfo(
                typeof(string),
                "AttributeThirdPartyDN", "28", false, false, true, false);

            attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(
                typeof(DNRole),
                "AttributeThirdPartyDNRole", "31", false, false, true, false);

            attrsInfo["ThirdPartyQueue"] = new AttributeInfo(
                typeof(string),
                "AttributeThirdPartyQueue", "29", false, false, true, false);

            attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(
                typeof(int),
                "AttributeThirdPartyTrunk", "30", false, false, true, false);

            attrsInfo["ThisDN"] = new AttributeInfo(
                typeof(string),
                "AttributeThisDN", "20", false, false, true, false);

            attrsInfo["ThisDNRole"] = new AttributeInfo(
                typeof(DNRole),
                "AttributeThisDNRole", "23", false, false, true, false);

            attrsInfo["ThisQueue"] = new AttributeInfo(
                typeof(string),
                "AttributeThisQueue", "21", false, false, true, false);

            attrsInfo["ThisTrunk"] = new AttributeInfo(
                typeof(int),
                "AttributeThisTrunk", "22", false, false, true, false);

            attrsInfo["Timeout"] = new AttributeInfo(
                typeof(int),
                "AttributeTimeout", "42", false, false, true, false);

            attrsInfo["TransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
                typeof(ConnectionId),
                "AttributeTransferConnID", "11", false, false, true, false);

            // TransferredNetworkCallID is registered as int, unlike NetworkCallID above, so the
            // two id attributes need differently boxed values when written through the indexer.
            attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(
                typeof(int),
                "AttributeTransferredNetworkCallID", "7", false, false, true, false);

            attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(
                typeof(int),
                "AttributeTransferredNetworkNodeID", "8", false, false, true, false);

            attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(
                typeof(KeyValueCollection),
                "AttributeTreatmentParameters", "84", false, false, true, false);

            attrsInfo["TreatmentType"] = new AttributeInfo(
                typeof(TreatmentType),
                "AttributeTreatmentType", "83", false, false, true, false);

            attrsInfo["UserData"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(
                typeof(KeyValueCollection),
                "AttributeUserData", "51", false, false, true, false);

            attrsInfo["UserEvent"] = new AttributeInfo(
                typeof(int),
                "AttributeUserEvent", "58", false, false, true, false);

            attrsInfo["XReferenceID"] = new AttributeInfo(
                typeof(int),
                "AttributeXReferenceID", "91", false, false, true, false);

            attrsInfo["CallUuid"] = new AttributeInfo(
                typeof(string),
                "AttributeCallUuid", "141", false, false, true, false);

            attrsInfo["NewCallUuid"] = new AttributeInfo(
                typeof(string),
                "AttributeNewCallUuid", "142", false, false, true, false);

            attrsInfo["OriginalCallUuid"] = new AttributeInfo(
                typeof(string),
                "AttributeOriginalCallUuid", "143", false, false, true, false);

            attrsInfo["PartyUuid"] = new AttributeInfo(
                typeof(string),
                "AttributePartyUuid", "145", false, false, true, false);

            attrsInfo["RefCallUuid"] = new AttributeInfo(
                typeof(string),
                "AttributeRefCallUuid", "144", false, false, true, false);

            attrsInfo["Reliability"] = new AttributeInfo(
                typeof(Reliability),
                "AttributeReliability", "119", false, false, true, false);

            attrsInfo["ServerStartTime"] = new AttributeInfo(
                typeof(long),
                "AttributeServerStartTime", "147", false, false, true, false);

            attrsInfo["EventSequenceNumber"] = new AttributeInfo(
                typeof(long),
                "AttributeEventSequenceNumber", "148", false, false, true, false);

            attrsInfo["MediaType"] = new AttributeInfo(
                typeof(MediaType),
                "AttributeMediaType", "97", false, false, true, false);

            attrsInfo["LocalCallType"] = new AttributeInfo(
                typeof(CallType),
                "AttributeLocalCallType", "151", false, false, true, false);

            attrsInfo["PropagatedCallType"] = new AttributeInfo(
                typeof(CallType),
                "AttributePropagatedCallType", "152", false, false, true, false);

            attrsInfo["SubscriptionID"] = new AttributeInfo(
                typeof(string),
                "AttributeSubscriptionID", "150", false, false, true, false);

            // CallHistory and Time use a shorter AttributeInfo overload with two flags instead of
            // four. They are the only two entries that the indexer setter does not handle.
            attrsInfo["CallHistory"] = new AttributeInfo(
                typeof(CallHistoryInfo),
                "CallHistory", "",
                false, true);

            // Time is the one attribute that the single-argument constructor fills.
            attrsInfo["Time"] = new AttributeInfo(
                typeof(TimeStamp),
                "Time", "",
                false, true);
        }

        #endregion

        /// <summary>
        /// Per-instance value store. HybridDictionary starts as a small list and switches to a hash
        /// table as it grows, and its keys compare case-sensitively, so "callid" never matches
        /// "CallID". The getters test whether a key is present, not whether its value is non-null.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();
        /// <summary>
        /// Read-only after construction. The lazy getters and the indexer only call HasAttribute
        /// and Parse with an attribute name, then read the outcome back from properties.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// Backing list that CustomPackagers hands out; this class only reads it.
        /// </summary>
        private ArrayList packagers;

        /// <summary>
        /// Creates an empty event with no keys stored. Every typed getter then falls back to
        /// NullValues, and Contains answers only from what the parser reports.
        /// </summary>
        public EventPartyChangedData()
        {
            // Gives the parser a reference to this instance. This must run before any lazy getter,
            // indexer read or Contains call, since all of them call into lazyParser.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Fills all 86 attributes at once, writing a key for each argument even when it is null or
        /// a default. Contains then returns true for every name, and getters return stored nulls
        /// rather than NullValues defaults. Because every codec-backed key is already present, the
        /// lazy parser is never asked to decode for an instance built this way.
        /// </summary>
        public EventPartyChangedData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
            
            : this()
        {
            // The writes follow the order of the static table, but order has no effect here
            // because each write targets a distinct key.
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
            // Capabilities is stored directly as an EventMask, so later reads find the key and
            // skip decoding.
            properties["Capabilities"] = capabilities;
            properties["Cause"] = cause;
            properties["ClientID"] = clientID;
            properties["CollectedDigits"] = collectedDigits;
            // The five ConnectionId arguments are stored as given; a null argument still creates
            // the key, so ConnID then reads back as null instead of the NullValues default.
            properties["ConnID"] = connID;
            properties["CustomerID"] = customerID;
            properties["DNIS"] = dNIS;
            properties["ErrorCode"] = errorCode;
            properties["ErrorMessage"] = errorMessage;
            // The collection arguments are stored as given, including null. Because the key is
            // present, Extensions never falls back to the parser.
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
            // Reasons follows the same rule as Extensions: the argument as given makes the key
            // present and stops lazy decoding.
            properties["Reasons"] = reasons;
            properties["RemoteDN"] = remoteDN;
            // registrationCode has type ServerRole, matching the table entry and the property for
            // this key.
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
            // TreatmentParameters and UserData below are stored under their own keys as given,
            // like the other collection arguments.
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
            // CallHistory and Time can be set only here, through the Time constructor or through
            // their property setters, because the indexer setter has no branch for either name.
            properties["CallHistory"] = callHistory;
            properties["Time"] = time;
        }

        /// <summary>
        /// Stores only Time, so Contains("Time") is true. Every other attribute stays absent until
        /// a setter writes it or the parser decodes it.
        /// </summary>
        public EventPartyChangedData(TimeStamp time)
            :this()
        {
            properties["Time"] = time;
        }

		/// <summary>
		/// Shows the pattern that every attribute without a codec follows. The getter tests key
		/// presence and otherwise casts NullValues.GetDefault(typeof(String)). The setter stores
		/// the value unchecked and replaces any earlier value, so the last write wins.
		/// </summary>
		public override  String AccessNumber 
		{
      get
      {
          if (properties.Contains("AccessNumber"))
          {
              return (String)properties["AccessNumber"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["AccessNumber"] = value;
      }
		}

		/// <summary>
		/// The value is kept as a boxed Int32 and the cast unboxes it. A value of another numeric
		/// type put in through Properties, such as a long, raises InvalidCastException here.
		/// </summary>
		public override  Int32 AddressInfoStatus 
		{
      get
      {
          if (properties.Contains("AddressInfoStatus"))
          {
              return (Int32)properties["AddressInfoStatus"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["AddressInfoStatus"] = value;
      }
		}

		/// <summary>
		/// When the key is missing, the returned AddressInfoType is whatever NullValues supplies
		/// for that enum, so the absent default is decided by that helper, not by this class.
		/// </summary>
		public override  AddressInfoType AddressInfoType 
		{
      get
      {
          if (properties.Contains("AddressInfoType"))
          {
              return (AddressInfoType)properties["AddressInfoType"];
          }
          else
          {
              return (AddressInfoType) NullValues.GetDefault(typeof(AddressInfoType));
          }
      }
      set
      {
          properties["AddressInfoType"] = value;
      }
		}

		/// <summary>
		/// Same presence test as AddressInfoType but under a separate key; setting one of the two
		/// never changes the other.
		/// </summary>
		public override  AddressType AddressType 
		{
      get
      {
          if (properties.Contains("AddressType"))
          {
              return (AddressType)properties["AddressType"];
          }
          else
          {
              return (AddressType) NullValues.GetDefault(typeof(AddressType));
          }
      }
      set
      {
          properties["AddressType"] = value;
      }
		}

		/// <summary>
		/// A null written here is stored, so later reads return null and Contains("AgentID") stays
		/// true, unlike a key that was never set.
		/// </summary>
		public override  String AgentID 
		{
      get
      {
          if (properties.Contains("AgentID"))
          {
              return (String)properties["AgentID"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["AgentID"] = value;
      }
		}

		/// <summary>
		/// this["AgentWorkMode"] casts to AgentWorkMode before storing under the same key, so the
		/// setter and the indexer leave an identically typed value.
		/// </summary>
		public override  AgentWorkMode AgentWorkMode 
		{
      get
      {
          if (properties.Contains("AgentWorkMode"))
          {
              return (AgentWorkMode)properties["AgentWorkMode"];
          }
          else
          {
              return (AgentWorkMode) NullValues.GetDefault(typeof(AgentWorkMode));
          }
      }
      set
      {
          properties["AgentWorkMode"] = value;
      }
		}

		/// <summary>
		/// No trimming or format check is done; the ANI text is returned exactly as stored.
		/// </summary>
		public override  String ANI 
		{
      get
      {
          if (properties.Contains("ANI"))
          {
              return (String)properties["ANI"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["ANI"] = value;
      }
		}

		/// <summary>
		/// Stored under "ApplicationName". The indexer accepts any string or null for this name and
		/// throws InvalidCastException for a non-string.
		/// </summary>
		public override  String ApplicationName 
		{
      get
      {
          if (properties.Contains("ApplicationName"))
          {
              return (String)properties["ApplicationName"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["ApplicationName"] = value;
      }
		}

		/// <summary>
		/// Example: after new EventPartyChangedData(time), CallID returns the NullValues default
		/// for Int32 and this["CallID"] returns whatever properties gives after the parser step.
		/// After CallID = 7, both return 7, the indexer as a boxed int.
		/// </summary>
		public override  Int32 CallID 
		{
      get
      {
          if (properties.Contains("CallID"))
          {
              return (Int32)properties["CallID"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["CallID"] = value;
      }
		}

		/// <summary>
		/// Enum attribute with the plain presence test; it is never decoded lazily because its
		/// table entry has no codec.
		/// </summary>
		public override  CallInfoType CallInfoType 
		{
      get
      {
          if (properties.Contains("CallInfoType"))
          {
              return (CallInfoType)properties["CallInfoType"];
          }
          else
          {
              return (CallInfoType) NullValues.GetDefault(typeof(CallInfoType));
          }
      }
      set
      {
          properties["CallInfoType"] = value;
      }
		}

		/// <summary>
		/// Kept as a raw Int32, not an enum, so callers receive the number stored without any
		/// conversion.
		/// </summary>
		public override  Int32 CallState 
		{
      get
      {
          if (properties.Contains("CallState"))
          {
              return (Int32)properties["CallState"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["CallState"] = value;
      }
		}

		/// <summary>
		/// This key is separate from LocalCallType and PropagatedCallType, although all three hold
		/// the CallType enum; setting one leaves the others as they were.
		/// </summary>
		public override  CallType CallType 
		{
      get
      {
          if (properties.Contains("CallType"))
          {
              return (CallType)properties["CallType"];
          }
          else
          {
              return (CallType) NullValues.GetDefault(typeof(CallType));
          }
      }
      set
      {
          properties["CallType"] = value;
      }
		}

		/// <summary>
		/// First of the ten lazily decoded getters, which all follow the same two steps. Example:
		/// for an instance whose parser holds raw capabilities and whose dictionary lacks the key,
		/// the first read calls Parse("Capabilities") and then reads properties. Later reads find
		/// the key and skip the parser.
		/// </summary>
		public override  EventMask Capabilities 
		{
      get
      {
          // Decoding runs only when the parser knows the name and nothing is stored yet. Checking
          // the dictionary first means a value already set or parsed is never overwritten by
          // decoding again.
          if( lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities") )
          {
              // No result is taken from Parse itself. The presence test that follows decides the
              // outcome, so if the parse stores nothing the NullValues default is returned.
              lazyParser.Parse("Capabilities");
          }

          if (properties.Contains("Capabilities"))
          {
              return (EventMask)properties["Capabilities"];
          }
          else
          {
              return (EventMask) NullValues.GetDefault(typeof(EventMask));
          }
      }
      set
      {
          // Storing a value makes the key present, so any raw capabilities still held by the
          // parser are no longer decoded by this getter.
          properties["Capabilities"] = value;
      }
		}

		/// <summary>
		/// Enum attribute with no codec; an unset Cause reads as the NullValues default for Cause.
		/// </summary>
		public override  Cause Cause 
		{
      get
      {
          if (properties.Contains("Cause"))
          {
              return (Cause)properties["Cause"];
          }
          else
          {
              return (Cause) NullValues.GetDefault(typeof(Cause));
          }
      }
      set
      {
          properties["Cause"] = value;
      }
		}

		/// <summary>
		/// Plain Int32 attribute. The indexer branch for "ClientID" also unboxes to Int32, so both
		/// write paths require an int.
		/// </summary>
		public override  Int32 ClientID 
		{
      get
      {
          if (properties.Contains("ClientID"))
          {
              return (Int32)properties["ClientID"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["ClientID"] = value;
      }
		}

		/// <summary>
		/// A string of digits, separate from LastCollectedDigit, which is kept as an Int32 under
		/// its own key.
		/// </summary>
		public override  String CollectedDigits 
		{
      get
      {
          if (properties.Contains("CollectedDigits"))
          {
              return (String)properties["CollectedDigits"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["CollectedDigits"] = value;
      }
		}

		/// <summary>
		/// Lazily decoded with ConnectionIdCodec. The parser is consulted only while "ConnID" is
		/// absent, so after the first successful decode or any assignment, reads come straight from
		/// the dictionary.
		/// </summary>
		public override  ConnectionId ConnID 
		{
      get
      {
          // Same guard as in Capabilities. Without the Contains test, every read would decode
          // again and replace an assigned ConnectionId.
          if( lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID") )
          {
              lazyParser.Parse("ConnID");
          }

          if (properties.Contains("ConnID"))
          {
              return (ConnectionId)properties["ConnID"];
          }
          else
          {
              return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
          }
      }
      // Assigning null stores the key with a null value, which also stops any later decode of the
      // raw ConnID.
      set
      {
          properties["ConnID"] = value;
      }
		}

		/// <summary>
		/// Plain string attribute without a codec; missing reads fall back to the NullValues string
		/// default.
		/// </summary>
		public override  String CustomerID 
		{
      get
      {
          if (properties.Contains("CustomerID"))
          {
              return (String)properties["CustomerID"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["CustomerID"] = value;
      }
		}

		/// <summary>
		/// Stored under "DNIS" exactly as written; no lazy parsing applies to it.
		/// </summary>
		public override  String DNIS 
		{
      get
      {
          if (properties.Contains("DNIS"))
          {
              return (String)properties["DNIS"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["DNIS"] = value;
      }
		}

		/// <summary>
		/// Int32 attribute that pairs with ErrorMessage below; the two are stored and checked
		/// independently, so either can be present without the other.
		/// </summary>
		public override  Int32 ErrorCode 
		{
      get
      {
          if (properties.Contains("ErrorCode"))
          {
              return (Int32)properties["ErrorCode"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["ErrorCode"] = value;
      }
		}

		/// <summary>
		/// Plain string; absent reads give the NullValues default for String.
		/// </summary>
		public override  String ErrorMessage 
		{
      get
      {
          if (properties.Contains("ErrorMessage"))
          {
              return (String)properties["ErrorMessage"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["ErrorMessage"] = value;
      }
		}

		/// <summary>
		/// Lazily decoded collection using KeyValueCodec. The first read triggers
		/// Parse("Extensions"); repeated reads return the same stored object, so changes a caller
		/// makes to it stay visible through this property.
		/// </summary>
		public override  KeyValueCollection Extensions 
		{
      get
      {
          // The parser is skipped once "Extensions" is stored, including when a null collection
          // was stored by a constructor or setter.
          if( lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions") )
          {
              lazyParser.Parse("Extensions");
          }

          if (properties.Contains("Extensions"))
          {
              return (KeyValueCollection)properties["Extensions"];
          }
          else
          {
              return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
          }
      }
      set
      {
          properties["Extensions"] = value;
      }
		}

		/// <summary>
		/// Plain Int32 kept in the same dictionary as every other attribute.
		/// </summary>
		public override  Int32 FileHandle 
		{
      get
      {
          if (properties.Contains("FileHandle"))
          {
              return (Int32)properties["FileHandle"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["FileHandle"] = value;
      }
		}

		/// <summary>
		/// Lazily decoded ConnectionId with the same rules as ConnID, under its own key.
		/// </summary>
		public override  ConnectionId FirstTransferConnID 
		{
      get
      {
          if( lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID") )
          {
              lazyParser.Parse("FirstTransferConnID");
          }

          if (properties.Contains("FirstTransferConnID"))
          {
              return (ConnectionId)properties["FirstTransferConnID"];
          }
          else
          {
              return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
          }
      }
      set
      {
          properties["FirstTransferConnID"] = value;
      }
		}

		/// <summary>
		/// Enum attribute with the plain presence test.
		/// </summary>
		public override  ForwardMode ForwardMode 
		{
      get
      {
          if (properties.Contains("ForwardMode"))
          {
              return (ForwardMode)properties["ForwardMode"];
          }
          else
          {
              return (ForwardMode) NullValues.GetDefault(typeof(ForwardMode));
          }
      }
      set
      {
          properties["ForwardMode"] = value;
      }
		}

		/// <summary>
		/// Plain string attribute; no decoding step.
		/// </summary>
		public override  String HomeLocation 
		{
      get
      {
          if (properties.Contains("HomeLocation"))
          {
              return (String)properties["HomeLocation"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["HomeLocation"] = value;
      }
		}

		/// <summary>
		/// Int32, unlike CollectedDigits, which is a string. Writing it through the indexer
		/// therefore needs a boxed int.
		/// </summary>
		public override  Int32 LastCollectedDigit 
		{
      get
      {
          if (properties.Contains("LastCollectedDigit"))
          {
              return (Int32)properties["LastCollectedDigit"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["LastCollectedDigit"] = value;
      }
		}

		/// <summary>
		/// Lazily decoded ConnectionId; Contains("LastTransferConnID") is already true before the
		/// decode if the parser reports the name.
		/// </summary>
		public override  ConnectionId LastTransferConnID 
		{
      get
      {
          if( lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID") )
          {
              lazyParser.Parse("LastTransferConnID");
          }

          if (properties.Contains("LastTransferConnID"))
          {
              return (ConnectionId)properties["LastTransferConnID"];
          }
          else
          {
              return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
          }
      }
      set
      {
          properties["LastTransferConnID"] = value;
      }
		}

		/// <summary>
		/// Plain string, separate from HomeLocation and LocationInfoType.
		/// </summary>
		public override  String Location 
		{
      get
      {
          if (properties.Contains("Location"))
          {
              return (String)properties["Location"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["Location"] = value;
      }
		}

		/// <summary>
		/// Enum attribute with no codec; an unset value reads as the NullValues default for
		/// LocationInfoType.
		/// </summary>
		public override  LocationInfoType LocationInfoType 
		{
      get
      {
          if (properties.Contains("LocationInfoType"))
          {
              return (LocationInfoType)properties["LocationInfoType"];
          }
          else
          {
              return (LocationInfoType) NullValues.GetDefault(typeof(LocationInfoType));
          }
      }
      set
      {
          properties["LocationInfoType"] = value;
      }
		}

		/// <summary>
		/// Enum attribute; the setter accepts any MakeCallType value without range checks.
		/// </summary>
		public override  MakeCallType MakeCallType 
		{
      get
      {
          if (properties.Contains("MakeCallType"))
          {
              return (MakeCallType)properties["MakeCallType"];
          }
          else
          {
              return (MakeCallType) NullValues.GetDefault(typeof(MakeCallType));
          }
      }
      set
      {
          properties["MakeCallType"] = value;
      }
		}

		/// <summary>
		/// Enum attribute with the plain presence test.
		/// </summary>
		public override  MonitorNextCallType MonitorNextCallType 
		{
      get
      {
          if (properties.Contains("MonitorNextCallType"))
          {
              return (MonitorNextCallType)properties["MonitorNextCallType"];
          }
          else
          {
              return (MonitorNextCallType) NullValues.GetDefault(typeof(MonitorNextCallType));
          }
      }
      set
      {
          properties["MonitorNextCallType"] = value;
      }
		}

		/// <summary>
		/// The getter unboxes Int64, matching the table entry. This is wider than
		/// TransferredNetworkCallID, which is kept as Int32.
		/// </summary>
		public override  Int64 NetworkCallID 
		{
      get
      {
          if (properties.Contains("NetworkCallID"))
          {
              return (Int64)properties["NetworkCallID"];
          }
          else
          {
              return (Int64) NullValues.GetDefault(typeof(Int64));
          }
      }
      set
      {
          properties["NetworkCallID"] = value;
      }
		}

		/// <summary>
		/// Enum attribute, one of four Network* enum or role values, each kept under its own key.
		/// </summary>
		public override  NetworkCallState NetworkCallState 
		{
      get
      {
          if (properties.Contains("NetworkCallState"))
          {
              return (NetworkCallState)properties["NetworkCallState"];
          }
          else
          {
              return (NetworkCallState) NullValues.GetDefault(typeof(NetworkCallState));
          }
      }
      set
      {
          properties["NetworkCallState"] = value;
      }
		}

		/// <summary>
		/// Plain string; destination and origin DNs are separate keys.
		/// </summary>
		public override  String NetworkDestDN 
		{
      get
      {
          if (properties.Contains("NetworkDestDN"))
          {
              return (String)properties["NetworkDestDN"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["NetworkDestDN"] = value;
      }
		}

		/// <summary>
		/// Enum attribute read with the plain presence test.
		/// </summary>
		public override  NetworkDestState NetworkDestState 
		{
      get
      {
          if (properties.Contains("NetworkDestState"))
          {
              return (NetworkDestState)properties["NetworkDestState"];
          }
          else
          {
              return (NetworkDestState) NullValues.GetDefault(typeof(NetworkDestState));
          }
      }
      set
      {
          properties["NetworkDestState"] = value;
      }
		}

		/// <summary>
		/// Int32 attribute. The indexer branch requires a boxed int, and a long raises
		/// InvalidCastException there.
		/// </summary>
		public override  Int32 NetworkNodeID 
		{
      get
      {
          if (properties.Contains("NetworkNodeID"))
          {
              return (Int32)properties["NetworkNodeID"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["NetworkNodeID"] = value;
      }
		}

		/// <summary>
		/// Plain string counterpart of NetworkDestDN.
		/// </summary>
		public override  String NetworkOrigDN 
		{
      get
      {
          if (properties.Contains("NetworkOrigDN"))
          {
              return (String)properties["NetworkOrigDN"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["NetworkOrigDN"] = value;
      }
		}

		/// <summary>
		/// Enum attribute, unset until written or supplied by the full constructor.
		/// </summary>
		public override  NetworkPartyRole NetworkPartyRole 
		{
      get
      {
          if (properties.Contains("NetworkPartyRole"))
          {
              return (NetworkPartyRole)properties["NetworkPartyRole"];
          }
          else
          {
              return (NetworkPartyRole) NullValues.GetDefault(typeof(NetworkPartyRole));
          }
      }
      set
      {
          properties["NetworkPartyRole"] = value;
      }
		}

		/// <summary>
		/// First of four Other* attributes (DN, role, queue, trunk). They are independent keys, so
		/// an event may carry the DN with no role.
		/// </summary>
		public override  String OtherDN 
		{
      get
      {
          if (properties.Contains("OtherDN"))
          {
              return (String)properties["OtherDN"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["OtherDN"] = value;
      }
		}

		/// <summary>
		/// DNRole enum, the same enum used by ThisDNRole and ThirdPartyDNRole.
		/// </summary>
		public override  DNRole OtherDNRole 
		{
      get
      {
          if (properties.Contains("OtherDNRole"))
          {
              return (DNRole)properties["OtherDNRole"];
          }
          else
          {
              return (DNRole) NullValues.GetDefault(typeof(DNRole));
          }
      }
      set
      {
          properties["OtherDNRole"] = value;
      }
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override  String OtherQueue 
		{
      get
      {
          if (properties.Contains("OtherQueue"))
          {
              return (String)properties["OtherQueue"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["OtherQueue"] = value;
      }
		}

		/// <summary>
		/// Int32 trunk number; the other trunk attributes are Int32 as well.
		/// </summary>
		public override  Int32 OtherTrunk 
		{
      get
      {
          if (properties.Contains("OtherTrunk"))
          {
              return (Int32)properties["OtherTrunk"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["OtherTrunk"] = value;
      }
		}

		/// <summary>
		/// Plain string attribute with no decoding.
		/// </summary>
		public override  String Place 
		{
      get
      {
          if (properties.Contains("Place"))
          {
              return (String)properties["Place"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["Place"] = value;
      }
		}

		/// <summary>
		/// Lazily decoded ConnectionId under "PreviousConnID", decoded at most once per instance
		/// unless the key is removed through Properties.
		/// </summary>
		public override  ConnectionId PreviousConnID 
		{
      get
      {
          if( lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID") )
          {
              lazyParser.Parse("PreviousConnID");
          }

          if (properties.Contains("PreviousConnID"))
          {
              return (ConnectionId)properties["PreviousConnID"];
          }
          else
          {
              return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
          }
      }
      set
      {
          properties["PreviousConnID"] = value;
      }
		}

		/// <summary>
		/// Plain Int32 attribute.
		/// </summary>
		public override  Int32 PrivateMsgID 
		{
      get
      {
          if (properties.Contains("PrivateMsgID"))
          {
              return (Int32)properties["PrivateMsgID"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["PrivateMsgID"] = value;
      }
		}

		/// <summary>
		/// Lazily decoded key-value collection, decoded on first read like Extensions and UserData.
		/// </summary>
		public override  KeyValueCollection Reasons 
		{
      get
      {
          if( lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons") )
          {
              lazyParser.Parse("Reasons");
          }

          if (properties.Contains("Reasons"))
          {
              return (KeyValueCollection)properties["Reasons"];
          }
          else
          {
              return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
          }
      }
      set
      {
          properties["Reasons"] = value;
      }
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override  String RemoteDN 
		{
      get
      {
          if (properties.Contains("RemoteDN"))
          {
              return (String)properties["RemoteDN"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["RemoteDN"] = value;
      }
		}

		/// <summary>
		/// RetrieveReference reads this property and UpdateReference writes it. A value set here is
		/// what that reference pair returns and replaces.
		/// </summary>
		public override  Int32 ReferenceID 
		{
      get
      {
          if (properties.Contains("ReferenceID"))
          {
              return (Int32)properties["ReferenceID"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["ReferenceID"] = value;
      }
		}

		/// <summary>
		/// Typed as ServerRole, the same enum as the ServerRole property; the two are still
		/// separate keys.
		/// </summary>
		public override  ServerRole RegistrationCode 
		{
      get
      {
          if (properties.Contains("RegistrationCode"))
          {
              return (ServerRole)properties["RegistrationCode"];
          }
          else
          {
              return (ServerRole) NullValues.GetDefault(typeof(ServerRole));
          }
      }
      set
      {
          properties["RegistrationCode"] = value;
      }
		}

		/// <summary>
		/// Enum attribute read with the plain presence test.
		/// </summary>
		public override  RouteType RouteType 
		{
      get
      {
          if (properties.Contains("RouteType"))
          {
              return (RouteType)properties["RouteType"];
          }
          else
          {
              return (RouteType) NullValues.GetDefault(typeof(RouteType));
          }
      }
      set
      {
          properties["RouteType"] = value;
      }
		}

		/// <summary>
		/// ServerRole value under its own key, independent of RegistrationCode.
		/// </summary>
		public override  ServerRole ServerRole 
		{
      get
      {
          if (properties.Contains("ServerRole"))
          {
              return (ServerRole)properties["ServerRole"];
          }
          else
          {
              return (ServerRole) NullValues.GetDefault(typeof(ServerRole));
          }
      }
      set
      {
          properties["ServerRole"] = value;
      }
		}

		/// <summary>
		/// Kept as a plain string; nothing here parses or compares versions.
		/// </summary>
		public override  String ServerVersion 
		{
      get
      {
          if (properties.Contains("ServerVersion"))
          {
              return (String)properties["ServerVersion"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["ServerVersion"] = value;
      }
		}

		/// <summary>
		/// Plain string, not decoded into a capability mask, unlike Capabilities.
		/// </summary>
		public override  String ServerXCapabilities 
		{
      get
      {
          if (properties.Contains("ServerXCapabilities"))
          {
              return (String)properties["ServerXCapabilities"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["ServerXCapabilities"] = value;
      }
		}

		/// <summary>
		/// Plain Int32 attribute.
		/// </summary>
		public override  Int32 SessionID 
		{
      get
      {
          if (properties.Contains("SessionID"))
          {
              return (Int32)properties["SessionID"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["SessionID"] = value;
      }
		}

		/// <summary>
		/// First of four ThirdParty* attributes that mirror the Other* and This* groups, each under
		/// its own key.
		/// </summary>
		public override  String ThirdPartyDN 
		{
      get
      {
          if (properties.Contains("ThirdPartyDN"))
          {
              return (String)properties["ThirdPartyDN"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["ThirdPartyDN"] = value;
      }
		}

		/// <summary>
		/// DNRole enum shared with the other two role attributes.
		/// </summary>
		public override  DNRole ThirdPartyDNRole 
		{
      get
      {
          if (properties.Contains("ThirdPartyDNRole"))
          {
              return (DNRole)properties["ThirdPartyDNRole"];
          }
          else
          {
              return (DNRole) NullValues.GetDefault(typeof(DNRole));
          }
      }
      set
      {
          properties["ThirdPartyDNRole"] = value;
      }
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override  String ThirdPartyQueue 
		{
      get
      {
          if (properties.Contains("ThirdPartyQueue"))
          {
              return (String)properties["ThirdPartyQueue"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["ThirdPartyQueue"] = value;
      }
		}

		/// <summary>
		/// Int32 trunk number.
		/// </summary>
		public override  Int32 ThirdPartyTrunk 
		{
      get
      {
          if (properties.Contains("ThirdPartyTrunk"))
          {
              return (Int32)properties["ThirdPartyTrunk"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["ThirdPartyTrunk"] = value;
      }
		}

		/// <summary>
		/// First of the This* group; plain string read with the presence test.
		/// </summary>
		public override  String ThisDN 
		{
      get
      {
          if (properties.Contains("ThisDN"))
          {
              return (String)properties["ThisDN"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["ThisDN"] = value;
      }
		}

		/// <summary>
		/// DNRole enum for this party's role.
		/// </summary>
		public override  DNRole ThisDNRole 
		{
      get
      {
          if (properties.Contains("ThisDNRole"))
          {
              return (DNRole)properties["ThisDNRole"];
          }
          else
          {
              return (DNRole) NullValues.GetDefault(typeof(DNRole));
          }
      }
      set
      {
          properties["ThisDNRole"] = value;
      }
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override  String ThisQueue 
		{
      get
      {
          if (properties.Contains("ThisQueue"))
          {
              return (String)properties["ThisQueue"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["ThisQueue"] = value;
      }
		}

		/// <summary>
		/// Int32 trunk number.
		/// </summary>
		public override  Int32 ThisTrunk 
		{
      get
      {
          if (properties.Contains("ThisTrunk"))
          {
              return (Int32)properties["ThisTrunk"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["ThisTrunk"] = value;
      }
		}

		/// <summary>
		/// Raw Int32 stored as given; no unit conversion or range check is done here.
		/// </summary>
		public override  Int32 Timeout 
		{
      get
      {
          if (properties.Contains("Timeout"))
          {
              return (Int32)properties["Timeout"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["Timeout"] = value;
      }
		}

		/// <summary>
		/// Lazily decoded ConnectionId, the last of the five that use ConnectionIdCodec.
		/// </summary>
		public override  ConnectionId TransferConnID 
		{
      get
      {
          if( lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID") )
          {
              lazyParser.Parse("TransferConnID");
          }

          if (properties.Contains("TransferConnID"))
          {
              return (ConnectionId)properties["TransferConnID"];
          }
          else
          {
              return (ConnectionId) NullValues.GetDefault(typeof(ConnectionId));
          }
      }
      set
      {
          properties["TransferConnID"] = value;
      }
		}

		/// <summary>
		/// Int32, narrower than NetworkCallID. Example: this["TransferredNetworkCallID"] = 5
		/// succeeds, while assigning 5L raises InvalidCastException in the indexer.
		/// </summary>
		public override  Int32 TransferredNetworkCallID 
		{
      get
      {
          if (properties.Contains("TransferredNetworkCallID"))
          {
              return (Int32)properties["TransferredNetworkCallID"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["TransferredNetworkCallID"] = value;
      }
		}

		/// <summary>
		/// Plain Int32 attribute.
		/// </summary>
		public override  Int32 TransferredNetworkNodeID 
		{
      get
      {
          if (properties.Contains("TransferredNetworkNodeID"))
          {
              return (Int32)properties["TransferredNetworkNodeID"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["TransferredNetworkNodeID"] = value;
      }
		}

		/// <summary>
		/// Lazily decoded key-value collection under "TreatmentParameters".
		/// </summary>
		public override  KeyValueCollection TreatmentParameters 
		{
      get
      {
          if( lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters") )
          {
              lazyParser.Parse("TreatmentParameters");
          }

          if (properties.Contains("TreatmentParameters"))
          {
              return (KeyValueCollection)properties["TreatmentParameters"];
          }
          else
          {
              return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
          }
      }
      set
      {
          properties["TreatmentParameters"] = value;
      }
		}

		/// <summary>
		/// Enum attribute, independent of TreatmentParameters; either may be present alone.
		/// </summary>
		public override  TreatmentType TreatmentType 
		{
      get
      {
          if (properties.Contains("TreatmentType"))
          {
              return (TreatmentType)properties["TreatmentType"];
          }
          else
          {
              return (TreatmentType) NullValues.GetDefault(typeof(TreatmentType));
          }
      }
      set
      {
          properties["TreatmentType"] = value;
      }
		}

		/// <summary>
		/// Lazily decoded key-value collection. As with Extensions, the stored object itself is
		/// returned, so later reads see any changes a caller made to it.
		/// </summary>
		public override  KeyValueCollection UserData 
		{
      get
      {
          if( lazyParser.HasAttribute("UserData") && !properties.Contains("UserData") )
          {
              lazyParser.Parse("UserData");
          }

          if (properties.Contains("UserData"))
          {
              return (KeyValueCollection)properties["UserData"];
          }
          else
          {
              return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
          }
      }
      set
      {
          properties["UserData"] = value;
      }
		}

		/// <summary>
		/// Plain Int32 attribute.
		/// </summary>
		public override  Int32 UserEvent 
		{
      get
      {
          if (properties.Contains("UserEvent"))
          {
              return (Int32)properties["UserEvent"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["UserEvent"] = value;
      }
		}

		/// <summary>
		/// Separate from ReferenceID; RetrieveReference and UpdateReference never touch this key.
		/// </summary>
		public override  Int32 XReferenceID 
		{
      get
      {
          if (properties.Contains("XReferenceID"))
          {
              return (Int32)properties["XReferenceID"];
          }
          else
          {
              return (Int32) NullValues.GetDefault(typeof(Int32));
          }
      }
      set
      {
          properties["XReferenceID"] = value;
      }
		}

		/// <summary>
		/// First of five UUID strings (call, new, original, party, ref), each kept as an opaque
		/// string without format checks.
		/// </summary>
		public override  String CallUuid 
		{
      get
      {
          if (properties.Contains("CallUuid"))
          {
              return (String)properties["CallUuid"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["CallUuid"] = value;
      }
		}

		/// <summary>
		/// Plain string; setting it does not change CallUuid.
		/// </summary>
		public override  String NewCallUuid 
		{
      get
      {
          if (properties.Contains("NewCallUuid"))
          {
              return (String)properties["NewCallUuid"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["NewCallUuid"] = value;
      }
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override  String OriginalCallUuid 
		{
      get
      {
          if (properties.Contains("OriginalCallUuid"))
          {
              return (String)properties["OriginalCallUuid"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["OriginalCallUuid"] = value;
      }
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override  String PartyUuid 
		{
      get
      {
          if (properties.Contains("PartyUuid"))
          {
              return (String)properties["PartyUuid"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["PartyUuid"] = value;
      }
		}

		/// <summary>
		/// Plain string attribute.
		/// </summary>
		public override  String RefCallUuid 
		{
      get
      {
          if (properties.Contains("RefCallUuid"))
          {
              return (String)properties["RefCallUuid"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["RefCallUuid"] = value;
      }
		}

		/// <summary>
		/// Enum attribute read with the plain presence test.
		/// </summary>
		public override  Reliability Reliability 
		{
      get
      {
          if (properties.Contains("Reliability"))
          {
              return (Reliability)properties["Reliability"];
          }
          else
          {
              return (Reliability) NullValues.GetDefault(typeof(Reliability));
          }
      }
      set
      {
          properties["Reliability"] = value;
      }
		}

		/// <summary>
		/// Int64 value; the indexer branch requires a boxed long.
		/// </summary>
		public override  Int64 ServerStartTime 
		{
      get
      {
          if (properties.Contains("ServerStartTime"))
          {
              return (Int64)properties["ServerStartTime"];
          }
          else
          {
              return (Int64) NullValues.GetDefault(typeof(Int64));
          }
      }
      set
      {
          properties["ServerStartTime"] = value;
      }
		}

		/// <summary>
		/// Int64, like ServerStartTime. An int boxed through the indexer is rejected with
		/// InvalidCastException.
		/// </summary>
		public override  Int64 EventSequenceNumber 
		{
      get
      {
          if (properties.Contains("EventSequenceNumber"))
          {
              return (Int64)properties["EventSequenceNumber"];
          }
          else
          {
              return (Int64) NullValues.GetDefault(typeof(Int64));
          }
      }
      set
      {
          properties["EventSequenceNumber"] = value;
      }
		}

		/// <summary>
		/// Enum attribute with no codec.
		/// </summary>
		public override  MediaType MediaType 
		{
      get
      {
          if (properties.Contains("MediaType"))
          {
              return (MediaType)properties["MediaType"];
          }
          else
          {
              return (MediaType) NullValues.GetDefault(typeof(MediaType));
          }
      }
      set
      {
          properties["MediaType"] = value;
      }
		}

		/// <summary>
		/// CallType enum under its own key, distinct from CallType and PropagatedCallType.
		/// </summary>
		public override  CallType LocalCallType 
		{
      get
      {
          if (properties.Contains("LocalCallType"))
          {
              return (CallType)properties["LocalCallType"];
          }
          else
          {
              return (CallType) NullValues.GetDefault(typeof(CallType));
          }
      }
      set
      {
          properties["LocalCallType"] = value;
      }
		}

		/// <summary>
		/// CallType enum under its own key.
		/// </summary>
		public override  CallType PropagatedCallType 
		{
      get
      {
          if (properties.Contains("PropagatedCallType"))
          {
              return (CallType)properties["PropagatedCallType"];
          }
          else
          {
              return (CallType) NullValues.GetDefault(typeof(CallType));
          }
      }
      set
      {
          properties["PropagatedCallType"] = value;
      }
		}

		/// <summary>
		/// Plain string and the last name the indexer setter checks.
		/// </summary>
		public override  String SubscriptionID 
		{
      get
      {
          if (properties.Contains("SubscriptionID"))
          {
              return (String)properties["SubscriptionID"];
          }
          else
          {
              return (String) NullValues.GetDefault(typeof(String));
          }
      }
      set
      {
          properties["SubscriptionID"] = value;
      }
		}

		/// <summary>
		/// Readable through the indexer, but writable only through this setter or a constructor,
		/// since the indexer setter ignores the name "CallHistory".
		/// </summary>
		public override  CallHistoryInfo CallHistory 
		{
      get
      {
          if (properties.Contains("CallHistory"))
          {
              return (CallHistoryInfo)properties["CallHistory"];
          }
          else
          {
              return (CallHistoryInfo) NullValues.GetDefault(typeof(CallHistoryInfo));
          }
      }
      set
      {
          properties["CallHistory"] = value;
      }
		}

		/// <summary>
		/// Filled by both the full and the single-argument constructors; like CallHistory, the
		/// indexer setter does not accept it.
		/// </summary>
		public override  TimeStamp Time 
		{
      get
      {
          if (properties.Contains("Time"))
          {
              return (TimeStamp)properties["Time"];
          }
          else
          {
              return (TimeStamp) NullValues.GetDefault(typeof(TimeStamp));
          }
      }
      set
      {
          properties["Time"] = value;
      }
		}

		/// <summary>
		/// Returns the live dictionary, not a copy. Writes made through it skip the type casts of
		/// the indexer setter, and removing a codec-backed key lets the parser decode that
		/// attribute again on the next read.
		/// </summary>
		public IDictionary Properties
		{
			get { return this.properties; }											 
		}

		/// <summary>
		/// Returns the shared static table itself, so any change made through it is seen by every
		/// instance of this class.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get{return attrsInfo;}
		}

		/// <summary>
		/// Explicit interface member. The getter reads the base Endpoint property, while the setter
		/// assigns the inherited end_point field directly instead of going through a property.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
            get { return base.Endpoint; }
            set { this.end_point = value; }
		}

		/// <summary>
		/// Stores the description in the inherited protocolDescr field with no checks; a null is
		/// stored as given.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		/// <summary>
		/// Overwrites the inherited protId field with the given value.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}


    /// <summary>
    /// Hands out the packagers field itself rather than a copy.
    /// </summary>
    public IList CustomPackagers
    {
      get
      {
        return this.packagers;
      }
    }


    #region IUpdatableProtocolId Members

    /// <summary>
    /// Returns null when no ReferenceID key is stored, otherwise the ReferenceID boxed as an
    /// object. Example: after new EventPartyChangedData(time) it returns null; after ReferenceID =
    /// 12 it returns boxed 12. With the full constructor the key always exists, so a non-null value
    /// is returned.
    /// </summary>
    public object RetrieveReference()
    {
        if (!properties.Contains("ReferenceID"))
        {
            return null;
        }
        return this.ReferenceID;
    }

    /// <summary>
    /// A null reference is ignored and the current ReferenceID is kept. Any other value is unboxed
    /// to int, so a boxed long or a string raises InvalidCastException.
    /// </summary>
    public void UpdateReference(object reference)
    {
        if (reference == null)
        {
            return;
        }
        this.ReferenceID = (int) reference;
    }
    #endregion

    /// <summary>
    /// Generic access by attribute name, sharing storage with the typed properties.
    /// </summary>
    public override object this[string name]
    {
      get
      {
          // A stored value is returned at once, even when it is null, without consulting the
          // parser.
          if( properties.Contains(name) )
          {
              return properties[name];
          }

          // Unlike the typed getters, this path tries the parser for any name it reports, not just
          // the ten codec-backed attributes.
          if( lazyParser.HasAttribute(name) )
          {
              lazyParser.Parse(name);
          }

          // For a name that is still missing, HybridDictionary returns null. So this["CallID"] on
          // an empty instance yields null, while the CallID property yields the NullValues
          // default.
          return properties[name];
      }
      // Walks a chain of name checks and casts the value to the attribute's stored type before
      // writing. Names are checked in table order, so a name near the end, such as SubscriptionID,
      // is compared against all 84 known names first.
      set
      {
          
          // String.Compare with two arguments is case-sensitive, so "accessnumber" matches no
          // branch and nothing is stored.
          if (String.Compare(name, "AccessNumber") == 0)
          {
              // A string cast lets null through and rejects any non-string with
              // InvalidCastException before the dictionary is touched.
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "AddressInfoStatus") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "AddressInfoType") == 0)
          {
              properties[name] = (AddressInfoType)value;
              return;
          }
          
          if (String.Compare(name, "AddressType") == 0)
          {
              properties[name] = (AddressType)value;
              return;
          }
          
          if (String.Compare(name, "AgentID") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "AgentWorkMode") == 0)
          {
              properties[name] = (AgentWorkMode)value;
              return;
          }
          
          if (String.Compare(name, "ANI") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "ApplicationName") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          // Unboxing needs a boxed Int32. this["CallID"] = 5L raises InvalidCastException, and a
          // null value raises NullReferenceException, leaving the old value in place.
          if (String.Compare(name, "CallID") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "CallInfoType") == 0)
          {
              properties[name] = (CallInfoType)value;
              return;
          }
          
          if (String.Compare(name, "CallState") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "CallType") == 0)
          {
              properties[name] = (CallType)value;
              return;
          }
          
          // Writing Capabilities here makes the key present, which stops the typed getter from
          // decoding the raw attribute later.
          if (String.Compare(name, "Capabilities") == 0)
          {
              properties[name] = (EventMask)value;
              return;
          }
          
          if (String.Compare(name, "Cause") == 0)
          {
              properties[name] = (Cause)value;
              return;
          }
          
          if (String.Compare(name, "ClientID") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "CollectedDigits") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          // Same effect for ConnID: an indexer write takes priority over the parser's copy.
          if (String.Compare(name, "ConnID") == 0)
          {
              properties[name] = (ConnectionId)value;
              return;
          }
          
          if (String.Compare(name, "CustomerID") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "DNIS") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "ErrorCode") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "ErrorMessage") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "Extensions") == 0)
          {
              properties[name] = (KeyValueCollection)value;
              return;
          }
          
          if (String.Compare(name, "FileHandle") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "FirstTransferConnID") == 0)
          {
              properties[name] = (ConnectionId)value;
              return;
          }
          
          if (String.Compare(name, "ForwardMode") == 0)
          {
              properties[name] = (ForwardMode)value;
              return;
          }
          
          if (String.Compare(name, "HomeLocation") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "LastCollectedDigit") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "LastTransferConnID") == 0)
          {
              properties[name] = (ConnectionId)value;
              return;
          }
          
          if (String.Compare(name, "Location") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "LocationInfoType") == 0)
          {
              properties[name] = (LocationInfoType)value;
              return;
          }
          
          if (String.Compare(name, "MakeCallType") == 0)
          {
              properties[name] = (MakeCallType)value;
              return;
          }
          
          if (String.Compare(name, "MonitorNextCallType") == 0)
          {
              properties[name] = (MonitorNextCallType)value;
              return;
          }
          
          // Requires a boxed long to match the Int64 getter; this["NetworkCallID"] = 5 with an int
          // raises InvalidCastException.
          if (String.Compare(name, "NetworkCallID") == 0)
          {
              properties[name] = (Int64)value;
              return;
          }
          
          if (String.Compare(name, "NetworkCallState") == 0)
          {
              properties[name] = (NetworkCallState)value;
              return;
          }
          
          if (String.Compare(name, "NetworkDestDN") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "NetworkDestState") == 0)
          {
              properties[name] = (NetworkDestState)value;
              return;
          }
          
          if (String.Compare(name, "NetworkNodeID") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "NetworkOrigDN") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "NetworkPartyRole") == 0)
          {
              properties[name] = (NetworkPartyRole)value;
              return;
          }
          
          if (String.Compare(name, "OtherDN") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "OtherDNRole") == 0)
          {
              properties[name] = (DNRole)value;
              return;
          }
          
          if (String.Compare(name, "OtherQueue") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "OtherTrunk") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "Place") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "PreviousConnID") == 0)
          {
              properties[name] = (ConnectionId)value;
              return;
          }
          
          if (String.Compare(name, "PrivateMsgID") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "Reasons") == 0)
          {
              properties[name] = (KeyValueCollection)value;
              return;
          }
          
          if (String.Compare(name, "RemoteDN") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          // ReferenceID set here is what RetrieveReference later returns.
          if (String.Compare(name, "ReferenceID") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "RegistrationCode") == 0)
          {
              properties[name] = (ServerRole)value;
              return;
          }
          
          if (String.Compare(name, "RouteType") == 0)
          {
              properties[name] = (RouteType)value;
              return;
          }
          
          if (String.Compare(name, "ServerRole") == 0)
          {
              properties[name] = (ServerRole)value;
              return;
          }
          
          if (String.Compare(name, "ServerVersion") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "ServerXCapabilities") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "SessionID") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "ThirdPartyDN") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "ThirdPartyDNRole") == 0)
          {
              properties[name] = (DNRole)value;
              return;
          }
          
          if (String.Compare(name, "ThirdPartyQueue") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "ThirdPartyTrunk") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "ThisDN") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "ThisDNRole") == 0)
          {
              properties[name] = (DNRole)value;
              return;
          }
          
          if (String.Compare(name, "ThisQueue") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "ThisTrunk") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "Timeout") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "TransferConnID") == 0)
          {
              properties[name] = (ConnectionId)value;
              return;
          }
          
          // Requires a boxed int, unlike NetworkCallID above.
          if (String.Compare(name, "TransferredNetworkCallID") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "TransferredNetworkNodeID") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "TreatmentParameters") == 0)
          {
              properties[name] = (KeyValueCollection)value;
              return;
          }
          
          if (String.Compare(name, "TreatmentType") == 0)
          {
              properties[name] = (TreatmentType)value;
              return;
          }
          
          // Storing a collection here, or null, suppresses lazy decoding of UserData.
          if (String.Compare(name, "UserData") == 0)
          {
              properties[name] = (KeyValueCollection)value;
              return;
          }
          
          if (String.Compare(name, "UserEvent") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "XReferenceID") == 0)
          {
              properties[name] = (Int32)value;
              return;
          }
          
          if (String.Compare(name, "CallUuid") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "NewCallUuid") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "OriginalCallUuid") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "PartyUuid") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "RefCallUuid") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
          if (String.Compare(name, "Reliability") == 0)
          {
              properties[name] = (Reliability)value;
              return;
          }
          
          if (String.Compare(name, "ServerStartTime") == 0)
          {
              properties[name] = (Int64)value;
              return;
          }
          
          if (String.Compare(name, "EventSequenceNumber") == 0)
          {
              properties[name] = (Int64)value;
              return;
          }
          
          if (String.Compare(name, "MediaType") == 0)
          {
              properties[name] = (MediaType)value;
              return;
          }
          
          if (String.Compare(name, "LocalCallType") == 0)
          {
              properties[name] = (CallType)value;
              return;
          }
          
          if (String.Compare(name, "PropagatedCallType") == 0)
          {
              properties[name] = (CallType)value;
              return;
          }
          
          // Last check in the chain. Any other name, including CallHistory and Time, falls through
          // to the end of the setter and nothing is stored, with no error.
          if (String.Compare(name, "SubscriptionID") == 0)
          {
              properties[name] = (String)value;
              return;
          }
          
      }
    }

    /// <summary>
    /// True when a value is stored or the parser reports the name. A codec-backed attribute
    /// therefore counts as present before it is decoded, and a stored null also counts as present.
    /// </summary>
    public override bool Contains(string name)
    {
        return properties.Contains(name) || lazyParser.HasAttribute(name);
    }

    /// <summary>
    /// Hands formatting to ToStringHelper with this instance and both flags unchanged; this class
    /// adds no formatting of its own.
    /// </summary>
    public override string ToString(bool hide, bool truncate)
    {
        return ToStringHelper.ToString(this, hide, truncate);
    }
  }
}
