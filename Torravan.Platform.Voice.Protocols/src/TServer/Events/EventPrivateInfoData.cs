/*
 * Holds the attribute values of one private-information event in a per-instance dictionary,
 * described by a static table that gives each attribute's value type, attribute name and code.
 * Values get in through the full constructor, the typed property setters or the string indexer,
 * and all three write the same keys into the same dictionary. Typed getters read that dictionary
 * and fall back to NullValues.GetDefault when a key is absent. The ten codec-backed getters, and
 * the indexer getter, first ask the CodecLazyParser made in the default constructor to parse the
 * attribute when it knows the name but the dictionary lacks it. Contains, RetrieveReference and
 * UpdateReference work on the same dictionary, so an attribute counts as present once it is stored
 * or once the parser reports it.
 */
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;

	using Torravan.Platform.Voice.Protocols.Internal;

	/// <summary>
	/// Sealed, so the overrides below are final. Serializable marks the instance state (the
	/// dictionary, the parser and the packager list) for serialization; the static attribute table
	/// belongs to the type, not to an instance.
	/// </summary>
	[Serializable()]
	sealed class EventPrivateInfoData : EventPrivateInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Properties
		
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. Each key maps to an
		/// AttributeInfo giving the .NET value type, an attribute name and a code string. The keys
		/// are the same strings the instance dictionary, the typed properties and the indexer use.
		/// Renaming a key therefore means changing it in the table, the constructor, the property
		/// and the indexer branch together.
		/// </summary>
		static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created in the default constructor and handed this instance. Every other constructor
		/// chains to that one with this(), so the field is set before any getter can run and is
		/// never reassigned.
		/// </summary>
		readonly CodecLazyParser lazyParser;
		ArrayList packagers;

		/// <summary>
		/// Returns the same parser instance that the getters and the indexer consult, not a new
		/// one, so any state held in it is shared with them.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		/// <summary>
		/// Delegates to TServerEnumDescription.GetDescription with the enum type and the raw
		/// integer, and adds no lookup or caching here.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val) 
        {
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Per-instance store keyed by the attribute key. HybridDictionary keeps a small list while
		/// there are few entries and switches to a hashtable as it grows. The default constructor
		/// gives case-sensitive keys. What decides whether a getter returns the stored value or the
		/// default is the presence of the key, not its value, so a stored null still counts as
		/// present.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Leaves the dictionary empty. Until something is stored, every typed getter returns its
		/// NullValues default, and Contains answers only from the parser.
		/// </summary>
		public EventPrivateInfoData()
		{
            // Must run before any getter touches lazyParser. That is why the value-filling
            // constructors chain here with this() rather than building the parser themselves.
            lazyParser = new CodecLazyParser(this);

		}

		/// <summary>
		/// Chains to the default constructor, then stores every argument under its key, nulls and
		/// zeros included. Afterwards properties.Contains is true for each of these keys, so the
		/// getters return the passed value instead of the default, and the codec-backed getters
		/// never call the parser for them. For example, passing null for agentID stores a null
		/// entry, and AgentID returns that null. ReferenceID is not a parameter, so it stays absent
		/// and RetrieveReference returns null until it is set.
		/// </summary>
		public EventPrivateInfoData(string accessNumber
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
									, TimeStamp time) : this()
		{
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
			// The ConnectionId goes straight into the dictionary. Because the key is now present,
			// the ConnID getter skips the parser for this event.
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
			// CallHistory and Time have no branch in the indexer setter. In this class, only this
			// constructor and their typed setters store them, plus the Time-only constructor for
			// Time.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
		}

        /// <summary>
        /// Runs once, before the type is first used, and fills the shared table. Nothing in this
        /// class changes the table afterwards, and AttrsInfo hands the same object to every caller.
        /// </summary>
        static EventPrivateInfoData()
        {
			attrsInfo = new Hashtable();
			// Each entry pairs the key with the value's .NET type, the protocol attribute name, a
			// code string and four flags. Every entry from AccessNumber through SubscriptionID
			// passes the same false, false, true, false pattern, whose meaning belongs to
			// AttributeInfo.
			attrsInfo["AccessNumber"] = new AttributeInfo(typeof (string), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof (int), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new AttributeInfo(typeof (AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new AttributeInfo(typeof (AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new AttributeInfo(typeof (string), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof (AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new AttributeInfo(typeof (string), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new AttributeInfo(typeof (string), "AttributeApplicationName", "64", false, false, true, false);
			attrsInfo["CallID"] = new AttributeInfo(typeof (int), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new AttributeInfo(typeof (CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new AttributeInfo(typeof (int), "AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] = new AttributeInfo(typeof (CallType), "AttributeCallType", "54", false, false, true, false);
			// CodecAttributeInfo adds a codec type to the entry. The ten keys built this way are
			// Capabilities, ConnID, FirstTransferConnID, LastTransferConnID, PreviousConnID,
			// TransferConnID, Extensions, Reasons, TreatmentParameters and UserData. These are
			// exactly the keys whose typed getters consult the parser before reading the
			// dictionary.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof (EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof (Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof (int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof (string), "AttributeCollectedDigits", "43", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof (ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof (string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof (string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof (int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof (string), "AttributeErrorMessage", "1", false, false, true, false);
			// KeyValueCollection attributes all use KeyValueCodec. Extensions, Reasons,
			// TreatmentParameters and UserData share this entry shape and differ only in name and
			// code.
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof (int), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof (ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof (ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof (string), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof (int), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof (ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo(typeof (string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof (LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new AttributeInfo(typeof (MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof (MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			attrsInfo["NetworkCallID"] = new AttributeInfo(typeof (long), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new AttributeInfo(typeof (NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof (string), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new AttributeInfo(typeof (NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof (int), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof (string), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof (NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof (string), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new AttributeInfo(typeof (DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new AttributeInfo(typeof (string), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new AttributeInfo(typeof (int), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new AttributeInfo(typeof (string), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof (ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof (int), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof (string), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID has a table entry, a typed property and an indexer branch, but no
			// constructor parameter. RetrieveReference and UpdateReference read and write the
			// event's reference through this key.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof (int), "AttributeReferenceID", "2", false, false, true, false);
			// RegistrationCode uses the ServerRole enum as its value type, the same type as the
			// ServerRole key below. The getter and the indexer both cast to ServerRole for it.
			attrsInfo["RegistrationCode"] = new AttributeInfo(typeof (ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new AttributeInfo(typeof (RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new AttributeInfo(typeof (ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new AttributeInfo(typeof (string), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof (string), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new AttributeInfo(typeof (int), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof (string), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof (DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof (string), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof (int), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof (string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new AttributeInfo(typeof (DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof (string), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new AttributeInfo(typeof (int), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new AttributeInfo(typeof (int), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof (ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof (int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof (int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof (KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof (TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new AttributeInfo(typeof (int), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new AttributeInfo(typeof (int), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] = new AttributeInfo(typeof (string), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new AttributeInfo(typeof (string), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof (string), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new AttributeInfo(typeof (string), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new AttributeInfo(typeof (string), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] = new AttributeInfo(typeof (Reliability), "AttributeReliability", "119", false, false, true, false);
			attrsInfo["ServerStartTime"] = new AttributeInfo(typeof (long), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof (long), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new AttributeInfo(typeof (MediaType), "AttributeMediaType", "97", false, false, true, false);
			// LocalCallType and PropagatedCallType share the CallType enum with the CallType key.
			// Each still has its own table entry and code, so the three values are stored
			// independently.
			attrsInfo["LocalCallType"] = new AttributeInfo(typeof (CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof (CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof (string), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time use a shorter AttributeInfo overload, and their attribute names
			// equal the key without the Attribute prefix. In both name form and argument count
			// they differ from every entry above.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof (CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof (TimeStamp), "Time", "", false, true);
        }

		/// <summary>
		/// Builds an event that holds only Time. The other plain getters return NullValues defaults
		/// until set, while the codec-backed ones can still be filled through the parser.
		/// </summary>
		public EventPrivateInfoData(TimeStamp time) : this()
		{
			properties["Time"] = time;
		}
		#endregion
		#region Accessors

		/// <summary>
		/// Shows the pattern of the plain accessors. The getter returns the stored value whenever
		/// the key exists, even if that value is null, and otherwise casts NullValues.GetDefault
		/// for the property type. The setter adds or overwrites the key. Since presence is tested
		/// rather than value, assigning a default value keeps the key present for Contains.
		/// </summary>
		public override string AccessNumber{ 
			get
			{
				return properties.Contains("AccessNumber") ? (string)properties["AccessNumber"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["AccessNumber"] = value;
			}
		}
		public override int AddressInfoStatus{ 
			get
			{
				// The cast unboxes the stored object, so the entry must hold a boxed int. The
				// constructor, this setter and the indexer branch all store int for this key.
				return properties.Contains("AddressInfoStatus") ? (int)properties["AddressInfoStatus"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["AddressInfoStatus"] = value;
			}
		}
		public override AddressInfoType AddressInfoType{ 
			get
			{
				// For enum-typed keys the stored object is the boxed enum value. A missing key
				// yields whatever NullValues.GetDefault gives for this enum type, cast back to it.
				return properties.Contains("AddressInfoType") ? (AddressInfoType)properties["AddressInfoType"] : (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			}
			set 
			{
				properties["AddressInfoType"] = value;
			}
		}
		public override AddressType AddressType{ 
			get
			{
				return properties.Contains("AddressType") ? (AddressType)properties["AddressType"] : (AddressType)NullValues.GetDefault(typeof(AddressType));
			}
			set 
			{
				properties["AddressType"] = value;
			}
		}
		public override string AgentID{ 
			get
			{
				return properties.Contains("AgentID") ? (string)properties["AgentID"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["AgentID"] = value;
			}
		}
		public override AgentWorkMode AgentWorkMode{ 
			get
			{
				return properties.Contains("AgentWorkMode") ? (AgentWorkMode)properties["AgentWorkMode"] : (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set 
			{
				properties["AgentWorkMode"] = value;
			}
		}
		public override string ANI{ 
			get
			{
				return properties.Contains("ANI") ? (string)properties["ANI"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["ANI"] = value;
			}
		}
		public override string ApplicationName{ 
			get
			{
				return properties.Contains("ApplicationName") ? (string)properties["ApplicationName"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["ApplicationName"] = value;
			}
		}
		public override int CallID{ 
			get
			{
				// Like every plain getter, this reads only the dictionary and never the parser. A
				// CallID that exists only in raw parser data is not seen here.
				return properties.Contains("CallID") ? (int)properties["CallID"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["CallID"] = value;
			}
		}
		public override CallInfoType CallInfoType{ 
			get
			{
				return properties.Contains("CallInfoType") ? (CallInfoType)properties["CallInfoType"] : (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			}
			set 
			{
				properties["CallInfoType"] = value;
			}
		}
		public override int CallState{ 
			get
			{
				return properties.Contains("CallState") ? (int)properties["CallState"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["CallState"] = value;
			}
		}
		public override CallType CallType{ 
			get
			{
				return properties.Contains("CallType") ? (CallType)properties["CallType"] : (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set 
			{
				properties["CallType"] = value;
			}
		}
		/// <summary>
		/// This is a codec-backed getter. It calls Parse only when the parser has the attribute and
		/// the dictionary lacks the key, so a value already stored is never overwritten by a
		/// reparse.
		/// </summary>
		public override EventMask Capabilities{ 
			get
            {
                if (lazyParser.HasAttribute("Capabilities") && !(properties.Contains("Capabilities")))
                {
                    // After Parse, the getter checks the dictionary again instead of using a
                    // return value. A result appears only if the parse stored it under this key;
                    // otherwise the default is returned, and the next read tries to parse again.
                    lazyParser.Parse("Capabilities");
                }
                return properties.Contains("Capabilities") ? (EventMask)properties["Capabilities"] : (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			set 
			{
				// Storing a value adds the key, which from then on stops this getter from calling
				// Parse for this name.
				properties["Capabilities"] = value;
			}
		}
		public override Cause Cause{ 
			get
			{
				return properties.Contains("Cause") ? (Cause)properties["Cause"] : (Cause)NullValues.GetDefault(typeof(Cause));
			}
			set 
			{
				properties["Cause"] = value;
			}
		}
		public override int ClientID{ 
			get
			{
				return properties.Contains("ClientID") ? (int)properties["ClientID"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["ClientID"] = value;
			}
		}
		public override string CollectedDigits{ 
			get
			{
				return properties.Contains("CollectedDigits") ? (string)properties["CollectedDigits"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["CollectedDigits"] = value;
			}
		}
		/// <summary>
		/// Follows the same check, parse and recheck order as Capabilities. Returning before the
		/// parse step would hand back the default for an attribute the parser still holds.
		/// </summary>
		public override ConnectionId ConnID{ 
			get
            {
                if (lazyParser.HasAttribute("ConnID") && !(properties.Contains("ConnID")))
                {
                    lazyParser.Parse("ConnID");
                }
                return properties.Contains("ConnID") ? (ConnectionId)properties["ConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set 
			{
				properties["ConnID"] = value;
			}
		}
		public override string CustomerID{ 
			get
			{
				return properties.Contains("CustomerID") ? (string)properties["CustomerID"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["CustomerID"] = value;
			}
		}
		public override string DNIS{ 
			get
			{
				return properties.Contains("DNIS") ? (string)properties["DNIS"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["DNIS"] = value;
			}
		}
		public override int ErrorCode{ 
			get
			{
				return properties.Contains("ErrorCode") ? (int)properties["ErrorCode"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["ErrorCode"] = value;
			}
		}
		public override string ErrorMessage{ 
			get
			{
				return properties.Contains("ErrorMessage") ? (string)properties["ErrorMessage"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["ErrorMessage"] = value;
			}
		}
		/// <summary>
		/// Nothing here records a failed lookup. Every read of an attribute that the parser has but
		/// has not stored repeats HasAttribute and Parse until a value lands in the dictionary.
		/// </summary>
		public override KeyValueCollection Extensions{ 
			get
            {
                if (lazyParser.HasAttribute("Extensions") && !(properties.Contains("Extensions")))
                {
                    lazyParser.Parse("Extensions");
                }
                return properties.Contains("Extensions") ? (KeyValueCollection)properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["Extensions"] = value;
			}
		}
		public override int FileHandle{ 
			get
			{
				return properties.Contains("FileHandle") ? (int)properties["FileHandle"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["FileHandle"] = value;
			}
		}
		/// <summary>
		/// Same parse-on-first-read shape. The ConnectionId-typed keys all go through
		/// ConnectionIdCodec in the table.
		/// </summary>
		public override ConnectionId FirstTransferConnID{ 
			get
            {
                if (lazyParser.HasAttribute("FirstTransferConnID") && !(properties.Contains("FirstTransferConnID")))
                {
                    lazyParser.Parse("FirstTransferConnID");
                }
                return properties.Contains("FirstTransferConnID") ? (ConnectionId)properties["FirstTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set 
			{
				properties["FirstTransferConnID"] = value;
			}
		}
		public override ForwardMode ForwardMode{ 
			get
			{
				return properties.Contains("ForwardMode") ? (ForwardMode)properties["ForwardMode"] : (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
			}
			set 
			{
				properties["ForwardMode"] = value;
			}
		}
		public override string HomeLocation{ 
			get
			{
				return properties.Contains("HomeLocation") ? (string)properties["HomeLocation"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["HomeLocation"] = value;
			}
		}
		public override int LastCollectedDigit{ 
			get
			{
				return properties.Contains("LastCollectedDigit") ? (int)properties["LastCollectedDigit"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["LastCollectedDigit"] = value;
			}
		}
		/// <summary>
		/// Once either a setter or a parse has stored this key, later reads are plain dictionary
		/// lookups.
		/// </summary>
		public override ConnectionId LastTransferConnID{ 
			get
            {
                if (lazyParser.HasAttribute("LastTransferConnID") && !(properties.Contains("LastTransferConnID")))
                {
                    lazyParser.Parse("LastTransferConnID");
                }
                return properties.Contains("LastTransferConnID") ? (ConnectionId)properties["LastTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set 
			{
				properties["LastTransferConnID"] = value;
			}
		}
		public override string Location{ 
			get
			{
				return properties.Contains("Location") ? (string)properties["Location"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["Location"] = value;
			}
		}
		public override LocationInfoType LocationInfoType{ 
			get
			{
				return properties.Contains("LocationInfoType") ? (LocationInfoType)properties["LocationInfoType"] : (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
			}
			set 
			{
				properties["LocationInfoType"] = value;
			}
		}
		public override MakeCallType MakeCallType{ 
			get
			{
				return properties.Contains("MakeCallType") ? (MakeCallType)properties["MakeCallType"] : (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
			}
			set 
			{
				properties["MakeCallType"] = value;
			}
		}
		public override MonitorNextCallType MonitorNextCallType{ 
			get
			{
				return properties.Contains("MonitorNextCallType") ? (MonitorNextCallType)properties["MonitorNextCallType"] : (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set 
			{
				properties["MonitorNextCallType"] = value;
			}
		}
		/// <summary>
		/// Stored as long. The indexer also casts to long for this key, so a caller's boxed int
		/// fails to unbox there rather than widening.
		/// </summary>
		public override long NetworkCallID{ 
			get
			{
				return properties.Contains("NetworkCallID") ? (long)properties["NetworkCallID"] : (long)NullValues.GetDefault(typeof(long));
			}
			set 
			{
				properties["NetworkCallID"] = value;
			}
		}
		public override NetworkCallState NetworkCallState{ 
			get
			{
				return properties.Contains("NetworkCallState") ? (NetworkCallState)properties["NetworkCallState"] : (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
			}
			set 
			{
				properties["NetworkCallState"] = value;
			}
		}
		public override string NetworkDestDN{ 
			get
			{
				return properties.Contains("NetworkDestDN") ? (string)properties["NetworkDestDN"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["NetworkDestDN"] = value;
			}
		}
		public override NetworkDestState NetworkDestState{ 
			get
			{
				return properties.Contains("NetworkDestState") ? (NetworkDestState)properties["NetworkDestState"] : (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			}
			set 
			{
				properties["NetworkDestState"] = value;
			}
		}
		public override int NetworkNodeID{ 
			get
			{
				return properties.Contains("NetworkNodeID") ? (int)properties["NetworkNodeID"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["NetworkNodeID"] = value;
			}
		}
		public override string NetworkOrigDN{ 
			get
			{
				return properties.Contains("NetworkOrigDN") ? (string)properties["NetworkOrigDN"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["NetworkOrigDN"] = value;
			}
		}
		public override NetworkPartyRole NetworkPartyRole{ 
			get
			{
				return properties.Contains("NetworkPartyRole") ? (NetworkPartyRole)properties["NetworkPartyRole"] : (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set 
			{
				properties["NetworkPartyRole"] = value;
			}
		}
		public override string OtherDN{ 
			get
			{
				return properties.Contains("OtherDN") ? (string)properties["OtherDN"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["OtherDN"] = value;
			}
		}
		public override DNRole OtherDNRole{ 
			get
			{
				return properties.Contains("OtherDNRole") ? (DNRole)properties["OtherDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set 
			{
				properties["OtherDNRole"] = value;
			}
		}
		public override string OtherQueue{ 
			get
			{
				return properties.Contains("OtherQueue") ? (string)properties["OtherQueue"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["OtherQueue"] = value;
			}
		}
		public override int OtherTrunk{ 
			get
			{
				return properties.Contains("OtherTrunk") ? (int)properties["OtherTrunk"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["OtherTrunk"] = value;
			}
		}
		public override string Place{ 
			get
			{
				return properties.Contains("Place") ? (string)properties["Place"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["Place"] = value;
			}
		}
		/// <summary>
		/// Another ConnectionId key with the same parse guard. An explicit null set through the
		/// setter counts as present and blocks parsing.
		/// </summary>
		public override ConnectionId PreviousConnID{ 
			get
            {
                if (lazyParser.HasAttribute("PreviousConnID") && !(properties.Contains("PreviousConnID")))
                {
                    lazyParser.Parse("PreviousConnID");
                }
                return properties.Contains("PreviousConnID") ? (ConnectionId)properties["PreviousConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set 
			{
				properties["PreviousConnID"] = value;
			}
		}
		public override int PrivateMsgID{ 
			get
			{
				return properties.Contains("PrivateMsgID") ? (int)properties["PrivateMsgID"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["PrivateMsgID"] = value;
			}
		}
		/// <summary>
		/// Same guard as Extensions, for the KeyValueCollection stored under Reasons.
		/// </summary>
		public override KeyValueCollection Reasons{ 
			get
            {
                if (lazyParser.HasAttribute("Reasons") && !(properties.Contains("Reasons")))
                {
                    lazyParser.Parse("Reasons");
                }
                return properties.Contains("Reasons") ? (KeyValueCollection)properties["Reasons"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["Reasons"] = value;
			}
		}
		public override string RemoteDN{ 
			get
			{
				return properties.Contains("RemoteDN") ? (string)properties["RemoteDN"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["RemoteDN"] = value;
			}
		}
		/// <summary>
		/// Read by RetrieveReference and written by UpdateReference. An absent key gives the
		/// NullValues int default, which RetrieveReference avoids by checking the key itself first.
		/// </summary>
		public override int ReferenceID{ 
			get
			{
				return properties.Contains("ReferenceID") ? (int)properties["ReferenceID"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["ReferenceID"] = value;
			}
		}
		public override ServerRole RegistrationCode{ 
			get
			{
				return properties.Contains("RegistrationCode") ? (ServerRole)properties["RegistrationCode"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set 
			{
				properties["RegistrationCode"] = value;
			}
		}
		public override RouteType RouteType{ 
			get
			{
				return properties.Contains("RouteType") ? (RouteType)properties["RouteType"] : (RouteType)NullValues.GetDefault(typeof(RouteType));
			}
			set 
			{
				properties["RouteType"] = value;
			}
		}
		public override ServerRole ServerRole{ 
			get
			{
				return properties.Contains("ServerRole") ? (ServerRole)properties["ServerRole"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set 
			{
				properties["ServerRole"] = value;
			}
		}
		public override string ServerVersion{ 
			get
			{
				return properties.Contains("ServerVersion") ? (string)properties["ServerVersion"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["ServerVersion"] = value;
			}
		}
		public override string ServerXCapabilities{ 
			get
			{
				return properties.Contains("ServerXCapabilities") ? (string)properties["ServerXCapabilities"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["ServerXCapabilities"] = value;
			}
		}
		public override int SessionID{ 
			get
			{
				return properties.Contains("SessionID") ? (int)properties["SessionID"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["SessionID"] = value;
			}
		}
		public override string ThirdPartyDN{ 
			get
			{
				return properties.Contains("ThirdPartyDN") ? (string)properties["ThirdPartyDN"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["ThirdPartyDN"] = value;
			}
		}
		public override DNRole ThirdPartyDNRole{ 
			get
			{
				return properties.Contains("ThirdPartyDNRole") ? (DNRole)properties["ThirdPartyDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set 
			{
				properties["ThirdPartyDNRole"] = value;
			}
		}
		public override string ThirdPartyQueue{ 
			get
			{
				return properties.Contains("ThirdPartyQueue") ? (string)properties["ThirdPartyQueue"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["ThirdPartyQueue"] = value;
			}
		}
		public override int ThirdPartyTrunk{ 
			get
			{
				return properties.Contains("ThirdPartyTrunk") ? (int)properties["ThirdPartyTrunk"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["ThirdPartyTrunk"] = value;
			}
		}
		public override string ThisDN{ 
			get
			{
				return properties.Contains("ThisDN") ? (string)properties["ThisDN"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["ThisDN"] = value;
			}
		}
		public override DNRole ThisDNRole{ 
			get
			{
				return properties.Contains("ThisDNRole") ? (DNRole)properties["ThisDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set 
			{
				properties["ThisDNRole"] = value;
			}
		}
		public override string ThisQueue{ 
			get
			{
				return properties.Contains("ThisQueue") ? (string)properties["ThisQueue"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["ThisQueue"] = value;
			}
		}
		public override int ThisTrunk{ 
			get
			{
				return properties.Contains("ThisTrunk") ? (int)properties["ThisTrunk"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["ThisTrunk"] = value;
			}
		}
		public override int Timeout{ 
			get
			{
				return properties.Contains("Timeout") ? (int)properties["Timeout"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["Timeout"] = value;
			}
		}
		/// <summary>
		/// Parse guard as for ConnID. The setter and the indexer branch both store a ConnectionId
		/// under this key.
		/// </summary>
		public override ConnectionId TransferConnID{ 
			get
            {
                if (lazyParser.HasAttribute("TransferConnID") && !(properties.Contains("TransferConnID")))
                {
                    lazyParser.Parse("TransferConnID");
                }
                return properties.Contains("TransferConnID") ? (ConnectionId)properties["TransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set 
			{
				properties["TransferConnID"] = value;
			}
		}
		/// <summary>
		/// The table, getter and indexer all agree on int for this key, while NetworkCallID above
		/// is long. Values for the two keys are not interchangeable when boxed.
		/// </summary>
		public override int TransferredNetworkCallID{ 
			get
			{
				return properties.Contains("TransferredNetworkCallID") ? (int)properties["TransferredNetworkCallID"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["TransferredNetworkCallID"] = value;
			}
		}
		public override int TransferredNetworkNodeID{ 
			get
			{
				return properties.Contains("TransferredNetworkNodeID") ? (int)properties["TransferredNetworkNodeID"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["TransferredNetworkNodeID"] = value;
			}
		}
		/// <summary>
		/// Same guard as Extensions, applied to the TreatmentParameters key.
		/// </summary>
		public override KeyValueCollection TreatmentParameters{ 
			get
            {
                if (lazyParser.HasAttribute("TreatmentParameters") && !(properties.Contains("TreatmentParameters")))
                {
                    lazyParser.Parse("TreatmentParameters");
                }
                return properties.Contains("TreatmentParameters") ? (KeyValueCollection)properties["TreatmentParameters"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["TreatmentParameters"] = value;
			}
		}
		public override TreatmentType TreatmentType{ 
			get
			{
				return properties.Contains("TreatmentType") ? (TreatmentType)properties["TreatmentType"] : (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			}
			set 
			{
				properties["TreatmentType"] = value;
			}
		}
		/// <summary>
		/// Last codec-backed getter. Its check and parse order matches the other nine.
		/// </summary>
		public override KeyValueCollection UserData{ 
			get
            {
                if (lazyParser.HasAttribute("UserData") && !(properties.Contains("UserData")))
                {
                    lazyParser.Parse("UserData");
                }
                return properties.Contains("UserData") ? (KeyValueCollection)properties["UserData"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["UserData"] = value;
			}
		}
		public override int UserEvent{ 
			get
			{
				return properties.Contains("UserEvent") ? (int)properties["UserEvent"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["UserEvent"] = value;
			}
		}
		public override int XReferenceID{ 
			get
			{
				return properties.Contains("XReferenceID") ? (int)properties["XReferenceID"] : (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["XReferenceID"] = value;
			}
		}
		public override string CallUuid{ 
			get
			{
				return properties.Contains("CallUuid") ? (string)properties["CallUuid"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["CallUuid"] = value;
			}
		}
		public override string NewCallUuid{ 
			get
			{
				return properties.Contains("NewCallUuid") ? (string)properties["NewCallUuid"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["NewCallUuid"] = value;
			}
		}
		public override string OriginalCallUuid{ 
			get
			{
				return properties.Contains("OriginalCallUuid") ? (string)properties["OriginalCallUuid"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["OriginalCallUuid"] = value;
			}
		}
		public override string PartyUuid{ 
			get
			{
				return properties.Contains("PartyUuid") ? (string)properties["PartyUuid"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["PartyUuid"] = value;
			}
		}
		public override string RefCallUuid{ 
			get
			{
				return properties.Contains("RefCallUuid") ? (string)properties["RefCallUuid"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["RefCallUuid"] = value;
			}
		}
		public override Reliability Reliability{ 
			get
			{
				return properties.Contains("Reliability") ? (Reliability)properties["Reliability"] : (Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			set 
			{
				properties["Reliability"] = value;
			}
		}
		public override long ServerStartTime{ 
			get
			{
				return properties.Contains("ServerStartTime") ? (long)properties["ServerStartTime"] : (long)NullValues.GetDefault(typeof(long));
			}
			set 
			{
				properties["ServerStartTime"] = value;
			}
		}
		/// <summary>
		/// Stored as long, like ServerStartTime. The indexer branch for this key also casts to
		/// long.
		/// </summary>
		public override long EventSequenceNumber{ 
			get
			{
				return properties.Contains("EventSequenceNumber") ? (long)properties["EventSequenceNumber"] : (long)NullValues.GetDefault(typeof(long));
			}
			set 
			{
				properties["EventSequenceNumber"] = value;
			}
		}
		public override MediaType MediaType{ 
			get
			{
				return properties.Contains("MediaType") ? (MediaType)properties["MediaType"] : (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set 
			{
				properties["MediaType"] = value;
			}
		}
		public override CallType LocalCallType{ 
			get
			{
				return properties.Contains("LocalCallType") ? (CallType)properties["LocalCallType"] : (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set 
			{
				properties["LocalCallType"] = value;
			}
		}
		public override CallType PropagatedCallType{ 
			get
			{
				return properties.Contains("PropagatedCallType") ? (CallType)properties["PropagatedCallType"] : (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set 
			{
				properties["PropagatedCallType"] = value;
			}
		}
		public override string SubscriptionID{ 
			get
			{
				return properties.Contains("SubscriptionID") ? (string)properties["SubscriptionID"] : (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["SubscriptionID"] = value;
			}
		}
		/// <summary>
		/// Has no parser check and no indexer branch. Values come only from the full constructor or
		/// this setter.
		/// </summary>
		public override CallHistoryInfo CallHistory{ 
			get
			{
				return properties.Contains("CallHistory") ? (CallHistoryInfo)properties["CallHistory"] : (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set 
			{
				properties["CallHistory"] = value;
			}
		}
		/// <summary>
		/// Set by both the full constructor and the Time-only constructor. Like CallHistory, it has
		/// no branch in the indexer setter.
		/// </summary>
		public override TimeStamp Time{ 
			get
			{
				return properties.Contains("Time") ? (TimeStamp)properties["Time"] : (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			}
			set 
			{
				properties["Time"] = value;
			}
		}

		/// <summary>
		/// Hands out the live instance dictionary, not a copy. Writes made through it skip the
		/// casts done by the setters and the indexer, so a wrong boxed type only shows up later as
		/// a cast failure in a typed getter.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Returns the shared static table, which is the same object for every instance.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		/// <summary>
		/// Explicit interface implementation. The getter reads the inherited Endpoint member, while
		/// the setter writes the inherited end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return this.Endpoint; }
			set { this.end_point = value; }
		}

		/// <summary>
		/// Stores the description in the inherited protocolDescr field without checking it.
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

		public IList CustomPackagers
		{
			get { return this.packagers;}
		}
		
		#endregion
		#region IReferenceable

		/// <summary>
		/// Returns null rather than a default when no ReferenceID is stored, so an unset reference
		/// can be told apart from a stored zero. For example, an event built by the full
		/// constructor returns null, while one whose ReferenceID was set to 0 returns a boxed 0.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
			{
				return null;
			}
			else
			{
				// Goes through the typed getter, which finds the key and returns the stored int,
				// boxed here as the object result.
				return this.ReferenceID;
			}
		}

		/// <summary>
		/// A null reference is ignored and leaves any existing ReferenceID in place. Any other
		/// object is unboxed to int, so a boxed long or a string throws InvalidCastException before
		/// anything is stored.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			this.ReferenceID = (int)reference;
		}

		#endregion

		#region Indexer

		/// <summary>
		/// String-keyed access that shares keys with the typed properties. For example, this["ANI"]
		/// and ANI read and write the same dictionary entry.
		/// </summary>
		override 
		public object this[string name] 
		{
			get
			{
				// A stored key wins even if its value is null, so the parser is not consulted for
				// it. A null name makes properties.Contains throw ArgumentNullException.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				// Unlike the typed getters, which parse only for the ten codec-backed attributes,
				// this path asks the parser about any name it is given.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// HybridDictionary's indexer returns null for a missing key. An unknown name, or
				// one that the parse did not store, therefore gives null here instead of the
				// NullValues default the typed getters return.
				return properties[name];
				
			}
			// Each branch matches one key using String.Compare, which by default is case-sensitive
			// and culture-sensitive, then casts the value to that key's type before storing it. A
			// name outside the chain, including CallHistory and Time, falls through every branch
			// without error, and nothing is stored.
			set 
			{
				// For string keys the cast lets null through, so assigning null stores the key
				// with a null value, and the key then counts as present.
				if  (String.Compare(name, "AccessNumber") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "AddressInfoStatus") == 0)
				{
					// For value-type keys the cast unboxes. A null value throws
					// NullReferenceException, and a boxed value of another numeric type, such as a
					// long for this int key, throws InvalidCastException; both happen before the
					// dictionary changes.
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "AddressInfoType") == 0)
				{
					properties[name] = (AddressInfoType)value;
				}
				else
				if  (String.Compare(name, "AddressType") == 0)
				{
					properties[name] = (AddressType)value;
				}
				else
				if  (String.Compare(name, "AgentID") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "AgentWorkMode") == 0)
				{
					properties[name] = (AgentWorkMode)value;
				}
				else
				if  (String.Compare(name, "ANI") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "ApplicationName") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "CallID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "CallInfoType") == 0)
				{
					properties[name] = (CallInfoType)value;
				}
				else
				if  (String.Compare(name, "CallState") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "CallType") == 0)
				{
					properties[name] = (CallType)value;
				}
				else
				if  (String.Compare(name, "Capabilities") == 0)
				{
					// Storing an EventMask here adds the key, so the Capabilities getter stops
					// calling the parser for it, just as with the typed setter.
					properties[name] = (EventMask)value;
				}
				else
				if  (String.Compare(name, "Cause") == 0)
				{
					properties[name] = (Cause)value;
				}
				else
				if  (String.Compare(name, "ClientID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "CollectedDigits") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "ConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else
				if  (String.Compare(name, "CustomerID") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "DNIS") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "ErrorMessage") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "Extensions") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else
				if  (String.Compare(name, "FileHandle") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "FirstTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else
				if  (String.Compare(name, "ForwardMode") == 0)
				{
					properties[name] = (ForwardMode)value;
				}
				else
				if  (String.Compare(name, "HomeLocation") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "LastCollectedDigit") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "LastTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else
				if  (String.Compare(name, "Location") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "LocationInfoType") == 0)
				{
					properties[name] = (LocationInfoType)value;
				}
				else
				if  (String.Compare(name, "MakeCallType") == 0)
				{
					properties[name] = (MakeCallType)value;
				}
				else
				if  (String.Compare(name, "MonitorNextCallType") == 0)
				{
					properties[name] = (MonitorNextCallType)value;
				}
				else
				if  (String.Compare(name, "NetworkCallID") == 0)
				{
					// Unboxing to long needs a boxed long. A boxed int passed here throws instead
					// of widening.
					properties[name] = (long)value;
				}
				else
				if  (String.Compare(name, "NetworkCallState") == 0)
				{
					properties[name] = (NetworkCallState)value;
				}
				else
				if  (String.Compare(name, "NetworkDestDN") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "NetworkDestState") == 0)
				{
					properties[name] = (NetworkDestState)value;
				}
				else
				if  (String.Compare(name, "NetworkNodeID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "NetworkOrigDN") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "NetworkPartyRole") == 0)
				{
					properties[name] = (NetworkPartyRole)value;
				}
				else
				if  (String.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "OtherDNRole") == 0)
				{
					properties[name] = (DNRole)value;
				}
				else
				if  (String.Compare(name, "OtherQueue") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "OtherTrunk") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "Place") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "PreviousConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else
				if  (String.Compare(name, "PrivateMsgID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "Reasons") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else
				if  (String.Compare(name, "RemoteDN") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "ReferenceID") == 0)
				{
					// Has the same effect as the ReferenceID setter, and as UpdateReference when
					// it is given a non-null value.
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "RegistrationCode") == 0)
				{
					properties[name] = (ServerRole)value;
				}
				else
				if  (String.Compare(name, "RouteType") == 0)
				{
					properties[name] = (RouteType)value;
				}
				else
				if  (String.Compare(name, "ServerRole") == 0)
				{
					properties[name] = (ServerRole)value;
				}
				else
				if  (String.Compare(name, "ServerVersion") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "ServerXCapabilities") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "SessionID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "ThirdPartyDN") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "ThirdPartyDNRole") == 0)
				{
					properties[name] = (DNRole)value;
				}
				else
				if  (String.Compare(name, "ThirdPartyQueue") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "ThirdPartyTrunk") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "ThisDNRole") == 0)
				{
					properties[name] = (DNRole)value;
				}
				else
				if  (String.Compare(name, "ThisQueue") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "ThisTrunk") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "Timeout") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "TransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else
				if  (String.Compare(name, "TransferredNetworkCallID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "TreatmentParameters") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else
				if  (String.Compare(name, "TreatmentType") == 0)
				{
					properties[name] = (TreatmentType)value;
				}
				else
				if  (String.Compare(name, "UserData") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else
				if  (String.Compare(name, "UserEvent") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "XReferenceID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if  (String.Compare(name, "CallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "NewCallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "OriginalCallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "PartyUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "RefCallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if  (String.Compare(name, "Reliability") == 0)
				{
					properties[name] = (Reliability)value;
				}
				else
				if  (String.Compare(name, "ServerStartTime") == 0)
				{
					// Same long unboxing rule as NetworkCallID. The value must already be a boxed
					// long.
					properties[name] = (long)value;
				}
				else
				if  (String.Compare(name, "EventSequenceNumber") == 0)
				{
					properties[name] = (long)value;
				}
				else
				if  (String.Compare(name, "MediaType") == 0)
				{
					properties[name] = (MediaType)value;
				}
				else
				if  (String.Compare(name, "LocalCallType") == 0)
				{
					properties[name] = (CallType)value;
				}
				else
				if  (String.Compare(name, "PropagatedCallType") == 0)
				{
					properties[name] = (CallType)value;
				}
				else
				if  (String.Compare(name, "SubscriptionID") == 0)
				{
					// Last branch in the chain. A key added to the table without a branch here has
					// its indexer writes dropped without error.
					properties[name] = (string)value;
				}
			}
		}

		/// <summary>
		/// Reports a name as present if it is stored or if the parser has it, and does not parse.
		/// Contains can therefore be true while a typed getter still returns the default, when the
		/// parse does not store that key.
		/// </summary>
		override
		public bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		#endregion

		/// <summary>
		/// Passes this event and both flags unchanged to ToStringHelper. What hide and truncate do
		/// is decided there.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
