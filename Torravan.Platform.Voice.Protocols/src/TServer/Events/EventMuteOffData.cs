#pragma warning disable 1591
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Serializable, so every instance field, including the parser and the property dictionary, is
	/// part of the serialized state.
	/// </summary>
	[Serializable]
	internal sealed class EventMuteOffData : EventMuteOff, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// The table is static and filled once by the static constructor. All instances share it,
		/// so it must not be changed per message.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// The parser is bound to this instance in the parameterless constructor. Every other
		/// constructor chains to it, so the field is never null after construction.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		private ArrayList packagers;
		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser { get { return lazyParser; } }
		/// <summary>
		/// Enum text comes from TServerEnumDescription, so a value without a description there gets
		/// whatever that helper returns for unknown values.
		/// </summary>
		public string GetEnumDescription(System.Type enumType, int val)
		{ 
			 return TServerEnumDescription.GetDescription(enumType, val);
		}
		/// <summary>
		/// HybridDictionary stays a small list for few entries and switches to a hash table as
		/// entries grow. This suits events that usually carry only a handful of attributes.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary(); 
		/// <summary>
		/// Builds an empty event whose attributes either come from the lazy parser or are assigned
		/// later.
		/// </summary>
		public EventMuteOffData()
		{			
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}
		/// <summary>
		/// Stores every argument, including nulls and zeros, so Contains reports all of these
		/// attributes as present afterwards. ReferenceID is not among the parameters, so it stays
		/// absent until set.
		/// </summary>
		public EventMuteOffData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
			: this()
		{
			// Direct dictionary writes skip the type-checking indexer setter. The argument types
			// must match the attribute types listed in the static table.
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
			properties["CallHistory"] = callHistory;
			// Time is stored only in the dictionary. The indexer setter does not accept it, so it
			// can be changed only through the Time property.
			properties["Time"] = time;
		}
		/// <summary>
		/// Maps each property key to its attribute type, protocol attribute name and wire id. The
		/// key must equal the property name used by the getters and the indexer.
		/// </summary>
		static EventMuteOffData()
		{
			attrsInfo = new Hashtable();
			// The number string is the attribute's wire id. Two entries must never share an id, or
			// decoding cannot tell them apart.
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
			// CodecAttributeInfo entries name a codec for structured values. These are exactly the
			// attributes whose getters call the lazy parser.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnID and the other ConnectionId attributes share one codec, so a change to that
			// codec affects all five entries.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			// The four key-value attributes (Extensions, Reasons, TreatmentParameters, UserData)
			// share KeyValueCodec.
			attrsInfo["Extensions"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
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
			attrsInfo["Reasons"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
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
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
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
			// CallHistory and Time use a shorter constructor with an empty wire id and a different
			// fifth flag than the other entries.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Sets only Time. All other attributes read as defaults until they are parsed or assigned.
		/// </summary>
		public EventMuteOffData(TimeStamp time)
			: this()
		{
			properties["Time"] = time;
		}

		/// <summary>
		/// AccessNumber: A telephone number that the customer can call directly to
		/// connect to the party (call).
		/// The AccessNumber attribute is an optional attribute and is
		/// typically used in distributed customer environments. The phone
		/// number that the call came in on will probably differ from the
		/// one that the customer would speed-dial to reach the same party.
		/// The value's maximum size (before encoding) is 48 bytes.
		/// </summary>
		public override string AccessNumber
		{
			get
			{
				// An absent key returns the type's registered default rather than throwing. This
				// getter does not consult the lazy parser, so only values already in the
				// dictionary are seen.
				if (properties.Contains("AccessNumber"))
					return (string)properties["AccessNumber"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["AccessNumber"] = value; }
		}
		/// <summary>
		/// AddressInfoStatus: This parameter explains the availability of the corresponding address information.
		/// Valid values are: 0, 1, and 3. When the address is unavailable
		/// (1), then the value should also be set to 1.
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
				// Unlike the base getter, an absent int here yields the NullValues default instead
				// of a failed unboxing cast.
				if (properties.Contains("AddressInfoStatus"))
					return (int)properties["AddressInfoStatus"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["AddressInfoStatus"] = value; }
		}
		/// <summary>
		/// AddressInfoType: This attribute represents the type of the most
		/// relevant information the server could provide in the
		/// address information in the event. This attribute can have
		/// one of the following values.
		/// AddressNotAvailable (0) - Indicates that no address information was
		/// provided. In this case the AddressInfoStatus
		/// should be assigned AddressInfoUnavailable (1).
		/// AddressAvailable (1) - Indicates the address is available
		/// and passed as expected.
		/// AddressNotValid (2) - Indicates the address type doesn't
		/// match the AddressType provided in this event.
		/// AddressInfoStatus should be assigned 0.
		/// Applicable events are EventRouteUsed and
		/// EventPartyAdded.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			get
			{
				if (properties.Contains("AddressInfoType"))
					return (AddressInfoType)properties["AddressInfoType"];
				else
					return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			}
			set { properties["AddressInfoType"] = value; }
		}
		/// <summary>
		/// AddressType: This attribute determines how the server
		/// interprets the data found in the ThisDN, ThirdPartyDN and
		/// OtherDN attributes. This attribute can have one of the
		/// following values.
		/// DN (0) - Directory Number (default) - <CPN>.
		/// Pilot (8) - Pilot number - <CPN>.
		/// UserData (5) - User data (the size of user data should not
		/// exceed the size defined in the OTServer
		/// ProtocolMaximumMessageSize); not a DN.
		/// Applicable events are EventDialing,
		/// EventNetworkCallSucceeded, EventQueued.
		/// </summary>
		public override AddressType AddressType
		{
			get
			{
				if (properties.Contains("AddressType"))
					return (AddressType)properties["AddressType"];
				else
					return (AddressType)NullValues.GetDefault(typeof(AddressType));
			}
			set { properties["AddressType"] = value; }
		}
		/// <summary>
		/// AgentID: (Event-processing attribute) The configured login ID of the agent
		/// associated with this DN.
		/// </summary>
		public override string AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
					return (string)properties["AgentID"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["AgentID"] = value; }
		}
		/// <summary>
		/// AgentWorkMode: Actual work mode of the associated agent.
		/// </summary>
		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				if (properties.Contains("AgentWorkMode"))
					return (AgentWorkMode)properties["AgentWorkMode"];
				else
					return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set { properties["AgentWorkMode"] = value; }
		}
		/// <summary>
		/// ANI: (Event-processing attribute) Calling Line Identification (sometimes
		/// called Automatic Number Identification). This is an optional
		/// attribute.
		/// </summary>
		public override string ANI
		{
			get
			{
				if (properties.Contains("ANI"))
					return (string)properties["ANI"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ANI"] = value; }
		}
		/// <summary>
		/// ApplicationName: The alphanumeric logical name associated with the
		/// application that is client to the server component that sends
		/// or receives this attribute.
		/// </summary>
		public override string ApplicationName
		{
			get
			{
				if (properties.Contains("ApplicationName"))
					return (string)properties["ApplicationName"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ApplicationName"] = value; }
		}
		/// <summary>
		/// CallID: Server-generated unique call identification number.
		/// </summary>
		public override int CallID
		{
			get
			{
				if (properties.Contains("CallID"))
					return (int)properties["CallID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["CallID"] = value; }
		}
		/// <summary>
		/// CallInfoType: The type of call information present in the event. Is the
		/// designated operation successful? This attribute can have one
		/// of the following values: 0 (No Call info type available); 1
		/// (Call information AttributeAddress is available); 2 (Using
		/// Misdialed Address)
		/// </summary>
		public override CallInfoType CallInfoType
		{
			get
			{
				if (properties.Contains("CallInfoType"))
					return (CallInfoType)properties["CallInfoType"];
				else
					return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			}
			set { properties["CallInfoType"] = value; }
		}
		/// <summary>
		/// CallState: Call state, as determined by T-Server (see Table 15 on page 285).
		/// </summary>
		public override int CallState
		{
			get
			{
				if (properties.Contains("CallState"))
					return (int)properties["CallState"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["CallState"] = value; }
		}
		/// <summary>
		/// CallType: Type of call; can be one of the following values:
		/// Inbound (1) - Inbound from the outside for this location
		/// InternalInbound (2) -
		/// Inbound call, originated at this location, ended at this
		/// location
		/// Outbound (3) - Outbound from this location
		/// </summary>
		public override CallType CallType
		{
			get
			{
				if (properties.Contains("CallType"))
					return (CallType)properties["CallType"];
				else
					return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set { properties["CallType"] = value; }
		}
		/// <summary>
		/// Capabilities: (Event-processing attribute only. The server does not
		/// interpret this attribute and assumes it is always in OFF state)
		/// The type of capabilities the server should apply for an
		/// arriving event.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
				// Parses on first read only. Once the key is stored, later reads skip the parser,
				// and a value assigned earlier is never overwritten by wire data.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
					lazyParser.Parse("Capabilities");
				// If the parser had nothing to add, the key is still absent and the default is
				// returned.
				if (properties.Contains("Capabilities"))
					return (EventMask)properties["Capabilities"];
				else
					return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			set { properties["Capabilities"] = value; }
		}
		/// <summary>
		/// Cause: Provide internal reason for processing call unsuccessfully
		/// </summary>
		public override Cause Cause
		{
			get
			{
				if (properties.Contains("Cause"))
					return (Cause)properties["Cause"];
				else
					return (Cause)NullValues.GetDefault(typeof(Cause));
			}
			set { properties["Cause"] = value; }
		}
		/// <summary>
		/// ClientID: This attribute is used to report to T-Server that the
		/// original call this DN was previously involved in with a client
		/// is being completed and all call-related data distributed in
		/// conjunction with that call could be deleted.
		/// </summary>
		public override int ClientID
		{
			get
			{
				if (properties.Contains("ClientID"))
					return (int)properties["ClientID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ClientID"] = value; }
		}
		/// <summary>
		/// CollectedDigits: (Event-processing attribute) Digits collected by the server.
		/// </summary>
		public override string CollectedDigits
		{
			get
			{
				if (properties.Contains("CollectedDigits"))
					return (string)properties["CollectedDigits"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["CollectedDigits"] = value; }
		}
		/// <summary>
		/// ConnID: This call-associated identifier is assigned by the
		/// originating T-Server. This attribute can have the special
		/// values noConnection (0) or specify the actual number (1-
		/// 4294967295). Exception: can be absent, in which case the
		/// value should be interpreted as 0.For a multi-site call,
		/// when T-Server reports the call association it assigns one
		/// value to the actual call (owner's ConnID) and another
		/// value to the call association (peer's ConnID).
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				// The same first-read parse as for Capabilities. The parse is attempted only when
				// the wire data has the attribute and nothing has been stored yet.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
					lazyParser.Parse("ConnID");
				if (properties.Contains("ConnID"))
					return (ConnectionId)properties["ConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["ConnID"] = value; }
		}
		/// <summary>
		/// CustomerID: The unique identifier of the customer associated with this call.
		/// </summary>
		public override string CustomerID
		{
			get
			{
				if (properties.Contains("CustomerID"))
					return (string)properties["CustomerID"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["CustomerID"] = value; }
		}
		/// <summary>
		/// DNIS: (Event-processing attribute) Dialed Number Information Service
		/// (sometimes called Dialed Number Identification Service).
		/// </summary>
		public override string DNIS
		{
			get
			{
				if (properties.Contains("DNIS"))
					return (string)properties["DNIS"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["DNIS"] = value; }
		}
		/// <summary>
		/// ErrorCode: In a request-response message, this parameter contains error code if
		/// processing on a request failed.
		/// </summary>
		public override int ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
					return (int)properties["ErrorCode"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ErrorCode"] = value; }
		}
		/// <summary>
		/// ErrorMessage: In a request-response message, if IsOK=false, this parameter
		/// contains error message.
		/// </summary>
		public override string ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
					return (string)properties["ErrorMessage"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ErrorMessage"] = value; }
		}
		/// <summary>
		/// Extensions: (Optional) Custom extensions.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			get
			{
				// The parsed collection is cached in the dictionary, so repeated reads return the
				// same instance and any edits persist.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
					lazyParser.Parse("Extensions");
				if (properties.Contains("Extensions"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extensions"];
				else
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["Extensions"] = value; }
		}
		/// <summary>
		/// FileHandle: A reference to the collected-digit file opened with the CallOverflow request.
		/// </summary>
		public override int FileHandle
		{
			get
			{
				if (properties.Contains("FileHandle"))
					return (int)properties["FileHandle"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["FileHandle"] = value; }
		}
		/// <summary>
		/// FirstTransferConnID: Aggregated connection ID of the first consult call after a transfer.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				// The same lazy decode applies to FirstTransferConnID, LastTransferConnID,
				// PreviousConnID and TransferConnID.
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
					lazyParser.Parse("FirstTransferConnID");
				if (properties.Contains("FirstTransferConnID"))
					return (ConnectionId)properties["FirstTransferConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["FirstTransferConnID"] = value; }
		}
		/// <summary>
		/// ForwardMode: This attribute determines how the server interprets the data
		/// in the DestinationDN attribute. This attribute can have one of
		/// the following
		/// values.
		/// Default (0) - Interpret the destination DN in order, first in
		/// the Virtual Routing Point (VRP, unless the
		/// interpretation is disabled in DN configuration options)
		/// and then in the switch.
		/// ByDestinationDN (2) - Interpret the destination DN in the
		/// switch only (not in VRP).
		/// ByDialedNumber (4) - Use the Dialed number attribute, that
		/// was previously sent in the EventRouteRequest event and
		/// not from the CallForwardMode attribute, for interpreting
		/// how to handle the call.
		/// </summary>
		public override ForwardMode ForwardMode
		{
			get
			{
				if (properties.Contains("ForwardMode"))
					return (ForwardMode)properties["ForwardMode"];
				else
					return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
			}
			set { properties["ForwardMode"] = value; }
		}
		/// <summary>
		/// HomeLocation: The string defines the home location of the customer as
		/// classified by the database lookup. The database can be
		/// determined by the client application, but in most cases it
		/// is determined by the LocationInfoType attribute.
		/// The value's maximum size (before encoding) is 64 bytes.
		/// </summary>
		public override string HomeLocation
		{
			get
			{
				if (properties.Contains("HomeLocation"))
					return (string)properties["HomeLocation"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["HomeLocation"] = value; }
		}
		/// <summary>
		/// LastCollectedDigit: (Event-processing attribute) The last digit collected.
		/// </summary>
		public override int LastCollectedDigit
		{
			get
			{
				if (properties.Contains("LastCollectedDigit"))
					return (int)properties["LastCollectedDigit"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["LastCollectedDigit"] = value; }
		}
		/// <summary>
		/// LastTransferConnID: Aggregated connection ID of the last consult call before the transfer.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
					lazyParser.Parse("LastTransferConnID");
				if (properties.Contains("LastTransferConnID"))
					return (ConnectionId)properties["LastTransferConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["LastTransferConnID"] = value; }
		}
		/// <summary>
		/// Location: Name of a database used to determine the customer's geographic
		/// location (the LocationInfoType attribute determines the
		/// database; if absent, the name configured as default-database
		/// in the [Location-info-dbs] section is used).
		/// </summary>
		public override string Location
		{
			get
			{
				if (properties.Contains("Location"))
					return (string)properties["Location"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["Location"] = value; }
		}
		/// <summary>
		/// LocationInfoType: This attribute defines the geographic location
		/// information the server could provide in the event. As is
		/// the case with the AddressType attribute, this attribute is
		/// defined by the requesting client. This attribute can have
		/// one of the following values.
		/// 1. LocationNotAvailable (0) - (default) no geography-
		/// dependent information is available
		/// 2. LocationBinary (1) - provides a more accurate and
		/// detailed view of a single customer and is more
		/// portable but requires more processing to use
		/// productively and is much more system-specific
		/// 3. LocationClassification (2) - classifies customers by
		/// market, geography, or other data more pertinent to
		/// a wider audience
		/// </summary>
		public override LocationInfoType LocationInfoType
		{
			get
			{
				if (properties.Contains("LocationInfoType"))
					return (LocationInfoType)properties["LocationInfoType"];
				else
					return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
			}
			set { properties["LocationInfoType"] = value; }
		}
		/// <summary>
		/// MakeCallType: Type of call to be made; can have the following values
		/// when specified in the TMakeCall request:
		/// Regular (0) - This call can be treated normally, in
		/// accordance with configured IVR routing strategies.
		/// Priority (1) - This call should be treated in preferential
		/// order, getting priority over other regularly made calls.
		/// Emergency (2) - This call should get immediate attention,
		/// pre-empting any other emergency calls in an emergency
		/// queue, or in front of queues if no emergency queue is
		/// available.
		/// Automatic (4) - An automatically generated call; the generating
		/// party is interested in receiving assistance in treating the
		/// call, but no preferential treatment is required. RequestWeb
		/// Callback-generated calls are an example of automatically
		/// generated calls.
		/// Automatic Priority (5) - An automatically generated call;
		/// should be processed in preference to other calls. The
		/// generating party is interested in receiving assistance in
		/// treating the call, but no preferential treatment is
		/// required.
		/// </summary>
		public override MakeCallType MakeCallType
		{
			get
			{
				if (properties.Contains("MakeCallType"))
					return (MakeCallType)properties["MakeCallType"];
				else
					return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
			}
			set { properties["MakeCallType"] = value; }
		}
		/// <summary>
		/// MonitorNextCallType: This attribute indicates the type of call for
		/// which the SelrebexCTI Monitor Mode should be enabled. This
		/// can have one of the following values: 0-Local, 1-Inbound,
		/// 2-InternalInbound, 3-Outbound, 4-ThirdParty, 5-Consult,
		/// 6-Consultative. Any existing calls of this type will not be
		/// monitored.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if (properties.Contains("MonitorNextCallType"))
					return (MonitorNextCallType)properties["MonitorNextCallType"];
				else
					return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set { properties["MonitorNextCallType"] = value; }
		}
		/// <summary>
		/// NetworkCallID: Network server-assigned unique call identification number (returned in the EventNetworkCallSucceeded event).
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				if (properties.Contains("NetworkCallID"))
					return (long)properties["NetworkCallID"];
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set { properties["NetworkCallID"] = value; }
		}
		/// <summary>
		/// NetworkCallState: Underlying network protocol-specific call state.
		/// </summary>
		public override NetworkCallState NetworkCallState
		{
			get
			{
				if (properties.Contains("NetworkCallState"))
					return (NetworkCallState)properties["NetworkCallState"];
				else
					return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
			}
			set { properties["NetworkCallState"] = value; }
		}
		/// <summary>
		/// NetworkDestDN: Destination DN configured in the Network server.
		/// </summary>
		public override string NetworkDestDN
		{
			get
			{
				if (properties.Contains("NetworkDestDN"))
					return (string)properties["NetworkDestDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["NetworkDestDN"] = value; }
		}
		/// <summary>
		/// NetworkDestState: Network server-determined state of the destination.
		/// </summary>
		public override NetworkDestState NetworkDestState
		{
			get
			{
				if (properties.Contains("NetworkDestState"))
					return (NetworkDestState)properties["NetworkDestState"];
				else
					return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			}
			set { properties["NetworkDestState"] = value; }
		}
		/// <summary>
		/// NetworkNodeID: Network server-assigned unique node identification number (returned in the EventNetworkCallSucceeded event).
		/// </summary>
		public override int NetworkNodeID
		{
			get
			{
				if (properties.Contains("NetworkNodeID"))
					return (int)properties["NetworkNodeID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["NetworkNodeID"] = value; }
		}
		/// <summary>
		/// NetworkOrigDN: Originating DN configured in the Network server.
		/// </summary>
		public override string NetworkOrigDN
		{
			get
			{
				if (properties.Contains("NetworkOrigDN"))
					return (string)properties["NetworkOrigDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["NetworkOrigDN"] = value; }
		}
		/// <summary>
		/// NetworkPartyRole: Role-in-call of a T-Server application.
		/// </summary>
		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if (properties.Contains("NetworkPartyRole"))
					return (NetworkPartyRole)properties["NetworkPartyRole"];
				else
					return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set { properties["NetworkPartyRole"] = value; }
		}
		/// <summary>
		/// OtherDN: (Event-processing attribute) A party that is associated with this call, or who initiated this event.
		/// </summary>
		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
					return (string)properties["OtherDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["OtherDN"] = value; }
		}
		/// <summary>
		/// OtherDNRole: (Event-processing attribute) The role of the device being reported by OtherDN.
		/// </summary>
		public override DNRole OtherDNRole
		{
			get
			{
				if (properties.Contains("OtherDNRole"))
					return (DNRole)properties["OtherDNRole"];
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set { properties["OtherDNRole"] = value; }
		}
		public override string OtherQueue
		{
			get
			{
				if (properties.Contains("OtherQueue"))
					return (string)properties["OtherQueue"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["OtherQueue"] = value; }
		}
		/// <summary>
		/// OtherTrunk: (Event-processing attribute) Trunk number of another trunk; this field is optional.
		/// </summary>
		public override int OtherTrunk
		{
			get
			{
				if (properties.Contains("OtherTrunk"))
					return (int)properties["OtherTrunk"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["OtherTrunk"] = value; }
		}
		/// <summary>
		/// Place: Name of the call destination place (for example, 'Office A', or
		/// 'Customer Service Enquiry'). The value's maximum size
		/// (before encoding) is 64 bytes.
		/// </summary>
		public override string Place
		{
			get
			{
				if (properties.Contains("Place"))
					return (string)properties["Place"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["Place"] = value; }
		}
		/// <summary>
		/// PreviousConnID: This call-associated identifier is assigned by a client
		/// and must be unique for the connected T-Server instance.
		/// This attribute can have the special values noConnection
		/// (0) or specify the actual number (1-4294967295).
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
					lazyParser.Parse("PreviousConnID");
				if (properties.Contains("PreviousConnID"))
					return (ConnectionId)properties["PreviousConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["PreviousConnID"] = value; }
		}
		/// <summary>
		/// PrivateMsgID: Private service identifier.
		/// </summary>
		public override int PrivateMsgID
		{
			get
			{
				if (properties.Contains("PrivateMsgID"))
					return (int)properties["PrivateMsgID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["PrivateMsgID"] = value; }
		}
		/// <summary>
		/// Reasons: Additional explanation on the event being reported in the form
		/// of [key, pair] structure
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get
			{
				// Reasons is decoded lazily, like the other key-value attributes.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
					lazyParser.Parse("Reasons");
				if (properties.Contains("Reasons"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Reasons"];
				else
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["Reasons"] = value; }
		}
		public override string RemoteDN
		{
			get
			{
				if (properties.Contains("RemoteDN"))
					return (string)properties["RemoteDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["RemoteDN"] = value; }
		}
		/// <summary>
		/// ReferenceID: Request reference identification unique to a client connection.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
					return (int)properties["ReferenceID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ReferenceID"] = value; }
		}
		/// <summary>
		/// RegistrationCode: URS Registration Code.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				if (properties.Contains("RegistrationCode"))
					return (ServerRole)properties["RegistrationCode"];
				else
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set { properties["RegistrationCode"] = value; }
		}
		/// <summary>
		/// RouteType: Virtual Routing Point's routing mode; used by OCS.
		/// </summary>
		public override RouteType RouteType
		{
			get
			{
				if (properties.Contains("RouteType"))
					return (RouteType)properties["RouteType"];
				else
					return (RouteType)NullValues.GetDefault(typeof(RouteType));
			}
			set { properties["RouteType"] = value; }
		}
		/// <summary>
		/// ServerRole: Represents the role of the server component that sent this event.
		/// </summary>
		public override ServerRole ServerRole
		{
			get
			{
				if (properties.Contains("ServerRole"))
					return (ServerRole)properties["ServerRole"];
				else
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set { properties["ServerRole"] = value; }
		}
		/// <summary>
		/// ServerVersion: Represents the version of the server component that
		/// sent this event.The value's maximum size (before encoding)
		/// is 16 bytes.
		/// </summary>
		public override string ServerVersion
		{
			get
			{
				if (properties.Contains("ServerVersion"))
					return (string)properties["ServerVersion"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ServerVersion"] = value; }
		}
		/// <summary>
		/// ServerXCapabilities: Lists of supported XAttributes values for various
		/// protocol objects and operations.
		/// </summary>
		public override string ServerXCapabilities
		{
			get
			{
				if (properties.Contains("ServerXCapabilities"))
					return (string)properties["ServerXCapabilities"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ServerXCapabilities"] = value; }
		}
		/// <summary>
		/// SessionID: This field is available only with a multi-session
		/// (multiplexing) T-Server connection. This session-associated
		/// identifier is a unique number assigned by a client and must
		/// be unique for the connected T-Server instance.
		/// Note: Do not pass the SessionID value along different
		/// sessions.
		/// </summary>
		public override int SessionID
		{
			get
			{
				if (properties.Contains("SessionID"))
					return (int)properties["SessionID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["SessionID"] = value; }
		}
		/// <summary>
		/// ThirdPartyDN: (Event-processing attribute) The third party.
		/// </summary>
		public override string ThirdPartyDN
		{
			get
			{
				if (properties.Contains("ThirdPartyDN"))
					return (string)properties["ThirdPartyDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThirdPartyDN"] = value; }
		}
		/// <summary>
		/// ThirdPartyDNRole: (Event-processing attribute) The role-in-call for ThirdPartyDN.
		/// </summary>
		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if (properties.Contains("ThirdPartyDNRole"))
					return (DNRole)properties["ThirdPartyDNRole"];
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set { properties["ThirdPartyDNRole"] = value; }
		}
		public override string ThirdPartyQueue
		{
			get
			{
				if (properties.Contains("ThirdPartyQueue"))
					return (string)properties["ThirdPartyQueue"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThirdPartyQueue"] = value; }
		}
		/// <summary>
		/// ThirdPartyTrunk: (Event-processing attribute) Third-party trunk number (optional).
		/// </summary>
		public override int ThirdPartyTrunk
		{
			get
			{
				if (properties.Contains("ThirdPartyTrunk"))
					return (int)properties["ThirdPartyTrunk"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ThirdPartyTrunk"] = value; }
		}
		/// <summary>
		/// ThisDN: (Event-processing attribute) The DN to which the event is reported.
		/// </summary>
		public override string ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
					return (string)properties["ThisDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThisDN"] = value; }
		}
		/// <summary>
		/// ThisDNRole: (Event-processing attribute) The role of the device being reported.
		/// </summary>
		public override DNRole ThisDNRole
		{
			get
			{
				if (properties.Contains("ThisDNRole"))
					return (DNRole)properties["ThisDNRole"];
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set { properties["ThisDNRole"] = value; }
		}
		/// <summary>
		/// ThisQueue: (Event-processing attribute) The DN to which the are being distributed.
		/// </summary>
		public override string ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue"))
					return (string)properties["ThisQueue"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThisQueue"] = value; }
		}
		/// <summary>
		/// ThisTrunk: (Event-processing attribute) ThisDN trunk number for this leg of the call.
		/// </summary>
		public override int ThisTrunk
		{
			get
			{
				if (properties.Contains("ThisTrunk"))
					return (int)properties["ThisTrunk"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ThisTrunk"] = value; }
		}
		/// <summary>
		/// Timeout: This attribute indicates the time frame in which the socket monitoring the
		/// client connection should be closed if T-Server receives no activity from the
		/// client. The default is 60 seconds, the minimum is 1 second, and the maximum is
		/// 2147483 seconds. (The maximum value is equal to MAXINT4/1000, where MAXINT4
		/// is the maximum integer that can be represented in four bytes or Int32.MaxValue).
		/// </summary>
		public override int Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
					return (int)properties["Timeout"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["Timeout"] = value; }
		}
		/// <summary>
		/// TransferConnID: The aggregated default identifier for ...
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
					lazyParser.Parse("TransferConnID");
				if (properties.Contains("TransferConnID"))
					return (ConnectionId)properties["TransferConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["TransferConnID"] = value; }
		}
		/// <summary>
		/// TransferredNetworkCallID: If registered via referral list, the network call ID that
		/// the T-Server returns to identify this call.
		/// </summary>
		public override int TransferredNetworkCallID
		{
			get
			{
				if (properties.Contains("TransferredNetworkCallID"))
					return (int)properties["TransferredNetworkCallID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["TransferredNetworkCallID"] = value; }
		}
		/// <summary>
		/// TransferredNetworkNodeID: If registered via referral list, the network node ID that
		/// the T-Server returns to identify this call.
		/// </summary>
		public override int TransferredNetworkNodeID
		{
			get
			{
				if (properties.Contains("TransferredNetworkNodeID"))
					return (int)properties["TransferredNetworkNodeID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["TransferredNetworkNodeID"] = value; }
		}
		/// <summary>
		/// TreatmentParameters: Additional parameters specific to the US services.
		/// Applicable events are EventDialing, EventQueued.
		/// The following six treatments and their attributes are defined in Hosted
		/// Matrix Messenger. Details about the applicable T-Server versions for
		/// these treatments are available from your T-Server representative.
		/// 1. Silence (CallFilteringApplyTreatmentCode=UCTCQ):
		/// TreatmentParameters - key=UserEventDataExt_Event_CallFiltering_Parameters,
		/// value=DataOption.GetTreatment_Silence
		/// 2. Dial RAN and silence (Chain) (OCTD): TreatmentParameters - key =
		/// DTMFDigits, value=10_302_311_1200+1000+0100+0+0+0+ 120
		/// 3. Dial RAN and play music (Chain) (OCTM): TreatmentParameters -
		/// key=DTMFDigits, value=10_312_31_1200+1000+0100+0+0+1100 _10
		/// 4. Dial RAN and play announcement (Chain) (OCTP):
		/// TreatmentParameters - key=DTMFDigits, value=10_313_24_1200+1000+0100+ 0+0+1100_10. Also the TreatmentType attribute should be set to f-1
		/// 5. Initiate the routing request to another ABM (ICON) (CallFilteringType=UCTCT):
		/// TreatmentParameters - key=UserEventDataExt_Event_CallFiltering_Parameters,
		/// value=DataOption.GetTreatment_Route:__ded_DN_RP_Test_RP__ocs_t
		/// 6. Make an announcement only (CallFilteringApplyTreatmentCode=UCTCP):
		/// TreatmentParameters - key=UserEventDataExt_Event_CallFiltering_Parameters,
		/// value=DataOption.GetTreatment_Announcement:<VALUE> where <VALUE> is a
		/// phone number, for example 31000.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{
			get
			{
				// TreatmentParameters is decoded on first read and then cached.
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
					lazyParser.Parse("TreatmentParameters");
				if (properties.Contains("TreatmentParameters"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["TreatmentParameters"];
				else
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["TreatmentParameters"] = value; }
		}
		/// <summary>
		/// TreatmentType: A type of treatment; can have the following values:
		/// 0 - f-0; 1 - f-1; 2 - f-2; 3 - f-3
		/// Note: Event AttributeExtensions fields are primarily intended to
		/// be used in Outbound Contact. Future releases of Universal Contact
		/// Server may use these fields for other applications.
		/// </summary>
		public override TreatmentType TreatmentType
		{
			get
			{
				if (properties.Contains("TreatmentType"))
					return (TreatmentType)properties["TreatmentType"];
				else
					return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			}
			set { properties["TreatmentType"] = value; }
		}
		/// <summary>
		/// UserData: (Event-processing attribute; set by the application)
		/// User data pairs. Using these attributes, client applications can exchange
		/// service information. In most cases, data arrives when another party is brought to a call,
		/// and this extensions are delivered from party-to-party as well.
		/// For calls that arrive through the network server (such as URS), the network server can set
		/// any UserData pairs for an incoming call. Data judgments are based on established agreements.
		/// Possible operations include suppressing ringing in extensions or shortening processing time.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			get
			{
				// UserData is decoded on first read and then cached.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
					lazyParser.Parse("UserData");
				if (properties.Contains("UserData"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["UserData"];
				else
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["UserData"] = value; }
		}
		/// <summary>
		/// UserEvent: Allows passing user-defined information along with the event.
		/// </summary>
		public override int UserEvent
		{
			get
			{
				if (properties.Contains("UserEvent"))
					return (int)properties["UserEvent"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["UserEvent"] = value; }
		}
		/// <summary>
		/// XReferenceID: Reserved for future use.
		/// </summary>
		public override int XReferenceID
		{
			get
			{
				if (properties.Contains("XReferenceID"))
					return (int)properties["XReferenceID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["XReferenceID"] = value; }
		}

		/// <summary>
		/// CallUuid: Original Call Identifier that is attached to a call/conversation
		/// in the Interaction Server.
		/// The value's maximum size (before encoding) is 42 bytes.
		/// </summary>
		public override string CallUuid
		{
			get
			{
				if (properties.Contains("CallUuid"))
					return (string)properties["CallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["CallUuid"] = value; }
		}
		/// <summary>
		/// NewCallUuid: New Call Identifier of the consult call that is being attached
		/// to the same interaction in the Interaction Server.
		/// The value's maximum size (before encoding) is 42 bytes.
		/// </summary>
		public override string NewCallUuid
		{
			get
			{
				if (properties.Contains("NewCallUuid"))
					return (string)properties["NewCallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["NewCallUuid"] = value; }
		}
		/// <summary>
		/// OriginalCallUuid: Call Identifier of the base call that is being attached
		/// to the same interaction in the Interaction Server.
		/// The value's maximum size (before encoding) is 42 bytes.
		/// </summary>
		public override string OriginalCallUuid
		{
			get
			{
				if (properties.Contains("OriginalCallUuid"))
					return (string)properties["OriginalCallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["OriginalCallUuid"] = value; }
		}
		/// <summary>
		/// PartyUuid: A corresponding unique Identifier of an Interaction Party record
		/// in the Interaction Database.
		/// The value's maximum size (before encoding) is 42 bytes.
		/// </summary>
		public override string PartyUuid
		{
			get
			{
				if (properties.Contains("PartyUuid"))
					return (string)properties["PartyUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["PartyUuid"] = value; }
		}
		/// <summary>
		/// RefCallUuid: Represents a relation of a particular call to others in the
		/// original interaction. Denotes a linkage between a call and its original
		/// (either CallUuid or OriginalCallUuid).
		/// The value's maximum size (before encoding) is 42 bytes.
		/// </summary>
		public override string RefCallUuid
		{
			get
			{
				if (properties.Contains("RefCallUuid"))
					return (string)properties["RefCallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["RefCallUuid"] = value; }
		}
		/// <summary>
		/// Reliability: This parameter specifies the level of reliability in receiving
		/// this event by the other server or client.
		/// </summary>
		public override Reliability Reliability
		{
			get
			{
				if (properties.Contains("Reliability"))
					return (Reliability)properties["Reliability"];
				else
					return (Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			set { properties["Reliability"] = value; }
		}
		/// <summary>
		/// ServerStartTime: Represents the startup time of an Interaction Server.
		/// This timestamp is used along with the EventSequenceNumber attribute
		/// to guarantee a unique sequential identification for each event generated
		/// by an Interaction Server and consumed by a T-Server. Unit is milliseconds.
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
				if (properties.Contains("ServerStartTime"))
					return (long)properties["ServerStartTime"];
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set { properties["ServerStartTime"] = value; }
		}
		/// <summary>
		/// EventSequenceNumber: Represents a particular event's sequence number
		/// (incremented internally by an Interaction Server for each new event).
		/// </summary>
		public override long EventSequenceNumber
		{
			get
			{
				if (properties.Contains("EventSequenceNumber"))
					return (long)properties["EventSequenceNumber"];
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set { properties["EventSequenceNumber"] = value; }
		}
		/// <summary>
		/// MediaType: This parameter determines medium that are being served by this call.
		/// </summary>
		public override MediaType MediaType
		{
			get
			{
				if (properties.Contains("MediaType"))
					return (MediaType)properties["MediaType"];
				else
					return (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set { properties["MediaType"] = value; }
		}
		public override CallType LocalCallType
		{
			get
			{
				if (properties.Contains("LocalCallType"))
					return (CallType)properties["LocalCallType"];
				else
					return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set { properties["LocalCallType"] = value; }
		}
		public override CallType PropagatedCallType
		{
			get
			{
				if (properties.Contains("PropagatedCallType"))
					return (CallType)properties["PropagatedCallType"];
				else
					return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set { properties["PropagatedCallType"] = value; }
		}
		public override string SubscriptionID
		{
			get
			{
				if (properties.Contains("SubscriptionID"))
					return (string)properties["SubscriptionID"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["SubscriptionID"] = value; }
		}
		/// <summary>
		/// CallHistory: This parameter contains CallId of 'related call'.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if (properties.Contains("CallHistory"))
					return (CallHistoryInfo)properties["CallHistory"];
				else
					return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set { properties["CallHistory"] = value; }
		}
		/// <summary>
		/// Time is kept only in the local dictionary and has no lazy-parse path.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				if (properties.Contains("Time"))
					return (TimeStamp)properties["Time"];
				else
					return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			}
			set { properties["Time"] = value; }
		}
		/// <summary>
		/// Exposes the live dictionary, not a copy. Writes through it skip the type checks in the
		/// indexer setter.
		/// </summary>
		public System.Collections.IDictionary Properties { get { return properties; } }
		/// <summary>
		/// Returns the shared static table, so a change made through it affects every instance.
		/// </summary>
		public System.Collections.IDictionary AttrsInfo { get { return attrsInfo; } }
		/// <summary>
		/// Reads go through the base property, while writes go straight to the end_point field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { end_point = value; } }
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		public void SetProtocolId(int prot_id) { protId = prot_id; }
		public System.Collections.IList CustomPackagers { get { return packagers; } }
		/// <summary>
		/// Returns null when no ReferenceID was stored, so an unset reference can be told apart
		/// from a stored 0.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;
			// Returns the int boxed as object.
			return ReferenceID;
		}
		public void UpdateReference(object reference)
		{
			// A null reference leaves any existing ReferenceID unchanged.
			if (reference == null) return;
			// The unboxing cast throws unless the object is a boxed int.
			ReferenceID = (int) reference;
		}
		public override object this[string name]
		{
			get
			{
				// Stored values win over wire data, so an assigned value hides whatever the parser
				// would have produced.
				if (properties.Contains(name))
					return properties[name];
				// Any name known to the parser is decoded here, including names whose typed getter
				// never calls the parser.
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);
				// Returns null when the name is neither stored nor parseable, because
				// HybridDictionary yields null for a missing key.
				return properties[name];
			}
			set
			{
				// The name is matched case-sensitively, and each branch casts to the attribute's
				// type. A wrong type throws InvalidCastException, and null for a value type throws
				// NullReferenceException. Names not listed, including CallHistory and Time, fall
				// through and store nothing.
				if (string.Compare(name, "AccessNumber") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "AddressInfoStatus") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "AddressInfoType") == 0)
					properties[name] = (AddressInfoType)value;
				else if (string.Compare(name, "AddressType") == 0)
					properties[name] = (AddressType)value;
				else if (string.Compare(name, "AgentID") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "AgentWorkMode") == 0)
					properties[name] = (AgentWorkMode)value;
				else if (string.Compare(name, "ANI") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "ApplicationName") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "CallID") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "CallInfoType") == 0)
					properties[name] = (CallInfoType)value;
				else if (string.Compare(name, "CallState") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "CallType") == 0)
					properties[name] = (CallType)value;
				else if (string.Compare(name, "Capabilities") == 0)
					properties[name] = (EventMask)value;
				else if (string.Compare(name, "Cause") == 0)
					properties[name] = (Cause)value;
				else if (string.Compare(name, "ClientID") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "CollectedDigits") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "ConnID") == 0)
					properties[name] = (ConnectionId)value;
				else if (string.Compare(name, "CustomerID") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "DNIS") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "ErrorCode") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "ErrorMessage") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "Extensions") == 0)
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				else if (string.Compare(name, "FileHandle") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "FirstTransferConnID") == 0)
					properties[name] = (ConnectionId)value;
				else if (string.Compare(name, "ForwardMode") == 0)
					properties[name] = (ForwardMode)value;
				else if (string.Compare(name, "HomeLocation") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "LastCollectedDigit") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "LastTransferConnID") == 0)
					properties[name] = (ConnectionId)value;
				else if (string.Compare(name, "Location") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "LocationInfoType") == 0)
					properties[name] = (LocationInfoType)value;
				else if (string.Compare(name, "MakeCallType") == 0)
					properties[name] = (MakeCallType)value;
				else if (string.Compare(name, "MonitorNextCallType") == 0)
					properties[name] = (MonitorNextCallType)value;
				else if (string.Compare(name, "NetworkCallID") == 0)
					properties[name] = (long)value;
				else if (string.Compare(name, "NetworkCallState") == 0)
					properties[name] = (NetworkCallState)value;
				else if (string.Compare(name, "NetworkDestDN") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "NetworkDestState") == 0)
					properties[name] = (NetworkDestState)value;
				else if (string.Compare(name, "NetworkNodeID") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "NetworkOrigDN") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "NetworkPartyRole") == 0)
					properties[name] = (NetworkPartyRole)value;
				else if (string.Compare(name, "OtherDN") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "OtherDNRole") == 0)
					properties[name] = (DNRole)value;
				else if (string.Compare(name, "OtherQueue") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "OtherTrunk") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "Place") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "PreviousConnID") == 0)
					properties[name] = (ConnectionId)value;
				else if (string.Compare(name, "PrivateMsgID") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "Reasons") == 0)
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				else if (string.Compare(name, "RemoteDN") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "ReferenceID") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "RegistrationCode") == 0)
					properties[name] = (ServerRole)value;
				else if (string.Compare(name, "RouteType") == 0)
					properties[name] = (RouteType)value;
				else if (string.Compare(name, "ServerRole") == 0)
					properties[name] = (ServerRole)value;
				else if (string.Compare(name, "ServerVersion") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "ServerXCapabilities") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "SessionID") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "ThirdPartyDN") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "ThirdPartyDNRole") == 0)
					properties[name] = (DNRole)value;
				else if (string.Compare(name, "ThirdPartyQueue") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "ThirdPartyTrunk") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "ThisDN") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "ThisDNRole") == 0)
					properties[name] = (DNRole)value;
				else if (string.Compare(name, "ThisQueue") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "ThisTrunk") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "Timeout") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "TransferConnID") == 0)
					properties[name] = (ConnectionId)value;
				else if (string.Compare(name, "TransferredNetworkCallID") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "TransferredNetworkNodeID") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "TreatmentParameters") == 0)
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				else if (string.Compare(name, "TreatmentType") == 0)
					properties[name] = (TreatmentType)value;
				else if (string.Compare(name, "UserData") == 0)
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				else if (string.Compare(name, "UserEvent") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "XReferenceID") == 0)
					properties[name] = (int)value;
				else if (string.Compare(name, "CallUuid") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "NewCallUuid") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "OriginalCallUuid") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "PartyUuid") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "RefCallUuid") == 0)
					properties[name] = (string)value;
				else if (string.Compare(name, "Reliability") == 0)
					properties[name] = (Reliability)value;
				else if (string.Compare(name, "ServerStartTime") == 0)
					properties[name] = (long)value;
				else if (string.Compare(name, "EventSequenceNumber") == 0)
					properties[name] = (long)value;
				else if (string.Compare(name, "MediaType") == 0)
					properties[name] = (MediaType)value;
				else if (string.Compare(name, "LocalCallType") == 0)
					properties[name] = (CallType)value;
				else if (string.Compare(name, "PropagatedCallType") == 0)
					properties[name] = (CallType)value;
				else if (string.Compare(name, "SubscriptionID") == 0)
					properties[name] = (string)value;
			}
		}

		public override bool Contains(string name)
		{
			// This is true if the attribute is stored or can still be parsed from the wire, so it
			// can be true before any value has been decoded.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to the shared helper. The hide and truncate flags are passed
			// through unchanged.
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
