using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;

using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// 								The EventRegisteredAll event confirms registration of DN(s)
	/// 								for all Client's connections. It is sent in response to the
	/// 								RegisterAddress request and may follow an unsolicited
	/// 								EventInfo message that reports any changes to the requested
	/// 								DN's status.
	///             
	/// 								ATTRIBUTES ACCESSIBLE THROUGH Attachment INTERFACE:
	/// AddressType 
	/// AccessNumber
	/// OtherDN 
	/// ThirdPartyDN 
	/// ThisDN 
	/// ThisQueue 
	/// OtherQueue 
	/// ThirdPartyQueue 
	/// OtherTrunk 
	/// ThisTrunk 
	/// ThirdPartyTrunk 
	/// OtherDNRole 
	/// ThirdPartyDN 
	/// ThisDNRole 
	/// AgentID 
	/// CollectedDigits 
	/// TimeOut 
	/// AgentWorkMode 
	/// Reasons 
	/// ConnID 
	/// PreviousConnID 
	/// TransferConnID 
	/// CallID 
	/// NetworkCallID 
	/// NetworkNodeID 
	/// TransferredNetworkCallID 
	/// TransferredNetworkNodeID 
	/// RemoteDN 
	/// Location 
	/// CallState 
	/// DNIS 
	/// ANI 
	/// ForwardMode 
	/// UserData 
	/// ErrorCode 
	/// Extensions 
	/// CustomerID 
	/// ReferenceID 
	/// TreatmentFilename 
	/// CallType 
	/// ServerRole 
	/// RouteType 
	/// ThisDN 
	/// Capabilities 
	/// APIVersion 
	/// ServerVersion 
	/// RegisteredDNs 
	/// Reasons 
	/// SessionID 
	/// TreatmentType 
	/// TreatmentParameters 
	/// NetworkOrigDN 
	/// NetworkDestDN 
	/// LocationInfoType 
	/// UserEvent 
	/// NetworkPartyRole 
	/// FirstTransferConnID 
	/// LastTransferConnID 
	/// TransferCallID 
	/// ClientID 
	/// Place 
	/// Timezone 
	/// PrivateMsgID 
	/// CallUuid 
	/// OriginalCallUuid 
	/// PartyUuid 
	/// MakeCallType 
	/// MonitorNextCallType 
	/// AddressInfoType
	/// AddressInfoStatus
	///             
	/// Note: always use Attachment interface to retrieve accessible attributes from event, use constant name of Attributes through "Properties".
	/// </summary>
	[Serializable]
