/*
 * Holds the attributes of one route-used event in a per-instance dictionary keyed by attribute
 * name, and exposes them as typed overrides of the base event, through a string indexer, and as
 * raw dictionaries for generic code. Each typed getter returns the stored value if the key is
 * present, or the default that NullValues supplies for the property type. Ten attributes, the ones
 * whose metadata entry uses a CodecAttributeInfo, are decoded on demand: their getters ask the
 * CodecLazyParser to parse the raw attribute the first time the value is missing from the
 * dictionary. A static table, built once by the static constructor and shared by all instances,
 * maps each attribute name to its type, wire name, tag string and flags. The remaining members
 * connect the object to the endpoint, protocol description, protocol id and reference interfaces.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Storage is split between two dictionaries that use the same attribute-name keys. The
	/// per-instance properties dictionary holds values, and the shared attrsInfo table holds
	/// metadata. A key present in properties means "has a value", even when that value is null. An
	/// absent key falls back either to the lazy parser or to a NullValues default, depending on the
	/// member used.
	/// </summary>
	[Serializable]
	internal sealed class EventRouteUsedData : EventRouteUsed, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once in the static constructor, before any instance or static member is used, and
		/// then shared by every instance. The reference is readonly, but the Hashtable itself is
		/// not, so a change made through AttrsInfo is seen by all instances.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created in the parameterless constructor with this instance as its owner. Both other
		/// constructors chain to that one, so this field is never null once construction finishes.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// Exposes the parser that fills in codec-backed attributes on first read, so outside code
		/// can hand it raw data or query it. Getters here only call HasAttribute and Parse on it.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		/// <summary>
		/// Passes the enum type and raw integer straight to TServerEnumDescription.GetDescription
		/// and returns its text unchanged. This object adds no state or lookup of its own.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// This is the single store for every attribute value, keyed by attribute name.
		/// HybridDictionary starts as a small list and switches to a hash table as it grows, and
		/// its default constructor compares keys case-sensitively. So "callid" and "CallID" would
		/// be separate entries, and only the exact names used below are read by the typed
		/// properties.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		/// Creates an empty event that holds no stored attributes. Every typed getter returns its
		/// NullValues default until a value is set or parsed, and the indexer getter returns null
		/// for any name the parser does not hold.
		/// </summary>
		public EventRouteUsedData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Chains to this() first so lazyParser exists, then stores every argument under its
		/// attribute name, including null references and zero values. Because each key is written,
		/// properties.Contains becomes true for all of them. For example, passing null for agentID
		/// makes AgentID return null from the dictionary rather than the NullValues fallback, and
		/// the codec-backed getters never consult the parser for these keys. ReferenceID is not
		/// among the arguments, so RetrieveReference returns null on such an object until
		/// ReferenceID is assigned.
		/// </summary>
		public EventRouteUsedData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time) : this()
		{
			// Stores are plain dictionary writes with no validation. A later write to the same key
			// replaces the earlier one, and these assignments cannot throw for the typed arguments
			// given.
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
			// Time is the last key written here. Like CallHistory, its metadata entry has an empty
			// tag and uses the shorter AttributeInfo overload.
			properties["Time"] = time;
		}

		/// <summary>
		/// Fills the shared metadata table once per type load. Each key must match the string used
		/// by the matching property and indexer case, because generic code pairs entries in
		/// properties with entries in this table by name. The table also carries ReferenceID, which
		/// the large constructor does not set.
		/// </summary>
		static EventRouteUsedData()
		{
			attrsInfo = new Hashtable();
			// Each AttributeInfo pairs the value's CLR type with a wire attribute name and a tag
			// string, followed by boolean flags. Every regular entry here passes the same flag
			// pattern, false, false, true, false.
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
			// CodecAttributeInfo<TCodec> marks an attribute whose value is encoded by a dedicated
			// codec, EventMaskCodec in this case. Exactly these codec-typed entries have getters
			// that call the lazy parser, so adding a codec entry without the parse-on-read check
			// in its getter would return the default even when raw data is present.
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
			// ReferenceID has metadata, a typed property and an indexer case like the others. It
			// is also the key the IReferenceable members read and write.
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
			// CallHistory and Time use a shorter overload with an empty tag string and two flags,
			// which sets them apart from the numbered wire attributes above.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Chains to this() for the parser, then stores only Time. Every other typed getter on this
		/// instance falls back to the parser or to its NullValues default.
		/// </summary>
		public EventRouteUsedData(TimeStamp time) : this()
		{
			properties["Time"]=time;
		}

		/// <summary>
		/// This is the common shape of a plain getter. Contains is checked before the read, so a
		/// missing key yields NullValues.GetDefault(typeof(string)) rather than the null that the
		/// HybridDictionary indexer gives for an absent key. The setter writes unconditionally, so
		/// assigning null stores a null entry, and from then on Contains is true.
		/// </summary>
		public override string AccessNumber { 
			get { 
				if (properties.Contains("AccessNumber")) 
					return (string)properties["AccessNumber"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["AccessNumber"] = (string)value; 
			} 
		}
		/// <summary>
		/// For value types the stored object is unboxed with an exact-type cast. Every write path
		/// here casts to int before storing, so the box always holds an int. A missing key returns
		/// whatever NullValues gives for int, not necessarily zero.
		/// </summary>
		public override int AddressInfoStatus { 
			get { 
				if (properties.Contains("AddressInfoStatus")) 
					return (int)properties["AddressInfoStatus"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["AddressInfoStatus"] = (int)value; 
			} 
		}
		public override AddressInfoType AddressInfoType { 
			get { 
				if (properties.Contains("AddressInfoType")) 
					return (AddressInfoType)properties["AddressInfoType"];
				return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			} 
			set { 
				properties["AddressInfoType"] = (AddressInfoType)value; 
			} 
		}
		public override AddressType AddressType { 
			get { 
				if (properties.Contains("AddressType")) 
					return (AddressType)properties["AddressType"];
				return (AddressType)NullValues.GetDefault(typeof(AddressType));
			} 
			set { 
				properties["AddressType"] = (AddressType)value; 
			} 
		}
		public override string AgentID { 
			get { 
				if (properties.Contains("AgentID")) 
					return (string)properties["AgentID"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["AgentID"] = (string)value; 
			} 
		}
		public override AgentWorkMode AgentWorkMode { 
			get { 
				if (properties.Contains("AgentWorkMode")) 
					return (AgentWorkMode)properties["AgentWorkMode"];
				return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			} 
			set { 
				properties["AgentWorkMode"] = (AgentWorkMode)value; 
			} 
		}
		public override string ANI { 
			get { 
				if (properties.Contains("ANI")) 
					return (string)properties["ANI"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["ANI"] = (string)value; 
			} 
		}
		public override string ApplicationName { 
			get { 
				if (properties.Contains("ApplicationName")) 
					return (string)properties["ApplicationName"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["ApplicationName"] = (string)value; 
			} 
		}
		public override int CallID { 
			get { 
				if (properties.Contains("CallID")) 
					return (int)properties["CallID"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["CallID"] = (int)value; 
			} 
		}
		public override CallInfoType CallInfoType { 
			get { 
				if (properties.Contains("CallInfoType")) 
					return (CallInfoType)properties["CallInfoType"];
				return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			} 
			set { 
				properties["CallInfoType"] = (CallInfoType)value; 
			} 
		}
		public override int CallState { 
			get { 
				if (properties.Contains("CallState")) 
					return (int)properties["CallState"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["CallState"] = (int)value; 
			} 
		}
		public override CallType CallType { 
			get { 
				if (properties.Contains("CallType")) 
					return (CallType)properties["CallType"];
				return (CallType)NullValues.GetDefault(typeof(CallType));
			} 
			set { 
				properties["CallType"] = (CallType)value; 
			} 
		}
		/// <summary>
		/// This is the first of the ten lazily decoded attributes. The getter checks the dictionary
		/// twice: once to decide whether to parse, and once after parsing to pick between the
		/// parsed value and the default.
		/// </summary>
		public override EventMask Capabilities { 
			get { 
				// Parsing happens only when the parser holds raw data for the name and no value is
				// stored yet. A value assigned through the setter or the constructor therefore
				// always wins over raw data, and the parser is never asked to overwrite it.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities")) 
					lazyParser.Parse("Capabilities");
				// This second check picks up whatever Parse put in properties. Once a value is
				// stored, later reads skip the parser entirely. If Parse stored nothing, the
				// default is returned and the parse is attempted again on the next read.
				if (properties.Contains("Capabilities")) 
					return (EventMask)properties["Capabilities"];
				return (EventMask)NullValues.GetDefault(typeof(EventMask));
			} 
			set { 
				properties["Capabilities"] = (EventMask)value; 
			} 
		}
		public override Cause Cause { 
			get { 
				if (properties.Contains("Cause")) 
					return (Cause)properties["Cause"];
				return (Cause)NullValues.GetDefault(typeof(Cause));
			} 
			set { 
				properties["Cause"] = (Cause)value; 
			} 
		}
		public override int ClientID { 
			get { 
				if (properties.Contains("ClientID")) 
					return (int)properties["ClientID"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["ClientID"] = (int)value; 
			} 
		}
		public override string CollectedDigits { 
			get { 
				if (properties.Contains("CollectedDigits")) 
					return (string)properties["CollectedDigits"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["CollectedDigits"] = (string)value; 
			} 
		}
		/// <summary>
		/// The lazy pattern applies to ConnectionId as well. A ConnID read on an object whose
		/// parser holds raw "ConnID" data triggers a single Parse("ConnID"), and then the decoded
		/// ConnectionId is returned from properties.
		/// </summary>
		public override ConnectionId ConnID { 
			get { 
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID")) 
					lazyParser.Parse("ConnID");
				if (properties.Contains("ConnID")) 
					return (ConnectionId)properties["ConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			} 
			set { 
				properties["ConnID"] = (ConnectionId)value; 
			} 
		}
		public override string CustomerID { 
			get { 
				if (properties.Contains("CustomerID")) 
					return (string)properties["CustomerID"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["CustomerID"] = (string)value; 
			} 
		}
		public override string DNIS { 
			get { 
				if (properties.Contains("DNIS")) 
					return (string)properties["DNIS"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["DNIS"] = (string)value; 
			} 
		}
		public override int ErrorCode { 
			get { 
				if (properties.Contains("ErrorCode")) 
					return (int)properties["ErrorCode"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["ErrorCode"] = (int)value; 
			} 
		}
		public override string ErrorMessage { 
			get { 
				if (properties.Contains("ErrorMessage")) 
					return (string)properties["ErrorMessage"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["ErrorMessage"] = (string)value; 
			} 
		}
		/// <summary>
		/// KeyValueCollection values are returned as the stored reference, not as a copy. Changing
		/// the returned collection changes what this event holds, with no setter call involved.
		/// </summary>
		public override KeyValueCollection Extensions { 
			get { 
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions")) 
					lazyParser.Parse("Extensions");
				if (properties.Contains("Extensions")) 
					return (KeyValueCollection)properties["Extensions"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			} 
			set { 
				properties["Extensions"] = (KeyValueCollection)value; 
			} 
		}
		public override int FileHandle { 
			get { 
				if (properties.Contains("FileHandle")) 
					return (int)properties["FileHandle"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["FileHandle"] = (int)value; 
			} 
		}
		public override ConnectionId FirstTransferConnID { 
			get { 
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID")) 
					lazyParser.Parse("FirstTransferConnID");
				if (properties.Contains("FirstTransferConnID")) 
					return (ConnectionId)properties["FirstTransferConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			} 
			set { 
				properties["FirstTransferConnID"] = (ConnectionId)value; 
			} 
		}
		public override ForwardMode ForwardMode { 
			get { 
				if (properties.Contains("ForwardMode")) 
					return (ForwardMode)properties["ForwardMode"];
				return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
			} 
			set { 
				properties["ForwardMode"] = (ForwardMode)value; 
			} 
		}
		public override string HomeLocation { 
			get { 
				if (properties.Contains("HomeLocation")) 
					return (string)properties["HomeLocation"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["HomeLocation"] = (string)value; 
			} 
		}
		public override int LastCollectedDigit { 
			get { 
				if (properties.Contains("LastCollectedDigit")) 
					return (int)properties["LastCollectedDigit"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["LastCollectedDigit"] = (int)value; 
			} 
		}
		public override ConnectionId LastTransferConnID { 
			get { 
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID")) 
					lazyParser.Parse("LastTransferConnID");
				if (properties.Contains("LastTransferConnID")) 
					return (ConnectionId)properties["LastTransferConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			} 
			set { 
				properties["LastTransferConnID"] = (ConnectionId)value; 
			} 
		}
		public override string Location { 
			get { 
				if (properties.Contains("Location")) 
					return (string)properties["Location"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["Location"] = (string)value; 
			} 
		}
		public override LocationInfoType LocationInfoType { 
			get { 
				if (properties.Contains("LocationInfoType")) 
					return (LocationInfoType)properties["LocationInfoType"];
				return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
			} 
			set { 
				properties["LocationInfoType"] = (LocationInfoType)value; 
			} 
		}
		public override MakeCallType MakeCallType { 
			get { 
				if (properties.Contains("MakeCallType")) 
					return (MakeCallType)properties["MakeCallType"];
				return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
			} 
			set { 
				properties["MakeCallType"] = (MakeCallType)value; 
			} 
		}
		public override MonitorNextCallType MonitorNextCallType { 
			get { 
				if (properties.Contains("MonitorNextCallType")) 
					return (MonitorNextCallType)properties["MonitorNextCallType"];
				return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			} 
			set { 
				properties["MonitorNextCallType"] = (MonitorNextCallType)value; 
			} 
		}
		/// <summary>
		/// NetworkCallID is stored as a long, and both the setter and the constructor keep it boxed
		/// as long. That matters for the indexer, whose setter unboxes with (long) for this name.
		/// </summary>
		public override long NetworkCallID { 
			get { 
				if (properties.Contains("NetworkCallID")) 
					return (long)properties["NetworkCallID"];
				return (long)NullValues.GetDefault(typeof(long));
			} 
			set { 
				properties["NetworkCallID"] = (long)value; 
			} 
		}
		public override NetworkCallState NetworkCallState { 
			get { 
				if (properties.Contains("NetworkCallState")) 
					return (NetworkCallState)properties["NetworkCallState"];
				return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
			} 
			set { 
				properties["NetworkCallState"] = (NetworkCallState)value; 
			} 
		}
		public override string NetworkDestDN { 
			get { 
				if (properties.Contains("NetworkDestDN")) 
					return (string)properties["NetworkDestDN"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["NetworkDestDN"] = (string)value; 
			} 
		}
		public override NetworkDestState NetworkDestState { 
			get { 
				if (properties.Contains("NetworkDestState")) 
					return (NetworkDestState)properties["NetworkDestState"];
				return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			} 
			set { 
				properties["NetworkDestState"] = (NetworkDestState)value; 
			} 
		}
		public override int NetworkNodeID { 
			get { 
				if (properties.Contains("NetworkNodeID")) 
					return (int)properties["NetworkNodeID"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["NetworkNodeID"] = (int)value; 
			} 
		}
		public override string NetworkOrigDN { 
			get { 
				if (properties.Contains("NetworkOrigDN")) 
					return (string)properties["NetworkOrigDN"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["NetworkOrigDN"] = (string)value; 
			} 
		}
		public override NetworkPartyRole NetworkPartyRole { 
			get { 
				if (properties.Contains("NetworkPartyRole")) 
					return (NetworkPartyRole)properties["NetworkPartyRole"];
				return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
			} 
			set { 
				properties["NetworkPartyRole"] = (NetworkPartyRole)value; 
			} 
		}
		public override string OtherDN { 
			get { 
				if (properties.Contains("OtherDN")) 
					return (string)properties["OtherDN"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["OtherDN"] = (string)value; 
			} 
		}
		public override DNRole OtherDNRole { 
			get { 
				if (properties.Contains("OtherDNRole")) 
					return (DNRole)properties["OtherDNRole"];
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			} 
			set { 
				properties["OtherDNRole"] = (DNRole)value; 
			} 
		}
		public override string OtherQueue { 
			get { 
				if (properties.Contains("OtherQueue")) 
					return (string)properties["OtherQueue"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["OtherQueue"] = (string)value; 
			} 
		}
		public override int OtherTrunk { 
			get { 
				if (properties.Contains("OtherTrunk")) 
					return (int)properties["OtherTrunk"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["OtherTrunk"] = (int)value; 
			} 
		}
		public override string Place { 
			get { 
				if (properties.Contains("Place")) 
					return (string)properties["Place"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["Place"] = (string)value; 
			} 
		}
		public override ConnectionId PreviousConnID { 
			get { 
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID")) 
					lazyParser.Parse("PreviousConnID");
				if (properties.Contains("PreviousConnID")) 
					return (ConnectionId)properties["PreviousConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			} 
			set { 
				properties["PreviousConnID"] = (ConnectionId)value; 
			} 
		}
		public override int PrivateMsgID { 
			get { 
				if (properties.Contains("PrivateMsgID")) 
					return (int)properties["PrivateMsgID"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["PrivateMsgID"] = (int)value; 
			} 
		}
		public override KeyValueCollection Reasons { 
			get { 
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons")) 
					lazyParser.Parse("Reasons");
				if (properties.Contains("Reasons")) 
					return (KeyValueCollection)properties["Reasons"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			} 
			set { 
				properties["Reasons"] = (KeyValueCollection)value; 
			} 
		}
		public override string RemoteDN { 
			get { 
				if (properties.Contains("RemoteDN")) 
					return (string)properties["RemoteDN"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["RemoteDN"] = (string)value; 
			} 
		}
		/// <summary>
		/// ReferenceID follows the plain getter shape, so it returns the NullValues int default
		/// when unset. RetrieveReference below therefore checks the dictionary directly instead of
		/// calling this getter, so that "unset" can be told apart from "set to the default".
		/// </summary>
		public override int ReferenceID { 
			get { 
				if (properties.Contains("ReferenceID")) 
					return (int)properties["ReferenceID"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["ReferenceID"] = (int)value; 
			} 
		}
		public override ServerRole RegistrationCode { 
			get { 
				if (properties.Contains("RegistrationCode")) 
					return (ServerRole)properties["RegistrationCode"];
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			} 
			set { 
				properties["RegistrationCode"] = (ServerRole)value; 
			} 
		}
		public override RouteType RouteType { 
			get { 
				if (properties.Contains("RouteType")) 
					return (RouteType)properties["RouteType"];
				return (RouteType)NullValues.GetDefault(typeof(RouteType));
			} 
			set { 
				properties["RouteType"] = (RouteType)value; 
			} 
		}
		public override ServerRole ServerRole { 
			get { 
				if (properties.Contains("ServerRole")) 
					return (ServerRole)properties["ServerRole"];
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			} 
			set { 
				properties["ServerRole"] = (ServerRole)value; 
			} 
		}
		public override string ServerVersion { 
			get { 
				if (properties.Contains("ServerVersion")) 
					return (string)properties["ServerVersion"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["ServerVersion"] = (string)value; 
			} 
		}
		public override string ServerXCapabilities { 
			get { 
				if (properties.Contains("ServerXCapabilities")) 
					return (string)properties["ServerXCapabilities"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["ServerXCapabilities"] = (string)value; 
			} 
		}
		public override int SessionID { 
			get { 
				if (properties.Contains("SessionID")) 
					return (int)properties["SessionID"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["SessionID"] = (int)value; 
			} 
		}
		public override string ThirdPartyDN { 
			get { 
				if (properties.Contains("ThirdPartyDN")) 
					return (string)properties["ThirdPartyDN"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["ThirdPartyDN"] = (string)value; 
			} 
		}
		public override DNRole ThirdPartyDNRole { 
			get { 
				if (properties.Contains("ThirdPartyDNRole")) 
					return (DNRole)properties["ThirdPartyDNRole"];
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			} 
			set { 
				properties["ThirdPartyDNRole"] = (DNRole)value; 
			} 
		}
		public override string ThirdPartyQueue { 
			get { 
				if (properties.Contains("ThirdPartyQueue")) 
					return (string)properties["ThirdPartyQueue"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["ThirdPartyQueue"] = (string)value; 
			} 
		}
		public override int ThirdPartyTrunk { 
			get { 
				if (properties.Contains("ThirdPartyTrunk")) 
					return (int)properties["ThirdPartyTrunk"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["ThirdPartyTrunk"] = (int)value; 
			} 
		}
		public override string ThisDN { 
			get { 
				if (properties.Contains("ThisDN")) 
					return (string)properties["ThisDN"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["ThisDN"] = (string)value; 
			} 
		}
		public override DNRole ThisDNRole { 
			get { 
				if (properties.Contains("ThisDNRole")) 
					return (DNRole)properties["ThisDNRole"];
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			} 
			set { 
				properties["ThisDNRole"] = (DNRole)value; 
			} 
		}
		public override string ThisQueue { 
			get { 
				if (properties.Contains("ThisQueue")) 
					return (string)properties["ThisQueue"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["ThisQueue"] = (string)value; 
			} 
		}
		public override int ThisTrunk { 
			get { 
				if (properties.Contains("ThisTrunk")) 
					return (int)properties["ThisTrunk"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["ThisTrunk"] = (int)value; 
			} 
		}
		public override int Timeout { 
			get { 
				if (properties.Contains("Timeout")) 
					return (int)properties["Timeout"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["Timeout"] = (int)value; 
			} 
		}
		public override ConnectionId TransferConnID { 
			get { 
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID")) 
					lazyParser.Parse("TransferConnID");
				if (properties.Contains("TransferConnID")) 
					return (ConnectionId)properties["TransferConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			} 
			set { 
				properties["TransferConnID"] = (ConnectionId)value; 
			} 
		}
		public override int TransferredNetworkCallID { 
			get { 
				if (properties.Contains("TransferredNetworkCallID")) 
					return (int)properties["TransferredNetworkCallID"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["TransferredNetworkCallID"] = (int)value; 
			} 
		}
		public override int TransferredNetworkNodeID { 
			get { 
				if (properties.Contains("TransferredNetworkNodeID")) 
					return (int)properties["TransferredNetworkNodeID"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["TransferredNetworkNodeID"] = (int)value; 
			} 
		}
		public override KeyValueCollection TreatmentParameters { 
			get { 
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters")) 
					lazyParser.Parse("TreatmentParameters");
				if (properties.Contains("TreatmentParameters")) 
					return (KeyValueCollection)properties["TreatmentParameters"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			} 
			set { 
				properties["TreatmentParameters"] = (KeyValueCollection)value; 
			} 
		}
		public override TreatmentType TreatmentType { 
			get { 
				if (properties.Contains("TreatmentType")) 
					return (TreatmentType)properties["TreatmentType"];
				return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			} 
			set { 
				properties["TreatmentType"] = (TreatmentType)value; 
			} 
		}
		/// <summary>
		/// The UserData lazy getter works like the others. Note that the indexer getter also parses
		/// on demand, so reading this["UserData"] first leaves the decoded collection in properties
		/// for this property to return.
		/// </summary>
		public override KeyValueCollection UserData { 
			get { 
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData")) 
					lazyParser.Parse("UserData");
				if (properties.Contains("UserData")) 
					return (KeyValueCollection)properties["UserData"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			} 
			set { 
				properties["UserData"] = (KeyValueCollection)value; 
			} 
		}
		public override int UserEvent { 
			get { 
				if (properties.Contains("UserEvent")) 
					return (int)properties["UserEvent"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["UserEvent"] = (int)value; 
			} 
		}
		public override int XReferenceID { 
			get { 
				if (properties.Contains("XReferenceID")) 
					return (int)properties["XReferenceID"];
				return (int)NullValues.GetDefault(typeof(int));
			} 
			set { 
				properties["XReferenceID"] = (int)value; 
			} 
		}
		public override string CallUuid { 
			get { 
				if (properties.Contains("CallUuid")) 
					return (string)properties["CallUuid"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["CallUuid"] = (string)value; 
			} 
		}
		public override string NewCallUuid { 
			get { 
				if (properties.Contains("NewCallUuid")) 
					return (string)properties["NewCallUuid"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["NewCallUuid"] = (string)value; 
			} 
		}
		public override string OriginalCallUuid { 
			get { 
				if (properties.Contains("OriginalCallUuid")) 
					return (string)properties["OriginalCallUuid"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["OriginalCallUuid"] = (string)value; 
			} 
		}
		public override string PartyUuid { 
			get { 
				if (properties.Contains("PartyUuid")) 
					return (string)properties["PartyUuid"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["PartyUuid"] = (string)value; 
			} 
		}
		public override string RefCallUuid { 
			get { 
				if (properties.Contains("RefCallUuid")) 
					return (string)properties["RefCallUuid"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["RefCallUuid"] = (string)value; 
			} 
		}
		public override Reliability Reliability { 
			get { 
				if (properties.Contains("Reliability")) 
					return (Reliability)properties["Reliability"];
				return (Reliability)NullValues.GetDefault(typeof(Reliability));
			} 
			set { 
				properties["Reliability"] = (Reliability)value; 
			} 
		}
		public override long ServerStartTime { 
			get { 
				if (properties.Contains("ServerStartTime")) 
					return (long)properties["ServerStartTime"];
				return (long)NullValues.GetDefault(typeof(long));
			} 
			set { 
				properties["ServerStartTime"] = (long)value; 
			} 
		}
		public override long EventSequenceNumber { 
			get { 
				if (properties.Contains("EventSequenceNumber")) 
					return (long)properties["EventSequenceNumber"];
				return (long)NullValues.GetDefault(typeof(long));
			} 
			set { 
				properties["EventSequenceNumber"] = (long)value; 
			} 
		}
		public override MediaType MediaType { 
			get { 
				if (properties.Contains("MediaType")) 
					return (MediaType)properties["MediaType"];
				return (MediaType)NullValues.GetDefault(typeof(MediaType));
			} 
			set { 
				properties["MediaType"] = (MediaType)value; 
			} 
		}
		public override CallType LocalCallType { 
			get { 
				if (properties.Contains("LocalCallType")) 
					return (CallType)properties["LocalCallType"];
				return (CallType)NullValues.GetDefault(typeof(CallType));
			} 
			set { 
				properties["LocalCallType"] = (CallType)value; 
			} 
		}
		public override CallType PropagatedCallType { 
			get { 
				if (properties.Contains("PropagatedCallType")) 
					return (CallType)properties["PropagatedCallType"];
				return (CallType)NullValues.GetDefault(typeof(CallType));
			} 
			set { 
				properties["PropagatedCallType"] = (CallType)value; 
			} 
		}
		public override string SubscriptionID { 
			get { 
				if (properties.Contains("SubscriptionID")) 
					return (string)properties["SubscriptionID"];
				return (string)NullValues.GetDefault(typeof(string));
			} 
			set { 
				properties["SubscriptionID"] = (string)value; 
			} 
		}
		/// <summary>
		/// CallHistory is not codec-typed, so it has no lazy parse. It is also absent from the
		/// indexer's setter cases, so it can only be stored through this setter or the large
		/// constructor.
		/// </summary>
		public override CallHistoryInfo CallHistory { 
			get { 
				if (properties.Contains("CallHistory")) 
					return (CallHistoryInfo)properties["CallHistory"];
				return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
			} 
			set { 
				properties["CallHistory"] = (CallHistoryInfo)value; 
			} 
		}
		/// <summary>
		/// Time, like CallHistory, has no indexer setter case. It is written only here, by the
		/// large constructor, or by the TimeStamp constructor.
		/// </summary>
		public override TimeStamp Time { 
			get { 
				if (properties.Contains("Time")) 
					return (TimeStamp)properties["Time"];
				return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			} 
			set { 
				properties["Time"] = (TimeStamp)value; 
			} 
		}
		/// <summary>
		/// Returns the live dictionary, not a copy. Writes made through it bypass every typed cast,
		/// so a wrongly typed object stored here would make the matching typed getter throw
		/// InvalidCastException on unboxing.
		/// </summary>
		public IDictionary Properties {
			get { return properties; }
		}

		/// <summary>
		/// Returns the shared static metadata table. It is the same instance for every
		/// EventRouteUsedData, so a change made through one object is seen by all.
		/// </summary>
		public IDictionary AttrsInfo {
			get { return attrsInfo; }
		}
		#region IEndpoint members

		/// <summary>
		/// The explicit interface getter reads through the base class Endpoint property, while the
		/// setter writes the inherited end_point field directly, without going through any base
		/// setter.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint {
			get { return base.Endpoint; }
			set { end_point = value; }
		}
		#endregion
		#region IProtocolDescription members

		/// <summary>
		/// Stores the description in the inherited protocolDescr field, replacing any earlier one.
		/// A null argument is stored as given.
		/// </summary>
		public void SetProtocolDescription( ProtocolDescription pd ) 
		{
			protocolDescr = pd;
		}
		#endregion
		#region IProtocolId members

		/// <summary>
		/// Overwrites the inherited protId field with the given number, with no range check. A
		/// later call replaces the value again.
		/// </summary>
		public void SetProtocolId( int prot_id )
		{
			protId = prot_id;
		}
		#endregion
		#region ICustomPackager members

		private ArrayList packagers;

		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		#endregion
		#region IReferencable members

		/// <summary>
		/// Returns the ReferenceID boxed as an object, or null when no ReferenceID entry has been
		/// stored, so callers can tell "no reference" apart from a default value.
		/// </summary>
		public object RetrieveReference()
		{
			// This check reads the dictionary instead of the ReferenceID property, because that
			// property would return the NullValues default for a missing key and hide the absence.
			if (!properties.Contains("ReferenceID")) 
			{
				return null;
			}
			return ReferenceID;
		}

		/// <summary>
		/// A null reference leaves the event untouched, so any existing ReferenceID stays in place.
		/// Any other value goes through the typed ReferenceID setter.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null) 
			{
				return;
			}
			// The (int) cast unboxes, so the reference must be a boxed int. A boxed long or a
			// string throws InvalidCastException, and ReferenceID stays unchanged.
			ReferenceID = (int) reference;
		}

		#endregion IReferencable members

		/// <summary>
		/// Gives name-based access to the same storage as the typed properties, but with different
		/// rules for missing data: the getter never substitutes NullValues defaults, and the setter
		/// accepts only the names it lists.
		/// </summary>
		public override object this[string name] { 
			get 
			{ 				
						// A stored value is returned at once, even if it is null, and the parser
						// is not consulted.
						if (properties.Contains(name)) 
							return properties[name];
						// This parses for any name the parser holds, not only the ten codec-typed
						// attributes, so reading a plain attribute through the indexer can also
						// trigger a parse.
						if (lazyParser.HasAttribute(name)) 
							lazyParser.Parse(name);
						// HybridDictionary returns null for an absent key. For example, on a new
						// empty event this["CallID"] returns null, while the CallID property
						// returns the NullValues int default.
						return properties[name];
			}			
			// Each case casts the incoming object to the attribute's declared type before storing
			// it, so the dictionary holds only correctly typed values. Any name that matches no
			// case leaves properties unchanged without an error; that includes CallHistory, Time
			// and any misspelled or differently cased name.
			set 
			{
				// string.Compare with two arguments is case-sensitive, so "accessnumber" matches
				// no case and is dropped. The (string) cast lets null through but throws
				// InvalidCastException for a non-string object.
				if (string.Compare(name, "AccessNumber") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "AddressInfoStatus") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "AddressInfoType") == 0)
				{
					properties[name] = (AddressInfoType)value; 
					return;
				}
				if (string.Compare(name, "AddressType") == 0)
				{
					properties[name] = (AddressType)value; 
					return;
				}
				if (string.Compare(name, "AgentID") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "AgentWorkMode") == 0)
				{
					properties[name] = (AgentWorkMode)value; 
					return;
				}
				if (string.Compare(name, "ANI") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "ApplicationName") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "CallID") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "CallInfoType") == 0)
				{
					properties[name] = (CallInfoType)value; 
					return;
				}
				if (string.Compare(name, "CallState") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "CallType") == 0)
				{
					properties[name] = (CallType)value; 
					return;
				}
				if (string.Compare(name, "Capabilities") == 0)
				{
					properties[name] = (EventMask)value; 
					return;
				}
				if (string.Compare(name, "Cause") == 0)
				{
					properties[name] = (Cause)value; 
					return;
				}
				if (string.Compare(name, "ClientID") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "CollectedDigits") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "ConnID") == 0)
				{
					properties[name] = (ConnectionId)value; 
					return;
				}
				if (string.Compare(name, "CustomerID") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "DNIS") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "ErrorMessage") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "Extensions") == 0)
				{
					properties[name] = (KeyValueCollection)value; 
					return;
				}
				if (string.Compare(name, "FileHandle") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "FirstTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value; 
					return;
				}
				if (string.Compare(name, "ForwardMode") == 0)
				{
					properties[name] = (ForwardMode)value; 
					return;
				}
				if (string.Compare(name, "HomeLocation") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "LastCollectedDigit") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "LastTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value; 
					return;
				}
				if (string.Compare(name, "Location") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "LocationInfoType") == 0)
				{
					properties[name] = (LocationInfoType)value; 
					return;
				}
				if (string.Compare(name, "MakeCallType") == 0)
				{
					properties[name] = (MakeCallType)value; 
					return;
				}
				if (string.Compare(name, "MonitorNextCallType") == 0)
				{
					properties[name] = (MonitorNextCallType)value; 
					return;
				}
				// The (long) cast is an unbox that needs a boxed long. For example,
				// this["NetworkCallID"] = 5 passes a boxed int and throws InvalidCastException,
				// while this["NetworkCallID"] = 5L stores 5. The same exact-type rule applies to
				// every int, long and enum case here.
				if (string.Compare(name, "NetworkCallID") == 0)
				{
					properties[name] = (long)value; 
					return;
				}
				if (string.Compare(name, "NetworkCallState") == 0)
				{
					properties[name] = (NetworkCallState)value; 
					return;
				}
				if (string.Compare(name, "NetworkDestDN") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "NetworkDestState") == 0)
				{
					properties[name] = (NetworkDestState)value; 
					return;
				}
				if (string.Compare(name, "NetworkNodeID") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "NetworkOrigDN") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "NetworkPartyRole") == 0)
				{
					properties[name] = (NetworkPartyRole)value; 
					return;
				}
				if (string.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "OtherDNRole") == 0)
				{
					properties[name] = (DNRole)value; 
					return;
				}
				if (string.Compare(name, "OtherQueue") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "OtherTrunk") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "Place") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "PreviousConnID") == 0)
				{
					properties[name] = (ConnectionId)value; 
					return;
				}
				if (string.Compare(name, "PrivateMsgID") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "Reasons") == 0)
				{
					properties[name] = (KeyValueCollection)value; 
					return;
				}
				if (string.Compare(name, "RemoteDN") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				// Assigning ReferenceID here makes RetrieveReference return it from then on, just
				// as assigning it through the typed property does.
				if (string.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "RegistrationCode") == 0)
				{
					properties[name] = (ServerRole)value; 
					return;
				}
				if (string.Compare(name, "RouteType") == 0)
				{
					properties[name] = (RouteType)value; 
					return;
				}
				if (string.Compare(name, "ServerRole") == 0)
				{
					properties[name] = (ServerRole)value; 
					return;
				}
				if (string.Compare(name, "ServerVersion") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "ServerXCapabilities") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "SessionID") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "ThirdPartyDN") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "ThirdPartyDNRole") == 0)
				{
					properties[name] = (DNRole)value; 
					return;
				}
				if (string.Compare(name, "ThirdPartyQueue") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "ThirdPartyTrunk") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "ThisDNRole") == 0)
				{
					properties[name] = (DNRole)value; 
					return;
				}
				if (string.Compare(name, "ThisQueue") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "ThisTrunk") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "Timeout") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "TransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value; 
					return;
				}
				if (string.Compare(name, "TransferredNetworkCallID") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "TreatmentParameters") == 0)
				{
					properties[name] = (KeyValueCollection)value; 
					return;
				}
				if (string.Compare(name, "TreatmentType") == 0)
				{
					properties[name] = (TreatmentType)value; 
					return;
				}
				if (string.Compare(name, "UserData") == 0)
				{
					properties[name] = (KeyValueCollection)value; 
					return;
				}
				if (string.Compare(name, "UserEvent") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "XReferenceID") == 0)
				{
					properties[name] = (int)value; 
					return;
				}
				if (string.Compare(name, "CallUuid") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "NewCallUuid") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "OriginalCallUuid") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "PartyUuid") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "RefCallUuid") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
				if (string.Compare(name, "Reliability") == 0)
				{
					properties[name] = (Reliability)value; 
					return;
				}
				if (string.Compare(name, "ServerStartTime") == 0)
				{
					properties[name] = (long)value; 
					return;
				}
				if (string.Compare(name, "EventSequenceNumber") == 0)
				{
					properties[name] = (long)value; 
					return;
				}
				if (string.Compare(name, "MediaType") == 0)
				{
					properties[name] = (MediaType)value; 
					return;
				}
				if (string.Compare(name, "LocalCallType") == 0)
				{
					properties[name] = (CallType)value; 
					return;
				}
				if (string.Compare(name, "PropagatedCallType") == 0)
				{
					properties[name] = (CallType)value; 
					return;
				}
				// SubscriptionID is the last name this setter recognizes. Names checked after a
				// match are never compared, because each case returns.
				if (string.Compare(name, "SubscriptionID") == 0)
				{
					properties[name] = (string)value; 
					return;
				}
			}
		}

		/// <summary>
		/// Reports true when a value is stored, or when the parser still holds raw data for the
		/// name, so an attribute counts as present before it is decoded. A key stored with a null
		/// value also counts.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Builds the text through ToStringHelper, passing this object and both flags unchanged.
		/// Its output is based on the attributes this instance exposes.
		/// </summary>
		override public string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
