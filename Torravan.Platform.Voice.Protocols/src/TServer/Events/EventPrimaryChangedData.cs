/*
 * Concrete, serializable form of the primary-changed event. Every attribute value lives in one
 * per-instance HybridDictionary keyed by the property name, and a static table maps the same names
 * to wire attribute descriptions. Plain properties read straight from that dictionary and fall
 * back to the NullValues default for their type when the key is absent. The ten codec-backed
 * attributes (the connection IDs, the key-value collections and the event mask) are decoded on
 * first read through a CodecLazyParser bound to this instance. The typed properties, the string
 * indexer, Contains and the reference methods all share that dictionary, so a value written by one
 * is seen by the others. Every constructor runs the parameterless one first, so the parser exists
 * before any getter is used.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Sealed implementation of the abstract event that keeps its values in a dictionary instead of
	/// fields. The interfaces it lists are met by the members below, which expose the dictionary,
	/// the attribute table, the endpoint, the protocol settings and the reference number to code
	/// that works through those interfaces.
	/// </summary>
	[Serializable]
	internal sealed class EventPrimaryChangedData : EventPrimaryChanged, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Created once per instance by the parameterless constructor, with this object as its
		/// target, and never replaced. The ten codec-backed getters, the indexer getter and
		/// Contains ask it whether an attribute is still undecoded, and have it decode one on
		/// demand.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		#region Lazy support props

		/// <summary>
		/// Exposes the same parser instance the lazy getters consult, so anything done to it
		/// through this property changes what those getters and Contains see.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		#endregion

		#region Enum descirption

		/// <summary>
		/// Turns a raw enum value into text by passing the enum type and the integer unchanged to
		/// the shared TServer description table; nothing in it is specific to this event.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		#endregion

		/// <summary>
		/// Single store for every attribute value, keyed by the property name exactly as spelled in
		/// the abstract class. The getters test whether a key is present, not what its value is, so
		/// a stored null counts as set and suppresses both the default and lazy decoding. The
		/// initializer runs before any constructor body, so the full constructor can write into it
		/// at once.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		#region Constructors

		/// <summary>
		/// Builds an empty event with no keys stored, so every getter returns its type default
		/// until a value is set or decoded. Both other constructors chain here to get the lazy
		/// parser.
		/// </summary>
		public EventPrimaryChangedData()
		{
			// Binds the parser to this instance. Because the field is readonly, this is its only
			// assignment, and the other constructors reach it through their : this() call.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Fills every attribute except ReferenceID from its arguments, in the order the abstract
		/// class declares them. Each key is written even when the argument is null or zero, so all
		/// of them count as present afterwards. For example, a null userData makes UserData return
		/// null without asking the lazy parser, and Contains("UserData") is true.
		/// </summary>
		public EventPrimaryChangedData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time) : this()
		{
			// These keys must match the names used by the getters, the indexer and the attrsInfo
			// table; a key spelled differently here would hold a value that no getter ever reads.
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
			// Stored directly rather than through the lazy parser. Since the key now exists, the
			// Extensions getter returns this value and never decodes a wire copy.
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
			// networkCallID is a long while transferredNetworkCallID below is an int. The boxed
			// value keeps that type, which the getter casts and the indexer setter depend on.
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
			// ReferenceID has no parameter here. After this constructor RetrieveReference returns
			// null until ReferenceID is set through its property, the indexer or UpdateReference.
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
			// CallHistory has no lazy path and no indexer branch, so it can be filled only by this
			// constructor, its typed setter or Properties.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
		}
		#endregion


		#region Attributes Description properties
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. It maps each property
		/// name to its value type, its wire attribute name, an identifier string and a set of
		/// flags. It holds one more key than the full constructor sets: ReferenceID.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Runs once, before the type is first used, so the table is complete before any instance
		/// or AttrsInfo reader can see it.
		/// </summary>
		static EventPrimaryChangedData()
		{
            // Plain values use AttributeInfo. The identifier is carried as text, and every wire
            // attribute in this table passes the same four boolean flags.
            attrsInfo["AccessNumber"] = new AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
            attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
            attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
            attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
            attrsInfo["AgentID"] = new AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
            attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
            attrsInfo["ANI"] = new AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false);
            attrsInfo["ApplicationName"] = new AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false);
            attrsInfo["CallID"] = new AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
            attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
            attrsInfo["CallState"] = new AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
            attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
            // Codec-backed entries name their codec as a generic argument. These ten entries (this
            // one, the four connection IDs and the four key-value collections in this table, plus
            // ConnID) are exactly the properties whose getters decode through the lazy parser.
            attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
            attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
            attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
            attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
            // ConnID and the other connection-ID entries share ConnectionIdCodec, so they decode
            // the same way and differ only in wire name and identifier.
            attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
            attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
            attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
            attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
            attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
            attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
            attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
            attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
            attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
            attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
            attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
            attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
            attrsInfo["Location"] = new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
            attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
            attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
            attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
            // Declared as long here, matching the property. A boxed int would not pass the
            // unboxing casts in the getter and the indexer setter.
            attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(long), "AttributeNetworkCallID", "5", false, false, true, false);
            attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
            attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(string), "AttributeNetworkDestDN", "140", false, false, true, false);
            attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
            attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeNetworkNodeID", "6", false, false, true, false);
            attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(string), "AttributeNetworkOrigDN", "139", false, false, true, false);
            attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
            attrsInfo["OtherDN"] = new AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
            attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
            attrsInfo["OtherQueue"] = new AttributeInfo(typeof(string), "AttributeOtherQueue", "25", false, false, true, false);
            attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(int), "AttributeOtherTrunk", "26", false, false, true, false);
            attrsInfo["Place"] = new AttributeInfo(typeof(string), "AttributePlace", "92", false, false, true, false);
            attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
            attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
            attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
            attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
            // ReferenceID is described here, so it has a wire entry even though the full
            // constructor never sets it. Its value is what RetrieveReference and UpdateReference
            // read and write.
            attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
            attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
            attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
            attrsInfo["ServerVersion"] = new AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false);
            attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(string), "AttributeServerXCapabilities", "135", false, false, true, false);
            attrsInfo["SessionID"] = new AttributeInfo(typeof(int), "AttributeSessionID", "108", false, false, true, false);
            attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(string), "AttributeThirdPartyDN", "28", false, false, true, false);
            attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
            attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(string), "AttributeThirdPartyQueue", "29", false, false, true, false);
            attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", "30", false, false, true, false);
            attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
            attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
            attrsInfo["ThisQueue"] = new AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
            attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(int), "AttributeThisTrunk", "22", false, false, true, false);
            attrsInfo["Timeout"] = new AttributeInfo(typeof(int), "AttributeTimeout", "42", false, false, true, false);
            attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
            attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
            attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
            attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
            attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
            attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
            attrsInfo["UserEvent"] = new AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false);
            attrsInfo["XReferenceID"] = new AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false);
            attrsInfo["CallUuid"] = new AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false);
            attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false);
            attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false);
            attrsInfo["PartyUuid"] = new AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false);
            attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false);
            attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
            attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
            attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
            attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
            attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
            attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
            attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
            // CallHistory and Time use the shorter AttributeInfo constructor, with an empty
            // identifier and two flags, which sets them apart from the numbered wire attributes
            // above. Each uses its property name both as key and as description name.
            attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
            attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
    
		}


		#endregion

		/// <summary>
		/// This constructor fully initializes all the mandatory fields of the 
		/// Event.
		/// </summary>
		public EventPrimaryChangedData(TimeStamp time) : this()
		{
			// Stores only Time. Every other getter returns its default, and each codec-backed one
			// decodes only if the parser reports that attribute.
			properties["Time"] = time;
		}

	    #region Data Properties
		/// <summary>
		/// Every plain property follows this pattern. The getter returns the stored value cast to
		/// the property type when the key exists, and otherwise the NullValues default for that
		/// type. The setter always writes the key, so even a null or default value marks it present
		/// from then on.
		/// </summary>
		public override string AccessNumber
		{
			// The cast trusts whatever is under the key. A value placed through Properties with
			// another type makes this getter throw InvalidCastException.
			get		{ return properties.Contains("AccessNumber") ? (string) properties["AccessNumber"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["AccessNumber"] = value; }
		}
		public override int AddressInfoStatus
		{
			// For value-type properties, a stored null cannot be unboxed, so the cast throws
			// NullReferenceException. The typed setter can never store null here, but a write
			// through Properties can.
			get		{ return properties.Contains("AddressInfoStatus") ? (int) properties["AddressInfoStatus"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["AddressInfoStatus"] = value; }
		}
		public override AddressInfoType AddressInfoType
		{
			get		{ return properties.Contains("AddressInfoType") ? (AddressInfoType) properties["AddressInfoType"]: (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType)); ; }
			set		{ properties["AddressInfoType"] = value; }
		}
		public override AddressType AddressType
		{
			get		{ return properties.Contains("AddressType") ? (AddressType) properties["AddressType"]: (AddressType)NullValues.GetDefault(typeof(AddressType)); ; }
			set		{ properties["AddressType"] = value; }
		}
		public override string AgentID
		{
			get		{ return properties.Contains("AgentID") ? (string) properties["AgentID"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["AgentID"] = value; }
		}
		public override AgentWorkMode AgentWorkMode
		{
			get		{ return properties.Contains("AgentWorkMode") ? (AgentWorkMode) properties["AgentWorkMode"]: (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode)); ; }
			set		{ properties["AgentWorkMode"] = value; }
		}
		public override string ANI
		{
			get		{ return properties.Contains("ANI") ? (string) properties["ANI"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["ANI"] = value; }
		}
		public override string ApplicationName
		{
			get		{ return properties.Contains("ApplicationName") ? (string) properties["ApplicationName"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["ApplicationName"] = value; }
		}
		public override int CallID
		{
			get		{ return properties.Contains("CallID") ? (int) properties["CallID"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["CallID"] = value; }
		}
		public override CallInfoType CallInfoType
		{
			get		{ return properties.Contains("CallInfoType") ? (CallInfoType) properties["CallInfoType"]: (CallInfoType)NullValues.GetDefault(typeof(CallInfoType)); ; }
			set		{ properties["CallInfoType"] = value; }
		}
		public override int CallState
		{
			get		{ return properties.Contains("CallState") ? (int) properties["CallState"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["CallState"] = value; }
		}
		public override CallType CallType
		{
			get		{ return properties.Contains("CallType") ? (CallType) properties["CallType"]: (CallType)NullValues.GetDefault(typeof(CallType)); ; }
			set		{ properties["CallType"] = value; }
		}
		public override EventMask Capabilities
		{
			// Lazy pattern used by the ten codec-backed properties. When the parser still holds
			// the raw attribute and no decoded value is stored, Parse is asked for this name and
			// the store is read again. The result therefore depends on Parse putting its value
			// under the same key; if it does not, the NullValues default comes back. Once the key
			// exists, later reads skip the parser.
			get		{ if(lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))  { lazyParser.Parse("Capabilities"); }  return properties.Contains("Capabilities") ? (EventMask) properties["Capabilities"]: (EventMask)NullValues.GetDefault(typeof(EventMask)); ; }
			// Setting writes straight to the store, so from then on this getter ignores any raw
			// value the parser still holds.
			set		{ properties["Capabilities"] = value; }
		}
		public override Cause Cause
		{
			get		{ return properties.Contains("Cause") ? (Cause) properties["Cause"]: (Cause)NullValues.GetDefault(typeof(Cause)); ; }
			set		{ properties["Cause"] = value; }
		}
		public override int ClientID
		{
			get		{ return properties.Contains("ClientID") ? (int) properties["ClientID"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["ClientID"] = value; }
		}
		public override string CollectedDigits
		{
			get		{ return properties.Contains("CollectedDigits") ? (string) properties["CollectedDigits"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["CollectedDigits"] = value; }
		}
		public override ConnectionId ConnID
		{
			// Trace: the parser reports ConnID and the store lacks it, so Parse runs once; a
			// second read finds the key and returns it at once. After the full constructor the key
			// exists even when connID was null, so no parse happens and null is returned.
			get		{ if(lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))  { lazyParser.Parse("ConnID"); }  return properties.Contains("ConnID") ? (ConnectionId) properties["ConnID"]: (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); ; }
			set		{ properties["ConnID"] = value; }
		}
		public override string CustomerID
		{
			get		{ return properties.Contains("CustomerID") ? (string) properties["CustomerID"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["CustomerID"] = value; }
		}
		public override string DNIS
		{
			get		{ return properties.Contains("DNIS") ? (string) properties["DNIS"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["DNIS"] = value; }
		}
		public override int ErrorCode
		{
			get		{ return properties.Contains("ErrorCode") ? (int) properties["ErrorCode"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["ErrorCode"] = value; }
		}
		public override string ErrorMessage
		{
			get		{ return properties.Contains("ErrorMessage") ? (string) properties["ErrorMessage"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["ErrorMessage"] = value; }
		}
		public override KeyValueCollection Extensions
		{
			// Same lazy path as Capabilities. Before this first read, Contains("Extensions") can
			// already be true while Properties still lacks the key.
			get		{ if(lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))  { lazyParser.Parse("Extensions"); }  return properties.Contains("Extensions") ? (KeyValueCollection) properties["Extensions"]: (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); ; }
			set		{ properties["Extensions"] = value; }
		}
		public override int FileHandle
		{
			get		{ return properties.Contains("FileHandle") ? (int) properties["FileHandle"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["FileHandle"] = value; }
		}
		public override ConnectionId FirstTransferConnID
		{
			// FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID share
			// ConnID's codec in the attribute table and its lazy getter shape.
			get		{ if(lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))  { lazyParser.Parse("FirstTransferConnID"); }  return properties.Contains("FirstTransferConnID") ? (ConnectionId) properties["FirstTransferConnID"]: (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); ; }
			set		{ properties["FirstTransferConnID"] = value; }
		}
		public override ForwardMode ForwardMode
		{
			get		{ return properties.Contains("ForwardMode") ? (ForwardMode) properties["ForwardMode"]: (ForwardMode)NullValues.GetDefault(typeof(ForwardMode)); ; }
			set		{ properties["ForwardMode"] = value; }
		}
		public override string HomeLocation
		{
			get		{ return properties.Contains("HomeLocation") ? (string) properties["HomeLocation"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["HomeLocation"] = value; }
		}
		public override int LastCollectedDigit
		{
			get		{ return properties.Contains("LastCollectedDigit") ? (int) properties["LastCollectedDigit"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["LastCollectedDigit"] = value; }
		}
		public override ConnectionId LastTransferConnID
		{
			// If the parser does not report this attribute and nothing is stored, the getter
			// returns the ConnectionId default from NullValues without any decoding.
			get		{ if(lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))  { lazyParser.Parse("LastTransferConnID"); }  return properties.Contains("LastTransferConnID") ? (ConnectionId) properties["LastTransferConnID"]: (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); ; }
			set		{ properties["LastTransferConnID"] = value; }
		}
		public override string Location
		{
			get		{ return properties.Contains("Location") ? (string) properties["Location"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["Location"] = value; }
		}
		public override LocationInfoType LocationInfoType
		{
			get		{ return properties.Contains("LocationInfoType") ? (LocationInfoType) properties["LocationInfoType"]: (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType)); ; }
			set		{ properties["LocationInfoType"] = value; }
		}
		public override MakeCallType MakeCallType
		{
			get		{ return properties.Contains("MakeCallType") ? (MakeCallType) properties["MakeCallType"]: (MakeCallType)NullValues.GetDefault(typeof(MakeCallType)); ; }
			set		{ properties["MakeCallType"] = value; }
		}
		public override MonitorNextCallType MonitorNextCallType
		{
			get		{ return properties.Contains("MonitorNextCallType") ? (MonitorNextCallType) properties["MonitorNextCallType"]: (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType)); ; }
			set		{ properties["MonitorNextCallType"] = value; }
		}
		public override long NetworkCallID
		{
			// Unboxes to long, so a boxed int stored through Properties makes this read throw
			// InvalidCastException.
			get		{ return properties.Contains("NetworkCallID") ? (long) properties["NetworkCallID"]: (long)NullValues.GetDefault(typeof(long)); ; }
			set		{ properties["NetworkCallID"] = value; }
		}
		public override NetworkCallState NetworkCallState
		{
			get		{ return properties.Contains("NetworkCallState") ? (NetworkCallState) properties["NetworkCallState"]: (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState)); ; }
			set		{ properties["NetworkCallState"] = value; }
		}
		public override string NetworkDestDN
		{
			get		{ return properties.Contains("NetworkDestDN") ? (string) properties["NetworkDestDN"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["NetworkDestDN"] = value; }
		}
		public override NetworkDestState NetworkDestState
		{
			get		{ return properties.Contains("NetworkDestState") ? (NetworkDestState) properties["NetworkDestState"]: (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState)); ; }
			set		{ properties["NetworkDestState"] = value; }
		}
		public override int NetworkNodeID
		{
			get		{ return properties.Contains("NetworkNodeID") ? (int) properties["NetworkNodeID"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["NetworkNodeID"] = value; }
		}
		public override string NetworkOrigDN
		{
			get		{ return properties.Contains("NetworkOrigDN") ? (string) properties["NetworkOrigDN"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["NetworkOrigDN"] = value; }
		}
		public override NetworkPartyRole NetworkPartyRole
		{
			get		{ return properties.Contains("NetworkPartyRole") ? (NetworkPartyRole) properties["NetworkPartyRole"]: (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole)); ; }
			set		{ properties["NetworkPartyRole"] = value; }
		}
		public override string OtherDN
		{
			get		{ return properties.Contains("OtherDN") ? (string) properties["OtherDN"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["OtherDN"] = value; }
		}
		public override DNRole OtherDNRole
		{
			get		{ return properties.Contains("OtherDNRole") ? (DNRole) properties["OtherDNRole"]: (DNRole)NullValues.GetDefault(typeof(DNRole)); ; }
			set		{ properties["OtherDNRole"] = value; }
		}
		public override string OtherQueue
		{
			get		{ return properties.Contains("OtherQueue") ? (string) properties["OtherQueue"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["OtherQueue"] = value; }
		}
		public override int OtherTrunk
		{
			get		{ return properties.Contains("OtherTrunk") ? (int) properties["OtherTrunk"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["OtherTrunk"] = value; }
		}
		public override string Place
		{
			get		{ return properties.Contains("Place") ? (string) properties["Place"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["Place"] = value; }
		}
		public override ConnectionId PreviousConnID
		{
			get		{ if(lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))  { lazyParser.Parse("PreviousConnID"); }  return properties.Contains("PreviousConnID") ? (ConnectionId) properties["PreviousConnID"]: (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); ; }
			set		{ properties["PreviousConnID"] = value; }
		}
		public override int PrivateMsgID
		{
			get		{ return properties.Contains("PrivateMsgID") ? (int) properties["PrivateMsgID"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["PrivateMsgID"] = value; }
		}
		public override KeyValueCollection Reasons
		{
			// When a key-value attribute is in neither the store nor the parser, the getter yields
			// whatever NullValues supplies for KeyValueCollection.
			get		{ if(lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))  { lazyParser.Parse("Reasons"); }  return properties.Contains("Reasons") ? (KeyValueCollection) properties["Reasons"]: (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); ; }
			set		{ properties["Reasons"] = value; }
		}
		public override string RemoteDN
		{
			get		{ return properties.Contains("RemoteDN") ? (string) properties["RemoteDN"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["RemoteDN"] = value; }
		}
		public override int ReferenceID
		{
			// Not lazy, and not set by the full constructor. RetrieveReference checks the store
			// directly instead of using this getter, so it can tell an absent value from a default
			// one.
			get		{ return properties.Contains("ReferenceID") ? (int) properties["ReferenceID"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["ReferenceID"] = value; }
		}
		public override ServerRole RegistrationCode
		{
			get		{ return properties.Contains("RegistrationCode") ? (ServerRole) properties["RegistrationCode"]: (ServerRole)NullValues.GetDefault(typeof(ServerRole)); ; }
			set		{ properties["RegistrationCode"] = value; }
		}
		public override RouteType RouteType
		{
			get		{ return properties.Contains("RouteType") ? (RouteType) properties["RouteType"]: (RouteType)NullValues.GetDefault(typeof(RouteType)); ; }
			set		{ properties["RouteType"] = value; }
		}
		public override ServerRole ServerRole
		{
			get		{ return properties.Contains("ServerRole") ? (ServerRole) properties["ServerRole"]: (ServerRole)NullValues.GetDefault(typeof(ServerRole)); ; }
			set		{ properties["ServerRole"] = value; }
		}
		public override string ServerVersion
		{
			get		{ return properties.Contains("ServerVersion") ? (string) properties["ServerVersion"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["ServerVersion"] = value; }
		}
		public override string ServerXCapabilities
		{
			get		{ return properties.Contains("ServerXCapabilities") ? (string) properties["ServerXCapabilities"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["ServerXCapabilities"] = value; }
		}
		public override int SessionID
		{
			get		{ return properties.Contains("SessionID") ? (int) properties["SessionID"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["SessionID"] = value; }
		}
		public override string ThirdPartyDN
		{
			get		{ return properties.Contains("ThirdPartyDN") ? (string) properties["ThirdPartyDN"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["ThirdPartyDN"] = value; }
		}
		public override DNRole ThirdPartyDNRole
		{
			get		{ return properties.Contains("ThirdPartyDNRole") ? (DNRole) properties["ThirdPartyDNRole"]: (DNRole)NullValues.GetDefault(typeof(DNRole)); ; }
			set		{ properties["ThirdPartyDNRole"] = value; }
		}
		public override string ThirdPartyQueue
		{
			get		{ return properties.Contains("ThirdPartyQueue") ? (string) properties["ThirdPartyQueue"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["ThirdPartyQueue"] = value; }
		}
		public override int ThirdPartyTrunk
		{
			get		{ return properties.Contains("ThirdPartyTrunk") ? (int) properties["ThirdPartyTrunk"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["ThirdPartyTrunk"] = value; }
		}
		public override string ThisDN
		{
			get		{ return properties.Contains("ThisDN") ? (string) properties["ThisDN"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["ThisDN"] = value; }
		}
		public override DNRole ThisDNRole
		{
			get		{ return properties.Contains("ThisDNRole") ? (DNRole) properties["ThisDNRole"]: (DNRole)NullValues.GetDefault(typeof(DNRole)); ; }
			set		{ properties["ThisDNRole"] = value; }
		}
		public override string ThisQueue
		{
			get		{ return properties.Contains("ThisQueue") ? (string) properties["ThisQueue"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["ThisQueue"] = value; }
		}
		public override int ThisTrunk
		{
			get		{ return properties.Contains("ThisTrunk") ? (int) properties["ThisTrunk"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["ThisTrunk"] = value; }
		}
		public override int Timeout
		{
			get		{ return properties.Contains("Timeout") ? (int) properties["Timeout"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["Timeout"] = value; }
		}
		public override ConnectionId TransferConnID
		{
			// Last of the four connection-ID properties besides ConnID; like ConnID, it decodes on
			// first read.
			get		{ if(lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))  { lazyParser.Parse("TransferConnID"); }  return properties.Contains("TransferConnID") ? (ConnectionId) properties["TransferConnID"]: (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); ; }
			set		{ properties["TransferConnID"] = value; }
		}
		public override int TransferredNetworkCallID
		{
			get		{ return properties.Contains("TransferredNetworkCallID") ? (int) properties["TransferredNetworkCallID"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["TransferredNetworkCallID"] = value; }
		}
		public override int TransferredNetworkNodeID
		{
			get		{ return properties.Contains("TransferredNetworkNodeID") ? (int) properties["TransferredNetworkNodeID"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["TransferredNetworkNodeID"] = value; }
		}
		public override KeyValueCollection TreatmentParameters
		{
			// Decodes on first read like the other key-value attributes. A value assigned earlier
			// through the setter or the indexer takes priority over the raw one.
			get		{ if(lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))  { lazyParser.Parse("TreatmentParameters"); }  return properties.Contains("TreatmentParameters") ? (KeyValueCollection) properties["TreatmentParameters"]: (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); ; }
			set		{ properties["TreatmentParameters"] = value; }
		}
		public override TreatmentType TreatmentType
		{
			get		{ return properties.Contains("TreatmentType") ? (TreatmentType) properties["TreatmentType"]: (TreatmentType)NullValues.GetDefault(typeof(TreatmentType)); ; }
			set		{ properties["TreatmentType"] = value; }
		}
		public override KeyValueCollection UserData
		{
			// Once a value is in the store, later reads return that same object without decoding
			// again, so changes made to the returned collection stay visible through this
			// property.
			get		{ if(lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))  { lazyParser.Parse("UserData"); }  return properties.Contains("UserData") ? (KeyValueCollection) properties["UserData"]: (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); ; }
			set		{ properties["UserData"] = value; }
		}
		public override int UserEvent
		{
			get		{ return properties.Contains("UserEvent") ? (int) properties["UserEvent"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["UserEvent"] = value; }
		}
		public override int XReferenceID
		{
			get		{ return properties.Contains("XReferenceID") ? (int) properties["XReferenceID"]: (int)NullValues.GetDefault(typeof(int)); ; }
			set		{ properties["XReferenceID"] = value; }
		}
		public override string CallUuid
		{
			get		{ return properties.Contains("CallUuid") ? (string) properties["CallUuid"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["CallUuid"] = value; }
		}
		public override string NewCallUuid
		{
			get		{ return properties.Contains("NewCallUuid") ? (string) properties["NewCallUuid"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["NewCallUuid"] = value; }
		}
		public override string OriginalCallUuid
		{
			get		{ return properties.Contains("OriginalCallUuid") ? (string) properties["OriginalCallUuid"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["OriginalCallUuid"] = value; }
		}
		public override string PartyUuid
		{
			get		{ return properties.Contains("PartyUuid") ? (string) properties["PartyUuid"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["PartyUuid"] = value; }
		}
		public override string RefCallUuid
		{
			get		{ return properties.Contains("RefCallUuid") ? (string) properties["RefCallUuid"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["RefCallUuid"] = value; }
		}
		public override Reliability Reliability
		{
			get		{ return properties.Contains("Reliability") ? (Reliability) properties["Reliability"]: (Reliability)NullValues.GetDefault(typeof(Reliability)); ; }
			set		{ properties["Reliability"] = value; }
		}
		public override long ServerStartTime
		{
			get		{ return properties.Contains("ServerStartTime") ? (long) properties["ServerStartTime"]: (long)NullValues.GetDefault(typeof(long)); ; }
			set		{ properties["ServerStartTime"] = value; }
		}
		public override long EventSequenceNumber
		{
			get		{ return properties.Contains("EventSequenceNumber") ? (long) properties["EventSequenceNumber"]: (long)NullValues.GetDefault(typeof(long)); ; }
			set		{ properties["EventSequenceNumber"] = value; }
		}
		public override MediaType MediaType
		{
			get		{ return properties.Contains("MediaType") ? (MediaType) properties["MediaType"]: (MediaType)NullValues.GetDefault(typeof(MediaType)); ; }
			set		{ properties["MediaType"] = value; }
		}
		public override CallType LocalCallType
		{
			get		{ return properties.Contains("LocalCallType") ? (CallType) properties["LocalCallType"]: (CallType)NullValues.GetDefault(typeof(CallType)); ; }
			set		{ properties["LocalCallType"] = value; }
		}
		public override CallType PropagatedCallType
		{
			get		{ return properties.Contains("PropagatedCallType") ? (CallType) properties["PropagatedCallType"]: (CallType)NullValues.GetDefault(typeof(CallType)); ; }
			set		{ properties["PropagatedCallType"] = value; }
		}
		public override string SubscriptionID
		{
			get		{ return properties.Contains("SubscriptionID") ? (string) properties["SubscriptionID"]: (string)NullValues.GetDefault(typeof(string)); ; }
			set		{ properties["SubscriptionID"] = value; }
		}
		public override CallHistoryInfo CallHistory
		{
			// This getter and the Time getter never call the parser; for these two names only the
			// indexer getter would.
			get		{ return properties.Contains("CallHistory") ? (CallHistoryInfo) properties["CallHistory"]: (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo)); ; }
			set		{ properties["CallHistory"] = value; }
		}
		public override TimeStamp Time
		{
			// Of the constructors, only the TimeStamp one and the full one set this. The
			// parameterless constructor leaves it at the NullValues default.
			get		{ return properties.Contains("Time") ? (TimeStamp) properties["Time"]: (TimeStamp)NullValues.GetDefault(typeof(TimeStamp)); ; }
			set		{ properties["Time"] = value; }
		}
    	/// <summary>
    	/// Hands out the live store, not a copy. Writes through it skip the casts the typed setters
    	/// and indexer apply. Removing a key makes its getter fall back to the default, or to lazy
    	/// decoding if the parser still holds it.
    	/// </summary>
    	public IDictionary Properties {
			get { return properties; }
		}

		/// <summary>
		/// Returns the shared static table itself, so a change made through it is seen by every
		/// instance of this class.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}


		/// <summary>
		/// Explicit implementation, reachable only through an IEndpointSupport reference.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			// Writes the inherited end_point field.
			set { end_point = value; }
            // Reads the inherited Endpoint property rather than the field directly.
            get { return base.Endpoint; }
		}

		/// <summary>
		/// Stores the description in the inherited protocolDescr field. There is no check, so null
		/// is accepted as is.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

        /// <summary>
        /// Overwrites the inherited protId field with the given number, without validation.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        #endregion

        #region Packagers

        public IList CustomPackagers
        {
            get
            {
                return packagers;
            }
        }
        
        #endregion
		#region Reference Properties

		/// <summary>
		/// Gives the reference number as a boxed int, or null when no ReferenceID key is stored.
		/// Example: after the full constructor it returns null; after UpdateReference(42) it
		/// returns 42.
		/// </summary>
		public object RetrieveReference()
		{
			// Testing the key rather than the value means a stored ReferenceID equal to the type
			// default is still returned and not treated as missing.
			if (!properties.Contains("ReferenceID"))
			{
				return null;
			}
			// Reads through the typed getter, which unboxes the stored int; the result is boxed
			// again because the method returns object.
			return ReferenceID;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves any stored ReferenceID untouched instead of clearing it.
			if (reference == null)
			{
				return;
			}
			// Unboxing needs a boxed int, so passing 42L or a string throws InvalidCastException.
			// The value goes through the typed setter, so RetrieveReference returns it afterwards.
			ReferenceID = (int) reference;
		}
		#endregion
        #region Object operate
		/// <summary>
		/// Name-based access for generic code. Reads go through the store and then the parser, for
		/// any name. Writes accept only the wire attribute names listed below and cast the value to
		/// the matching property type.
		/// </summary>
		public override object this[string name]
		{
		  get
		  {
             // A stored key wins even if its value is null, so an assigned or decoded value is
             // never replaced by a fresh parse.
             if(properties.Contains(name))
		      {
		        return properties[name];
		      }
        		      // Unlike the typed getters, this decodes any name the parser reports, not
        		      // only the ten codec-backed ones.
        		      if(lazyParser.HasAttribute(name))
		      {
		        lazyParser.Parse(name);
		      }
		      // HybridDictionary returns null for a missing key. An unknown name, or one Parse did
		      // not store, therefore reads as null here, not as the NullValues default a typed
		      // getter would give.
		      return properties[name];
		  }
    		// Compares the name with each known attribute in declaration order and stops at the
    		// first match, so a late name such as SubscriptionID passes every earlier comparison.
    		// The match is case-sensitive, so "callid" matches nothing. A name that matches no
    		// branch, including CallHistory and Time, returns without storing anything.
    		set
		  {
      		    if( 0 == string.Compare(name, "AccessNumber") )
		    {
                // The cast checks the argument type before anything is stored. A non-string value
                // throws InvalidCastException and nothing is written; null is stored and later
                // read back as null.
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "AddressInfoStatus") )
		    {
                // Unboxing to int requires an exact boxed int. A boxed long or short throws
                // InvalidCastException, and null throws NullReferenceException; either way the
                // store keeps its previous value.
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "AddressInfoType") )
		    {
                properties[name] = (AddressInfoType) value;
		        return;

            }
		    if( 0 == string.Compare(name, "AddressType") )
		    {
                properties[name] = (AddressType) value;
		        return;

            }
		    if( 0 == string.Compare(name, "AgentID") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "AgentWorkMode") )
		    {
                properties[name] = (AgentWorkMode) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ANI") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ApplicationName") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "CallID") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "CallInfoType") )
		    {
                properties[name] = (CallInfoType) value;
		        return;

            }
		    if( 0 == string.Compare(name, "CallState") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "CallType") )
		    {
                properties[name] = (CallType) value;
		        return;

            }
		    if( 0 == string.Compare(name, "Capabilities") )
		    {
                // Assigning Capabilities here stores a decoded EventMask, so the typed getter no
                // longer consults the parser for it.
                properties[name] = (EventMask) value;
		        return;

            }
		    if( 0 == string.Compare(name, "Cause") )
		    {
                properties[name] = (Cause) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ClientID") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "CollectedDigits") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ConnID") )
		    {
                properties[name] = (ConnectionId) value;
		        return;

            }
		    if( 0 == string.Compare(name, "CustomerID") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "DNIS") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ErrorCode") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ErrorMessage") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "Extensions") )
		    {
                // Key-value attributes must already be KeyValueCollection instances; any other
                // object throws InvalidCastException before the store changes.
                properties[name] = (KeyValueCollection) value;
		        return;

            }
		    if( 0 == string.Compare(name, "FileHandle") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "FirstTransferConnID") )
		    {
                properties[name] = (ConnectionId) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ForwardMode") )
		    {
                properties[name] = (ForwardMode) value;
		        return;

            }
		    if( 0 == string.Compare(name, "HomeLocation") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "LastCollectedDigit") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "LastTransferConnID") )
		    {
                properties[name] = (ConnectionId) value;
		        return;

            }
		    if( 0 == string.Compare(name, "Location") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "LocationInfoType") )
		    {
                properties[name] = (LocationInfoType) value;
		        return;

            }
		    if( 0 == string.Compare(name, "MakeCallType") )
		    {
                properties[name] = (MakeCallType) value;
		        return;

            }
		    if( 0 == string.Compare(name, "MonitorNextCallType") )
		    {
                properties[name] = (MonitorNextCallType) value;
		        return;

            }
		    if( 0 == string.Compare(name, "NetworkCallID") )
		    {
                // NetworkCallID is one of three long-typed attributes, with ServerStartTime and
                // EventSequenceNumber. this["NetworkCallID"] = 5 throws, while 5L is stored.
                properties[name] = (long) value;
		        return;

            }
		    if( 0 == string.Compare(name, "NetworkCallState") )
		    {
                properties[name] = (NetworkCallState) value;
		        return;

            }
		    if( 0 == string.Compare(name, "NetworkDestDN") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "NetworkDestState") )
		    {
                properties[name] = (NetworkDestState) value;
		        return;

            }
		    if( 0 == string.Compare(name, "NetworkNodeID") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "NetworkOrigDN") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "NetworkPartyRole") )
		    {
                properties[name] = (NetworkPartyRole) value;
		        return;

            }
		    if( 0 == string.Compare(name, "OtherDN") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "OtherDNRole") )
		    {
                properties[name] = (DNRole) value;
		        return;

            }
		    if( 0 == string.Compare(name, "OtherQueue") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "OtherTrunk") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "Place") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "PreviousConnID") )
		    {
                properties[name] = (ConnectionId) value;
		        return;

            }
		    if( 0 == string.Compare(name, "PrivateMsgID") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "Reasons") )
		    {
                properties[name] = (KeyValueCollection) value;
		        return;

            }
		    if( 0 == string.Compare(name, "RemoteDN") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ReferenceID") )
		    {
                // ReferenceID can be set here as well as through UpdateReference. Both leave the
                // key present, so RetrieveReference stops returning null.
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "RegistrationCode") )
		    {
                properties[name] = (ServerRole) value;
		        return;

            }
		    if( 0 == string.Compare(name, "RouteType") )
		    {
                properties[name] = (RouteType) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ServerRole") )
		    {
                properties[name] = (ServerRole) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ServerVersion") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ServerXCapabilities") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "SessionID") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ThirdPartyDN") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ThirdPartyDNRole") )
		    {
                properties[name] = (DNRole) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ThirdPartyQueue") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ThirdPartyTrunk") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ThisDN") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ThisDNRole") )
		    {
                properties[name] = (DNRole) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ThisQueue") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ThisTrunk") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "Timeout") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "TransferConnID") )
		    {
                properties[name] = (ConnectionId) value;
		        return;

            }
		    if( 0 == string.Compare(name, "TransferredNetworkCallID") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "TransferredNetworkNodeID") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "TreatmentParameters") )
		    {
                properties[name] = (KeyValueCollection) value;
		        return;

            }
		    if( 0 == string.Compare(name, "TreatmentType") )
		    {
                properties[name] = (TreatmentType) value;
		        return;

            }
		    if( 0 == string.Compare(name, "UserData") )
		    {
                properties[name] = (KeyValueCollection) value;
		        return;

            }
		    if( 0 == string.Compare(name, "UserEvent") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "XReferenceID") )
		    {
                properties[name] = (int) value;
		        return;

            }
		    if( 0 == string.Compare(name, "CallUuid") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "NewCallUuid") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "OriginalCallUuid") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "PartyUuid") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "RefCallUuid") )
		    {
                properties[name] = (string) value;
		        return;

            }
		    if( 0 == string.Compare(name, "Reliability") )
		    {
                properties[name] = (Reliability) value;
		        return;

            }
		    if( 0 == string.Compare(name, "ServerStartTime") )
		    {
                // ServerStartTime and EventSequenceNumber likewise need a boxed long; an int
                // literal throws here.
                properties[name] = (long) value;
		        return;

            }
		    if( 0 == string.Compare(name, "EventSequenceNumber") )
		    {
                properties[name] = (long) value;
		        return;

            }
		    if( 0 == string.Compare(name, "MediaType") )
		    {
                properties[name] = (MediaType) value;
		        return;

            }
		    if( 0 == string.Compare(name, "LocalCallType") )
		    {
                properties[name] = (CallType) value;
		        return;

            }
		    if( 0 == string.Compare(name, "PropagatedCallType") )
		    {
                properties[name] = (CallType) value;
		        return;

            }
		    // Last branch; a name that gets past it was not recognised, and the setter ends
		    // without a change.
		    if( 0 == string.Compare(name, "SubscriptionID") )
		    {
                properties[name] = (string) value;
		        return;

            }
        		}
		}

		/// <summary>
		/// True when a value is stored or the parser still holds the raw attribute, so it can be
		/// true while Properties lacks the key. Asking does not trigger decoding.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
        #endregion
		#region Dump methods

		/// <summary>
		/// Passes this event and both flags unchanged to the shared helper, which decides what hide
		/// and truncate do to the text.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}
}
