/*
 * Holds the attributes of a voice-file-opened event in one name-keyed dictionary and exposes each
 * one as a typed, overridable property. A static table, built once, maps each attribute name to
 * its type, an attribute name string, a tag string and flags. The ten attributes whose table
 * entries carry a codec are decoded on demand: their getters, the string indexer and Contains ask
 * the lazy parser before falling back to a default from NullValues. Every constructor chains to
 * the parameterless one, which creates that parser, so it exists before any property is read. The
 * indexer setter casts each value to the attribute's type before storing it; the typed setters and
 * the Properties dictionary store values without that check.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Requests;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
/// <summary>
/// Sealed event class whose state is the instance properties dictionary, the shared attrsInfo table
/// and the lazy parser. A getter returns a stored value only when its key is present, so whether a
/// key is present matters as much as its value. The interface members let protocol code attach an
/// endpoint, a protocol description, a protocol id and a reference after the object is built.
/// </summary>
[Serializable]
sealed class EventVoiceFileOpenedData : EventVoiceFileOpened, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
{
	#region Attributes info

	/// <summary>
	/// Shared by all instances and filled once by the static constructor, keyed by the same strings
	/// the properties dictionary uses. Being static, it is not part of an instance's serialized
	/// state, and any change made through AttrsInfo is seen by every instance.
	/// </summary>
	static private readonly Hashtable attrsInfo = new Hashtable();

	#endregion

	/// <summary>
	/// Readonly and assigned only in the parameterless constructor, so each other constructor must
	/// chain to this(). Without that chaining, the first read of a codec-backed property such as
	/// ConnID would hit a null parser and throw NullReferenceException.
	/// </summary>
	readonly private CodecLazyParser lazyParser;
	
	/// <summary>
	/// Hands out the same parser instance the getters consult, so a caller can give it raw
	/// attribute data that is decoded on first access rather than at load time.
	/// </summary>
	public CodecLazyParser LazyParser
	{
		get { return lazyParser; }
	}
	
	private ArrayList packagers;
	
	/// <summary>
	/// Forwards straight to TServerEnumDescription with the enum type and the raw integer, so the
	/// description text comes from there and not from this instance.
	/// </summary>
	public String GetEnumDescription(Type enumType, int val)
	{
		return TServerEnumDescription.GetDescription(enumType, val);
	}

	/// <summary>
	/// Per-instance value store keyed by attribute name. A HybridDictionary starts as a small list
	/// and switches to a hashtable once it grows, and the full constructor fills it with far more
	/// keys than that. The getters test only whether a key is present, so a key stored with a null
	/// value counts as set.
	/// </summary>
	private readonly IDictionary properties = new HybridDictionary();
	
	/// <summary>
	/// Builds an empty event whose only state is a new parser bound to this instance. Every typed
	/// getter then returns its NullValues default until a value is stored or decoded.
	/// </summary>
	public EventVoiceFileOpenedData()
	{
		lazyParser = new CodecLazyParser(this);
	}
	
	/// <summary>
	/// Stores every argument under its key unconditionally, nulls and zeros included, so Contains
	/// reports each of these names as present even when the caller passed a default. ReferenceID is
	/// not a parameter, so after this constructor RetrieveReference returns null until ReferenceID
	/// is set.
	/// </summary>
	public EventVoiceFileOpenedData(
			String accessNumber,
			int addressInfoStatus,
			AddressInfoType addressInfoType,
			AddressType addressType,
			String agentID,
			AgentWorkMode agentWorkMode,
			String aNI,
			String applicationName,
			int callID,
			CallInfoType callInfoType,
			int callState,
			CallType callType,
			EventMask capabilities,
			Cause cause,
			int clientID,
			String collectedDigits,
			ConnectionId connID,
			String customerID,
			String dNIS,
			int errorCode,
			String errorMessage,
			KeyValueCollection extensions,
			int fileHandle,
			ConnectionId firstTransferConnID,
			ForwardMode forwardMode,
			String homeLocation,
			int lastCollectedDigit,
			ConnectionId lastTransferConnID,
			String location,
			LocationInfoType locationInfoType,
			MakeCallType makeCallType,
			MonitorNextCallType monitorNextCallType,
			long networkCallID,
			NetworkCallState networkCallState,
			String networkDestDN,
			NetworkDestState networkDestState,
			int networkNodeID,
			String networkOrigDN,
			NetworkPartyRole networkPartyRole,
			String otherDN,
			DNRole otherDNRole,
			String otherQueue,
			int otherTrunk,
			String place,
			ConnectionId previousConnID,
			int privateMsgID,
			KeyValueCollection reasons,
			String remoteDN,
			ServerRole registrationCode,
			RouteType routeType,
			ServerRole serverRole,
			String serverVersion,
			String serverXCapabilities,
			int sessionID,
			String thirdPartyDN,
			DNRole thirdPartyDNRole,
			String thirdPartyQueue,
			int thirdPartyTrunk,
			String thisDN,
			DNRole thisDNRole,
			String thisQueue,
			int thisTrunk,
			int timeout,
			ConnectionId transferConnID,
			int transferredNetworkCallID,
			int transferredNetworkNodeID,
			KeyValueCollection treatmentParameters,
			TreatmentType treatmentType,
			KeyValueCollection userData,
			int userEvent,
			int xReferenceID,
			String callUuid,
			String newCallUuid,
			String originalCallUuid,
			String partyUuid,
			String refCallUuid,
			Reliability reliability,
			long serverStartTime,
			long eventSequenceNumber,
			MediaType mediaType,
			CallType localCallType,
			CallType propagatedCallType,
			String subscriptionID,
			CallHistoryInfo callHistory,
			TimeStamp time) : this()
	{
		// These keys must match the literals the getters and the indexer read. A mismatched key
		// would leave the getter falling back to its default while the stored value sits unread
		// under the other name.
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
		// NetworkCallID is boxed here as a long, which is the type its getter unboxes; the
		// transferred network call id below is an int.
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
		// RegistrationCode takes a ServerRole, the same type as ServerRole two lines down, but the
		// two are kept under separate keys.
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
		// ServerStartTime and EventSequenceNumber are boxed as long, matching the long unboxing in
		// their getters.
		properties["ServerStartTime"] = serverStartTime;
		properties["EventSequenceNumber"] = eventSequenceNumber;
		properties["MediaType"] = mediaType;
		properties["LocalCallType"] = localCallType;
		properties["PropagatedCallType"] = propagatedCallType;
		properties["SubscriptionID"] = subscriptionID;
		// CallHistory and Time go into the same dictionary as the protocol attributes, even though
		// their attrsInfo entries are built differently.
		properties["CallHistory"] = callHistory;
		properties["Time"] = time;
	}
	
	/// <summary>
	/// Runs once, before the first instance is created or the first static member is used, so
	/// attrsInfo is complete whenever AttrsInfo or the lazy parser reads it.
	/// </summary>
	static EventVoiceFileOpenedData()
	{
		// Each entry pairs a dictionary key with its CLR type, an attribute name, a tag string and
		// four flags. The key must match the literal the property uses, or lookups by name will
		// find no metadata for it.
		attrsInfo["AccessNumber"] = new AttributeInfo(typeof(String), "AttributeAccessNumber", "90", false, false, true, false);
		attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
		attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
		attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
		attrsInfo["AgentID"] = new AttributeInfo(typeof(String), "AttributeAgentID", "14", false, false, true, false);
		attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
		attrsInfo["ANI"] = new AttributeInfo(typeof(String), "AttributeANI", "19", false, false, true, false);
		attrsInfo["ApplicationName"] = new AttributeInfo(typeof(String), "AttributeApplicationName", "64", false, false, true, false);
		attrsInfo["CallID"] = new AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
		attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
		attrsInfo["CallState"] = new AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
		attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
		// Entries built as CodecAttributeInfo name a codec type. Exactly ten of them do
		// (Capabilities, ConnID, Extensions, FirstTransferConnID, LastTransferConnID,
		// PreviousConnID, Reasons, TransferConnID, TreatmentParameters, UserData), and those are
		// also the ten getters that call the lazy parser.
		attrsInfo["Capabilities"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
		attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
		attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
		attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(String), "AttributeCollectedDigits", "43", false, false, true, false);
		// ConnID and the four other ConnectionId attributes all name the same ConnectionIdCodec
		// type, so they are handled alike apart from their keys and tag strings.
		attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
		attrsInfo["CustomerID"] = new AttributeInfo(typeof(String), "AttributeCustomerID", "76", false, false, true, false);
		attrsInfo["DNIS"] = new AttributeInfo(typeof(String), "AttributeDNIS", "18", false, false, true, false);
		attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
		attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(String), "AttributeErrorMessage", "1", false, false, true, false);
		// Extensions, Reasons, TreatmentParameters and UserData all use the key-value codec for
		// their KeyValueCollection values.
		attrsInfo["Extensions"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
		attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
		attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
		attrsInfo["HomeLocation"] = new AttributeInfo(typeof(String), "AttributeHomeLocation", "75", false, false, true, false);
		attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
		attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
		attrsInfo["Location"] = new AttributeInfo(typeof(String), "AttributeLocation", "69", false, false, true, false);
		attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
		attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
		attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
		attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(long), "AttributeNetworkCallID", "5", false, false, true, false);
		attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
		attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(String), "AttributeNetworkDestDN", "140", false, false, true, false);
		attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
		attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeNetworkNodeID", "6", false, false, true, false);
		attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(String), "AttributeNetworkOrigDN", "139", false, false, true, false);
		attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
		attrsInfo["OtherDN"] = new AttributeInfo(typeof(String), "AttributeOtherDN", "24", false, false, true, false);
		attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
		attrsInfo["OtherQueue"] = new AttributeInfo(typeof(String), "AttributeOtherQueue", "25", false, false, true, false);
		attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(int), "AttributeOtherTrunk", "26", false, false, true, false);
		attrsInfo["Place"] = new AttributeInfo(typeof(String), "AttributePlace", "92", false, false, true, false);
		attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
		attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
		attrsInfo["Reasons"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
		attrsInfo["RemoteDN"] = new AttributeInfo(typeof(String), "AttributeRemoteDN", "72", false, false, true, false);
		// ReferenceID has metadata here and a property below, but no parameter in the full
		// constructor; it is filled through its setter, the indexer or UpdateReference.
		attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
		attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
		attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
		attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
		attrsInfo["ServerVersion"] = new AttributeInfo(typeof(String), "AttributeServerVersion", "61", false, false, true, false);
		attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(String), "AttributeServerXCapabilities", "135", false, false, true, false);
		attrsInfo["SessionID"] = new AttributeInfo(typeof(int), "AttributeSessionID", "108", false, false, true, false);
		attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(String), "AttributeThirdPartyDN", "28", false, false, true, false);
		attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
		attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(String), "AttributeThirdPartyQueue", "29", false, false, true, false);
		attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", "30", false, false, true, false);
		attrsInfo["ThisDN"] = new AttributeInfo(typeof(String), "AttributeThisDN", "20", false, false, true, false);
		attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
		attrsInfo["ThisQueue"] = new AttributeInfo(typeof(String), "AttributeThisQueue", "21", false, false, true, false);
		attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(int), "AttributeThisTrunk", "22", false, false, true, false);
		attrsInfo["Timeout"] = new AttributeInfo(typeof(int), "AttributeTimeout", "42", false, false, true, false);
		attrsInfo["TransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
		attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
		attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
		attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
		attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
		attrsInfo["UserData"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
		attrsInfo["UserEvent"] = new AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false);
		attrsInfo["XReferenceID"] = new AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false);
		attrsInfo["CallUuid"] = new AttributeInfo(typeof(String), "AttributeCallUuid", "141", false, false, true, false);
		attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(String), "AttributeNewCallUuid", "142", false, false, true, false);
		attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(String), "AttributeOriginalCallUuid", "143", false, false, true, false);
		attrsInfo["PartyUuid"] = new AttributeInfo(typeof(String), "AttributePartyUuid", "145", false, false, true, false);
		attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(String), "AttributeRefCallUuid", "144", false, false, true, false);
		attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
		attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
		attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
		attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
		attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
		attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
		attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(String), "AttributeSubscriptionID", "150", false, false, true, false);
		// CallHistory and Time use a shorter AttributeInfo overload with an empty tag string and
		// only two flags, unlike every protocol attribute above.
		attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
		attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
	}

	/* Properties */

	public EventVoiceFileOpenedData(TimeStamp time) : this()
	{
		// Only Time is stored, so every other typed getter returns its NullValues default, and
		// Contains is false for every other name until a value is set or the parser reports one.
		properties["Time"] = time;
	}

	/// <summary>
	/// Plain getter pattern: if the key is present, the stored object is cast to the property type;
	/// if it is not, NullValues supplies the default for that type. A string key that was stored
	/// with null returns null here rather than that default.
	/// </summary>
	public override String AccessNumber
	{
		get
		{
			if (properties.Contains("AccessNumber"))
			{
				return (String)properties["AccessNumber"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			// Stores the value even when it is null, which makes Contains("AccessNumber") true
			// from then on.
			properties["AccessNumber"] = value;
		}
	}

	/// <summary>
	/// For a value-type property the cast unboxes, so the stored object must be a boxed int. A
	/// boxed long put in through Properties, for example 5L, makes this getter throw
	/// InvalidCastException, and a stored null throws NullReferenceException.
	/// </summary>
	public override int AddressInfoStatus
	{
		get
		{
			if (properties.Contains("AddressInfoStatus"))
			{
				return (int)properties["AddressInfoStatus"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			// The typed setter boxes an int, so a value written here always unboxes cleanly in the
			// getter above.
			properties["AddressInfoStatus"] = value;
		}
	}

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

	public override String AgentID
	{
		get
		{
			if (properties.Contains("AgentID"))
			{
				return (String)properties["AgentID"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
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

	public override String ANI
	{
		get
		{
			if (properties.Contains("ANI"))
			{
				return (String)properties["ANI"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["ANI"] = value;
		}
	}

	public override String ApplicationName
	{
		get
		{
			if (properties.Contains("ApplicationName"))
			{
				return (String)properties["ApplicationName"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["ApplicationName"] = value;
		}
	}

	/// <summary>
	/// CallID follows the same int pattern; with neither constructor setting it, a fresh
	/// parameterless instance returns the NullValues default for int.
	/// </summary>
	public override int CallID
	{
		get
		{
			if (properties.Contains("CallID"))
			{
				return (int)properties["CallID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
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

	public override int CallState
	{
		get
		{
			if (properties.Contains("CallState"))
			{
				return (int)properties["CallState"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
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
	/// Lazy getter pattern: if the parser holds undecoded Capabilities data and nothing is stored
	/// yet, Parse is asked to decode it, and the normal present-or-default lookup follows.
	/// </summary>
	public override EventMask Capabilities
	{
		get
		{
			// Checking the dictionary first means a value set through the setter or the indexer
			// wins over the parser's copy, and once Parse has stored a value, later reads skip the
			// parser.
			if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
			{
				// The getter relies on Parse storing the decoded value under the same key. If it
				// stores nothing, the next check falls through and the EventMask default is
				// returned.
				lazyParser.Parse("Capabilities");
			}
			if (properties.Contains("Capabilities"))
			{
				return (EventMask)properties["Capabilities"];
			}
			else
			{
				return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
		}
		set
		{
			// Setting Capabilities before the first read stops the parser from being consulted for
			// it at all, because the lazy branch requires the key to be absent.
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

	public override int ClientID
	{
		get
		{
			if (properties.Contains("ClientID"))
			{
				return (int)properties["ClientID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["ClientID"] = value;
		}
	}

	public override String CollectedDigits
	{
		get
		{
			if (properties.Contains("CollectedDigits"))
			{
				return (String)properties["CollectedDigits"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["CollectedDigits"] = value;
		}
	}

	/// <summary>
	/// Same lazy flow for ConnID: undecoded data is turned into a ConnectionId only on first read,
	/// and a ConnID set earlier through the setter is returned without parsing.
	/// </summary>
	public override ConnectionId ConnID
	{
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

	public override String CustomerID
	{
		get
		{
			if (properties.Contains("CustomerID"))
			{
				return (String)properties["CustomerID"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["CustomerID"] = value;
		}
	}

	public override String DNIS
	{
		get
		{
			if (properties.Contains("DNIS"))
			{
				return (String)properties["DNIS"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["DNIS"] = value;
		}
	}

	public override int ErrorCode
	{
		get
		{
			if (properties.Contains("ErrorCode"))
			{
				return (int)properties["ErrorCode"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["ErrorCode"] = value;
		}
	}

	public override String ErrorMessage
	{
		get
		{
			if (properties.Contains("ErrorMessage"))
			{
				return (String)properties["ErrorMessage"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["ErrorMessage"] = value;
		}
	}

	/// <summary>
	/// Extensions decodes on first read like ConnID, but its value is a KeyValueCollection handled
	/// by the key-value codec named in attrsInfo.
	/// </summary>
	public override KeyValueCollection Extensions
	{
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

	/// <summary>
	/// FileHandle is a plain int property; no codec is named for it, so nothing is decoded lazily.
	/// </summary>
	public override int FileHandle
	{
		get
		{
			if (properties.Contains("FileHandle"))
			{
				return (int)properties["FileHandle"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["FileHandle"] = value;
		}
	}

	/// <summary>
	/// FirstTransferConnID shares the ConnectionId codec with ConnID and is decoded on its own
	/// first read, independently of the others.
	/// </summary>
	public override ConnectionId FirstTransferConnID
	{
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

	public override String HomeLocation
	{
		get
		{
			if (properties.Contains("HomeLocation"))
			{
				return (String)properties["HomeLocation"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["HomeLocation"] = value;
		}
	}

	public override int LastCollectedDigit
	{
		get
		{
			if (properties.Contains("LastCollectedDigit"))
			{
				return (int)properties["LastCollectedDigit"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["LastCollectedDigit"] = value;
		}
	}

	/// <summary>
	/// LastTransferConnID is decoded separately from FirstTransferConnID; reading one does not
	/// decode the other unless Parse does so itself.
	/// </summary>
	public override ConnectionId LastTransferConnID
	{
		get
		{
			if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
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

	public override String Location
	{
		get
		{
			if (properties.Contains("Location"))
			{
				return (String)properties["Location"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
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
	/// Unboxes a long, so the indexer setter needs a boxed long as well: this["NetworkCallID"] = 7
	/// throws InvalidCastException, while 7L is stored.
	/// </summary>
	public override long NetworkCallID
	{
		get
		{
			if (properties.Contains("NetworkCallID"))
			{
				return (long)properties["NetworkCallID"];
			}
			else
			{
				return (long)NullValues.GetDefault(typeof(long));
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

	public override String NetworkDestDN
	{
		get
		{
			if (properties.Contains("NetworkDestDN"))
			{
				return (String)properties["NetworkDestDN"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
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

	public override int NetworkNodeID
	{
		get
		{
			if (properties.Contains("NetworkNodeID"))
			{
				return (int)properties["NetworkNodeID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["NetworkNodeID"] = value;
		}
	}

	public override String NetworkOrigDN
	{
		get
		{
			if (properties.Contains("NetworkOrigDN"))
			{
				return (String)properties["NetworkOrigDN"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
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

	public override String OtherDN
	{
		get
		{
			if (properties.Contains("OtherDN"))
			{
				return (String)properties["OtherDN"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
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

	public override String OtherQueue
	{
		get
		{
			if (properties.Contains("OtherQueue"))
			{
				return (String)properties["OtherQueue"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["OtherQueue"] = value;
		}
	}

	public override int OtherTrunk
	{
		get
		{
			if (properties.Contains("OtherTrunk"))
			{
				return (int)properties["OtherTrunk"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["OtherTrunk"] = value;
		}
	}

	public override String Place
	{
		get
		{
			if (properties.Contains("Place"))
			{
				return (String)properties["Place"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["Place"] = value;
		}
	}

	/// <summary>
	/// PreviousConnID is another ConnectionId decoded on first read; once decoded or set, later
	/// reads take the plain dictionary path.
	/// </summary>
	public override ConnectionId PreviousConnID
	{
		get
		{
			if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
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

	public override int PrivateMsgID
	{
		get
		{
			if (properties.Contains("PrivateMsgID"))
			{
				return (int)properties["PrivateMsgID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["PrivateMsgID"] = value;
		}
	}

	/// <summary>
	/// Reasons decodes like Extensions on first access; if Parse stores nothing, the
	/// KeyValueCollection default from NullValues is returned.
	/// </summary>
	public override KeyValueCollection Reasons
	{
		get
		{
			if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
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

	public override String RemoteDN
	{
		get
		{
			if (properties.Contains("RemoteDN"))
			{
				return (String)properties["RemoteDN"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["RemoteDN"] = value;
		}
	}

	/// <summary>
	/// Read by RetrieveReference through the same key. Since the full constructor leaves
	/// ReferenceID out, this getter returns the int default until something stores it.
	/// </summary>
	public override int ReferenceID
	{
		get
		{
			if (properties.Contains("ReferenceID"))
			{
				return (int)properties["ReferenceID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["ReferenceID"] = value;
		}
	}

	/// <summary>
	/// Typed as ServerRole and cast the same way as ServerRole, but stored under
	/// "RegistrationCode", so setting one never changes the other.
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

	public override String ServerVersion
	{
		get
		{
			if (properties.Contains("ServerVersion"))
			{
				return (String)properties["ServerVersion"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["ServerVersion"] = value;
		}
	}

	public override String ServerXCapabilities
	{
		get
		{
			if (properties.Contains("ServerXCapabilities"))
			{
				return (String)properties["ServerXCapabilities"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["ServerXCapabilities"] = value;
		}
	}

	public override int SessionID
	{
		get
		{
			if (properties.Contains("SessionID"))
			{
				return (int)properties["SessionID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["SessionID"] = value;
		}
	}

	public override String ThirdPartyDN
	{
		get
		{
			if (properties.Contains("ThirdPartyDN"))
			{
				return (String)properties["ThirdPartyDN"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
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

	public override String ThirdPartyQueue
	{
		get
		{
			if (properties.Contains("ThirdPartyQueue"))
			{
				return (String)properties["ThirdPartyQueue"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["ThirdPartyQueue"] = value;
		}
	}

	public override int ThirdPartyTrunk
	{
		get
		{
			if (properties.Contains("ThirdPartyTrunk"))
			{
				return (int)properties["ThirdPartyTrunk"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["ThirdPartyTrunk"] = value;
		}
	}

	public override String ThisDN
	{
		get
		{
			if (properties.Contains("ThisDN"))
			{
				return (String)properties["ThisDN"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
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

	public override String ThisQueue
	{
		get
		{
			if (properties.Contains("ThisQueue"))
			{
				return (String)properties["ThisQueue"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["ThisQueue"] = value;
		}
	}

	public override int ThisTrunk
	{
		get
		{
			if (properties.Contains("ThisTrunk"))
			{
				return (int)properties["ThisTrunk"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["ThisTrunk"] = value;
		}
	}

	public override int Timeout
	{
		get
		{
			if (properties.Contains("Timeout"))
			{
				return (int)properties["Timeout"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["Timeout"] = value;
		}
	}

	/// <summary>
	/// TransferConnID follows the lazy ConnectionId pattern, just as ConnID and the other transfer
	/// ids do.
	/// </summary>
	public override ConnectionId TransferConnID
	{
		get
		{
			if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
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

	public override int TransferredNetworkCallID
	{
		get
		{
			if (properties.Contains("TransferredNetworkCallID"))
			{
				return (int)properties["TransferredNetworkCallID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["TransferredNetworkCallID"] = value;
		}
	}

	public override int TransferredNetworkNodeID
	{
		get
		{
			if (properties.Contains("TransferredNetworkNodeID"))
			{
				return (int)properties["TransferredNetworkNodeID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["TransferredNetworkNodeID"] = value;
		}
	}

	/// <summary>
	/// TreatmentParameters decodes on first read, while TreatmentType just below is a plain stored
	/// value with no parser step.
	/// </summary>
	public override KeyValueCollection TreatmentParameters
	{
		get
		{
			if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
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
	/// UserData is decoded on first read like the other key-value attributes; a UserData assigned
	/// earlier replaces the parser's copy for every later read.
	/// </summary>
	public override KeyValueCollection UserData
	{
		get
		{
			if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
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

	public override int UserEvent
	{
		get
		{
			if (properties.Contains("UserEvent"))
			{
				return (int)properties["UserEvent"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["UserEvent"] = value;
		}
	}

	public override int XReferenceID
	{
		get
		{
			if (properties.Contains("XReferenceID"))
			{
				return (int)properties["XReferenceID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
		}
		set
		{
			properties["XReferenceID"] = value;
		}
	}

	public override String CallUuid
	{
		get
		{
			if (properties.Contains("CallUuid"))
			{
				return (String)properties["CallUuid"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["CallUuid"] = value;
		}
	}

	public override String NewCallUuid
	{
		get
		{
			if (properties.Contains("NewCallUuid"))
			{
				return (String)properties["NewCallUuid"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["NewCallUuid"] = value;
		}
	}

	public override String OriginalCallUuid
	{
		get
		{
			if (properties.Contains("OriginalCallUuid"))
			{
				return (String)properties["OriginalCallUuid"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["OriginalCallUuid"] = value;
		}
	}

	public override String PartyUuid
	{
		get
		{
			if (properties.Contains("PartyUuid"))
			{
				return (String)properties["PartyUuid"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["PartyUuid"] = value;
		}
	}

	public override String RefCallUuid
	{
		get
		{
			if (properties.Contains("RefCallUuid"))
			{
				return (String)properties["RefCallUuid"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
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

	/// <summary>
	/// ServerStartTime and EventSequenceNumber below unbox long, so only a boxed long stored
	/// through Properties can be read back without an exception.
	/// </summary>
	public override long ServerStartTime
	{
		get
		{
			if (properties.Contains("ServerStartTime"))
			{
				return (long)properties["ServerStartTime"];
			}
			else
			{
				return (long)NullValues.GetDefault(typeof(long));
			}
		}
		set
		{
			properties["ServerStartTime"] = value;
		}
	}

	public override long EventSequenceNumber
	{
		get
		{
			if (properties.Contains("EventSequenceNumber"))
			{
				return (long)properties["EventSequenceNumber"];
			}
			else
			{
				return (long)NullValues.GetDefault(typeof(long));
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

	/// <summary>
	/// LocalCallType and PropagatedCallType reuse the CallType type but each has its own key,
	/// separate from CallType.
	/// </summary>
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

	public override String SubscriptionID
	{
		get
		{
			if (properties.Contains("SubscriptionID"))
			{
				return (String)properties["SubscriptionID"];
			}
			else
			{
				return (String)NullValues.GetDefault(typeof(String));
			}
		}
		set
		{
			properties["SubscriptionID"] = value;
		}
	}

	/// <summary>
	/// CallHistory has no codec entry, so it is never decoded lazily; it is present only when a
	/// constructor or this setter stored it.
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
	/// Time is the one attribute the single-argument constructor fills; otherwise it holds the
	/// NullValues default for TimeStamp.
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
	/// Exposes the live dictionary, not a copy. Writes through it skip the indexer's casts, so a
	/// value of the wrong type only fails later when a typed getter unboxes or casts it.
	/// </summary>
	public IDictionary Properties => properties;

    /// <summary>
    /// Instance access to the static table; entries added or changed through it apply to every
    /// instance of this class.
    /// </summary>
    public IDictionary AttrsInfo => attrsInfo;

	#region IEndpointSupport

		/// <summary>
		/// Explicit implementation: the getter returns the inherited Endpoint, while the setter
		/// writes the inherited end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get => Endpoint; set => end_point = value; }

	#endregion

	#region IProtocolDescriptionSupport

		/// <summary>
		/// Replaces the inherited protocol description with the one given, null included; nothing
		/// else here is recalculated.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

	#endregion

	#region IUpdatableProtocolId

		/// <summary>
		/// Overwrites the inherited protocol id with any int given; no range check is made here.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

	#endregion

	/// <summary>
	/// Returns the packagers list as it is, with no copy or wrapping.
	/// </summary>
	public IList CustomPackagers
	{
		get { return packagers; }
	}

	/// <summary>
	/// Retrieve the object referenced by the Message.
	/// </summary>
	/// <returns>The user-defined object.</returns>
	public Object RetrieveReference()
	{
		// Tests only whether the key is present, not its value: a stored ReferenceID of 0 returns
		// a boxed 0, while an absent key returns null, which lets callers tell "unset" apart from
		// zero.
		if (!properties.Contains("ReferenceID"))
			return null;
		else
			return ReferenceID;
	}

	/// <summary>
	/// Update object  in the Message.
	/// </summary>
	/// <param name="reference">User-defined object</param>
	public void UpdateReference(Object reference)
	{
		// A null reference leaves any stored ReferenceID unchanged instead of clearing it.
		if (reference == null)
			return;

		// Unboxes directly to int, so only a boxed int is accepted. A boxed long or a string
		// throws InvalidCastException, and the value goes through the ReferenceID setter into the
		// dictionary.
		ReferenceID = (int)reference;
	}


	#region Object access operator
	
    /// <summary>
    /// Name-based access used by generic message code; it gives the same stored values as the typed
    /// properties but handles missing names differently.
    /// </summary>
    public override Object this[string name]
	{
		get
		{
			// A stored value is returned as is, even when it is null, so the parser is never
			// consulted for it again.
			if (properties.Contains(name))
			{
				return properties[name];
			}
			// Only names the parser reports are parsed. For names it does not know, the lookup
			// below simply finds nothing.
			if (lazyParser.HasAttribute(name))
			{
				lazyParser.Parse(name);
			}
			// A missing key in a HybridDictionary yields null, so this returns null where the
			// typed getter would return a NullValues default. On a fresh instance, this["CallID"]
			// is null while CallID gives the int default.
			return properties[name];
		}
		set
		{
			// The setter walks a chain of case-sensitive String.Compare checks, and each matching
			// branch casts, stores and returns. The names are distinct, so at most one branch
			// runs, and "accessnumber" in lower case matches nothing.
			if (String.Compare(name, "AccessNumber") == 0)
			{
				// Casting to String accepts null, so this["AccessNumber"] = null stores a null and
				// makes the key present.
				properties[name] = (String)value;
				return;
			}
			if (String.Compare(name, "AddressInfoStatus") == 0)
			{
				// Unboxing to int rejects anything but a boxed int: null throws
				// NullReferenceException, and a boxed long or short throws InvalidCastException,
				// so nothing is stored in either case.
				properties[name] = (int)value;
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
			if (String.Compare(name, "CallID") == 0)
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "CallInfoType") == 0)
			{
				properties[name] = (CallInfoType)value;
				return;
			}
			if (String.Compare(name, "CallState") == 0)
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "CallType") == 0)
			{
				properties[name] = (CallType)value;
				return;
			}
			if (String.Compare(name, "Capabilities") == 0)
			{
				// Storing Capabilities here has the same effect as the typed setter: the lazy
				// getter sees the key and no longer consults the parser.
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
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "CollectedDigits") == 0)
			{
				properties[name] = (String)value;
				return;
			}
			if (String.Compare(name, "ConnID") == 0)
			{
				// A value stored for ConnID through the indexer takes precedence over undecoded
				// parser data, because both getters check the dictionary first.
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
				properties[name] = (int)value;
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
				properties[name] = (int)value;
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
				properties[name] = (int)value;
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
			if (String.Compare(name, "NetworkCallID") == 0)
			{
				// Needs a boxed long; an int literal passed as the value throws here before
				// anything is stored.
				properties[name] = (long)value;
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
				properties[name] = (int)value;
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
				properties[name] = (int)value;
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
				properties[name] = (int)value;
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
			if (String.Compare(name, "ReferenceID") == 0)
			{
				// Writes the same key that UpdateReference and RetrieveReference use, so either
				// path can set the reference.
				properties[name] = (int)value;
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
				properties[name] = (int)value;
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
				properties[name] = (int)value;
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
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "Timeout") == 0)
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "TransferConnID") == 0)
			{
				properties[name] = (ConnectionId)value;
				return;
			}
			if (String.Compare(name, "TransferredNetworkCallID") == 0)
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "TransferredNetworkNodeID") == 0)
			{
				properties[name] = (int)value;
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
			if (String.Compare(name, "UserData") == 0)
			{
				properties[name] = (KeyValueCollection)value;
				return;
			}
			if (String.Compare(name, "UserEvent") == 0)
			{
				properties[name] = (int)value;
				return;
			}
			if (String.Compare(name, "XReferenceID") == 0)
			{
				properties[name] = (int)value;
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
				// ServerStartTime, like EventSequenceNumber just below, accepts only a boxed long.
				properties[name] = (long)value;
				return;
			}
			if (String.Compare(name, "EventSequenceNumber") == 0)
			{
				properties[name] = (long)value;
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
			if (String.Compare(name, "SubscriptionID") == 0)
			{
				properties[name] = (String)value;
				// A name that matches no branch, including a null name, falls out of the chain and
				// nothing is stored or thrown.
				return;
			}
		}
	}
	

	/// <summary>
	/// True when a value is stored, even a null, or when the parser still holds undecoded data for
	/// the name. It can therefore be true before any decoding has happened.
	/// </summary>
	public override bool Contains(String name)
	{
		return properties.Contains(name) || lazyParser.HasAttribute(name);
	}

	#endregion

	
	/// <summary>
	/// Returns string representation of message.
	/// </summary>
	public override string ToString(bool hide, bool truncate)
	{
		// All formatting is done by ToStringHelper; the two flags are passed through unchanged.
		return ToStringHelper.ToString(this, hide, truncate);
	}
};

}
