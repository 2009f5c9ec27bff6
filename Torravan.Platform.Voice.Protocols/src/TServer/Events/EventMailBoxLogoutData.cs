/*
 * Stores one event's attributes as named entries in a per-instance dictionary, and keeps a static
 * table of per-attribute metadata that names ten of them with a codec. The typed properties, the
 * string indexer and both constructors all read and write that same dictionary under the same key
 * strings, so a value set one way is visible through the others. For the ten codec-backed names,
 * the typed getters and Contains first ask the lazy parser when the dictionary lacks the key, and
 * the indexer getter does the same for any name. Absent attributes read as NullValues defaults
 * through the properties but as null through the indexer. RetrieveReference and UpdateReference
 * expose ReferenceID as a nullable reference.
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
	using IList = System.Collections.IList;

	#region Event

	/// <summary>
	/// Sealed data class over the EventMailBoxLogout base that holds every attribute in the
	/// properties dictionary rather than in separate fields. Its interfaces let other code reach
	/// that dictionary, the metadata table, the endpoint, the protocol description and id, and the
	/// reference id. It is marked Serializable, but the static attrsInfo table is never part of an
	/// instance's serialized state, because static fields are not serialized.
	/// </summary>
	[Serializable]
	sealed class EventMailBoxLogoutData: EventMailBoxLogout, Torravan.Platform.Commons.Protocols.Internal.IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Enums description

		/// <summary>
		/// Exposes the parser built in the parameterless constructor. Both other constructors chain
		/// to that one, so an instance made through any constructor shown has a non-null parser.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		/// <summary>
		/// Passes the enum type and the raw integer straight to TServerEnumDescription. Nothing
		/// here checks that val is a defined member of enumType.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		#endregion

		#region Attribute fields

		/// <summary>
		/// Per-instance store for all attribute values, keyed by the same name strings used in
		/// attrsInfo and the indexer. HybridDictionary starts as a small list and switches to a
		/// hashtable as entries grow. Its default key comparison is case-sensitive, so "connid" and
		/// "ConnID" are different keys.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Created once per instance with this instance as its argument. Getters call HasAttribute
		/// and Parse on it when a codec-backed key is not yet in properties.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		#endregion

		#region Constructor

		/// <summary>
		/// Builds only the lazy parser and leaves properties empty. Until values are set or parsed,
		/// every typed getter returns its NullValues default and RetrieveReference returns null.
		/// </summary>
		public EventMailBoxLogoutData()
		{
			lazyParser = new CodecLazyParser(this);
		}

        /// <summary>
        /// Stores every argument, null strings and zero numbers included. Afterwards Contains is
        /// true for each of these names, and the getters return the stored values rather than
        /// defaults. Because the keys are already present, the lazy getters skip the parser for
        /// these attributes. ReferenceID is not among the arguments, so it stays absent.
        /// </summary>
        public EventMailBoxLogoutData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time) : this()
        {
          // Each argument is boxed under its property's key with the same type as the property,
          // which is what the unboxing casts in the getters require.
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
          // networkCallID is a long, so it is boxed as Int64 and the NetworkCallID getter's Int64
          // unbox succeeds. A boxed Int32 under this key would fail that cast.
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
          // RegistrationCode uses the ServerRole enum, the same type as the ServerRole entry
          // below, but the two are kept under separate keys.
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
          // transferredNetworkCallID is an int even though NetworkCallID is a long; each key keeps
          // the width of its own property.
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
          // CallHistory and Time are stored here like the other attributes. The indexer setter has
          // no branch for them, so after construction they change only through their properties or
          // the Properties dictionary.
          properties["CallHistory"] = callHistory;
          properties["Time"] = time;
        }


		#endregion

		/// <summary>
		/// Metadata shared by all instances, with one entry per attribute property, ReferenceID
		/// included. It is handed out through AttrsInfo, so a change made through that property is
		/// seen by every instance.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Runs once, before the first instance is created or any static member is used, so the
		/// table is complete before any instance can return it.
		/// </summary>
		static EventMailBoxLogoutData()
		{
			attrsInfo = new Hashtable();
		// Each plain entry gives the value type, an attribute name string, a further string and
		// four flags. These strings and flags are passed to AttributeInfo as given and are not
		// read anywhere in this class.
		attrsInfo["AccessNumber"] = new AttributeInfo(typeof(String),
    "AttributeAccessNumber", "90", false, false, true, false);
		attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(Int32),
    "AttributeAddressInfoStatus", "57", false, false, true, false);
		attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType),
    "AttributeAddressInfoType", "56", false, false, true, false);
		attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType),
    "AttributeAddressType", "47", false, false, true, false);
		attrsInfo["AgentID"] = new AttributeInfo(typeof(String),
    "AttributeAgentID", "14", false, false, true, false);
		attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode),
    "AttributeAgentWorkMode", "16", false, false, true, false);
		attrsInfo["ANI"] = new AttributeInfo(typeof(String),
    "AttributeANI", "19", false, false, true, false);
		attrsInfo["ApplicationName"] = new AttributeInfo(typeof(String),
    "AttributeApplicationName", "64", false, false, true, false);
		attrsInfo["CallID"] = new AttributeInfo(typeof(Int32),
    "AttributeCallID", "3", false, false, true, false);
		attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType),
    "AttributeCallInfoType", "74", false, false, true, false);
		attrsInfo["CallState"] = new AttributeInfo(typeof(Int32),
    "AttributeCallState", "13", false, false, true, false);
		attrsInfo["CallType"] = new AttributeInfo(typeof(CallType),
    "AttributeCallType", "54", false, false, true, false);
		// CodecAttributeInfo entries name a codec as their generic argument; Capabilities uses
		// EventMaskCodec. The ten keys registered this way are exactly the ten whose typed getters
		// consult lazyParser before reading properties.
		attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask),
    "AttributeCapabilities", "63", false, false, true, false);
		attrsInfo["Cause"] = new AttributeInfo(typeof(Cause),
    "AttributeCause", "114", false, false, true, false);
		attrsInfo["ClientID"] = new AttributeInfo(typeof(Int32),
    "AttributeClientID", "102", false, false, true, false);
		attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(String),
    "AttributeCollectedDigits", "43", false, false, true, false);
		// The five ConnectionId attributes (ConnID, FirstTransferConnID, LastTransferConnID,
		// PreviousConnID and TransferConnID) are all registered with ConnectionIdCodec.
		attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId),
    "AttributeConnID", "9", false, false, true, false);
		attrsInfo["CustomerID"] = new AttributeInfo(typeof(String),
    "AttributeCustomerID", "76", false, false, true, false);
		attrsInfo["DNIS"] = new AttributeInfo(typeof(String),
    "AttributeDNIS", "18", false, false, true, false);
		attrsInfo["ErrorCode"] = new AttributeInfo(typeof(Int32),
    "AttributeErrorCode", "46", false, false, true, false);
		attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(String),
    "AttributeErrorMessage", "1", false, false, true, false);
		// The four KeyValueCollection attributes (Extensions, Reasons, TreatmentParameters and
		// UserData) are all registered with KeyValueCodec.
		attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection),
    "AttributeExtensions", "53", false, false, true, false);
		attrsInfo["FileHandle"] = new AttributeInfo(typeof(Int32),
    "AttributeFileHandle", "34", false, false, true, false);
		attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId),
    "AttributeFirstTransferConnID", "106", false, false, true, false);
		attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode),
    "AttributeForwardMode", "67", false, false, true, false);
		attrsInfo["HomeLocation"] = new AttributeInfo(typeof(String),
    "AttributeHomeLocation", "75", false, false, true, false);
		attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(Int32),
    "AttributeLastCollectedDigit", "44", false, false, true, false);
		attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId),
    "AttributeLastTransferConnID", "107", false, false, true, false);
		attrsInfo["Location"] = new AttributeInfo(typeof(String),
    "AttributeLocation", "69", false, false, true, false);
		attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType),
    "AttributeLocationInfoType", "98", false, false, true, false);
		attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType),
    "AttributeMakeCallType", "73", false, false, true, false);
		attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType),
    "AttributeMonitorNextCallType", "101", false, false, true, false);
		// NetworkCallID is registered as Int64, matching the long constructor argument and the
		// property type.
		attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(Int64),
    "AttributeNetworkCallID", "5", false, false, true, false);
		attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState),
    "AttributeNetworkCallState", "136", false, false, true, false);
		attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(String),
    "AttributeNetworkDestDN", "140", false, false, true, false);
		attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState),
    "AttributeNetworkDestState", "137", false, false, true, false);
		attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(Int32),
    "AttributeNetworkNodeID", "6", false, false, true, false);
		attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(String),
    "AttributeNetworkOrigDN", "139", false, false, true, false);
		attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole),
    "AttributeNetworkPartyRole", "138", false, false, true, false);
		attrsInfo["OtherDN"] = new AttributeInfo(typeof(String),
    "AttributeOtherDN", "24", false, false, true, false);
		attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole),
    "AttributeOtherDNRole", "27", false, false, true, false);
		attrsInfo["OtherQueue"] = new AttributeInfo(typeof(String),
    "AttributeOtherQueue", "25", false, false, true, false);
		attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(Int32),
    "AttributeOtherTrunk", "26", false, false, true, false);
		attrsInfo["Place"] = new AttributeInfo(typeof(String),
    "AttributePlace", "92", false, false, true, false);
		attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId),
    "AttributePreviousConnID", "10", false, false, true, false);
		attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(Int32),
    "AttributePrivateMsgID", "105", false, false, true, false);
		attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection),
    "AttributeReasons", "17", false, false, true, false);
		attrsInfo["RemoteDN"] = new AttributeInfo(typeof(String),
    "AttributeRemoteDN", "72", false, false, true, false);
		// ReferenceID has metadata and a property but no constructor argument. RetrieveReference
		// and UpdateReference work through it.
		attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32),
    "AttributeReferenceID", "2", false, false, true, false);
		attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole),
    "AttributeRegistrationCode", "95", false, false, true, false);
		attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType),
    "AttributeRouteType", "60", false, false, true, false);
		attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole),
    "AttributeServerRole", "62", false, false, true, false);
		attrsInfo["ServerVersion"] = new AttributeInfo(typeof(String),
    "AttributeServerVersion", "61", false, false, true, false);
		attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(String),
    "AttributeServerXCapabilities", "135", false, false, true, false);
		attrsInfo["SessionID"] = new AttributeInfo(typeof(Int32),
    "AttributeSessionID", "108", false, false, true, false);
		attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(String),
    "AttributeThirdPartyDN", "28", false, false, true, false);
		attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole),
    "AttributeThirdPartyDNRole", "31", false, false, true, false);
		attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(String),
    "AttributeThirdPartyQueue", "29", false, false, true, false);
		attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(Int32),
    "AttributeThirdPartyTrunk", "30", false, false, true, false);
		attrsInfo["ThisDN"] = new AttributeInfo(typeof(String),
    "AttributeThisDN", "20", false, false, true, false);
		attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole),
    "AttributeThisDNRole", "23", false, false, true, false);
		attrsInfo["ThisQueue"] = new AttributeInfo(typeof(String),
    "AttributeThisQueue", "21", false, false, true, false);
		attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(Int32),
    "AttributeThisTrunk", "22", false, false, true, false);
		attrsInfo["Timeout"] = new AttributeInfo(typeof(Int32),
    "AttributeTimeout", "42", false, false, true, false);
		attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId),
    "AttributeTransferConnID", "11", false, false, true, false);
		attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(Int32),
    "AttributeTransferredNetworkCallID", "7", false, false, true, false);
		attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(Int32),
    "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
		attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection),
    "AttributeTreatmentParameters", "84", false, false, true, false);
		attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType),
    "AttributeTreatmentType", "83", false, false, true, false);
		attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection),
    "AttributeUserData", "51", false, false, true, false);
		attrsInfo["UserEvent"] = new AttributeInfo(typeof(Int32),
    "AttributeUserEvent", "58", false, false, true, false);
		attrsInfo["XReferenceID"] = new AttributeInfo(typeof(Int32),
    "AttributeXReferenceID", "91", false, false, true, false);
		attrsInfo["CallUuid"] = new AttributeInfo(typeof(String),
    "AttributeCallUuid", "141", false, false, true, false);
		attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(String),
    "AttributeNewCallUuid", "142", false, false, true, false);
		attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(String),
    "AttributeOriginalCallUuid", "143", false, false, true, false);
		attrsInfo["PartyUuid"] = new AttributeInfo(typeof(String),
    "AttributePartyUuid", "145", false, false, true, false);
		attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(String),
    "AttributeRefCallUuid", "144", false, false, true, false);
		attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability),
    "AttributeReliability", "119", false, false, true, false);
		attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(Int64),
    "AttributeServerStartTime", "147", false, false, true, false);
		attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(Int64),
    "AttributeEventSequenceNumber", "148", false, false, true, false);
		attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType),
    "AttributeMediaType", "97", false, false, true, false);
		attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType),
    "AttributeLocalCallType", "151", false, false, true, false);
		attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType),
    "AttributePropagatedCallType", "152", false, false, true, false);
		attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(String),
    "AttributeSubscriptionID", "150", false, false, true, false);
		// CallHistory and Time use a shorter AttributeInfo overload with an empty third string and
		// only two flags, unlike every entry above.
		attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
		attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

        #region Constructor with just properties

        /// <summary>
        /// Sets only Time and leaves every other attribute absent. Their getters then return the
        /// NullValues default, or for codec-backed names whatever the lazy parser supplies.
        /// </summary>
        public EventMailBoxLogoutData(TimeStamp time)
            : this()
        {
          properties["Time"] = time;
        }


	#endregion

	#region Attribute properties

				/// <summary>
				/// Every plain attribute property follows this shape. The getter unboxes the stored
				/// value when the key exists and otherwise returns NullValues.GetDefault for the
				/// property type; the setter writes the key. A stored value equal to the default
				/// looks the same as an unset one, so use Contains to tell them apart.
				/// </summary>
				public override String AccessNumber 
		{
			get 
			{
            	// The key test separates a stored null from an absent key: a stored null is
            	// returned as null, while an absent key yields NullValues' String default.
            	if (properties.Contains("AccessNumber"))
            	{
		        	return (String)properties["AccessNumber"];
		      	}
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    // Assigning null stores a null entry rather than removing the key. Contains stays
			    // true, and the getter then returns null instead of the default.
			    properties["AccessNumber"] = value;
			}
		}

		public override Int32 AddressInfoStatus 
		{
			get 
			{
            	// This check matters for value types. A missing key indexes to null, and unboxing
            	// null into Int32 throws NullReferenceException. A key that is present but holds
            	// null, for example one written through Properties, still throws at the cast.
            	if (properties.Contains("AddressInfoStatus"))
            	{
		        	// The unbox needs a boxed Int32 exactly. A boxed Int64 or Int16 stored under
		        	// this key throws InvalidCastException.
		        	return (Int32)properties["AddressInfoStatus"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set 
			{
			    // value is boxed as Int32 here, which keeps the getter's unbox valid.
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
            	// Enum getters take their default from NullValues.GetDefault for the enum type, so
            	// any enum-specific default is decided there and not in this class.
            	return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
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
            	return (AddressType)NullValues.GetDefault(typeof(AddressType));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    properties["ApplicationName"] = value;
			}
		}

		/// <summary>
		/// When CallID is absent this returns NullValues' Int32 default. Callers that must know
		/// whether a call id was really set should check Contains("CallID").
		/// </summary>
		public override Int32 CallID 
		{
			get 
			{
            	if (properties.Contains("CallID"))
            	{
		        	return (Int32)properties["CallID"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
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
            	return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			}
			set 
			{
			    properties["CallInfoType"] = value;
			}
		}

		/// <summary>
		/// CallState is kept as a raw Int32 rather than an enum, so any integer stored under this
		/// key is returned unchanged.
		/// </summary>
		public override Int32 CallState 
		{
			get 
			{
            	if (properties.Contains("CallState"))
            	{
		        	return (Int32)properties["CallState"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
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
            	return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set 
			{
			    properties["CallType"] = value;
			}
		}

		public override EventMask Capabilities 
		{
			get 
			{
                // Codec-backed attribute. It parses only when the parser reports the attribute and
                // nothing is stored yet, so a value set through the setter or a constructor is
                // never overwritten, and a key already present is not parsed again.
                if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
                {
                  lazyParser.Parse("Capabilities");
                }
            	// After parsing, the result comes from the same dictionary lookup, so this getter
            	// depends on Parse placing the decoded value into properties. If the key is still
            	// missing, the default is returned.
            	if (properties.Contains("Capabilities"))
            	{
		        	return (EventMask)properties["Capabilities"];
		      	}
            	return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			set 
			{
			    // The value is stored directly. From then on the key is present and the lazy
			    // branch above is skipped for this attribute.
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
            	return (Cause)NullValues.GetDefault(typeof(Cause));
			}
			set 
			{
			    properties["Cause"] = value;
			}
		}

		public override Int32 ClientID 
		{
			get 
			{
            	if (properties.Contains("ClientID"))
            	{
		        	return (Int32)properties["ClientID"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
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
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    properties["CollectedDigits"] = value;
			}
		}

		public override ConnectionId ConnID 
		{
			get 
			{
                // Follows the same lazy rule as Capabilities, for the ConnectionId registered with
                // ConnectionIdCodec in attrsInfo.
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                {
                  lazyParser.Parse("ConnID");
                }
            	if (properties.Contains("ConnID"))
            	{
		        	return (ConnectionId)properties["ConnID"];
		      	}
            	// When neither the dictionary nor the parser supplies ConnID, the result is
            	// NullValues' ConnectionId default; the parser is not asked again on this path.
            	return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    properties["DNIS"] = value;
			}
		}

		public override Int32 ErrorCode 
		{
			get 
			{
            	if (properties.Contains("ErrorCode"))
            	{
		        	return (Int32)properties["ErrorCode"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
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
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    properties["ErrorMessage"] = value;
			}
		}

		public override KeyValueCollection Extensions 
		{
			get 
			{
                // Extensions is decoded lazily like the other codec-backed entries.
                // Contains("Extensions") can already be true before this getter runs, because
                // Contains also asks the parser.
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

		public override Int32 FileHandle 
		{
			get 
			{
            	if (properties.Contains("FileHandle"))
            	{
		        	return (Int32)properties["FileHandle"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set 
			{
			    properties["FileHandle"] = value;
			}
		}

		public override ConnectionId FirstTransferConnID 
		{
			get 
			{
                // FirstTransferConnID follows the same lazy rule. Reading it never triggers
                // parsing of the other ConnectionId attributes, because Parse is called with this
                // name only.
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

		public override String HomeLocation 
		{
			get 
			{
            	if (properties.Contains("HomeLocation"))
            	{
		        	return (String)properties["HomeLocation"];
		      	}
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    properties["HomeLocation"] = value;
			}
		}

		public override Int32 LastCollectedDigit 
		{
			get 
			{
            	if (properties.Contains("LastCollectedDigit"))
            	{
		        	return (Int32)properties["LastCollectedDigit"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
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
                // LastTransferConnID is decoded on first read while absent. A value assigned
                // earlier through the setter or the indexer takes precedence over the parser.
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

		public override String Location 
		{
			get 
			{
            	if (properties.Contains("Location"))
            	{
		        	return (String)properties["Location"];
		      	}
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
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
            	return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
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
            	return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set 
			{
			    properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// The three Int64 attributes are NetworkCallID, ServerStartTime and EventSequenceNumber,
		/// and each of them unboxes as Int64.
		/// </summary>
		public override Int64 NetworkCallID 
		{
			get 
			{
            	if (properties.Contains("NetworkCallID"))
            	{
		        	return (Int64)properties["NetworkCallID"];
		      	}
            	return (Int64)NullValues.GetDefault(typeof(Int64));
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
            	return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			}
			set 
			{
			    properties["NetworkDestState"] = value;
			}
		}

		public override Int32 NetworkNodeID 
		{
			get 
			{
            	if (properties.Contains("NetworkNodeID"))
            	{
		        	return (Int32)properties["NetworkNodeID"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (DNRole)NullValues.GetDefault(typeof(DNRole));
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
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    properties["OtherQueue"] = value;
			}
		}

		public override Int32 OtherTrunk 
		{
			get 
			{
            	if (properties.Contains("OtherTrunk"))
            	{
		        	return (Int32)properties["OtherTrunk"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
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
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    properties["Place"] = value;
			}
		}

		public override ConnectionId PreviousConnID 
		{
			get 
			{
                // PreviousConnID is decoded on first read while absent, just like the other four
                // ConnectionId attributes.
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

		public override Int32 PrivateMsgID 
		{
			get 
			{
            	if (properties.Contains("PrivateMsgID"))
            	{
		        	return (Int32)properties["PrivateMsgID"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set 
			{
			    properties["PrivateMsgID"] = value;
			}
		}

		public override KeyValueCollection Reasons 
		{
			get 
			{
                // Reasons is lazily decoded through the parser. Once the key holds a value, even
                // null, the parser is not consulted again.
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

		public override String RemoteDN 
		{
			get 
			{
            	if (properties.Contains("RemoteDN"))
            	{
		        	return (String)properties["RemoteDN"];
		      	}
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// ReferenceID has no constructor argument, so on instances built by either constructor
		/// this returns the NullValues Int32 default until something stores it. RetrieveReference
		/// checks the key itself instead of relying on this default.
		/// </summary>
		public override Int32 ReferenceID 
		{
			get 
			{
            	if (properties.Contains("ReferenceID"))
            	{
		        	return (Int32)properties["ReferenceID"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set 
			{
			    // Writing this value is what makes RetrieveReference start returning a value.
			    // UpdateReference calls this setter.
			    properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// RegistrationCode shares the ServerRole enum with the ServerRole property but reads its
		/// own key, so setting one leaves the other unchanged.
		/// </summary>
		public override ServerRole RegistrationCode 
		{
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

		public override RouteType RouteType 
		{
			get 
			{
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
		/// ServerRole is independent of RegistrationCode despite the shared enum type.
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

		public override String ServerVersion 
		{
			get 
			{
            	if (properties.Contains("ServerVersion"))
            	{
		        	return (String)properties["ServerVersion"];
		      	}
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    properties["ServerXCapabilities"] = value;
			}
		}

		public override Int32 SessionID 
		{
			get 
			{
            	if (properties.Contains("SessionID"))
            	{
		        	return (Int32)properties["SessionID"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (DNRole)NullValues.GetDefault(typeof(DNRole));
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
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    properties["ThirdPartyQueue"] = value;
			}
		}

		public override Int32 ThirdPartyTrunk 
		{
			get 
			{
            	if (properties.Contains("ThirdPartyTrunk"))
            	{
		        	return (Int32)properties["ThirdPartyTrunk"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (DNRole)NullValues.GetDefault(typeof(DNRole));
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
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    properties["ThisQueue"] = value;
			}
		}

		public override Int32 ThisTrunk 
		{
			get 
			{
            	if (properties.Contains("ThisTrunk"))
            	{
		        	return (Int32)properties["ThisTrunk"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set 
			{
			    properties["ThisTrunk"] = value;
			}
		}

		public override Int32 Timeout 
		{
			get 
			{
            	if (properties.Contains("Timeout"))
            	{
		        	return (Int32)properties["Timeout"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set 
			{
			    properties["Timeout"] = value;
			}
		}

		public override ConnectionId TransferConnID 
		{
			get 
			{
                // TransferConnID is decoded on first read while absent, following the same rule as
                // ConnID.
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
		/// TransferredNetworkCallID is an Int32, unlike NetworkCallID. A long assigned to it
		/// through the indexer throws at the cast.
		/// </summary>
		public override Int32 TransferredNetworkCallID 
		{
			get 
			{
            	if (properties.Contains("TransferredNetworkCallID"))
            	{
		        	return (Int32)properties["TransferredNetworkCallID"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set 
			{
			    properties["TransferredNetworkCallID"] = value;
			}
		}

		public override Int32 TransferredNetworkNodeID 
		{
			get 
			{
            	if (properties.Contains("TransferredNetworkNodeID"))
            	{
		        	return (Int32)properties["TransferredNetworkNodeID"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set 
			{
			    properties["TransferredNetworkNodeID"] = value;
			}
		}

		public override KeyValueCollection TreatmentParameters 
		{
			get 
			{
                // TreatmentParameters is decoded lazily. Its companion TreatmentType is a plain
                // attribute and never triggers the parser.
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

		public override KeyValueCollection UserData 
		{
			get 
			{
                // UserData is decoded lazily on first read while absent. An explicit assignment
                // stores the value and suppresses later parsing of this key.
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

		public override Int32 UserEvent 
		{
			get 
			{
            	if (properties.Contains("UserEvent"))
            	{
		        	return (Int32)properties["UserEvent"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
			}
			set 
			{
			    properties["UserEvent"] = value;
			}
		}

		public override Int32 XReferenceID 
		{
			get 
			{
            	if (properties.Contains("XReferenceID"))
            	{
		        	return (Int32)properties["XReferenceID"];
		      	}
            	return (Int32)NullValues.GetDefault(typeof(Int32));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (String)NullValues.GetDefault(typeof(String));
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
            	return (Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			set 
			{
			    properties["Reliability"] = value;
			}
		}

		/// <summary>
		/// ServerStartTime is stored and returned as Int64, matching its long constructor argument.
		/// </summary>
		public override Int64 ServerStartTime 
		{
			get 
			{
            	if (properties.Contains("ServerStartTime"))
            	{
		        	return (Int64)properties["ServerStartTime"];
		      	}
            	return (Int64)NullValues.GetDefault(typeof(Int64));
			}
			set 
			{
			    properties["ServerStartTime"] = value;
			}
		}

		public override Int64 EventSequenceNumber 
		{
			get 
			{
            	if (properties.Contains("EventSequenceNumber"))
            	{
		        	return (Int64)properties["EventSequenceNumber"];
		      	}
            	return (Int64)NullValues.GetDefault(typeof(Int64));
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
            	return (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set 
			{
			    properties["MediaType"] = value;
			}
		}

		/// <summary>
		/// LocalCallType, PropagatedCallType and CallType are three independent keys that share the
		/// CallType enum.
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

		public override String SubscriptionID 
		{
			get 
			{
            	if (properties.Contains("SubscriptionID"))
            	{
		        	return (String)properties["SubscriptionID"];
		      	}
            	return (String)NullValues.GetDefault(typeof(String));
			}
			set 
			{
			    properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// CallHistory has no codec entry in attrsInfo, so this getter never consults the parser.
		/// </summary>
		public override CallHistoryInfo CallHistory 
		{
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
		/// Time is the one attribute set by the single-argument constructor. Like CallHistory, it
		/// is plain and not parsed lazily.
		/// </summary>
		public override TimeStamp Time 
		{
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

        /// <summary>
        /// Returns the live dictionary, not a snapshot. Entries added or removed through it change
        /// what the getters, the indexer and Contains report, and values written here skip the
        /// indexer's type casts.
        /// </summary>
        public IDictionary Properties
        {
            get
            {
                return properties;
            }
        }
        
        /// <summary>
        /// Returns the static table shared by every instance rather than a per-instance copy.
        /// </summary>
        public IDictionary AttrsInfo 
        {
            get 
            {
                return attrsInfo;
            }
        }

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an IEndpointSupport
        /// reference. The getter reads the inherited Endpoint member and the setter writes the
        /// inherited end_point field.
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

        /// <summary>
        /// Stores the description in the inherited protocolDescr field as given. Nothing here
        /// checks pd for null.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }

        #endregion

      /// <summary>
      /// Stores the id in the inherited protId field with no range check.
      /// </summary>
      public void SetProtocolId(int prot_id)
      {
        protId = prot_id;
      }

      public IList CustomPackagers
      {
        get { return packagers; }
      }

      /// <summary>
      /// Returns the reference id as a boxed object when the key exists and null otherwise, so
      /// callers can tell "never set" from a stored zero. Example: a new instance returns null;
      /// after UpdateReference(7) it returns 7.
      /// </summary>
      public object RetrieveReference()
      {
        // The key is tested directly because the ReferenceID getter would return a default that
        // looks like a real reference.
        if (!properties.Contains("ReferenceID"))
        {
          return null;
        }

        // The key is present here, so this returns the stored value. A non-Int32 stored under
        // ReferenceID through Properties makes the unbox throw.
        return ReferenceID;
      }

      /// <summary>
      /// Writes the reference through the ReferenceID setter. The object must be a boxed int,
      /// otherwise the cast throws InvalidCastException.
      /// </summary>
      public void UpdateReference(object reference)
      {
        // A null reference is ignored, which leaves any existing ReferenceID in place rather than
        // clearing it.
        if (reference == null) {
          return;
        }

        // Example: UpdateReference(42) stores 42 under "ReferenceID", while UpdateReference(42L)
        // throws because a boxed long cannot be unboxed as int.
        ReferenceID = (int)reference;
      }

      private IList packagers = null;
        #region Indexer
        /// <summary>
        /// Gives name-based access to the same dictionary. Unlike the typed properties, the getter
        /// returns null for an attribute that is neither stored nor parsable, never a NullValues
        /// default.
        /// </summary>
        public override object this[string name]
        {       
            get
            {
              // A stored entry wins, even a stored null, so the parser is not called for a name
              // that is already present.
              if (properties.Contains(name))
              {
                return properties[name];
              }
              // The parser is asked about any name passed in, and HasAttribute alone decides
              // whether it is parsed. This is the same test Contains uses.
              if (lazyParser.HasAttribute(name))
              {
                lazyParser.Parse(name);
              }
              // Reads through the dictionary's indexer, so a name still missing after parsing
              // yields null instead of throwing. Example: this["Unknown"] returns null.
              return properties[name];
            }
            // Dispatches on the exact name and casts value to the attribute's type before storing
            // it, so a wrong type fails before the dictionary is touched. A name that matches no
            // branch is ignored, with no error and no store.
            set
            {
                // string.Compare without options is culture-sensitive and case-sensitive, so
                // "accessnumber" does not match this branch.
                if (string.Compare(name, "AccessNumber") == 0) 
                {
                    // Casting to a reference type accepts null, so assigning null to a String
                    // attribute through the indexer stores a null entry.
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "AddressInfoStatus") == 0) 
                {
                    // This is an unbox cast: value must be a boxed Int32, and null throws
                    // NullReferenceException. An Int32 attribute therefore cannot be set to null
                    // through the indexer.
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "AddressInfoType") == 0) 
                {
                    properties[name] = (AddressInfoType)value;
                }
                else
 					if (string.Compare(name, "AddressType") == 0) 
                {
                    properties[name] = (AddressType)value;
                }
                else
 					if (string.Compare(name, "AgentID") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "AgentWorkMode") == 0) 
                {
                    properties[name] = (AgentWorkMode)value;
                }
                else
 					if (string.Compare(name, "ANI") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "ApplicationName") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "CallID") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "CallInfoType") == 0) 
                {
                    properties[name] = (CallInfoType)value;
                }
                else
 					if (string.Compare(name, "CallState") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "CallType") == 0) 
                {
                    properties[name] = (CallType)value;
                }
                else
 					if (string.Compare(name, "Capabilities") == 0) 
                {
                    // Storing Capabilities puts the key in place, so later reads skip the lazy
                    // parser and return this value.
                    properties[name] = (EventMask)value;
                }
                else
 					if (string.Compare(name, "Cause") == 0) 
                {
                    properties[name] = (Cause)value;
                }
                else
 					if (string.Compare(name, "ClientID") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "CollectedDigits") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "ConnID") == 0) 
                {
                    // The ConnectionId is stored as given; the codec registered for ConnID plays
                    // no part when setting.
                    properties[name] = (ConnectionId)value;
                }
                else
 					if (string.Compare(name, "CustomerID") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "DNIS") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "ErrorCode") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "ErrorMessage") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "Extensions") == 0) 
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else
 					if (string.Compare(name, "FileHandle") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "FirstTransferConnID") == 0) 
                {
                    properties[name] = (ConnectionId)value;
                }
                else
 					if (string.Compare(name, "ForwardMode") == 0) 
                {
                    properties[name] = (ForwardMode)value;
                }
                else
 					if (string.Compare(name, "HomeLocation") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "LastCollectedDigit") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "LastTransferConnID") == 0) 
                {
                    properties[name] = (ConnectionId)value;
                }
                else
 					if (string.Compare(name, "Location") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "LocationInfoType") == 0) 
                {
                    properties[name] = (LocationInfoType)value;
                }
                else
 					if (string.Compare(name, "MakeCallType") == 0) 
                {
                    properties[name] = (MakeCallType)value;
                }
                else
 					if (string.Compare(name, "MonitorNextCallType") == 0) 
                {
                    properties[name] = (MonitorNextCallType)value;
                }
                else
 					if (string.Compare(name, "NetworkCallID") == 0) 
                {
                    // Example: this["NetworkCallID"] = 5L stores 5, but this["NetworkCallID"] = 5
                    // throws InvalidCastException because a boxed int cannot be unboxed as Int64.
                    properties[name] = (Int64)value;
                }
                else
 					if (string.Compare(name, "NetworkCallState") == 0) 
                {
                    properties[name] = (NetworkCallState)value;
                }
                else
 					if (string.Compare(name, "NetworkDestDN") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "NetworkDestState") == 0) 
                {
                    properties[name] = (NetworkDestState)value;
                }
                else
 					if (string.Compare(name, "NetworkNodeID") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "NetworkOrigDN") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "NetworkPartyRole") == 0) 
                {
                    properties[name] = (NetworkPartyRole)value;
                }
                else
 					if (string.Compare(name, "OtherDN") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "OtherDNRole") == 0) 
                {
                    properties[name] = (DNRole)value;
                }
                else
 					if (string.Compare(name, "OtherQueue") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "OtherTrunk") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "Place") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "PreviousConnID") == 0) 
                {
                    properties[name] = (ConnectionId)value;
                }
                else
 					if (string.Compare(name, "PrivateMsgID") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "Reasons") == 0) 
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else
 					if (string.Compare(name, "RemoteDN") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "ReferenceID") == 0) 
                {
                    // ReferenceID can also be set by name, which affects RetrieveReference the
                    // same way as the property setter.
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "RegistrationCode") == 0) 
                {
                    properties[name] = (ServerRole)value;
                }
                else
 					if (string.Compare(name, "RouteType") == 0) 
                {
                    properties[name] = (RouteType)value;
                }
                else
 					if (string.Compare(name, "ServerRole") == 0) 
                {
                    properties[name] = (ServerRole)value;
                }
                else
 					if (string.Compare(name, "ServerVersion") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "ServerXCapabilities") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "SessionID") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "ThirdPartyDN") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "ThirdPartyDNRole") == 0) 
                {
                    properties[name] = (DNRole)value;
                }
                else
 					if (string.Compare(name, "ThirdPartyQueue") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "ThirdPartyTrunk") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "ThisDN") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "ThisDNRole") == 0) 
                {
                    properties[name] = (DNRole)value;
                }
                else
 					if (string.Compare(name, "ThisQueue") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "ThisTrunk") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "Timeout") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "TransferConnID") == 0) 
                {
                    properties[name] = (ConnectionId)value;
                }
                else
 					if (string.Compare(name, "TransferredNetworkCallID") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "TransferredNetworkNodeID") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "TreatmentParameters") == 0) 
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else
 					if (string.Compare(name, "TreatmentType") == 0) 
                {
                    properties[name] = (TreatmentType)value;
                }
                else
 					if (string.Compare(name, "UserData") == 0) 
                {
                    properties[name] = (KeyValueCollection)value;
                }
                else
 					if (string.Compare(name, "UserEvent") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "XReferenceID") == 0) 
                {
                    properties[name] = (Int32)value;
                }
                else
 					if (string.Compare(name, "CallUuid") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "NewCallUuid") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "OriginalCallUuid") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "PartyUuid") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "RefCallUuid") == 0) 
                {
                    properties[name] = (String)value;
                }
                else
 					if (string.Compare(name, "Reliability") == 0) 
                {
                    properties[name] = (Reliability)value;
                }
                else
 					if (string.Compare(name, "ServerStartTime") == 0) 
                {
                    // ServerStartTime and EventSequenceNumber need boxed Int64 values, the same as
                    // NetworkCallID.
                    properties[name] = (Int64)value;
                }
                else
 					if (string.Compare(name, "EventSequenceNumber") == 0) 
                {
                    properties[name] = (Int64)value;
                }
                else
 					if (string.Compare(name, "MediaType") == 0) 
                {
                    properties[name] = (MediaType)value;
                }
                else
 					if (string.Compare(name, "LocalCallType") == 0) 
                {
                    properties[name] = (CallType)value;
                }
                else
 					if (string.Compare(name, "PropagatedCallType") == 0) 
                {
                    properties[name] = (CallType)value;
                }
                else
 					if (string.Compare(name, "SubscriptionID") == 0) 
                {
                    // SubscriptionID is the last name tested. A name that gets past it falls
                    // through, and the assignment has no effect.
                    properties[name] = (String)value;
                }
                    
	        }
	    }
		
        #endregion

        /// <summary>
        /// True when the value is stored or the parser can supply it, so true does not mean the
        /// value is decoded yet, and a later read may trigger parsing. Example: if the parser
        /// reports UserData but properties lacks it, Contains("UserData") is true while Properties
        /// has no such key.
        /// </summary>
        public override bool Contains(string name)
        {
           return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        /// <summary>
        /// Formatting is delegated to ToStringHelper, with both flags passed through unchanged.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }

    #endregion
}