internal sealed class EventRegisteredAllData : EventRegisteredAll, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		private readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser { get { return lazyParser; } }

		/// <summary>
		/// Uses the TServer enum description table for enum values of this event.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}
	/// <summary>
	/// Holds all attribute values, keyed by case-sensitive name. HybridDictionary keeps a list
	/// while small and switches to a hash table as entries grow. Value-type attributes are stored
	/// boxed, so each getter's unboxing cast needs the exact stored type.
	/// </summary>
	private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Every other constructor chains here. The parser must exist before any getter, indexer or
		/// Contains call, all of which dereference it.
		/// </summary>
		public EventRegisteredAllData()
		{
            // The parser is handed this instance so that it can write decoded values into the same
            // dictionary the getters read.
            lazyParser = new CodecLazyParser(this);
		}

		 /// <summary>
		 /// Stores every argument under its attribute name, nulls included. As a result, Contains
		 /// reports true for each of these names even when the value passed was null or the type's
		 /// default.
		 /// </summary>
		 public EventRegisteredAllData(
				 string accessNumber,
				 int addressInfoStatus,
				 AddressInfoType addressInfoType,
				 AddressType addressType,
				 string agentID,
				 AgentWorkMode agentWorkMode,
				 string aNI,
				 string applicationName,
				 int callID,
				 CallInfoType callInfoType,
				 int callState,
				 CallType callType,
				 EventMask capabilities,
				 Cause cause,
				 int clientID,
				 string collectedDigits,
				 ConnectionId connID,
				 string customerID,
				 string dNIS,
				 int errorCode,
				 string errorMessage,
				 Torravan.Platform.Commons.Collections.KeyValueCollection extensions,
				 int fileHandle,
				 ConnectionId firstTransferConnID,
				 ForwardMode forwardMode,
				 string homeLocation,
				 int lastCollectedDigit,
				 ConnectionId lastTransferConnID,
				 string location,
				 LocationInfoType locationInfoType,
				 MakeCallType makeCallType,
				 MonitorNextCallType monitorNextCallType,
				 long networkCallID,
				 NetworkCallState networkCallState,
				 string networkDestDN,
				 NetworkDestState networkDestState,
				 int networkNodeID,
				 string networkOrigDN,
				 NetworkPartyRole networkPartyRole,
				 string otherDN,
				 DNRole otherDNRole,
				 string otherQueue,
				 int otherTrunk,
				 string place,
				 ConnectionId previousConnID,
				 int privateMsgID,
				 Torravan.Platform.Commons.Collections.KeyValueCollection reasons,
				 string remoteDN,
				 ServerRole registrationCode,
				 RouteType routeType,
				 ServerRole serverRole,
				 string serverVersion,
				 string serverXCapabilities,
				 int sessionID,
				 string thirdPartyDN,
				 DNRole thirdPartyDNRole,
				 string thirdPartyQueue,
				 int thirdPartyTrunk,
				 string thisDN,
				 DNRole thisDNRole,
				 string thisQueue,
				 int thisTrunk,
				 int timeout,
				 ConnectionId transferConnID,
				 int transferredNetworkCallID,
				 int transferredNetworkNodeID,
				 Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters,
				 TreatmentType treatmentType,
				 Torravan.Platform.Commons.Collections.KeyValueCollection userData,
				 int userEvent,
				 int xReferenceID,
				 string callUuid,
				 string newCallUuid,
				 string originalCallUuid,
				 string partyUuid,
				 string refCallUuid,
				 Reliability reliability,
				 long serverStartTime,
				 long eventSequenceNumber,
				 MediaType mediaType,
				 CallType localCallType,
				 CallType propagatedCallType,
				 string subscriptionID,
				 CallHistoryInfo callHistory,
				 TimeStamp time
			)
        : this()
		{
			// The keys used here must match the attrsInfo keys and the getter keys exactly. A key
			// with different spelling or case would store a value that no property ever reads.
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
			properties["Time"] = time;
    	}

		/// <summary>
		/// Static metadata shared by all instances: declared type, wire name and numeric id for
		/// each attribute, keyed by the same names as the properties dictionary.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Runs once per type, before first use. AttrsInfo is therefore fully populated before any
		/// instance can expose it.
		/// </summary>
		static EventRegisteredAllData()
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
			// Structured types use CodecAttributeInfo with the codec that decodes them. These are
			// the attributes whose getters consult the lazy parser.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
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
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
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
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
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
			// CallHistory and Time have no numeric id and use the shorter AttributeInfo
			// constructor, unlike the attributes above.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Stores only Time. Every other attribute reads as its default or comes from the lazy
		/// parser.
		/// </summary>
		public EventRegisteredAllData(
			TimeStamp time
		):this()
		{
			properties["Time"] = time;
		}

		///<summary>
		/// Access number of the routing point for the customer to originate a
		/// call.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
        public override string AccessNumber
		{
            get
			{
				// An absent key yields the shared default from NullValues, not null. Callers
				// compare against that default to detect "not set".
				if (properties.Contains("AccessNumber"))
					return (string)properties["AccessNumber"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["AccessNumber"] = value; }
		}

		///<summary>
		/// Defines the status of the telephony address. 
		/// Available Address Info Status definitions are:
		/// 
		/// NotReady (1)    - Contact center has the address, but
		/// it has been disabled.
		/// 
		/// Busy (2)    - Recognized by contact center, but a recognition
		/// timeout has expired.
		/// 
		/// AfterCallWork (3)   - Address busy with non-telephony work. This
		/// technology supports CTI, and an after call work event has
		/// been generated. (This status is not applicable to address
		/// work-modes terminated in an RQ-Point.)
		/// 
		/// LoggedOut (4)   - Address is not registered with the
		/// contact center. However, the technology may still be
		/// handling nontelephony work.
		/// 
		/// NotMonitored (5)    - Not registered with the contact
		/// center, nor is there any outstanding nontelephony work.
		/// 
		/// HandlisetDevice (6)    - Contact center recognizes the Address,
		/// but it has detected a network resource is not available.
		/// </summary>
		///<value>
		/// default value: NullInteger is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
        public override int AddressInfoStatus
		{
            get
			{
				// Unboxing to int throws if the stored object is some other boxed type, for
				// example a long put in through Properties.
				if (properties.Contains("AddressInfoStatus"))
					return (int)properties["AddressInfoStatus"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["AddressInfoStatus"] = value; }
		}

		///<summary>
		/// Defines the status of the telephony address. 
		/// Available Address Info Status definitions are:
		/// 
		/// NotReady (1)    - Contact center has the address, but
		/// it has been disabled.
		/// 
		/// Busy (2)    - Recognized by contact center, but a recognition
		/// timeout has expired.
		/// 
		/// AfterCallWork (3)   - Address busy with non-telephony work. This
		/// technology supports CTI, and an after call work event has
		/// been generated. (This status is not applicable to address
		/// work-modes terminated in an RQ-Point.)
		/// 
		/// LoggedOut (4)   - Address is not registered with the
		/// contact center. However, the technology may still be
		/// handling nontelephony work.
		/// 
		/// NotMonitored (5)    - Not registered with the contact
		/// center, nor is there any outstanding nontelephony work.
		/// 
		/// HandlisetDevice (6)    - Contact center recognizes the Address,
		/// but it has detected a network resource is not available.
		/// </summary>
		///<value>
		/// default value: AddressInfoTypeNone is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the address type: DN, address, phone number, and so on.
		/// </summary>
		///<value>
		/// default value: AddressTypeUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Indicates the identifier of the agent whose place is being monitored, if
		/// applicable.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Indicates the work mode in which the agent logged on or off. If more than
		/// one work mode is applicable, a bit mask defines the complete set.
		///</summary>
		///<value>
		/// default value: AgentWorkModeUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Contains the DN from which the call originated. 
		/// For an inbound call, this key contains the calling line ID (ANI). 
		/// </summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the unique ID of the server or switch that reported the call or
		/// the network switch on which the call was initiated.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Uniquely identifies the call at the switch.
		///</summary>
		///<value>
		/// default value: NullInteger is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Defines the call type.
		/// 
		/// Available call info type definitions are:
		/// 
		/// 1  - InboundCall
		/// 
		/// 2  - OutboundCall 
		/// 
		/// 3  - InternalCall 
		/// 
		/// 4  - ConsultationCall 
		/// 
		/// 5  - ConferenceCall
		/// 
		/// 6  - MonitoredCall
		/// 
		/// 7  - InboundCallWithQueue
		/// 
		/// 8  - OutboundCallWithQueue
		/// 
		/// 9  - InternalCallWithQueue
		/// 
		/// 10  - SeizeCall 
		/// </summary>
		///<value>
		/// default value: CallInfoTypeNone is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Defines the call state. See TAddressInfo in the Open Telephony Resource
		/// Specification document for additional information. Available definitions are:
		/// 
		/// NotReady (1)    - Contact center has the address, but it has been disabled.
		/// 
		/// Busy (2)    - Contact center recognizes the address, but a recognition timeout has expired.
		/// 
		/// AfterCallWork (3)   - Address is busy with nontelephony work. This technology supports CTI, and
		/// an after-call work event has been generated. (This status is not applicable to address
		/// work-modes terminated in an RQ-point.)
		/// 
		/// LoggedOut (4)   - Not registered with the contact center. However, the technology may still be
		/// handling non-telephony work.
		/// 
		/// NotMonitored (5)    - Not registered with the contact center, nor is there any outstanding nontelephony
		/// work.
		/// 
		/// HandlisetDevice (6)    - Contact center recognizes the address, but it detects that a network resource is
		/// not available.
		/// 
		/// VoicemailOn (7) -   indicates that a handset has a Voice Message Waiting indicator that cannot
		/// be lit by either using the TelsemarkVoicemailOn request or by regular MWI.</pre>
		/// </summary>
		///<value>
		/// default value: NullInteger is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Defines the call type, such as internal, inbound, and so on.
		/// </summary>
		///<value>
		/// default value: CallTypeUndefined is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Indicates which requests are enabled in the current context. This
		/// attribute is a value bean of EventMask.
		///</summary>
		///<value>
		/// default value: default value for EventMask
		///</value>
        public override EventMask Capabilities
		{
            get
			{
				// Parsing happens only on the first read, and only when the encoded data carries
				// this attribute and no value has been stored yet. A value written through the
				// setter therefore always takes precedence over the encoded one, and the encoded
				// one is never parsed afterwards.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
					lazyParser.Parse("Capabilities");
				if (properties.Contains("Capabilities"))
					return (EventMask)properties["Capabilities"];
				else
					return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			set { properties["Capabilities"] = value; }
		}

		///<summary>
		/// Indicates why this event was generated.
		///</summary>
		///<value>
		/// default value: CauseUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// The internal identifier assigned to the DN
		/// registration.
		///</summary>
		///<value>
		/// default value: NullInteger is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Indicates the DNs or the BothDNs (ALL) on whose behalf this event was
		/// generated.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Identifies the call and must be used in requests for advanced Voice services. 
		/// This attribute is a value bean of connection id.
		///</summary>
		///<value>
		/// default value: default value for ConnectionId
		///</value>
        public override ConnectionId ConnID
		{
            get
			{
				// Same lazy rule as Capabilities: decode on first read, and only if nothing is
				// stored yet. A later read is served from the dictionary.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
					lazyParser.Parse("ConnID");
				if (properties.Contains("ConnID"))
					return (ConnectionId)properties["ConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["ConnID"] = value; }
		}

		///<summary>
		/// Specifies the Customer associated with the call if it has been forwarded
		/// through the network.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// The original number that was dialed, collected by the Nortel M1 switch in
		/// its switch-specific User Data and forwarded in the ISDN SETUP message
		/// that reports the call received at the routing point. TServer extracts this
		/// attribute from the TAttachedData within Event*. You can then extract the
		/// value of this attribute using the GetAttributeOrNull function available in
		/// the framework Tserver API.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Contains specific error code if Event* is EventError.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Contains specific error message if Event* is EventError.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies extensions, in the form 'key-name'='char-value'. The following
		/// key-names are reserved:
		/// 
		/// "Capabilities"
		/// 
		/// This reserved key-name returns a keyvalue list of supported request
		/// mapped onto its value:
		/// a".FORWARD"
		/// b".MUTE_TRANSFER"
		/// c".SET_MUTE_ON"
		/// d".SET_MUTE_OFF"
		/// where each value is a supported request name followed by '='
		/// (equal), followed by a symbol "Y" (Yes) if the request is
		/// currently supported or "N" (No) if it is currently not
		/// supported. Any request that is supported will have its own
		/// attribute(s) that help to support that capability. 
		/// Before anticipating a positive response to the RQ_SET_
		/// MUTE_ON, a client should check the value of the
		/// MUTE_TRANSFER parameter via the Call Reference#
		/// contained within Extensions.
		/// 
		/// "KPML"
		/// 
		/// This reserved key-name returns a keyvalue list with dynamic
		/// key names named as string matched to regex __DN#__ where
		/// DN is a true registered DN which supports KPML (Keypress
		/// Markup Language) for IVR, only applicable to SIP Endpoint). 
		/// User can send IVR digits for that true supported DN when
		/// there is ongoing call upon this Endpoint
		/// </summary>
		///<value>
		/// default value: NullKeyValueCollectionValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
            get
			{
				// Same lazy rule. The collection returned is the stored instance, so changes made
				// by a caller show in later reads and in Properties.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
					lazyParser.Parse("Extensions");
				if (properties.Contains("Extensions"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extensions"];
				else
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["Extensions"] = value; }
		}

		///<summary>
		/// Specifies the identifier of the opened data file, if
		/// any.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Identifies the first call in the chain of transferred or
		/// conferenced calls.
		/// This attribute is a value bean of connection id
		///</summary>
		///<value>
		/// default value: default value for ConnectionId
		///</value>
        public override ConnectionId FirstTransferConnID
		{
            get
			{
				// Same lazy rule as ConnID.
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
					lazyParser.Parse("FirstTransferConnID");
				if (properties.Contains("FirstTransferConnID"))
					return (ConnectionId)properties["FirstTransferConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["FirstTransferConnID"] = value; }
		}

		///<summary>
		/// Defines the forwarding status for a forwarded address. If more
		/// than one option is applicable, a bit mask defines the complete set.
		///
		/// Available definitions are:
		/// 
		/// 1 - Ringback (Call forwarding with ringback)
		///
		/// 2 - ForwardBusyOnly (Call is forwarded on st_Busy only)
		///
		/// 3 - ForwardNoAnswerOnly
		///
		/// 4 – BackupForwarded
		///
		/// 5 - ForwardingFailed (internal use only)
		///
		/// 6 - ConsultForwarded
		///
		/// 8 - LocalForwarding (Client does not support batch monitoring mode,
		/// and no immediate information is displayed.)
		///
		/// 16 - OutOfService (Associated with the voice mode, not the workmode)
		///
		/// 32 - DoNotDisturb (DND) (Voice off)
		///
		/// 64 - CallRedirect (Call is redirected*STR_NOT_USED)
		///
		/// 128 - ManagerReminder (Establish a process whereby callers use ringback to
		/// remind a worker that someone is waiting on hold, either in a queue,
		/// or in another address.)
		///
		/// 256 - ManagerEmergency (Callers signal it is an emergency.)
		///
		/// 512 - ExtendNoAnswer */set of 4 was 4; (changed to 512)
		///</summary>
		///<value>
		/// default value: ForwardModeUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the Home location of the Customer if it has been forwarded
		/// through the network.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// The last digit dialed. Each time a DTMF digit is dialed, the DTMF
		/// CollectedDigits is sent in TSEventCallState.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Identifies the last call in the chain of transferred or conferenced calls.
		/// This attribute is a value bean of connection id.
		///</summary>
		///<value>
		/// default value: default value for ConnectionId
		///</value>
        public override ConnectionId LastTransferConnID
		{
            get
			{
				// Same lazy rule as ConnID.
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
					lazyParser.Parse("LastTransferConnID");
				if (properties.Contains("LastTransferConnID"))
					return (ConnectionId)properties["LastTransferConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["LastTransferConnID"] = value; }
		}

		///<summary>
		/// Determines the call locale.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Defines how to interpret LocationID. See TAddressInfo data structure in
		/// the Open Telephony Resource Specification document for additional
		/// information. Available LocationInfo Type definitions are:
		/// 
		/// SipAddress (1)  - The agent address
		/// 
		/// PhoneNumber (2) - The DN for the device represented by this
		/// TAddressInfo
		/// 
		/// CallAddress (3) - A device-dependent address for an active call
		/// 
		/// AnyAddress (4) - Any assigned address for the respective
		/// subscriber or participant
		/// 
		/// ExtensionAddress (5)    - Used in an extension mechanism. If the
		/// ExtensionAddress is received by a higher-level server application, then
		/// the relevant extension mechanism is an application-wide.
		/// extension.
		///</summary>
		///<value>
		/// default value: LocationInfoTypeNone is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Identifies call which leads to this event.
		///</summary>
		///<value>
		/// default value: MakeCallTypeUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// A new outbound call resulting from a single-step transfer execution.
		///</summary>
		///<value>
		/// default value: MonitorNextCallTypeUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Uniquely identifies the call at the network switch.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
        public override long NetworkCallID
		{
            get
			{
				// Stored as long. A boxed int placed here directly through Properties would fail
				// this unboxing cast.
				if (properties.Contains("NetworkCallID"))
					return (long)properties["NetworkCallID"];
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set { properties["NetworkCallID"] = value; }
		}

		///<summary>
		/// Specifies the state of the party's call at the remote
		/// network switch.
		///</summary>
		///<value>
		/// default value: NetworkCallStateUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Identifies the destination DN at the network switch.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the state of the network destination.
		///</summary>
		///<value>
		/// default value: NetworkDestStateUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Identifies the Node where the call is being/was reported from.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Identifies the source DN at the network switch.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the role that the DN is playing in the network call.
		///</summary>
		///<value>
		/// default value: NetworkPartyRoleUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Typically, contains the identifier of the second party in a two-party
		/// call, but can also specify the identifier of one additional party in a
		/// three-way call.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the type of other DN.
		///</summary>
		///<value>
		/// default value: DNRoleUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Contains the ACD queue number for the other DN.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Indicates the trunk number of the other DN. This attribute is
		/// superseded by the otherDNRole attribute.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the destination of a call or party to which the service is being
		/// redirected.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Identifies the previous call in the chain of transferred or conferenced
		/// calls.
		/// This attribute is a value bean of connection id
		///</summary>
		///<value>
		/// default value: default value for ConnectionId
		///</value>
        public override ConnectionId PreviousConnID
		{
            get
			{
				// Same lazy rule as ConnID.
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
					lazyParser.Parse("PreviousConnID");
				if (properties.Contains("PreviousConnID"))
					return (ConnectionId)properties["PreviousConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["PreviousConnID"] = value; }
		}

		///<summary>
		/// Contains the ID of the operation that generated the event. If the event
		/// indicates a private message rejection, this attribute provides the ID of
		/// the request for which the event was generated.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the reason why an event was generated. This is typically a
		/// multiple key value list, each specifying the actions taken, for example,
		/// by the network to generate the associated event. The first key contains
		/// the identifier of the routing strategy that last handled the call.
		///</summary>
		///<value>
		/// default value: NullKeyValueCollectionValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
            get
			{
				// Same lazy rule as Extensions. A stored instance is shared with the caller.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
					lazyParser.Parse("Reasons");
				if (properties.Contains("Reasons"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Reasons"];
				else
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["Reasons"] = value; }
		}

		///<summary>
		/// Specifies the number to be reported as the call object that is being
		/// delivered to an agent's desktop. For example, if there is a call from DN 2
		/// to DN 3 that is being forwarded to DN 4, Event* on DN 4 contains an
		/// ANI parameter with the value of 3; a RemoteDN parameter with the value
		/// of 2; and a ThisDN parameter with the value of 4.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// For a registration request, the value of this attribute is the same
		/// as the value of Client ID.
		/// For a TReferenceWithPlace operation, the value of this attribute
		/// identifies the place to which the agent is being routed.
		/// For non-registration requests, the value of this attribute is chosen
		/// by the client application.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Indicates the nature of registering client application. Value of that
		/// attribute equals to Role attribute of Open Media's huron Session API.
		///
		/// Available definitions are
		///
		/// 0 - None
		///
		/// Request Agent Desktop
		/// 1- Agent Desktop
		/// 2- Supervisor Desktop
		///
		/// HURON Platform services
		/// 3- SIP Server Cluster
		/// 4- Routing Point
		/// 5- Email Session
		/// 6- Endpoint
		/// 7- Proxy (If the Media Server functions as a Proxy server)
		/// 8- Media Server
		///</summary>
		///<value>
		/// default value: ServerRoleNone is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the type of DN used by the strategy to route the call. If
		/// more than one option is applicable, a bit mask defines the complete set.
		///
		/// Available definitions are:
		/// 
		/// 0 - UnknownDn (Treatment: use Default)
		///
		/// 1 - InternalDn (For calls from agents to agents. Treatment: Ring)
		///
		/// 2 - ExternalDn (Mainly Central Office calls. Treatment: Normal)
		///
		/// 3 - AccessDn (Access numbers for a customer to call in. Treatment:
		/// Recall dial tone)
		///
		/// 4 - AppDn (Treatment: Answer immediately)
		///
		/// 5 - VirtualACDDn (This dialed number is used to invoke strategy
		/// services, not as a destination.)
		///
		/// 6 - VoiceMailDn (Treatment: Announcement)
		///
		/// 7 - AutoAnswerDn (Treatment: MusicInQueue/Normal/MusicAfterQueueAnnouncementBeforeMusc...
		///</summary>
		///<value>
		/// default value: RouteTypeNone is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the nature of this server instance and the calls to which it
		/// relates. This is combined bit mask. Only one mask, CfgServerRole, is
		/// defined.
		///</summary>
		///<value>
		/// default value: ServerRoleUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the version of the T-Library server that returned this event.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies a space-separated list of extended options supported by
		/// T-Server, blended with extended options supported by CTI Link Library.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Identifies the current session of DN registration on T-Server's ACSPort.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Contains the third-party DN involved in the call or transaction.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Defines the third-party DN's role in the call or transaction.
		///</summary>
		///<value>
		/// default value: DNRoleUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Contains the ACD queue of a third-party DN involved
		/// the call or transaction.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Indicates the trunk number of a third-party DN involved
		/// in the call or transaction. This attribute is
		/// superseded by the thirdPartyDNRole attribute.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Identifies a DN at which an event was generated.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Defines the role of ThisDN in a call.
		///</summary>
		///<value>
		/// default value: DNRoleUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Contains the ACD queue number for the current DN.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Indicates the trunk number of the current DN.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies a timeout, in seconds.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Identifies the last held call involved in a transfer or conference.
		/// The conferenced call is the currently selected call (the call
		/// currently associated with the agent's microphone). The
		/// transferred call is either of the two calls participating in a
		/// consultation.
		/// For T-Servet that does not provide different ID for calls after a
		/// conference or a transfer, if a call is transferred from CallA and
		/// CallB to CallC, the transferConnID is set to the value of CallA (the
		/// consultation call's original ID. For T-Server for SIP Endpoint that
		/// does provide different IDs for calls before and after a conference or a
		/// transferred, if a call is transferred from CallA and CallB to CallC,
		/// the transferConnID is set to the value of CallB, and ThirdPartyConnID
		/// is set to the value of CallA.
		/// This attribute is a value bean of connection id
		///</summary>
		///<value>
		/// default value: default value for ConnectionId
		///</value>
        public override ConnectionId TransferConnID
		{
            get
			{
				// Same lazy rule as ConnID.
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
					lazyParser.Parse("TransferConnID");
				if (properties.Contains("TransferConnID"))
					return (ConnectionId)properties["TransferConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["TransferConnID"] = value; }
		}

		///<summary>
		/// Unique switch-dependent identifier of the redirected network call,
		/// if applicable.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Identifies the Node where the redirected call is being/was reported
		/// from, if applicable.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Represents parameters provided with the Request Treat Call request. This
		/// is a multiple key value list, each key indicating some event provided to
		/// this client.
		///</summary>
		///<value>
		/// default value: NullKeyValueCollectionValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{
            get
			{
				// Same lazy rule as Extensions.
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
					lazyParser.Parse("TreatmentParameters");
				if (properties.Contains("TreatmentParameters"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["TreatmentParameters"];
				else
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["TreatmentParameters"] = value; }
		}

		///<summary>
		/// Represents the type to be performed with Request Treat Call.
		///</summary>
		///<value>
		/// default value: TreatmentTypeNone is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies information that is attached to a call as the result of some
		/// telephony treatment.
		///
		/// Notes: 
		/// The attribute should be specified in the form of a key-value list:
		/// 
		/// &quot;key1=value1&quot;, &quot;key2=value2&quot;, &quot;key3=value3&quot;, ...
		///</summary>
		///<value>
		/// default value: NullKeyValueCollectionValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
            get
			{
				// Same lazy rule as Extensions. The first read pays the decode cost, and later
				// reads return the same instance.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
					lazyParser.Parse("UserData");
				if (properties.Contains("UserData"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["UserData"];
				else
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["UserData"] = value; }
		}

		///<summary>
		/// Indicates the recently occurred private event being
		/// notified to the application.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// An identifier associated with the conference login
		/// service, if the agent's place has multiple logins.
		///</summary>
		///<value>
		/// default value: NullIntegerValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Represents a the call's unique UUID
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Represents the new call's unique UUID
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Represents the original call's unique UUID
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Represents the Party's UUID
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// "Represent's the UUID of the call with which the UUID Party is involved in Transfer 
		/// and CompleteTransfer attributes in a value of 
		/// CallDetailsProxy."
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Shows the criticality of each event of call state notification.
		///</summary>
		///<value>
		/// default value: ReliabilityUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Represents the time at which the TServer was started, maintained internally
		/// by TServer for call synchronization..
		///</summary>
		///<value>
		/// default value: NullLongValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Represents an event-sequence number that increments on every event from the Tserver.
		///</summary>
		///<value>
		/// default value: NullLongValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the media type of the specified call object being monitored.
		///</summary>
		///<value>
		/// default value: MediaTypeUnknown is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Reports the contact type of the last call where the agent was a party.
		///</summary>
		///<value>
		/// default value: CallTypeUndefined is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Reports the contact type of the root call in a call hierarchy.
		///</summary>
		///<value>
		/// default value: CallTypeUndefined is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// Specifies the Client's subscription ID that is used to indicate the sender of
		/// the event.
		///</summary>
		///<value>
		/// default value: NullStringValue is defined Platform.Commons.Protocols.Internal.NullValue
		///</value>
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

		///<summary>
		/// "Represents the most-recent call history for this call.
		///
		/// Each new call history replaces its predecessor."
		///</summary>
		///<value>
		/// default value: default value for CallHistoryInfo
		///</value>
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

		#region IDataSupport Members


		/// <summary>
		/// Exposes the live dictionary itself. Writes through it skip the indexer's type casts, so
		/// a value of the wrong type only fails later, in the typed getter.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Returns the shared static table. Any change to it affects every instance.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#endregion

		#region IEndpointSupport Members

		/// <summary>
		/// The getter reads through base.Endpoint while the setter writes the end_point field
		/// directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
		}

		#endregion

		#region IProtocolDescriptionSupport Members

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId Members

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}


		#endregion

        private ArrayList packagers;

        /// <summary>
        /// Returns the packagers field as it stands, which may be null when nothing has assigned
        /// it.
        /// </summary>
        public IList CustomPackagers
        {
            get { return packagers; }
        }

		#region IReferenceable Members

		/// <summary>
		/// Returns null, not the integer default, when ReferenceID has never been stored. This lets
		/// a caller tell "no reference" apart from a real value. The all-attributes constructor
		/// stores no "ReferenceID" key, so an object built that way returns null here until
		/// ReferenceID is set.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;
			return ReferenceID;
		}

		/// <summary>
		/// A null reference leaves the stored value unchanged. A reference that is not a boxed int
		/// throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			// Goes through the property setter, so the value lands in the dictionary under
			// "ReferenceID" and RetrieveReference stops returning null.
			ReferenceID = (int)reference;
		}

		#endregion
		

		/// <summary>
		/// Reads an attribute by name. A value already stored wins. Otherwise an attribute still
		/// held in encoded form is parsed into the dictionary first. A name that is neither stored
		/// nor encoded yields null rather than the typed default the named properties return,
		/// because HybridDictionary gives null for a missing key.
		/// </summary>
		public override object this[ string name ]
		{
			get 
			{
				if (properties.Contains(name))
					return properties[name];
				// The parse must run before the final lookup, since it is what puts the decoded
				// value into the dictionary that the next line reads.
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);
				return properties[name];
			}
			// Writes an attribute by name, casting the value to that attribute's declared type.
			// The name match is case-sensitive, so "thisdn" stores nothing. A name not in this
			// chain is ignored without error. A wrong runtime type throws InvalidCastException;
			// for example, a boxed long given for "CallID" fails the unboxing to int. A null value
			// given for a value-type attribute throws NullReferenceException. A null for a string
			// or collection attribute is stored as null.
			set
			{
					// The chain is tested in order until the first match, so a name costs up to
					// one comparison per attribute listed here.
					if(String.Compare(name, "AccessNumber") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "AddressInfoStatus") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "AddressInfoType") == 0)
						properties[name] = (AddressInfoType)value;
					else if(String.Compare(name, "AddressType") == 0)
						properties[name] = (AddressType)value;
					else if(String.Compare(name, "AgentID") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "AgentWorkMode") == 0)
						properties[name] = (AgentWorkMode)value;
					else if(String.Compare(name, "ANI") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "ApplicationName") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "CallID") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "CallInfoType") == 0)
						properties[name] = (CallInfoType)value;
					else if(String.Compare(name, "CallState") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "CallType") == 0)
						properties[name] = (CallType)value;
					else if(String.Compare(name, "Capabilities") == 0)
						properties[name] = (EventMask)value;
					else if(String.Compare(name, "Cause") == 0)
						properties[name] = (Cause)value;
					else if(String.Compare(name, "ClientID") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "CollectedDigits") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "ConnID") == 0)
						properties[name] = (ConnectionId)value;
					else if(String.Compare(name, "CustomerID") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "DNIS") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "ErrorCode") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "ErrorMessage") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "Extensions") == 0)
						properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					else if(String.Compare(name, "FileHandle") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "FirstTransferConnID") == 0)
						properties[name] = (ConnectionId)value;
					else if(String.Compare(name, "ForwardMode") == 0)
						properties[name] = (ForwardMode)value;
					else if(String.Compare(name, "HomeLocation") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "LastCollectedDigit") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "LastTransferConnID") == 0)
						properties[name] = (ConnectionId)value;
					else if(String.Compare(name, "Location") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "LocationInfoType") == 0)
						properties[name] = (LocationInfoType)value;
					else if(String.Compare(name, "MakeCallType") == 0)
						properties[name] = (MakeCallType)value;
					else if(String.Compare(name, "MonitorNextCallType") == 0)
						properties[name] = (MonitorNextCallType)value;
					else if(String.Compare(name, "NetworkCallID") == 0)
						properties[name] = (long)value;
					else if(String.Compare(name, "NetworkCallState") == 0)
						properties[name] = (NetworkCallState)value;
					else if(String.Compare(name, "NetworkDestDN") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "NetworkDestState") == 0)
						properties[name] = (NetworkDestState)value;
					else if(String.Compare(name, "NetworkNodeID") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "NetworkOrigDN") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "NetworkPartyRole") == 0)
						properties[name] = (NetworkPartyRole)value;
					else if(String.Compare(name, "OtherDN") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "OtherDNRole") == 0)
						properties[name] = (DNRole)value;
					else if(String.Compare(name, "OtherQueue") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "OtherTrunk") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "Place") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "PreviousConnID") == 0)
						properties[name] = (ConnectionId)value;
					else if(String.Compare(name, "PrivateMsgID") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "Reasons") == 0)
						properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					else if(String.Compare(name, "RemoteDN") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "ReferenceID") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "RegistrationCode") == 0)
						properties[name] = (ServerRole)value;
					else if(String.Compare(name, "RouteType") == 0)
						properties[name] = (RouteType)value;
					else if(String.Compare(name, "ServerRole") == 0)
						properties[name] = (ServerRole)value;
					else if(String.Compare(name, "ServerVersion") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "ServerXCapabilities") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "SessionID") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "ThirdPartyDN") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "ThirdPartyDNRole") == 0)
						properties[name] = (DNRole)value;
					else if(String.Compare(name, "ThirdPartyQueue") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "ThirdPartyTrunk") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "ThisDN") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "ThisDNRole") == 0)
						properties[name] = (DNRole)value;
					else if(String.Compare(name, "ThisQueue") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "ThisTrunk") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "Timeout") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "TransferConnID") == 0)
						properties[name] = (ConnectionId)value;
					else if(String.Compare(name, "TransferredNetworkCallID") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "TransferredNetworkNodeID") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "TreatmentParameters") == 0)
						properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					else if(String.Compare(name, "TreatmentType") == 0)
						properties[name] = (TreatmentType)value;
					else if(String.Compare(name, "UserData") == 0)
						properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					else if(String.Compare(name, "UserEvent") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "XReferenceID") == 0)
						properties[name] = (int)value;
					else if(String.Compare(name, "CallUuid") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "NewCallUuid") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "OriginalCallUuid") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "PartyUuid") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "RefCallUuid") == 0)
						properties[name] = (string)value;
					else if(String.Compare(name, "Reliability") == 0)
						properties[name] = (Reliability)value;
					else if(String.Compare(name, "ServerStartTime") == 0)
						properties[name] = (long)value;
					else if(String.Compare(name, "EventSequenceNumber") == 0)
						properties[name] = (long)value;
					else if(String.Compare(name, "MediaType") == 0)
						properties[name] = (MediaType)value;
					else if(String.Compare(name, "LocalCallType") == 0)
						properties[name] = (CallType)value;
					else if(String.Compare(name, "PropagatedCallType") == 0)
						properties[name] = (CallType)value;
					else if(String.Compare(name, "SubscriptionID") == 0)
						properties[name] = (string)value;
			}
		}

		/// <summary>
		/// True when the attribute is either stored already or still waiting in encoded form.
		/// Because of this, a caller can test for an attribute without forcing it to be decoded.
		/// </summary>
		public override bool Contains(string name)
		{
			// The dictionary is checked first, so an attribute that has been set or already parsed
			// never reaches the parser.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is delegated. hide and truncate are passed through unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
