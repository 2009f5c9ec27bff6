/*
 * Holds one listen-reconnected T-Server event as a name-keyed property bag, where every typed
 * property reads and writes the same per-instance HybridDictionary under its attribute name. A
 * static table, built once in the type initializer, maps each name to an AttributeInfo that
 * records the .NET type, the wire attribute name, a code string and flags; IDataSupport exposes
 * this table together with the live bag. Ten attributes whose table entries name a codec are
 * decoded on demand: their getters, the string indexer and Contains all consult the
 * CodecLazyParser created in the parameterless constructor, which every other constructor chains
 * to. Endpoint, protocol description and protocol id are written to inherited fields through the
 * interface members, and ReferenceID also serves as the IReferenceable reference.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using ToStringHelper = Torravan.Platform.Commons.Protocols.Internal.ToStringHelper;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Marked serializable. The instance fields declared here are the property bag, the lazy parser
	/// and the packagers list. attrsInfo is static, so it is not carried per instance; the type
	/// initializer rebuilds it instead.
	/// </summary>
	[Serializable]
	internal sealed class EventListenReconnectedData : EventListenReconnected, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by every instance and filled once by the static constructor, using the same key
		/// strings as properties. Hashtable keys are case-sensitive, so each name must match its
		/// properties key exactly. AttrsInfo returns this very table rather than a copy, so a
		/// change made through it is seen by all instances.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();

		/// <summary>
		/// Readonly and bound to this instance in the parameterless constructor, so an event keeps
		/// the same parser for its lifetime. Lazy getters call HasAttribute to ask whether an
		/// attribute is still held undecoded, call Parse if so, and then read properties again.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Exposes the parser that the lazy getters, the indexer getter and Contains rely on;
		/// callers can inspect it without going through the typed properties.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		/// <summary>
		/// Passes the enum type and the raw integer straight to TServerEnumDescription, so the text
		/// comes entirely from that helper and nothing is cached here.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Per-instance store for every attribute value, keyed by attribute name. HybridDictionary
		/// uses a small list at low counts and switches to a hashtable as it grows. Its indexer
		/// returns null for a missing key, which the indexer getter relies on. Typed getters test
		/// whether the key is present, not whether its value is non-null.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Starts with an empty bag, so each typed getter returns its NullValues default until a
		/// value is set or a lazy attribute is decoded into properties.
		/// </summary>
		public EventListenReconnectedData()
			: base()
		{
			// Both other constructors reach this line through this(), so lazyParser is set before
			// any getter can run and is never null.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores every argument under its attribute name, nulls included. Because the keys then
		/// exist, each typed getter returns the stored value, and the lazy getters skip parsing.
		/// For example, with userData passed as null, UserData returns null even if the parser
		/// holds that attribute. ReferenceID is not a parameter, so it stays absent until set
		/// through its property, the indexer or UpdateReference.
		/// </summary>
		public EventListenReconnectedData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time) : this()
		{
			// These key strings must match the getters, the indexer branches and the attrsInfo
			// keys exactly; a key that differs by one letter stores a value that no typed getter
			// reads.
			properties["AccessNumber"] = accessNumber;
			// Value-type arguments are boxed as their declared type here (int for
			// AddressInfoStatus), which is exactly what the matching getter's unbox expects.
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
			// The ConnectionId is stored as is; once this key exists, ConnID no longer consults
			// the lazy parser.
			properties["ConnID"] = connID;
			properties["CustomerID"] = customerID;
			properties["DNIS"] = dNIS;
			properties["ErrorCode"] = errorCode;
			properties["ErrorMessage"] = errorMessage;
			// The collection reference itself is stored, not a copy, so later changes the caller
			// makes to that KeyValueCollection are visible through Extensions.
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
			// NetworkCallID is boxed as long, while TransferredNetworkCallID further down is boxed
			// as int; the two are kept under separate keys and never converted into each other.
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
            // RegistrationCode has the same ServerRole type as ServerRole but lives under its own
            // key, so the two values are independent.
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
			// UserData is stored by reference like the other KeyValueCollection arguments, which
			// prevents lazy decoding for this key afterwards.
			properties["UserData"] = userData;
			properties["UserEvent"] = userEvent;
			properties["XReferenceID"] = xReferenceID;
			properties["CallUuid"] = callUuid;
			properties["NewCallUuid"] = newCallUuid;
			properties["OriginalCallUuid"] = originalCallUuid;
			properties["PartyUuid"] = partyUuid;
			properties["RefCallUuid"] = refCallUuid;
			properties["Reliability"] = reliability;
			// ServerStartTime and EventSequenceNumber are both boxed as long; the getters unbox
			// with (long), so the two must stay long here.
			properties["ServerStartTime"] = serverStartTime;
			properties["EventSequenceNumber"] = eventSequenceNumber;
			properties["MediaType"] = mediaType;
			properties["LocalCallType"] = localCallType;
			properties["PropagatedCallType"] = propagatedCallType;
			properties["SubscriptionID"] = subscriptionID;
			// CallHistory and Time are stored the same way as the rest, even though their
			// attrsInfo entries use the shorter AttributeInfo form.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
		}

		/// <summary>
		/// Runs once, before the type is first used. Each entry records the value type, the wire
		/// attribute name, a code string and boolean flags. Entries built as CodecAttributeInfo
		/// also name a codec: EventMaskCodec for Capabilities, ConnectionIdCodec for the five
		/// ConnectionId attributes and KeyValueCodec for the four KeyValueCollection ones.
		/// </summary>
		static EventListenReconnectedData()
		{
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
			// The getters for exactly these ten codec-backed names consult the lazy parser, and no
			// plain getter does. A new codec entry therefore also needs the HasAttribute/Parse
			// check in its getter if it should decode on first read.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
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
			// ReferenceID has a table entry, a property and an indexer branch, but no constructor
			// parameter. Its value backs RetrieveReference and UpdateReference.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
            // The type recorded for RegistrationCode is ServerRole, matching its property and its
            // indexer cast.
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
			// LocalCallType and PropagatedCallType reuse the CallType enum, so any CallType value
			// can be stored in either key.
			attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time use the five-argument AttributeInfo form with an empty code
			// string; every other entry uses seven arguments and a non-empty code.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Stores only Time. Every other attribute stays absent, so it reads as its NullValues
		/// default or, for the ten codec-backed names, decodes lazily on first read.
		/// </summary>
		public EventListenReconnectedData(TimeStamp time) : this()
		{
			properties["Time"] = time;
		}

		/// <summary>
		/// AccessNumber
		/// </summary>
		public override string AccessNumber 
		{ 
			// Key presence decides the result: a stored null string is returned as null, and only
			// a missing key falls through to whatever NullValues.GetDefault supplies for string.
			get 
			{
				if (properties.Contains("AccessNumber"))
				{
					return (string)properties["AccessNumber"];
				}
				return (string)NullValues.GetDefault(typeof(string)); 
			}
			set 
			{
				// The value is stored even when it is null, which makes the key present. The typed
				// setters cannot remove an attribute; only Properties.Remove can.
				properties["AccessNumber"] = value;
			} 
		}

		/// <summary>
		/// AddressInfoStatus
		/// </summary>
		public override int AddressInfoStatus 
		{ 
			// Unboxing with (int) requires a boxed int exactly. The constructor and setter
			// guarantee that, but a value written through Properties as a boxed long, such as 7L,
			// makes this cast throw InvalidCastException.
			get 
			{
				if (properties.Contains("AddressInfoStatus"))
				{
					return (int)properties["AddressInfoStatus"];
				}
				return (int)NullValues.GetDefault(typeof(int)); 
			}
			set 
			{
				properties["AddressInfoStatus"] = value;
			} 
		}

		/// <summary>
		/// AddressInfoType
		/// </summary>
		public override AddressInfoType AddressInfoType 
		{ 
			// Enum values are boxed as the enum type. The CLR also lets a boxed value of the
			// enum's underlying type unbox here, so a raw boxed int stored through Properties
			// still reads back.
			get 
			{
				if (properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType)properties["AddressInfoType"];
				}
				return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType)); 
			}
			set 
			{
				properties["AddressInfoType"] = value;
			} 
		}

		/// <summary>
		/// AddressType
		/// </summary>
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
			set 
			{
				properties["AddressType"] = value;
			} 
		}

		/// <summary>
		/// AgentID
		/// </summary>
		public override string AgentID 
		{ 
			// Same key-presence rule as AccessNumber; an empty string is stored and returned as
			// given, with no trimming or validation.
			get 
			{
				if (properties.Contains("AgentID"))
				{
					return (string)properties["AgentID"];
				}
				return (string)NullValues.GetDefault(typeof(string)); 
			}
			set 
			{
				properties["AgentID"] = value;
			} 
		}

		/// <summary>
		/// AgentWorkMode
		/// </summary>
		public override AgentWorkMode AgentWorkMode 
		{ 
			// Returns the stored AgentWorkMode exactly as set; no check is made that the value is
			// a defined member of the enum.
			get 
			{
				if (properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode)properties["AgentWorkMode"];
				}
				return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode)); 
			}
			set 
			{
				properties["AgentWorkMode"] = value;
			} 
		}

		/// <summary>
		/// ANI
		/// </summary>
		public override string ANI 
		{ 
			// A plain string attribute: it is never lazily decoded, so it reads only what the
			// constructor, the setter, the indexer or Properties put in.
			get 
			{
				if (properties.Contains("ANI"))
				{
					return (string)properties["ANI"];
				}
				return (string)NullValues.GetDefault(typeof(string)); 
			}
			set 
			{
				properties["ANI"] = value;
			} 
		}

		/// <summary>
		/// ApplicationName
		/// </summary>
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
			set 
			{
				properties["ApplicationName"] = value;
			} 
		}

		/// <summary>
		/// CallID
		/// </summary>
		public override int CallID 
		{ 
			// CallID is read directly from the bag. The indexer returns null for the same absent
			// key, while this getter returns a default.
			get 
			{
				if (properties.Contains("CallID"))
				{
					return (int)properties["CallID"];
				}
				return (int)NullValues.GetDefault(typeof(int)); 
			}
			set 
			{
				properties["CallID"] = value;
			} 
		}

		/// <summary>
		/// CallInfoType
		/// </summary>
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
			set 
			{
				properties["CallInfoType"] = value;
			} 
		}

		/// <summary>
		/// CallState
		/// </summary>
		public override int CallState 
		{ 
			// CallState is held as a plain int rather than an enum, so any integer set is returned
			// unchanged.
			get 
			{
				if (properties.Contains("CallState"))
				{
					return (int)properties["CallState"];
				}
				return (int)NullValues.GetDefault(typeof(int)); 
			}
			set 
			{
				properties["CallState"] = value;
			} 
		}

		/// <summary>
		/// CallType
		/// </summary>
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
			set 
			{
				properties["CallType"] = value;
			} 
		}

		/// <summary>
		/// Capabilities
		/// </summary>
		public override EventMask Capabilities 
		{ 
			// Decodes on first read. If the parser still holds Capabilities and nothing is stored
			// yet, Parse is called and the bag is checked again. Once a value is stored, whether
			// by parsing or by the setter, the parser is not asked again, so a value set before
			// the first read takes precedence over the undecoded one.
			get 
			{
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					// The result is read back from properties below, not taken from Parse. If
					// parsing leaves no entry, the NullValues default for EventMask is returned.
					lazyParser.Parse("Capabilities");
				}
				if (properties.Contains("Capabilities"))
				{
					return (EventMask)properties["Capabilities"];
				}
				return (EventMask)NullValues.GetDefault(typeof(EventMask)); 
			}
			set 
			{
				// Setting stores the value directly and never touches the parser. Contains reports
				// true for this name either way.
				properties["Capabilities"] = value;
			} 
		}

		/// <summary>
		/// Cause
		/// </summary>
		public override Cause Cause 
		{ 
			// Cause is a plain enum attribute with no lazy step, so reading it never triggers
			// parsing of other attributes.
			get 
			{
				if (properties.Contains("Cause"))
				{
					return (Cause)properties["Cause"];
				}
				return (Cause)NullValues.GetDefault(typeof(Cause)); 
			}
			set 
			{
				properties["Cause"] = value;
			} 
		}

		/// <summary>
		/// ClientID
		/// </summary>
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
			set 
			{
				properties["ClientID"] = value;
			} 
		}

		/// <summary>
		/// CollectedDigits
		/// </summary>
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
			set 
			{
				properties["CollectedDigits"] = value;
			} 
		}

		/// <summary>
		/// ConnID
		/// </summary>
		public override ConnectionId ConnID 
		{ 
			// Follows the same lazy path as Capabilities; its attrsInfo entry names
			// ConnectionIdCodec.
			get 
			{
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
				{
					return (ConnectionId)properties["ConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			}
			set 
			{
				// Assigning before the first read means Parse is never called for ConnID, because
				// the stored key short-circuits the HasAttribute check.
				properties["ConnID"] = value;
			} 
		}

		/// <summary>
		/// CustomerID
		/// </summary>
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
			set 
			{
				properties["CustomerID"] = value;
			} 
		}

		/// <summary>
		/// DNIS
		/// </summary>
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
			set 
			{
				properties["DNIS"] = value;
			} 
		}

		/// <summary>
		/// ErrorCode
		/// </summary>
		public override int ErrorCode 
		{ 
			get 
			{
				// ErrorCode and ErrorMessage are kept under separate keys; setting one does not
				// clear or derive the other.
				if (properties.Contains("ErrorCode"))
				{
					return (int)properties["ErrorCode"];
				}
				return (int)NullValues.GetDefault(typeof(int)); 
			}
			set 
			{
				properties["ErrorCode"] = value;
			} 
		}

		/// <summary>
		/// ErrorMessage
		/// </summary>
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
			set 
			{
				properties["ErrorMessage"] = value;
			} 
		}

		/// <summary>
		/// Extensions
		/// </summary>
		public override KeyValueCollection Extensions 
		{ 
			// Returns the stored collection itself, so a caller who adds keys to it changes this
			// event's Extensions in place.
			get 
			{
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
				{
					return (KeyValueCollection)properties["Extensions"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			}
			set 
			{
				properties["Extensions"] = value;
			} 
		}

		/// <summary>
		/// FileHandle
		/// </summary>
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
			set 
			{
				properties["FileHandle"] = value;
			} 
		}

		/// <summary>
		/// FirstTransferConnID
		/// </summary>
		public override ConnectionId FirstTransferConnID 
		{ 
			// Lazy like ConnID. After the first successful read the decoded ConnectionId stays in
			// properties, so repeated reads cost only a dictionary lookup.
			get 
			{
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				if (properties.Contains("FirstTransferConnID"))
				{
					return (ConnectionId)properties["FirstTransferConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			}
			set 
			{
				properties["FirstTransferConnID"] = value;
			} 
		}

		/// <summary>
		/// ForwardMode
		/// </summary>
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
			set 
			{
				properties["ForwardMode"] = value;
			} 
		}

		/// <summary>
		/// HomeLocation
		/// </summary>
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
			set 
			{
				properties["HomeLocation"] = value;
			} 
		}

		/// <summary>
		/// LastCollectedDigit
		/// </summary>
		public override int LastCollectedDigit 
		{ 
			get 
			{
				// LastCollectedDigit is an int attribute separate from the CollectedDigits string;
				// neither is computed from the other.
				if (properties.Contains("LastCollectedDigit"))
				{
					return (int)properties["LastCollectedDigit"];
				}
				return (int)NullValues.GetDefault(typeof(int)); 
			}
			set 
			{
				properties["LastCollectedDigit"] = value;
			} 
		}

		/// <summary>
		/// LastTransferConnID
		/// </summary>
		public override ConnectionId LastTransferConnID 
		{ 
			get 
			{
				// Lazy ConnectionId attribute; HasAttribute is checked before the bag, but both
				// conditions must hold before Parse runs.
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if (properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId)properties["LastTransferConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			}
			set 
			{
				properties["LastTransferConnID"] = value;
			} 
		}

		/// <summary>
		/// Location
		/// </summary>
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
			set 
			{
				properties["Location"] = value;
			} 
		}

		/// <summary>
		/// LocationInfoType
		/// </summary>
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
			set 
			{
				properties["LocationInfoType"] = value;
			} 
		}

		/// <summary>
		/// MakeCallType
		/// </summary>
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
			set 
			{
				properties["MakeCallType"] = value;
			} 
		}

		/// <summary>
		/// MonitorNextCallType
		/// </summary>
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
			set 
			{
				properties["MonitorNextCallType"] = value;
			} 
		}

		/// <summary>
		/// NetworkCallID
		/// </summary>
		public override long NetworkCallID 
		{ 
			// NetworkCallID is stored as a boxed long. The constructor and setter box a long,
			// which is what this unbox expects; an int boxed through Properties would throw here.
			get 
			{
				if (properties.Contains("NetworkCallID"))
				{
					return (long)properties["NetworkCallID"];
				}
				return (long)NullValues.GetDefault(typeof(long)); 
			}
			set 
			{
				properties["NetworkCallID"] = value;
			} 
		}

		/// <summary>
		/// NetworkCallState
		/// </summary>
		public override NetworkCallState NetworkCallState 
		{ 
			// Network enums such as NetworkCallState are stored and returned unchanged, with no
			// lazy decoding.
			get 
			{
				if (properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState)properties["NetworkCallState"];
				}
				return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState)); 
			}
			set 
			{
				properties["NetworkCallState"] = value;
			} 
		}

		/// <summary>
		/// NetworkDestDN
		/// </summary>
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
			set 
			{
				properties["NetworkDestDN"] = value;
			} 
		}

		/// <summary>
		/// NetworkDestState
		/// </summary>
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
			set 
			{
				properties["NetworkDestState"] = value;
			} 
		}

		/// <summary>
		/// NetworkNodeID
		/// </summary>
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
			set 
			{
				properties["NetworkNodeID"] = value;
			} 
		}

		/// <summary>
		/// NetworkOrigDN
		/// </summary>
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
			set 
			{
				properties["NetworkOrigDN"] = value;
			} 
		}

		/// <summary>
		/// NetworkPartyRole
		/// </summary>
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
			set 
			{
				properties["NetworkPartyRole"] = value;
			} 
		}

		/// <summary>
		/// OtherDN
		/// </summary>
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
			set 
			{
				properties["OtherDN"] = value;
			} 
		}

		/// <summary>
		/// OtherDNRole
		/// </summary>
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
			set 
			{
				properties["OtherDNRole"] = value;
			} 
		}

		/// <summary>
		/// OtherQueue
		/// </summary>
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
			set 
			{
				properties["OtherQueue"] = value;
			} 
		}

		/// <summary>
		/// OtherTrunk
		/// </summary>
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
			set 
			{
				properties["OtherTrunk"] = value;
			} 
		}

		/// <summary>
		/// Place
		/// </summary>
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
			set 
			{
				properties["Place"] = value;
			} 
		}

		/// <summary>
		/// PreviousConnID
		/// </summary>
		public override ConnectionId PreviousConnID 
		{ 
			get 
			{
				// Lazy decode for PreviousConnID follows the same check, parse, re-read order; the
				// order matters because the second Contains test is what picks up the parsed
				// value.
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if (properties.Contains("PreviousConnID"))
				{
					return (ConnectionId)properties["PreviousConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			}
			set 
			{
				properties["PreviousConnID"] = value;
			} 
		}

		/// <summary>
		/// PrivateMsgID
		/// </summary>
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
			set 
			{
				properties["PrivateMsgID"] = value;
			} 
		}

		/// <summary>
		/// Reasons
		/// </summary>
		public override KeyValueCollection Reasons 
		{ 
			get 
			{
				// Reasons is one of the four KeyValueCollection attributes decoded on demand. The
				// returned collection is the stored instance, not a copy.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
				{
					return (KeyValueCollection)properties["Reasons"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			}
			set 
			{
				properties["Reasons"] = value;
			} 
		}

		/// <summary>
		/// RemoteDN
		/// </summary>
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
			set 
			{
				properties["RemoteDN"] = value;
			} 
		}



		/// <summary>
		/// ReferenceID
		/// </summary>
		public override int ReferenceID 
		{ 
			// Returns the NullValues int default when ReferenceID is absent, whereas
			// RetrieveReference returns null in that case; the two differ only when the key is
			// missing.
			get 
			{
				if (properties.Contains("ReferenceID"))
				{
					return (int)properties["ReferenceID"];
				}
				return (int)NullValues.GetDefault(typeof(int)); 
			}
			set 
			{
				properties["ReferenceID"] = value;
			} 
		}

		/// <summary>
		/// RegistrationCode
		/// </summary>
		public override ServerRole RegistrationCode 
		{ 
			// Stored and read as ServerRole, independently of the ServerRole property's own key.
			get 
			{
				if (properties.Contains("RegistrationCode"))
				{
					return (ServerRole)properties["RegistrationCode"];
				}
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole)); 
			}
			set 
			{
				properties["RegistrationCode"] = value;
			} 
		}

		/// <summary>
		/// RouteType
		/// </summary>
		public override RouteType RouteType 
		{ 
			get 
			{
				// RouteType has no lazy step and no validation; the getter returns exactly the
				// enum value last stored.
				if (properties.Contains("RouteType"))
				{
					return (RouteType)properties["RouteType"];
				}
				return (RouteType)NullValues.GetDefault(typeof(RouteType)); 
			}
			set 
			{
				properties["RouteType"] = value;
			} 
		}

		/// <summary>
		/// ServerRole
		/// </summary>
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
			set 
			{
				properties["ServerRole"] = value;
			} 
		}

		/// <summary>
		/// ServerVersion
		/// </summary>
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
			set 
			{
				properties["ServerVersion"] = value;
			} 
		}

		/// <summary>
		/// ServerXCapabilities
		/// </summary>
		public override string ServerXCapabilities 
		{ 
			// ServerXCapabilities is a plain string and is unrelated to the EventMask-typed
			// Capabilities; neither is derived from the other.
			get 
			{
				if (properties.Contains("ServerXCapabilities"))
				{
					return (string)properties["ServerXCapabilities"];
				}
				return (string)NullValues.GetDefault(typeof(string)); 
			}
			set 
			{
				properties["ServerXCapabilities"] = value;
			} 
		}

		/// <summary>
		/// SessionID
		/// </summary>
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
			set 
			{
				properties["SessionID"] = value;
			} 
		}

		/// <summary>
		/// ThirdPartyDN
		/// </summary>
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
			set 
			{
				properties["ThirdPartyDN"] = value;
			} 
		}

		/// <summary>
		/// ThirdPartyDNRole
		/// </summary>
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
			set 
			{
				properties["ThirdPartyDNRole"] = value;
			} 
		}

		/// <summary>
		/// ThirdPartyQueue
		/// </summary>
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
			set 
			{
				properties["ThirdPartyQueue"] = value;
			} 
		}

		/// <summary>
		/// ThirdPartyTrunk
		/// </summary>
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
			set 
			{
				properties["ThirdPartyTrunk"] = value;
			} 
		}

		/// <summary>
		/// ThisDN
		/// </summary>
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
			set 
			{
				properties["ThisDN"] = value;
			} 
		}

		/// <summary>
		/// ThisDNRole
		/// </summary>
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
			set 
			{
				properties["ThisDNRole"] = value;
			} 
		}

		/// <summary>
		/// ThisQueue
		/// </summary>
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
			set 
			{
				properties["ThisQueue"] = value;
			} 
		}

		/// <summary>
		/// ThisTrunk
		/// </summary>
		public override int ThisTrunk 
		{ 
			get 
			{
				// ThisTrunk, like the other trunk values, is an int with no range check; negative
				// numbers are stored and returned as given.
				if (properties.Contains("ThisTrunk"))
				{
					return (int)properties["ThisTrunk"];
				}
				return (int)NullValues.GetDefault(typeof(int)); 
			}
			set 
			{
				properties["ThisTrunk"] = value;
			} 
		}

		/// <summary>
		/// Timeout
		/// </summary>
		public override int Timeout 
		{ 
			get 
			{
				// Timeout is stored as set; zero or negative values reach callers unchanged.
				if (properties.Contains("Timeout"))
				{
					return (int)properties["Timeout"];
				}
				return (int)NullValues.GetDefault(typeof(int)); 
			}
			set 
			{
				properties["Timeout"] = value;
			} 
		}

		/// <summary>
		/// TransferConnID
		/// </summary>
		public override ConnectionId TransferConnID 
		{ 
			get 
			{
				// Lazy decode as for the other ConnectionId attributes. The parser is consulted
				// only while the key is absent from the bag.
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				if (properties.Contains("TransferConnID"))
				{
					return (ConnectionId)properties["TransferConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			}
			set 
			{
				properties["TransferConnID"] = value;
			} 
		}

		/// <summary>
		/// TransferredNetworkCallID
		/// </summary>
		public override int TransferredNetworkCallID 
		{ 
			// Stored as int, unlike NetworkCallID which is long, so a boxed long put in through
			// Properties makes this cast throw.
			get 
			{
				if (properties.Contains("TransferredNetworkCallID"))
				{
					return (int)properties["TransferredNetworkCallID"];
				}
				return (int)NullValues.GetDefault(typeof(int)); 
			}
			set 
			{
				properties["TransferredNetworkCallID"] = value;
			} 
		}

		/// <summary>
		/// TransferredNetworkNodeID
		/// </summary>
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
			set 
			{
				properties["TransferredNetworkNodeID"] = value;
			} 
		}

		/// <summary>
		/// TreatmentParameters
		/// </summary>
		public override KeyValueCollection TreatmentParameters 
		{ 
			get 
			{
				// TreatmentParameters decodes lazily; TreatmentType below never does, so the two
				// can be read in either order.
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				if (properties.Contains("TreatmentParameters"))
				{
					return (KeyValueCollection)properties["TreatmentParameters"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			}
			set 
			{
				properties["TreatmentParameters"] = value;
			} 
		}

		/// <summary>
		/// TreatmentType
		/// </summary>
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
			set 
			{
				properties["TreatmentType"] = value;
			} 
		}

		/// <summary>
		/// UserData
		/// </summary>
		public override KeyValueCollection UserData 
		{ 
			get 
			{
				// UserData decodes on first read when the parser holds it. After that, edits to
				// the returned collection affect this event directly.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
				{
					return (KeyValueCollection)properties["UserData"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			}
			set 
			{
				properties["UserData"] = value;
			} 
		}

		/// <summary>
		/// UserEvent
		/// </summary>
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
			set 
			{
				properties["UserEvent"] = value;
			} 
		}

		/// <summary>
		/// XReferenceID
		/// </summary>
		public override int XReferenceID 
		{ 
			get 
			{
				// XReferenceID is a separate int key from ReferenceID; only ReferenceID is used by
				// the IReferenceable methods.
				if (properties.Contains("XReferenceID"))
				{
					return (int)properties["XReferenceID"];
				}
				return (int)NullValues.GetDefault(typeof(int)); 
			}
			set 
			{
				properties["XReferenceID"] = value;
			} 
		}

		/// <summary>
		/// CallUuid
		/// </summary>
		public override string CallUuid 
		{ 
			get 
			{
				// The Uuid attributes are plain strings held under separate keys; no check links
				// CallUuid, NewCallUuid, OriginalCallUuid or RefCallUuid.
				if (properties.Contains("CallUuid"))
				{
					return (string)properties["CallUuid"];
				}
				return (string)NullValues.GetDefault(typeof(string)); 
			}
			set 
			{
				properties["CallUuid"] = value;
			} 
		}

		/// <summary>
		/// NewCallUuid
		/// </summary>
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
			set 
			{
				properties["NewCallUuid"] = value;
			} 
		}

		/// <summary>
		/// OriginalCallUuid
		/// </summary>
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
			set 
			{
				properties["OriginalCallUuid"] = value;
			} 
		}

		/// <summary>
		/// PartyUuid
		/// </summary>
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
			set 
			{
				properties["PartyUuid"] = value;
			} 
		}

		/// <summary>
		/// RefCallUuid
		/// </summary>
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
			set 
			{
				properties["RefCallUuid"] = value;
			} 
		}

		/// <summary>
		/// Reliability
		/// </summary>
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
			set 
			{
				properties["Reliability"] = value;
			} 
		}

		/// <summary>
		/// ServerStartTime
		/// </summary>
		public override long ServerStartTime 
		{ 
			get 
			{
				// ServerStartTime is a long with no unit conversion here; whatever the caller or
				// decoder stored is returned as is.
				if (properties.Contains("ServerStartTime"))
				{
					return (long)properties["ServerStartTime"];
				}
				return (long)NullValues.GetDefault(typeof(long)); 
			}
			set 
			{
				properties["ServerStartTime"] = value;
			} 
		}

		/// <summary>
		/// EventSequenceNumber
		/// </summary>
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
			set 
			{
				properties["EventSequenceNumber"] = value;
			} 
		}

		/// <summary>
		/// MediaType
		/// </summary>
		public override MediaType MediaType 
		{ 
			get 
			{
				// MediaType is a plain enum attribute read straight from the bag.
				if (properties.Contains("MediaType"))
				{
					return (MediaType)properties["MediaType"];
				}
				return (MediaType)NullValues.GetDefault(typeof(MediaType)); 
			}
			set 
			{
				properties["MediaType"] = value;
			} 
		}

		/// <summary>
		/// LocalCallType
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
			set 
			{
				properties["LocalCallType"] = value;
			} 
		}

		/// <summary>
		/// PropagatedCallType
		/// </summary>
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
			set 
			{
				properties["PropagatedCallType"] = value;
			} 
		}

		/// <summary>
		/// SubscriptionID
		/// </summary>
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
			set 
			{
				properties["SubscriptionID"] = value;
			} 
		}

		/// <summary>
		/// CallHistory
		/// </summary>
		public override CallHistoryInfo CallHistory 
		{ 
			// CallHistory has no lazy check and no branch in the indexer setter, so it can be set
			// only through this property, the constructor or Properties.
			get 
			{
				if (properties.Contains("CallHistory"))
				{
					return (CallHistoryInfo)properties["CallHistory"];
				}
				return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo)); 
			}
			set 
			{
				properties["CallHistory"] = value;
			} 
		}

		/// <summary>
		/// Time
		/// </summary>
		public override TimeStamp Time 
		{ 
			// Time is also absent from the indexer setter, so this["Time"] = x stores nothing; use
			// this property or the TimeStamp constructor.
			get 
			{
				if (properties.Contains("Time"))
				{
					return (TimeStamp)properties["Time"];
				}
				return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp)); 
			}
			set 
			{
				properties["Time"] = value;
			} 
		}

		#region IDataSupport Members

		/// <summary>
		/// Returns the live dictionary, not a copy. Entries written through it bypass the casts in
		/// the setters and the indexer, and removing a key makes the typed getter fall back to its
		/// default or to lazy parsing.
		/// </summary>
		public IDictionary Properties 
		{
			get { return properties; }
		}

		/// <summary>
		/// Returns the shared static table, so its contents are the same for every instance.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#endregion

		#region IEndpointSupport Members

		/// <summary>
		/// Explicit interface implementation: reads go through the inherited Endpoint member, while
		/// writes go straight to the inherited end_point field.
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

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Stores the description in the inherited protocolDescr field as given; pd is not checked,
		/// so null is kept.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion

		#region IUpdatableProtocolId Members

		/// <summary>
		/// Overwrites the inherited protId with the given value; no range check is made.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion

		#region Custom Packagers

		private ArrayList packagers = null;
		public IList CustomPackagers
		{
			get { return packagers; }
		}

		#endregion

		#region IReferenceable Members

		/// <summary>
		/// Returns null when ReferenceID has never been stored, and the boxed int otherwise; for
		/// example, after UpdateReference(42) it yields 42. A stored ReferenceID of 0 still returns
		/// 0 rather than null, because only key presence is tested.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;

			return ReferenceID;
		}

		/// <summary>
		/// A null reference leaves the current ReferenceID untouched. Any other argument is unboxed
		/// to int, so a boxed long or a string throws InvalidCastException before anything is
		/// stored.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceID = (int)reference;
		}

		#endregion

		/// <summary>
		/// Gives access by attribute name for generic code, using the same bag and lazy parser as
		/// the typed properties but with different fallback and type rules.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// A stored value wins, so a value set explicitly is returned without parsing, even
				// when it is null.
				if(properties.Contains(name))
					return properties[name];

				// Parsing is attempted only for a name the lazy parser still reports; for an
				// unknown name nothing happens before the lookup below.
				if(lazyParser.HasAttribute(name))
					lazyParser.Parse(name);

				// A missing key yields null from HybridDictionary rather than an exception, and no
				// NullValues default is applied: on an empty event this["CallID"] returns null
				// while CallID returns its default.
				return properties[name];
			}
			set
			{
				// Names are matched with String.Compare, which is case-sensitive and uses the
				// current culture, in a long if/else chain; the first match casts the value and
				// stores it. A name with no branch, including CallHistory and Time, falls through
				// and is silently dropped.
				if (String.Compare(name, "AccessNumber") == 0)
				{
					// Each cast checks the value before it is stored. A string branch accepts
					// null, while a value-type branch such as CallID throws NullReferenceException
					// on null and InvalidCastException on a different boxed type, such as 5L.
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "AddressInfoStatus") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "AddressInfoType") == 0)
				{
					properties[name] = (AddressInfoType)value;
				}
				else if (String.Compare(name, "AddressType") == 0)
				{
					properties[name] = (AddressType)value;
				}
				else if (String.Compare(name, "AgentID") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "AgentWorkMode") == 0)
				{
					properties[name] = (AgentWorkMode)value;
				}
				else if (String.Compare(name, "ANI") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "ApplicationName") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "CallID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "CallInfoType") == 0)
				{
					properties[name] = (CallInfoType)value;
				}
				else if (String.Compare(name, "CallState") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "CallType") == 0)
				{
					properties[name] = (CallType)value;
				}
				else if (String.Compare(name, "Capabilities") == 0)
				{
					// Storing Capabilities here means the lazy parser is no longer consulted for
					// it, exactly as with the typed setter.
					properties[name] = (EventMask)value;
				}
				else if (String.Compare(name, "Cause") == 0)
				{
					properties[name] = (Cause)value;
				}
				else if (String.Compare(name, "ClientID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "CollectedDigits") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "ConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else if (String.Compare(name, "CustomerID") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "DNIS") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "ErrorMessage") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "Extensions") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if (String.Compare(name, "FileHandle") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "FirstTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else if (String.Compare(name, "ForwardMode") == 0)
				{
					properties[name] = (ForwardMode)value;
				}
				else if (String.Compare(name, "HomeLocation") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "LastCollectedDigit") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "LastTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else if (String.Compare(name, "Location") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "LocationInfoType") == 0)
				{
					properties[name] = (LocationInfoType)value;
				}
				else if (String.Compare(name, "MakeCallType") == 0)
				{
					properties[name] = (MakeCallType)value;
				}
				else if (String.Compare(name, "MonitorNextCallType") == 0)
				{
					properties[name] = (MonitorNextCallType)value;
				}
				else if (String.Compare(name, "NetworkCallID") == 0)
				{
					// NetworkCallID needs a boxed long; passing a boxed int such as 5 throws
					// InvalidCastException here, and nothing is stored.
					properties[name] = (long)value;
				}
				else if (String.Compare(name, "NetworkCallState") == 0)
				{
					properties[name] = (NetworkCallState)value;
				}
				else if (String.Compare(name, "NetworkDestDN") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "NetworkDestState") == 0)
				{
					properties[name] = (NetworkDestState)value;
				}
				else if (String.Compare(name, "NetworkNodeID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "NetworkOrigDN") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "NetworkPartyRole") == 0)
				{
					properties[name] = (NetworkPartyRole)value;
				}
				else if (String.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "OtherDNRole") == 0)
				{
					properties[name] = (DNRole)value;
				}
				else if (String.Compare(name, "OtherQueue") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "OtherTrunk") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "Place") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "PreviousConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else if (String.Compare(name, "PrivateMsgID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "Reasons") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if (String.Compare(name, "RemoteDN") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "ReferenceID") == 0)
				{
					// Setting ReferenceID here feeds RetrieveReference, since that method reads
					// the same key.
					properties[name] = (int)value;
				}
                else if (String.Compare(name, "RegistrationCode") == 0)
				{
					// RegistrationCode is cast to ServerRole, the same type as the ServerRole
					// branch below, but it is stored under its own name.
					properties[name] = (ServerRole)value;
				}
				else if (String.Compare(name, "RouteType") == 0)
				{
					properties[name] = (RouteType)value;
				}
				else if (String.Compare(name, "ServerRole") == 0)
				{
					properties[name] = (ServerRole)value;
				}
				else if (String.Compare(name, "ServerVersion") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "ServerXCapabilities") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "SessionID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "ThirdPartyDN") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "ThirdPartyDNRole") == 0)
				{
					properties[name] = (DNRole)value;
				}
				else if (String.Compare(name, "ThirdPartyQueue") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "ThirdPartyTrunk") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "ThisDNRole") == 0)
				{
					properties[name] = (DNRole)value;
				}
				else if (String.Compare(name, "ThisQueue") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "ThisTrunk") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "Timeout") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "TransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else if (String.Compare(name, "TransferredNetworkCallID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "TreatmentParameters") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if (String.Compare(name, "TreatmentType") == 0)
				{
					properties[name] = (TreatmentType)value;
				}
				else if (String.Compare(name, "UserData") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if (String.Compare(name, "UserEvent") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "XReferenceID") == 0)
				{
					properties[name] = (int)value;
				}
				else if (String.Compare(name, "CallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "NewCallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "OriginalCallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "PartyUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "RefCallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else if (String.Compare(name, "Reliability") == 0)
				{
					properties[name] = (Reliability)value;
				}
				else if (String.Compare(name, "ServerStartTime") == 0)
				{
					properties[name] = (long)value;
				}
				else if (String.Compare(name, "EventSequenceNumber") == 0)
				{
					properties[name] = (long)value;
				}
				else if (String.Compare(name, "MediaType") == 0)
				{
					properties[name] = (MediaType)value;
				}
				else if (String.Compare(name, "LocalCallType") == 0)
				{
					properties[name] = (CallType)value;
				}
				else if (String.Compare(name, "PropagatedCallType") == 0)
				{
					properties[name] = (CallType)value;
				}
				else if (String.Compare(name, "SubscriptionID") == 0)
				{
					// SubscriptionID is the last branch; any name not matched by the chain leaves
					// properties unchanged, and no exception is raised.
					properties[name] = (string)value;
				}
			}
		}

		/// <summary>
		/// True when the name is stored or still held undecoded by the lazy parser. It does not
		/// parse, so it can return true before the value is decoded, and a key stored with a null
		/// value also counts.
		/// </summary>
		public override bool Contains(string name)
		{
			return (properties.Contains(name)) || (lazyParser.HasAttribute(name));
		}

		/// <summary>
		/// Formatting is delegated to the shared ToStringHelper with this event; hide and truncate
		/// are passed through unchanged, and their effect is decided there.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
