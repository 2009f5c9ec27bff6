using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;
using Serializable = System.SerializableAttribute;

namespace Torravan.Platform.Voice.Protocols.TServer.Events 
{
	
	/// <summary>
	/// Event data for a cancelled call forward. Every attribute value lives in one per-instance
	/// dictionary keyed by attribute name. Some attributes may still be undecoded on the wire, and
	/// CodecLazyParser decodes them into that dictionary the first time they are asked for.
	/// </summary>
	[SerializableAttribute]
	internal sealed class EventForwardCancelData : EventForwardCancel, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable 
	{
		/// <summary>
		/// Lazy getters and the indexer hand this parser an attribute name. Its HasAttribute/Parse
		/// pair decides whether a value still waiting on the wire is decoded into the dictionary.
		/// </summary>
		public CodecLazyParser LazyParser {get {return lazyParser;}}
		/// <summary>
		/// Turns an enum value into readable text for this protocol's enums. Formatting code calls
		/// it through the interface, so it must keep working for any enum type used by the
		/// attributes.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
	    {
	        return TServerEnumDescription.GetDescription(enumType, val);
	    }

		#region Private setting
	    /// <summary>
	    /// Holds both the values set by callers and the values the lazy parser has decoded. Having
	    /// a key here counts as presence, even when the value stored is null. HybridDictionary
	    /// returns null for a key it lacks, and does not throw.
	    /// </summary>
	    private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// This table is static, so every instance shares it. It is filled once, in the static
		/// constructor, and after that it is only read through AttrsInfo. Each entry maps a
		/// property name to its wire type, its attribute name and its key string.
		/// </summary>
		private static readonly Hashtable attrsInfo= new Hashtable();
		/// <summary>
		/// Created in the parameterless constructor, which every other constructor chains to. That
		/// is why the lazy getters can use it without checking for null.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		/// <summary>
		/// Builds an empty event. Every getter returns its type's default until a value is set, or
		/// until the lazy parser finds the attribute on the wire.
		/// </summary>
		public EventForwardCancelData() 
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores every argument under its key, null references included. As a result Contains
		/// reports each of these names as present, even for a null string or collection.
		/// ReferenceID is not among the arguments, so RetrieveReference returns null until it is
		/// set.
		/// </summary>
		public EventForwardCancelData(string accessNumber, 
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
			KeyValueCollection extensions, 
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
			KeyValueCollection reasons, 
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
			KeyValueCollection treatmentParameters, 
			TreatmentType treatmentType, 
			KeyValueCollection userData, 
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
			TimeStamp time) 
			: this()
		{
			// The keys written here must match the getters' keys and the attrsInfo keys exactly. A
			// misspelt key would leave the getter returning the default value.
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
		/// Runs once per type, before first use. The key strings below identify each attribute in
		/// the encoded message, and two entries must never share one.
		/// </summary>
		static EventForwardCancelData()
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
			// Attributes that are registered with a codec, such as EventMask, ConnectionId and
			// KeyValueCollection, are exactly the ones whose getters go through the lazy parser.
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
			// ReferenceID is registered for encoding, but the full constructor never sets it. It
			// only gets a value through its setter, the indexer or UpdateReference.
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
			// CallHistory and Time use the shorter AttributeInfo overload and an empty key string.
			// Their entries differ from the numbered wire attributes above, and they must not take
			// one of those keys.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Creates an event that carries only a timestamp. Every other attribute reads as its
		/// default until it is set or decoded.
		/// </summary>
		public EventForwardCancelData(TimeStamp time)
			: this()
		{
			properties["Time"] = time;
		}
		#endregion

		#region Access to attributes
		
		/// <summary>
		/// An abstract telephone number provided in reply on the ASSIGN_ACCESS_NUMBER request. This number, when dialed,
		/// invokes the strategy associated with the reply.
		/// </summary>
		public override string AccessNumber
		{
			// A missing key yields the NullValues default for the type rather than throwing. The
			// direct cast unboxes, so the stored object must be exactly a string (or null). The
			// same pattern and the same rule apply to every simple getter below.
			get { return (properties.Contains("AccessNumber")) ? (string)properties["AccessNumber"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["AccessNumber"] = value; }
		}
		
		/// <summary>
		/// Availability of the address's voice capabilities. (ADDRESS_INFO only)
		/// </summary>
		public override int AddressInfoStatus
		{
			// Unboxing needs an exact type match. A boxed long or an enum stored under this key
			// would throw InvalidCastException rather than convert.
			get { return (properties.Contains("AddressInfoStatus")) ? (int)properties["AddressInfoStatus"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["AddressInfoStatus"] = value; }
		}
		
		public override AddressInfoType AddressInfoType
		{
			get { return (properties.Contains("AddressInfoType")) ? (AddressInfoType)properties["AddressInfoType"] : (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType)); }
			set { properties["AddressInfoType"] = value; }
		}
		
		/// <summary>
		/// Type of the network address.
		/// </summary>
		public override AddressType AddressType
		{
			get { return (properties.Contains("AddressType")) ? (AddressType)properties["AddressType"] : (AddressType)NullValues.GetDefault(typeof(AddressType)); }
			set { properties["AddressType"] = value; }
		}
		
		/// <summary>
		/// An identifier of the logged-in agent. Present only if an agent is logged in at an extension DN, or when a call is distributed to an agent. This attribute is absent for unknown or non-agent requests and events.
		/// </summary>
		public override string AgentID
		{
			get { return (properties.Contains("AgentID")) ? (string)properties["AgentID"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["AgentID"] = value; }
		}
		
		/// <summary>
		/// Work mode in which the agent functions.
		/// </summary>
		public override AgentWorkMode AgentWorkMode
		{
			get { return (properties.Contains("AgentWorkMode")) ? (AgentWorkMode)properties["AgentWorkMode"] : (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode)); }
			set { properties["AgentWorkMode"] = value; }
		}
		
		/// <summary>
		/// ANI of the call.
		/// </summary>
		public override string ANI
		{
			get { return (properties.Contains("ANI")) ? (string)properties["ANI"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ANI"] = value; }
		}
		
		public override string ApplicationName
		{
			get { return (properties.Contains("ApplicationName")) ? (string)properties["ApplicationName"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ApplicationName"] = value; }
		}
		
		/// <summary>
		/// Unique call identifier. This field is present in every call-related event and most responses.
		/// </summary>
		public override int CallID
		{
			get { return (properties.Contains("CallID")) ? (int)properties["CallID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["CallID"] = value; }
		}
		
		/// <summary>
		/// Selects the info returned in ADDRESS_INFO by the QUERY_ADDRESS request. (QUERY_ADDRESS only)
		/// </summary>
		public override CallInfoType CallInfoType
		{
			get { return (properties.Contains("CallInfoType")) ? (CallInfoType)properties["CallInfoType"] : (CallInfoType)NullValues.GetDefault(typeof(CallInfoType)); }
			set { properties["CallInfoType"] = value; }
		}
		
		/// <summary>
		/// Current state of the party in the call. This state changes as a result of a call's processing,  and these changes are emitted by EventPartyChanged. A consecutive sequence of states through which a call passes is always the same for all calls processed by the given switch.
		/// </summary>
		public override int CallState
		{
			get { return (properties.Contains("CallState")) ? (int)properties["CallState"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["CallState"] = value; }
		}
		
		/// <summary>
		/// Type of the call.
		/// </summary>
		public override CallType CallType
		{
			get { return (properties.Contains("CallType")) ? (CallType)properties["CallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
			set { properties["CallType"] = value; }
		}
		
		/// <summary>
		/// T-Server activity capabilities.
		/// </summary>
		public override EventMask Capabilities
		{
			// The lazy path decodes only when the attribute is still on the wire and nothing has
			// been stored yet. So a value set before the first read is kept, and the encoded one
			// is never decoded over it.
			get 
			{ 
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					lazyParser.Parse("Capabilities");
				}
				// If the parser cannot produce a value, the getter falls through to the type
				// default.
				return (properties.Contains("Capabilities")) ? (EventMask)properties["Capabilities"] : (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			
			set { properties["Capabilities"] = value; }
		}
		
		/// <summary>
		/// Information on the reason for sending this event.
		/// </summary>
		public override Cause Cause
		{
			get { return (properties.Contains("Cause")) ? (Cause)properties["Cause"] : (Cause)NullValues.GetDefault(typeof(Cause)); }
			set { properties["Cause"] = value; }
		}
		
		public override int ClientID
		{
			get { return (properties.Contains("ClientID")) ? (int)properties["ClientID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ClientID"] = value; }
		}
		
		public override string CollectedDigits
		{
			get { return (properties.Contains("CollectedDigits")) ? (string)properties["CollectedDigits"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["CollectedDigits"] = value; }
		}
		
		/// <summary>
		/// Call identifier used in event messages to indicate a party in a call on a switch.
		/// </summary>
		public override ConnectionId ConnID
		{
			get 
			{ 
				// Decoding happens at most once. Once Parse has stored the ConnectionId, later
				// reads go straight to the dictionary.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				return (properties.Contains("ConnID")) ? (ConnectionId)properties["ConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			
			set { properties["ConnID"] = value; }
		}
		
		/// <summary>
		/// Optional attribute, present in some messages, containing an application-specific customer identifier.
		/// </summary>
		public override string CustomerID
		{
			get { return (properties.Contains("CustomerID")) ? (string)properties["CustomerID"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["CustomerID"] = value; }
		}
		
		/// <summary>
		/// DNIS of the call.
		/// </summary>
		public override string DNIS
		{
			get { return (properties.Contains("DNIS")) ? (string)properties["DNIS"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["DNIS"] = value; }
		}
		
		/// <summary>
		/// Code for error conditions, on EventError.
		/// </summary>
		public override int ErrorCode
		{
			get { return (properties.Contains("ErrorCode")) ? (int)properties["ErrorCode"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ErrorCode"] = value; }
		}
		
		/// <summary>
		/// Textual description of an error, for EventError only.
		/// </summary>
		public override string ErrorMessage
		{
			get { return (properties.Contains("ErrorMessage")) ? (string)properties["ErrorMessage"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ErrorMessage"] = value; }
		}
		
		public override KeyValueCollection Extensions
		{
			get 
			{ 
				// Each read returns the decoded KeyValueCollection object itself. Changes made to
				// it therefore show up in this event.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				return (properties.Contains("Extensions")) ? (KeyValueCollection)properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			
			set { properties["Extensions"] = value; }
		}
		
		/// <summary>
		/// Handle of the opened voice file being recorded.
		/// </summary>
		public override int FileHandle
		{
			get { return (properties.Contains("FileHandle")) ? (int)properties["FileHandle"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["FileHandle"] = value; }
		}
		
		/// <summary>
		/// Previous connection identifier of the second call.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get 
			{ 
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				return (properties.Contains("FirstTransferConnID")) ? (ConnectionId)properties["FirstTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			
			set { properties["FirstTransferConnID"] = value; }
		}
		
		/// <summary>
		/// Defines how the call is to be routed if rejected by the destination DN.
		/// </summary>
		public override ForwardMode ForwardMode
		{
			get { return (properties.Contains("ForwardMode")) ? (ForwardMode)properties["ForwardMode"] : (ForwardMode)NullValues.GetDefault(typeof(ForwardMode)); }
			set { properties["ForwardMode"] = value; }
		}
		
		/// <summary>
		/// Location of the primary DN (for a logged-in agent) - for info only.
		/// </summary>
		public override string HomeLocation
		{
			get { return (properties.Contains("HomeLocation")) ? (string)properties["HomeLocation"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["HomeLocation"] = value; }
		}
		
		/// <summary>
		/// Last digit collected by a switch leg.
		/// </summary>
		public override int LastCollectedDigit
		{
			get { return (properties.Contains("LastCollectedDigit")) ? (int)properties["LastCollectedDigit"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["LastCollectedDigit"] = value; }
		}
		
		/// <summary>
		/// Previous connection identifier of the last call.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get 
			{ 
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				return (properties.Contains("LastTransferConnID")) ? (ConnectionId)properties["LastTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			
			set { properties["LastTransferConnID"] = value; }
		}
		
		/// <summary>
		/// Location identifier returned by the QUERY_LOCATION request.
		/// </summary>
		public override string Location
		{
			get { return (properties.Contains("Location")) ? (string)properties["Location"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["Location"] = value; }
		}
		
		/// <summary>
		/// Selects the info returned in location information by the QUERY_LOCATION  request.
		/// </summary>
		public override LocationInfoType LocationInfoType
		{
			get { return (properties.Contains("LocationInfoType")) ? (LocationInfoType)properties["LocationInfoType"] : (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType)); }
			set { properties["LocationInfoType"] = value; }
		}
		
		/// <summary>
		/// The type of call made. Call may be regular call, agent call or automatic callback.
		/// </summary>
		public override MakeCallType MakeCallType
		{
			get { return (properties.Contains("MakeCallType")) ? (MakeCallType)properties["MakeCallType"] : (MakeCallType)NullValues.GetDefault(typeof(MakeCallType)); }
			set { properties["MakeCallType"] = value; }
		}
		
		/// <summary>
		/// The type of a call to set next time a call is made from a provisionally  allocated connection ID.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType
		{
			get { return (properties.Contains("MonitorNextCallType")) ? (MonitorNextCallType)properties["MonitorNextCallType"] : (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType)); }
			set { properties["MonitorNextCallType"] = value; }
		}
		
		/// <summary>
		/// Call Identifier on the network  side for the call. This field must be present in EventNetworkReached and EventNetworkLeft. It is used in conjunction with LocalCallID to locate a  given call on the switch if the call has the same NetworkCallID for more than one of its legs. This is the identifier used in routing point messages indicating the call on the master network site.
		/// </summary>
		public override long NetworkCallID
		{
			// The value must be stored as a boxed long. A value put in as an int, through the
			// properties dictionary for example, makes this cast throw.
			get { return (properties.Contains("NetworkCallID")) ? (long)properties["NetworkCallID"] : (long)NullValues.GetDefault(typeof(long)); }
			set { properties["NetworkCallID"] = value; }
		}
		
		/// <summary>
		/// State of the parties to a call as known at the network site. This attribute, meaningful only for network calls, is not returned when there is not sufficient information available at the network site.
		/// </summary>
		public override NetworkCallState NetworkCallState
		{
			get { return (properties.Contains("NetworkCallState")) ? (NetworkCallState)properties["NetworkCallState"] : (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState)); }
			set { properties["NetworkCallState"] = value; }
		}
		
		/// <summary>
		/// DN at the network that received this call. This attribute, meaningful only for network calls, is not returned when there is not sufficient information available at the network site. The call could have arrived there specifically dialed or routed on this network peer by a network route point.
		/// </summary>
		public override string NetworkDestDN
		{
			get { return (properties.Contains("NetworkDestDN")) ? (string)properties["NetworkDestDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["NetworkDestDN"] = value; }
		}
		
		/// <summary>
		/// Remote destination state. This attribute, meaningful only for network calls, is not returned when there is not sufficient information available at the network site.
		/// </summary>
		public override NetworkDestState NetworkDestState
		{
			get { return (properties.Contains("NetworkDestState")) ? (NetworkDestState)properties["NetworkDestState"] : (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState)); }
			set { properties["NetworkDestState"] = value; }
		}
		
		/// <summary>
		/// Switch ID of the Master call instance on the network. This ID is used when making or canceling  network call consultations.
		/// </summary>
		public override int NetworkNodeID
		{
			get { return (properties.Contains("NetworkNodeID")) ? (int)properties["NetworkNodeID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["NetworkNodeID"] = value; }
		}
		
		/// <summary>
		/// DN at a site that originated the call. This attribute will, in general, not be returned for associated calls or  calls originating at the local site.
		/// </summary>
		public override string NetworkOrigDN
		{
			get { return (properties.Contains("NetworkOrigDN")) ? (string)properties["NetworkOrigDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["NetworkOrigDN"] = value; }
		}
		
		/// <summary>
		/// Role of the network party with respect to a call, for network calls only. This attribute uses the same enumeration as the ThirdPartyDNRole attribute.
		/// </summary>
		public override NetworkPartyRole NetworkPartyRole
		{
			get { return (properties.Contains("NetworkPartyRole")) ? (NetworkPartyRole)properties["NetworkPartyRole"] : (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole)); }
			set { properties["NetworkPartyRole"] = value; }
		}
		
		/// <summary>
		/// Depending on the AttributeEventType type of event, the destination DN of the call's recipient. This attribute is not returned in the event message if the destination is unknown.
		/// </summary>
		public override string OtherDN
		{
			get { return (properties.Contains("OtherDN")) ? (string)properties["OtherDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["OtherDN"] = value; }
		}
		
		/// <summary>
		/// Role of the other DN.
		/// </summary>
		public override DNRole OtherDNRole
		{
			get { return (properties.Contains("OtherDNRole")) ? (DNRole)properties["OtherDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
			set { properties["OtherDNRole"] = value; }
		}
		
		/// <summary>
		/// Depending on the type of event, the destination queue to or from which the call has been queued or dequeued. This attribute is not returned in the event message if the destination agent group or queue is unknown.
		/// </summary>
		public override string OtherQueue
		{
			get { return (properties.Contains("OtherQueue")) ? (string)properties["OtherQueue"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["OtherQueue"] = value; }
		}
		
		/// <summary>
		/// Depending on the type of event, the number of the trunk on  which the call has arrived into the switch. The number of the outbound  trunk on which the call leaves the switch.
		/// </summary>
		public override int OtherTrunk
		{
			get { return (properties.Contains("OtherTrunk")) ? (int)properties["OtherTrunk"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["OtherTrunk"] = value; }
		}
		
		/// <summary>
		/// Building and room location corresponding to the location identifier.
		/// </summary>
		public override string Place
		{
			get { return (properties.Contains("Place")) ? (string)properties["Place"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["Place"] = value; }
		}
		
		/// <summary>
		/// Previous identifier of a call that is being redirected.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get 
			{ 
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				return (properties.Contains("PreviousConnID")) ? (ConnectionId)properties["PreviousConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			
			set { properties["PreviousConnID"] = value; }
		}
		
		/// <summary>
		/// ID of a private call or consultation message.
		/// </summary>
		public override int PrivateMsgID
		{
			get { return (properties.Contains("PrivateMsgID")) ? (int)properties["PrivateMsgID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["PrivateMsgID"] = value; }
		}
		
		public override KeyValueCollection Reasons
		{
			get 
			{ 
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				return (properties.Contains("Reasons")) ? (KeyValueCollection)properties["Reasons"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			
			set { properties["Reasons"] = value; }
		}
		
		/// <summary>
		/// Depending on the type of event, the destination DN of the call's originator. The destination DN is the destination to or from which the call was being routed. This attribute is not returned in the event message if the destination is not known.
		/// </summary>
		public override string RemoteDN
		{
			get { return (properties.Contains("RemoteDN")) ? (string)properties["RemoteDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["RemoteDN"] = value; }
		}
		
		/// <summary>
		/// Reference ID of a request.
		/// </summary>
		public override int ReferenceID
		{
			// ReferenceID has no constructor argument. Its absence is told apart from 0 by
			// RetrieveReference, not by this getter, which returns the default when the key is
			// missing.
			get { return (properties.Contains("ReferenceID")) ? (int)properties["ReferenceID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ReferenceID"] = value; }
		}
		
		/// <summary>
		/// T-Server Identifier - sends in RequestRegisterAddress to determine if another T-Server is already registered.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get { return (properties.Contains("RegistrationCode")) ? (ServerRole)properties["RegistrationCode"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole)); }
			set { properties["RegistrationCode"] = value; }
		}
		
		/// <summary>
		/// Type of routing destination.
		/// </summary>
		public override RouteType RouteType
		{
			get { return (properties.Contains("RouteType")) ? (RouteType)properties["RouteType"] : (RouteType)NullValues.GetDefault(typeof(RouteType)); }
			set { properties["RouteType"] = value; }
		}
		
		/// <summary>
		/// Role of the server.
		/// </summary>
		public override ServerRole ServerRole
		{
			get { return (properties.Contains("ServerRole")) ? (ServerRole)properties["ServerRole"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole)); }
			set { properties["ServerRole"] = value; }
		}
		
		/// <summary>
		/// Server version (Major.Minor.Release.Patch). The top of the version stamp indicates the platform used for the build.
		/// </summary>
		public override string ServerVersion
		{
			get { return (properties.Contains("ServerVersion")) ? (string)properties["ServerVersion"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ServerVersion"] = value; }
		}
		
		/// <summary>
		/// String of server capabilities bits. The individual bits can be combined to form a complete capabilities string including all supported multiple-nature capabilities jointly for a server.
		/// </summary>
		public override string ServerXCapabilities
		{
			get { return (properties.Contains("ServerXCapabilities")) ? (string)properties["ServerXCapabilities"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ServerXCapabilities"] = value; }
		}
		
		/// <summary>
		/// Session ID - sends in RequestOpenConnection to determine if more than one application is trying to connect with a same name. In T-Lib such  applications are deemed redundant.
		/// </summary>
		public override int SessionID
		{
			get { return (properties.Contains("SessionID")) ? (int)properties["SessionID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["SessionID"] = value; }
		}
		
		/// <summary>
		/// Depending on the type of event, the DN at a third location involved in a call. The third DN can, for example, be the DN that has been dialed from a consultation call, or the DN from which the call was redirected to the current DN.
		/// </summary>
		public override string ThirdPartyDN
		{
			get { return (properties.Contains("ThirdPartyDN")) ? (string)properties["ThirdPartyDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ThirdPartyDN"] = value; }
		}
		
		/// <summary>
		/// Location role of the ThirdPartyDN.
		/// </summary>
		public override DNRole ThirdPartyDNRole
		{
			get { return (properties.Contains("ThirdPartyDNRole")) ? (DNRole)properties["ThirdPartyDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
			set { properties["ThirdPartyDNRole"] = value; }
		}
		
		/// <summary>
		/// Depending on the type of event, the queue (if any) from which a call awaiting connection has been redirected at the third location.
		/// </summary>
		public override string ThirdPartyQueue
		{
			get { return (properties.Contains("ThirdPartyQueue")) ? (string)properties["ThirdPartyQueue"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ThirdPartyQueue"] = value; }
		}
		
		/// <summary>
		/// Depending on the type of event, the trunk number (if any) on which the call awaiting connection has arrived at the third location.
		/// </summary>
		public override int ThirdPartyTrunk
		{
			get { return (properties.Contains("ThirdPartyTrunk")) ? (int)properties["ThirdPartyTrunk"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ThirdPartyTrunk"] = value; }
		}
		
		/// <summary>
		/// For all events except EventQueued and EventDequeued, the destination DN of the call's current recipient. For EventQueued and EventDequeued events, the destination DN of the queue or agent group into and from which the call has been queued and dequeued.
		/// </summary>
		public override string ThisDN
		{
			get { return (properties.Contains("ThisDN")) ? (string)properties["ThisDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ThisDN"] = value; }
		}
		
		/// <summary>
		/// Role of ThisDN, in the context of this call: was this DN the origination or the destination?
		/// </summary>
		public override DNRole ThisDNRole
		{
			get { return (properties.Contains("ThisDNRole")) ? (DNRole)properties["ThisDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
			set { properties["ThisDNRole"] = value; }
		}
		
		/// <summary>
		/// For all events except EventQueued and EventDequeued, the queue (if any) from which a call awaiting connection has been redirected. For EventQueued and EventDequeued, this is the queue (if any) from and to which a call is queued and dequeued.
		/// </summary>
		public override string ThisQueue
		{
			get { return (properties.Contains("ThisQueue")) ? (string)properties["ThisQueue"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ThisQueue"] = value; }
		}
		
		/// <summary>
		/// For all events except EventQueued and EventDequeued, the trunk number (if any) on which the call awaiting connection has arrived. For EventQueued and EventDequeued, the number of the trunk on which the call enters and leaves the switch.
		/// </summary>
		public override int ThisTrunk
		{
			get { return (properties.Contains("ThisTrunk")) ? (int)properties["ThisTrunk"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ThisTrunk"] = value; }
		}
		
		/// <summary>
		/// Time in seconds that the switch should wait for an answer. Contains 0 if the server should not limit this time.
		/// </summary>
		public override int Timeout
		{
			get { return (properties.Contains("Timeout")) ? (int)properties["Timeout"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["Timeout"] = value; }
		}
		
		/// <summary>
		/// Connection identifier of the consultation call.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get 
			{ 
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				return (properties.Contains("TransferConnID")) ? (ConnectionId)properties["TransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			
			set { properties["TransferConnID"] = value; }
		}
		
		public override int TransferredNetworkCallID
		{
			get { return (properties.Contains("TransferredNetworkCallID")) ? (int)properties["TransferredNetworkCallID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["TransferredNetworkCallID"] = value; }
		}
		
		public override int TransferredNetworkNodeID
		{
			get { return (properties.Contains("TransferredNetworkNodeID")) ? (int)properties["TransferredNetworkNodeID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["TransferredNetworkNodeID"] = value; }
		}
		
		public override KeyValueCollection TreatmentParameters
		{
			get 
			{ 
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				return (properties.Contains("TreatmentParameters")) ? (KeyValueCollection)properties["TreatmentParameters"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			
			set { properties["TreatmentParameters"] = value; }
		}
		
		/// <summary>
		/// The type of treatment: treatment using an in-queue method, auto-dial method, or T-Server treatment.
		/// </summary>
		public override TreatmentType TreatmentType
		{
			get { return (properties.Contains("TreatmentType")) ? (TreatmentType)properties["TreatmentType"] : (TreatmentType)NullValues.GetDefault(typeof(TreatmentType)); }
			set { properties["TreatmentType"] = value; }
		}
		
		/// <summary>
		/// User data attached to a given call.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get 
			{ 
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				return (properties.Contains("UserData")) ? (KeyValueCollection)properties["UserData"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			
			set { properties["UserData"] = value; }
		}
		
		/// <summary>
		/// Predefined user (CTI) event.
		/// </summary>
		public override int UserEvent
		{
			get { return (properties.Contains("UserEvent")) ? (int)properties["UserEvent"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["UserEvent"] = value; }
		}
		
		/// <summary>
		/// Reference number used by T-Server to stamp conference and transfer connection IDs on the same call.
		/// </summary>
		public override int XReferenceID
		{
			get { return (properties.Contains("XReferenceID")) ? (int)properties["XReferenceID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["XReferenceID"] = value; }
		}
		
		/// <summary>
		/// Universal CallUUID (Call Universally Unique Identifier). Contains a universal call identifier that identifies telephony-layer events comprising  a call series.
		/// </summary>
		public override string CallUuid
		{
			get { return (properties.Contains("CallUuid")) ? (string)properties["CallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["CallUuid"] = value; }
		}
		
		/// <summary>
		/// Universal CallUUID (Call Universally Unique Identifier). Contains the new identifier of the call in a situation where the original call was transformed. This attribute is reported together with OriginalCallUuid, and always both attributes are reported or none are reported.
		/// </summary>
		public override string NewCallUuid
		{
			get { return (properties.Contains("NewCallUuid")) ? (string)properties["NewCallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["NewCallUuid"] = value; }
		}
		
		/// <summary>
		/// Universal CallUUID (Call Universally Unique Identifier). Contains the UUID of the original identifier of the call in a situation where the original call was transformed. This attribute is reported together with NewCallUuid, and always both attributes are reported or none are reported.
		/// </summary>
		public override string OriginalCallUuid
		{
			get { return (properties.Contains("OriginalCallUuid")) ? (string)properties["OriginalCallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["OriginalCallUuid"] = value; }
		}
		
		public override string PartyUuid
		{
			get { return (properties.Contains("PartyUuid")) ? (string)properties["PartyUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["PartyUuid"] = value; }
		}
		
		/// <summary>
		/// Universal CallUUID (Call Universally Unique Identifier). Contains a universal call identifier of the call, which is responsible for the currently reported call. In plug-in telephony architecture, the call identifier does not always identify the call upon which actions are performed by a Telephony Server or a switch. Instead, a call, identified as RefCallUuid, triggers the current event through activities that result in the reported call.
		/// </summary>
		public override string RefCallUuid
		{
			get { return (properties.Contains("RefCallUuid")) ? (string)properties["RefCallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["RefCallUuid"] = value; }
		}
		
		/// <summary>
		/// Provides the failure mode type for a lost feature, service or connection.
		/// </summary>
		public override Reliability Reliability
		{
			get { return (properties.Contains("Reliability")) ? (Reliability)properties["Reliability"] : (Reliability)NullValues.GetDefault(typeof(Reliability)); }
			set { properties["Reliability"] = value; }
		}
		
		/// <summary>
		/// T-Server start time in microseconds.
		/// </summary>
		public override long ServerStartTime
		{
			get { return (properties.Contains("ServerStartTime")) ? (long)properties["ServerStartTime"] : (long)NullValues.GetDefault(typeof(long)); }
			set { properties["ServerStartTime"] = value; }
		}
		
		/// <summary>
		/// T-Server sequence number. Indicates a sent sequence number of T-Server events. For HA this attribute is the same for primary and backup servers.
		/// </summary>
		public override long EventSequenceNumber
		{
			get { return (properties.Contains("EventSequenceNumber")) ? (long)properties["EventSequenceNumber"] : (long)NullValues.GetDefault(typeof(long)); }
			set { properties["EventSequenceNumber"] = value; }
		}
		
		public override MediaType MediaType
		{
			get { return (properties.Contains("MediaType")) ? (MediaType)properties["MediaType"] : (MediaType)NullValues.GetDefault(typeof(MediaType)); }
			set { properties["MediaType"] = value; }
		}

		/// <summary>
		/// Custom T-Server call type for user applications.
		/// </summary>
		public override CallType LocalCallType
		{
			get { return (properties.Contains("LocalCallType")) ? (CallType)properties["LocalCallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
			set { properties["LocalCallType"] = value; }
		}
		
		/// <summary>
		/// Type of a call for treatment by universal services on external servers, such as URS.
		/// </summary>
		public override CallType PropagatedCallType
		{
			get { return (properties.Contains("PropagatedCallType")) ? (CallType)properties["PropagatedCallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
			set { properties["PropagatedCallType"] = value; }
		}
		
		/// <summary>
		/// Identifies the subscription that sent a request to T-Server. If not configured, this attribute is set to the default value.
		/// </summary>
		public override string SubscriptionID
		{
			get { return (properties.Contains("SubscriptionID")) ? (string)properties["SubscriptionID"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["SubscriptionID"] = value; }
		}

		public override CallHistoryInfo CallHistory
		{
			get { return (properties.Contains("CallHistory")) ? (CallHistoryInfo)properties["CallHistory"] : (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo)); }
			set { properties["CallHistory"] = value; }
		}
		
		/// <summary>
		/// Used internally by the Framework T-Server for stamping any packet sent to Framework T-Library. Not for general use.
		/// </summary>
		public override TimeStamp Time
		{
			// Time has its own constructor, so this may be the only attribute present in an event
			// built that way.
			get { return (properties.Contains("Time")) ? (TimeStamp)properties["Time"] : (TimeStamp)NullValues.GetDefault(typeof(TimeStamp)); }
			set { properties["Time"] = value; }
		}
		
		/// <summary>
		/// Generic interface to access message attributes (with no compile-type checking)
		/// </summary>
		public override object this[string name]
		{
			// The stored value wins first. Only after that is the lazy parser asked, so a value
			// that was set always takes priority over the wire.
			get 
			{
				if (properties.Contains(name))
				{
		    		return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
	    		// For a name that is neither stored nor encoded, this returns null instead of
	    		// throwing. Value-type attributes therefore come back as null here, not as the
	    		// default their typed getter gives.
	    		return properties[name];
			}
			// Accepts only the names listed below, matched case-sensitively. Any other name is
			// ignored without error, including CallHistory and Time. Each cast throws when the
			// value has the wrong runtime type, and unboxing a null into a value-type attribute
			// throws as well.
			set 
			{ 
				if (String.Compare(name, "AccessNumber") == 0)
		    	{
		    		// Writing a key here also stops a later read from lazily decoding that
		    		// attribute, because the stored value is found first.
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "AddressInfoStatus") == 0)
		    	{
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
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "AgentWorkMode") == 0)
		    	{
		    		properties[name] = (AgentWorkMode)value;
		    		return;
		    	}
				if (String.Compare(name, "ANI") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "ApplicationName") == 0)
		    	{
		    		properties[name] = (string)value;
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
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "ConnID") == 0)
		    	{
		    		properties[name] = (ConnectionId)value;
		    		return;
		    	}
				if (String.Compare(name, "CustomerID") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "DNIS") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "ErrorCode") == 0)
		    	{
		    		properties[name] = (int)value;
		    		return;
		    	}
				if (String.Compare(name, "ErrorMessage") == 0)
		    	{
		    		properties[name] = (string)value;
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
		    		properties[name] = (string)value;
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
		    		properties[name] = (string)value;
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
		    		// The cast demands a boxed long. An int literal passed as object, for example
		    		// 5, throws InvalidCastException.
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
		    		properties[name] = (string)value;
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
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "NetworkPartyRole") == 0)
		    	{
		    		properties[name] = (NetworkPartyRole)value;
		    		return;
		    	}
				if (String.Compare(name, "OtherDN") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "OtherDNRole") == 0)
		    	{
		    		properties[name] = (DNRole)value;
		    		return;
		    	}
				if (String.Compare(name, "OtherQueue") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "OtherTrunk") == 0)
		    	{
		    		properties[name] = (int)value;
		    		return;
		    	}
				if (String.Compare(name, "Place") == 0)
		    	{
		    		properties[name] = (string)value;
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
		    		properties[name] = (string)value;
		    		return;
		    	}
				// ReferenceID can be set by name, unlike the attributes that only have a
				// constructor argument in the full constructor.
				if (String.Compare(name, "ReferenceID") == 0)
		    	{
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
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "ServerXCapabilities") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "SessionID") == 0)
		    	{
		    		properties[name] = (int)value;
		    		return;
		    	}
				if (String.Compare(name, "ThirdPartyDN") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "ThirdPartyDNRole") == 0)
		    	{
		    		properties[name] = (DNRole)value;
		    		return;
		    	}
				if (String.Compare(name, "ThirdPartyQueue") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "ThirdPartyTrunk") == 0)
		    	{
		    		properties[name] = (int)value;
		    		return;
		    	}
				if (String.Compare(name, "ThisDN") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "ThisDNRole") == 0)
		    	{
		    		properties[name] = (DNRole)value;
		    		return;
		    	}
				if (String.Compare(name, "ThisQueue") == 0)
		    	{
		    		properties[name] = (string)value;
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
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "NewCallUuid") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "OriginalCallUuid") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "PartyUuid") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "RefCallUuid") == 0)
		    	{
		    		properties[name] = (string)value;
		    		return;
		    	}
				if (String.Compare(name, "Reliability") == 0)
		    	{
		    		properties[name] = (Reliability)value;
		    		return;
		    	}
				if (String.Compare(name, "ServerStartTime") == 0)
		    	{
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
		    		properties[name] = (string)value;
		    		return;
		    	}
			}
		}
        
		/// <summary>
		/// This exposes the live dictionary, not a copy. Writing through it skips the type casts
		/// the indexer applies, and a mistyped value then makes the typed getter throw.
		/// </summary>
		public IDictionary Properties {get {return properties;}}
		/// <summary>
		/// Returns the shared static table, so a change made through it affects every instance.
		/// </summary>
		public IDictionary AttrsInfo {get {return attrsInfo;}}

		/// <summary>
		/// The getter reads the base class's Endpoint, while the setter writes the end_point field
		/// directly. The value read back is therefore whatever the base's Endpoint returns for that
		/// field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get {return base.Endpoint;} 
			set {end_point = value;}
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		public IList CustomPackagers
		{
			get {return packagers;}
		}

		/// <summary>
		/// Returns null when ReferenceID was never set, so callers can tell "no reference" apart
		/// from a reference of 0. Otherwise it returns the boxed int.
		/// </summary>
		public Object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;
			return ReferenceID;
		}

		/// <summary>
		/// A null reference leaves the current ReferenceID as it is. Anything that is not a boxed
		/// int throws InvalidCastException.
		/// </summary>
		public void UpdateReference(Object reference)
		{
			if (reference == null)
				return;
			
			ReferenceID = (int)reference;
		}
    
		#endregion
		#region Check presence of attributes

		/// <summary>
		/// True when the attribute is stored, or when it is still undecoded on the wire. This never
		/// triggers decoding, and a key stored with a null value still counts as present.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		#endregion
		#region ToString

		/// <summary>
		/// The hide and truncate flags are passed on unchanged. Output formatting is entirely up to
		/// ToStringHelper.
		/// </summary>
		public override String ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}
}
