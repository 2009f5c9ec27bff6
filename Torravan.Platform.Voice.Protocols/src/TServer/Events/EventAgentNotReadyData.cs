/*
 * Holds the attributes of an agent-not-ready event in one name-keyed dictionary, which the typed
 * properties, a string indexer and the constructors all read and write. A static table built once
 * maps each property name to its type and an attribute name. Ten attributes are registered with a
 * codec, and these are decoded on demand: the first time one is read and not yet stored, its
 * getter or the indexer asks the lazy parser to supply it. When a key is absent, typed getters
 * return NullValues defaults but the indexer returns null. The remaining members store endpoint,
 * protocol description, protocol id and reference data in inherited members, and ToString hands
 * formatting to ToStringHelper.
 */
using Torravan.Platform.Commons.Protocols.Internal;
using System;
using System.ComponentModel;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.Internal;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Collections.Internal;
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	#region Class EventAgentNotReadyData

	///<summary>
	/// <para>The message is sent to notify switch-based DNs that their associated agents might be unavailable for ACD calls. A client (for example, an agent application) receives this message when an agent does not want to be available to receive ACD calls. If the agent remains in the AUX work mode until the timeout interval is exceeded, T-Server sends this message to all subscribed clients.</para>
	/// <para>Call-ControlSee "general note on call control events" in Function Groups in Voice Protocol Description.</para>
	/// </summary>
	[Serializable]
	internal sealed class EventAgentNotReadyData : EventAgentNotReady, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by every instance and filled once by the static constructor. Its keys are the
		/// same property-name strings used in each instance's properties dictionary and passed to
		/// the lazy parser, so one name links all three. AttrsInfo returns this table itself, so
		/// any change made through that property is seen by all instances.
		/// </summary>
		private static readonly Hashtable attrsInfo; 
		/// <summary>
		/// Created in the parameterless constructor, which the other two constructors chain to, so
		/// every instance has exactly one and it is never replaced. The codec-backed typed getters,
		/// the indexer getter and Contains all ask it whether an attribute is reported but not yet
		/// stored, and the getters call Parse to decode it on first read.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		private ArrayList packagers;

		/// <summary>
		/// Exposes the same parser instance the getters consult, the one created for this object in
		/// the parameterless constructor.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get 
			{
				return lazyParser; 
			}
		}

		/// <summary>
		/// Turns an enum type and one of its integer values into text by delegating to
		/// TServerEnumDescription. No instance state is used, so every instance returns the same
		/// result for the same arguments.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// The single store for all attribute values, keyed by property name such as "ConnID" and
		/// matched case-sensitively. A key exists only after a constructor, setter or indexer wrote
		/// it, or after a lazy parse supplied it. This is how getters tell an absent attribute from
		/// one explicitly set to 0 or null: writing 0 or null still makes the key present.
		/// HybridDictionary keeps small sets as a list and switches to a hashtable as entries grow.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		#region Constructor

		///<summary>
		/// Initializes a new instance of the EventAgentNotReadyData class.
		///</summary>
		public EventAgentNotReadyData() : base()
		{
			// Passing this ties the parser to this instance. Because the field is readonly, this
			// is the only place it is assigned, and both other constructors reach it through :
			// this().
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		///<summary>
		/// Initializes a new instance of the EventAgentNotReadyData class.
		///</summary>
		public EventAgentNotReadyData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
			: this()
		{
			// Every parameter is stored unconditionally, so after this constructor each of these
			// keys is present even where the caller passed null or 0. Typed getters then return
			// the stored value rather than the NullValues default. The lazy parser is never
			// consulted for the codec-backed keys, because properties.Contains is already true.
			// ReferenceID is not a parameter, so its key stays absent and RetrieveReference
			// returns null until something sets it.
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
			// Time and CallHistory are the two stored keys that the indexer setter has no branch
			// for. After construction they can change only through their typed properties or the
			// Properties dictionary.
			properties["Time"] = time;
		}

		/// <summary>
		/// Runs once before the type is first used, so attrsInfo is complete before any instance
		/// exists or AttrsInfo is read. Each entry pairs a property name with the CLR type its
		/// typed property returns and an attribute name. The remaining arguments are handed to
		/// AttributeInfo unchanged, and every protocol attribute entry uses the same flag pattern.
		/// </summary>
		static EventAgentNotReadyData()
		{
			// A plain Hashtable keyed by the same strings as properties. Entries are only added
			// here and nowhere else in this class.
			attrsInfo = new Hashtable();
			// Plain AttributeInfo entries describe attributes whose typed getters read properties
			// directly and never call the lazy parser. For example, AccessNumber is a string
			// stored and returned as-is.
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
			// Entries built with CodecAttributeInfo<T> also name a codec type. They are exactly
			// the attributes whose typed getters try lazyParser.Parse before reading:
			// Capabilities, ConnID, Extensions, FirstTransferConnID, LastTransferConnID,
			// PreviousConnID, Reasons, TransferConnID, TreatmentParameters and UserData. Adding or
			// changing a codec-backed attribute means keeping this table and the matching getter
			// in step.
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
			// ReferenceID is registered here and handled by both the indexer setter and the
			// ReferenceID property, but the full constructor takes no value for it. It is the key
			// that the IReferenceable methods read and write.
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
			// CallHistory and Time use a shorter AttributeInfo argument list, and their attribute
			// name equals the property name, unlike the Attribute-prefixed names above.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}
		
		/// <summary>
		/// Initializes a new instance of the EventAgentNotReadyData class.
		/// </summary>
		public EventAgentNotReadyData(TimeStamp time) : this()
		{
			// Only Time is stored. Every other typed getter therefore returns its NullValues
			// default, and Contains is false for any name the lazy parser does not also report.
			properties["Time"] = time;
		}
		#endregion

		#region Properties

		///<summary>
		/// Gets or sets the ACCESS_NUMBER attribute value.
		///</summary>
		public override string AccessNumber
		{
			// Typed getters without lazy parsing all follow one pattern: return the stored value
			// cast to the property type if the key exists, otherwise NullValues.GetDefault for
			// that type. The setter writes straight into properties, so assigning null keeps the
			// key present and a later read returns null, not the default.
			get { return (properties.Contains("AccessNumber")) ? (string)properties["AccessNumber"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["AccessNumber"] = value; }
		}

		///<summary>
		/// Gets or sets the ADDP_STATUS attribute value.
		///</summary>
		public override int AddressInfoStatus
		{
			// For value types the stored object is unboxed, so the key must hold a boxed int. The
			// typed setter and the full constructor always store an int here, and the indexer
			// setter casts to int before storing. With no key, whatever NullValues supplies for
			// int is cast back to int.
			get { return (properties.Contains("AddressInfoStatus")) ? (int)properties["AddressInfoStatus"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["AddressInfoStatus"] = value; }
		}

		///<summary>
		/// Gets or sets the ADDP_INFO_TYPE attribute value.
		///</summary>
		public override AddressInfoType AddressInfoType
		{
			get { return (properties.Contains("AddressInfoType")) ? (AddressInfoType)properties["AddressInfoType"] : (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType)); }
			set { properties["AddressInfoType"] = value; }
		}

		///<summary>
		/// Gets or sets the ADDRESS_TYPE attribute value.
		///</summary>
		public override AddressType AddressType
		{
			get { return (properties.Contains("AddressType")) ? (AddressType)properties["AddressType"] : (AddressType)NullValues.GetDefault(typeof(AddressType)); }
			set { properties["AddressType"] = value; }
		}

		///<summary>
		/// Gets or sets the AGENT_ID attribute value.
		///</summary>
		public override string AgentID
		{
			get { return (properties.Contains("AgentID")) ? (string)properties["AgentID"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["AgentID"] = value; }
		}

		///<summary>
		/// Gets or sets the AGENT_WORK_MODE attribute value.
		///</summary>
		public override AgentWorkMode AgentWorkMode
		{
			get { return (properties.Contains("AgentWorkMode")) ? (AgentWorkMode)properties["AgentWorkMode"] : (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode)); }
			set { properties["AgentWorkMode"] = value; }
		}

		///<summary>
		/// Gets or sets the ANI attribute value.
		///</summary>
		public override string ANI
		{
			get { return (properties.Contains("ANI")) ? (string)properties["ANI"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ANI"] = value; }
		}

		///<summary>
		/// Gets or sets the APPLICATION_NAME attribute value.
		///</summary>
		public override string ApplicationName
		{
			get { return (properties.Contains("ApplicationName")) ? (string)properties["ApplicationName"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ApplicationName"] = value; }
		}

		///<summary>
		/// Gets or sets the CALL_ID attribute value.
		///</summary>
		public override int CallID
		{
			get { return (properties.Contains("CallID")) ? (int)properties["CallID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["CallID"] = value; }
		}

		///<summary>
		/// Gets or sets the CALL_INFO_TYPE attribute value.
		///</summary>
		public override CallInfoType CallInfoType
		{
			get { return (properties.Contains("CallInfoType")) ? (CallInfoType)properties["CallInfoType"] : (CallInfoType)NullValues.GetDefault(typeof(CallInfoType)); }
			set { properties["CallInfoType"] = value; }
		}

		///<summary>
		/// Gets or sets the CALL_STATE attribute value.
		///</summary>
		public override int CallState
		{
			get { return (properties.Contains("CallState")) ? (int)properties["CallState"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["CallState"] = value; }
		}

		///<summary>
		/// Gets or sets the CALL_TYPE attribute value.
		///</summary>
		public override CallType CallType
		{
			get { return (properties.Contains("CallType")) ? (CallType)properties["CallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
			set { properties["CallType"] = value; }
		}

		///<summary>
		/// Gets or sets the CAPABILITIES attribute value.
		///</summary>
		public override EventMask Capabilities
		{
			get {
				// Parsing happens only when the parser reports this attribute and nothing is
				// stored yet. On a freshly decoded message, the first read finds HasAttribute true
				// and Contains false, so it calls Parse; a second read finds the key present and
				// skips parsing. If the value was set before the first read, the set value wins
				// and the parser is never asked.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					// Parse is asked for this one attribute by its property name, the same key the
					// getter reads next. The getter therefore relies on the parsed value appearing
					// in properties.
					lazyParser.Parse("Capabilities");
				}
				// Read again after the possible parse. If neither the parser nor any setter
				// supplied a value, the NullValues default for EventMask is returned.
				return (properties.Contains("Capabilities")) ? (EventMask)properties["Capabilities"] : (EventMask)NullValues.GetDefault(typeof(EventMask)); }
			// Setting stores the value directly. Since properties.Contains is then true, later
			// reads skip the parser even when it reports Capabilities.
			set { properties["Capabilities"] = value; }
		}

		///<summary>
		/// Gets or sets the CAUSE attribute value.
		///</summary>
		public override Cause Cause
		{
			get { return (properties.Contains("Cause")) ? (Cause)properties["Cause"] : (Cause)NullValues.GetDefault(typeof(Cause)); }
			set { properties["Cause"] = value; }
		}

		///<summary>
		/// Gets or sets the CLIENT_ID attribute value.
		///</summary>
		public override int ClientID
		{
			get { return (properties.Contains("ClientID")) ? (int)properties["ClientID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ClientID"] = value; }
		}

		///<summary>
		/// Gets or sets the COLLECT_DIGITS attribute value.
		///</summary>
		public override string CollectedDigits
		{
			get { return (properties.Contains("CollectedDigits")) ? (string)properties["CollectedDigits"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["CollectedDigits"] = value; }
		}

		///<summary>
		/// Gets or sets the CONN_ID attribute value.
		///</summary>
		public override ConnectionId ConnID
		{
			get {
				// ConnID repeats the Capabilities pattern for ConnectionId. The same holds for
				// FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID
				// below, all registered with ConnectionIdCodec.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				return (properties.Contains("ConnID")) ? (ConnectionId)properties["ConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); }
			set { properties["ConnID"] = value; }
		}

		///<summary>
		/// Gets or sets the CUSTOMER_ID attribute value.
		///</summary>
		public override string CustomerID
		{
			get { return (properties.Contains("CustomerID")) ? (string)properties["CustomerID"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["CustomerID"] = value; }
		}

		///<summary>
		/// Gets or sets the DNIS attribute value.
		///</summary>
		public override string DNIS
		{
			get { return (properties.Contains("DNIS")) ? (string)properties["DNIS"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["DNIS"] = value; }
		}

		///<summary>
		/// Gets or sets the ERROR_CODE attribute value.
		///</summary>
		public override int ErrorCode
		{
			get { return (properties.Contains("ErrorCode")) ? (int)properties["ErrorCode"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ErrorCode"] = value; }
		}

		///<summary>
		/// Gets or sets the ERROR_MESSAGE attribute value.
		///</summary>
		public override string ErrorMessage
		{
			get { return (properties.Contains("ErrorMessage")) ? (string)properties["ErrorMessage"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ErrorMessage"] = value; }
		}

		///<summary>
		/// Gets or sets the EXTENSIONS attribute value.
		///</summary>
		public override KeyValueCollection Extensions
		{
			get {
				// Extensions, Reasons, TreatmentParameters and UserData are all registered with
				// KeyValueCodec and decoded on first read in the same way. The getter returns the
				// object held in properties, so changes made to that collection are seen by later
				// reads.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				return (properties.Contains("Extensions")) ? (KeyValueCollection)properties["Extensions"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); }
			set { properties["Extensions"] = value; }
		}

		///<summary>
		/// Gets or sets the FILE_HANDLE attribute value.
		///</summary>
		public override int FileHandle
		{
			get { return (properties.Contains("FileHandle")) ? (int)properties["FileHandle"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["FileHandle"] = value; }
		}

		///<summary>
		/// Gets or sets the FIRST_TRANSFER_CONN_ID attribute value.
		///</summary>
		public override ConnectionId FirstTransferConnID
		{
			get {
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				return (properties.Contains("FirstTransferConnID")) ? (ConnectionId)properties["FirstTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); }
			set { properties["FirstTransferConnID"] = value; }
		}

		///<summary>
		/// Gets or sets the FORWARD_MODE attribute value.
		///</summary>
		public override ForwardMode ForwardMode
		{
			get { return (properties.Contains("ForwardMode")) ? (ForwardMode)properties["ForwardMode"] : (ForwardMode)NullValues.GetDefault(typeof(ForwardMode)); }
			set { properties["ForwardMode"] = value; }
		}

		///<summary>
		/// Gets or sets the HOME_LOCATION attribute value.
		///</summary>
		public override string HomeLocation
		{
			get { return (properties.Contains("HomeLocation")) ? (string)properties["HomeLocation"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["HomeLocation"] = value; }
		}

		///<summary>
		/// Gets or sets the LAST_COLLECTED_DIGIT attribute value.
		///</summary>
		public override int LastCollectedDigit
		{
			get { return (properties.Contains("LastCollectedDigit")) ? (int)properties["LastCollectedDigit"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["LastCollectedDigit"] = value; }
		}

		///<summary>
		/// Gets or sets the LAST_TRANSFER_CONN_ID attribute value.
		///</summary>
		public override ConnectionId LastTransferConnID
		{
			get {
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				return (properties.Contains("LastTransferConnID")) ? (ConnectionId)properties["LastTransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); }
			set { properties["LastTransferConnID"] = value; }
		}

		///<summary>
		/// Gets or sets the LOCATION attribute value.
		///</summary>
		public override string Location
		{
			get { return (properties.Contains("Location")) ? (string)properties["Location"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["Location"] = value; }
		}

		///<summary>
		/// Gets or sets the LOCATION_INFO_TYPE attribute value.
		///</summary>
		public override LocationInfoType LocationInfoType
		{
			get { return (properties.Contains("LocationInfoType")) ? (LocationInfoType)properties["LocationInfoType"] : (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType)); }
			set { properties["LocationInfoType"] = value; }
		}

		///<summary>
		/// Gets or sets the MAKE_CALL_TYPE attribute value.
		///</summary>
		public override MakeCallType MakeCallType
		{
			get { return (properties.Contains("MakeCallType")) ? (MakeCallType)properties["MakeCallType"] : (MakeCallType)NullValues.GetDefault(typeof(MakeCallType)); }
			set { properties["MakeCallType"] = value; }
		}

		///<summary>
		/// Gets or sets the MONITOR_NEXT_CALL_TYPE attribute value.
		///</summary>
		public override MonitorNextCallType MonitorNextCallType
		{
			get { return (properties.Contains("MonitorNextCallType")) ? (MonitorNextCallType)properties["MonitorNextCallType"] : (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType)); }
			set { properties["MonitorNextCallType"] = value; }
		}

		///<summary>
		/// Gets or sets the NETWORK_CALL_ID attribute value.
		///</summary>
		public override long NetworkCallID
		{
			// NetworkCallID is stored as a boxed long. If an int is placed under this key through
			// Properties directly, the unboxing cast here throws InvalidCastException.
			get { return (properties.Contains("NetworkCallID")) ? (long)properties["NetworkCallID"] : (long)NullValues.GetDefault(typeof(long)); }
			set { properties["NetworkCallID"] = value; }
		}

		///<summary>
		/// Gets or sets the NETWORK_CALL_STATE attribute value.
		///</summary>
		public override NetworkCallState NetworkCallState
		{
			get { return (properties.Contains("NetworkCallState")) ? (NetworkCallState)properties["NetworkCallState"] : (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState)); }
			set { properties["NetworkCallState"] = value; }
		}

		///<summary>
		/// Gets or sets the NETWORK_DEST_DN attribute value.
		///</summary>
		public override string NetworkDestDN
		{
			get { return (properties.Contains("NetworkDestDN")) ? (string)properties["NetworkDestDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["NetworkDestDN"] = value; }
		}

		///<summary>
		/// Gets or sets the NETWORK_DEST_STATE attribute value.
		///</summary>
		public override NetworkDestState NetworkDestState
		{
			get { return (properties.Contains("NetworkDestState")) ? (NetworkDestState)properties["NetworkDestState"] : (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState)); }
			set { properties["NetworkDestState"] = value; }
		}

		///<summary>
		/// Gets or sets the NETWORK_NODE_ID attribute value.
		///</summary>
		public override int NetworkNodeID
		{
			get { return (properties.Contains("NetworkNodeID")) ? (int)properties["NetworkNodeID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["NetworkNodeID"] = value; }
		}

		///<summary>
		/// Gets or sets the NETWORK_ORIG_DN attribute value.
		///</summary>
		public override string NetworkOrigDN
		{
			get { return (properties.Contains("NetworkOrigDN")) ? (string)properties["NetworkOrigDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["NetworkOrigDN"] = value; }
		}

		///<summary>
		/// Gets or sets the NETWORK_PARTY_ROLE attribute value.
		///</summary>
		public override NetworkPartyRole NetworkPartyRole
		{
			get { return (properties.Contains("NetworkPartyRole")) ? (NetworkPartyRole)properties["NetworkPartyRole"] : (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole)); }
			set { properties["NetworkPartyRole"] = value; }
		}

		///<summary>
		/// Gets or sets the OTHER_DN attribute value.
		///</summary>
		public override string OtherDN
		{
			get { return (properties.Contains("OtherDN")) ? (string)properties["OtherDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["OtherDN"] = value; }
		}

		///<summary>
		/// Gets or sets the OTHER_DN_ROLE attribute value.
		///</summary>
		public override DNRole OtherDNRole
		{
			get { return (properties.Contains("OtherDNRole")) ? (DNRole)properties["OtherDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
			set { properties["OtherDNRole"] = value; }
		}

		///<summary>
		/// Gets or sets the OTHER_QUEUE attribute value.
		///</summary>
		public override string OtherQueue
		{
			get { return (properties.Contains("OtherQueue")) ? (string)properties["OtherQueue"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["OtherQueue"] = value; }
		}

		///<summary>
		/// Gets or sets the OTHER_TRUNK attribute value.
		///</summary>
		public override int OtherTrunk
		{
			get { return (properties.Contains("OtherTrunk")) ? (int)properties["OtherTrunk"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["OtherTrunk"] = value; }
		}

		///<summary>
		/// Gets or sets the PLACE attribute value.
		///</summary>
		public override string Place
		{
			get { return (properties.Contains("Place")) ? (string)properties["Place"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["Place"] = value; }
		}

		///<summary>
		/// Gets or sets the PREVIOUS_CONN_ID attribute value.
		///</summary>
		public override ConnectionId PreviousConnID
		{
			get {
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				return (properties.Contains("PreviousConnID")) ? (ConnectionId)properties["PreviousConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); }
			set { properties["PreviousConnID"] = value; }
		}

		///<summary>
		/// Gets or sets the PRIVATE_MSG_ID attribute value.
		///</summary>
		public override int PrivateMsgID
		{
			get { return (properties.Contains("PrivateMsgID")) ? (int)properties["PrivateMsgID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["PrivateMsgID"] = value; }
		}

		///<summary>
		/// Gets or sets the REASONS attribute value.
		///</summary>
		public override KeyValueCollection Reasons
		{
			get {
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				return (properties.Contains("Reasons")) ? (KeyValueCollection)properties["Reasons"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); }
			set { properties["Reasons"] = value; }
		}

		///<summary>
		/// Gets or sets the REMOTE_DN attribute value.
		///</summary>
		public override string RemoteDN
		{
			get { return (properties.Contains("RemoteDN")) ? (string)properties["RemoteDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["RemoteDN"] = value; }
		}

		///<summary>
		/// Gets or sets the REFERENCE_ID attribute value.
		///</summary>
		public override int ReferenceID
		{
			// ReferenceID backs the IReferenceable methods. Its key is absent after either
			// non-default constructor, so RetrieveReference returns null until this setter, the
			// indexer or UpdateReference writes it.
			get { return (properties.Contains("ReferenceID")) ? (int)properties["ReferenceID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ReferenceID"] = value; }
		}

		///<summary>
		/// Gets or sets the REGISTRATION_CODE attribute value.
		///</summary>
		public override ServerRole RegistrationCode
		{
			get { return (properties.Contains("RegistrationCode")) ? (ServerRole)properties["RegistrationCode"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole)); }
			set { properties["RegistrationCode"] = value; }
		}

		///<summary>
		/// Gets or sets the ROUTE_TYPE attribute value.
		///</summary>
		public override RouteType RouteType
		{
			get { return (properties.Contains("RouteType")) ? (RouteType)properties["RouteType"] : (RouteType)NullValues.GetDefault(typeof(RouteType)); }
			set { properties["RouteType"] = value; }
		}

		///<summary>
		/// Gets or sets the SERVER_ROLE attribute value.
		///</summary>
		public override ServerRole ServerRole
		{
			get { return (properties.Contains("ServerRole")) ? (ServerRole)properties["ServerRole"] : (ServerRole)NullValues.GetDefault(typeof(ServerRole)); }
			set { properties["ServerRole"] = value; }
		}

		///<summary>
		/// Gets or sets the SERVER_VERSION attribute value.
		///</summary>
		public override string ServerVersion
		{
			get { return (properties.Contains("ServerVersion")) ? (string)properties["ServerVersion"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ServerVersion"] = value; }
		}

		///<summary>
		/// Gets or sets the SERVER_X_CAPABILITIES attribute value.
		///</summary>
		public override string ServerXCapabilities
		{
			get { return (properties.Contains("ServerXCapabilities")) ? (string)properties["ServerXCapabilities"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ServerXCapabilities"] = value; }
		}

		///<summary>
		/// Gets or sets the SESSION_ID attribute value.
		///</summary>
		public override int SessionID
		{
			get { return (properties.Contains("SessionID")) ? (int)properties["SessionID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["SessionID"] = value; }
		}

		///<summary>
		/// Gets or sets the THIRD_PARTY_DN attribute value.
		///</summary>
		public override string ThirdPartyDN
		{
			get { return (properties.Contains("ThirdPartyDN")) ? (string)properties["ThirdPartyDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ThirdPartyDN"] = value; }
		}

		///<summary>
		/// Gets or sets the THIRD_PARTY_DN_ROLE attribute value.
		///</summary>
		public override DNRole ThirdPartyDNRole
		{
			get { return (properties.Contains("ThirdPartyDNRole")) ? (DNRole)properties["ThirdPartyDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
			set { properties["ThirdPartyDNRole"] = value; }
		}

		///<summary>
		/// Gets or sets the THIRD_PARTY_QUEUE attribute value.
		///</summary>
		public override string ThirdPartyQueue
		{
			get { return (properties.Contains("ThirdPartyQueue")) ? (string)properties["ThirdPartyQueue"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ThirdPartyQueue"] = value; }
		}

		///<summary>
		/// Gets or sets the THIRD_PARTY_TRUNK attribute value.
		///</summary>
		public override int ThirdPartyTrunk
		{
			get { return (properties.Contains("ThirdPartyTrunk")) ? (int)properties["ThirdPartyTrunk"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ThirdPartyTrunk"] = value; }
		}

		///<summary>
		/// Gets or sets the THIS_DN attribute value.
		///</summary>
		public override string ThisDN
		{
			get { return (properties.Contains("ThisDN")) ? (string)properties["ThisDN"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ThisDN"] = value; }
		}

		///<summary>
		/// Gets or sets the THIS_DN_ROLE attribute value.
		///</summary>
		public override DNRole ThisDNRole
		{
			get { return (properties.Contains("ThisDNRole")) ? (DNRole)properties["ThisDNRole"] : (DNRole)NullValues.GetDefault(typeof(DNRole)); }
			set { properties["ThisDNRole"] = value; }
		}

		///<summary>
		/// Gets or sets the THIS_QUEUE attribute value.
		///</summary>
		public override string ThisQueue
		{
			get { return (properties.Contains("ThisQueue")) ? (string)properties["ThisQueue"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["ThisQueue"] = value; }
		}

		///<summary>
		/// Gets or sets the THIS_TRUNK attribute value.
		///</summary>
		public override int ThisTrunk
		{
			get { return (properties.Contains("ThisTrunk")) ? (int)properties["ThisTrunk"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["ThisTrunk"] = value; }
		}

		///<summary>
		/// Gets or sets the TIMEOUT attribute value.
		///</summary>
		public override int Timeout
		{
			get { return (properties.Contains("Timeout")) ? (int)properties["Timeout"] : (int)NullValues.GetDefault(typeof(int)); }
			// Timeout is stored as the int given, with no range check, so any value, including a
			// negative one, is kept and returned unchanged.
			set { properties["Timeout"] = value; }
		}

		///<summary>
		/// Gets or sets the TRANSFER_CONN_ID attribute value.
		///</summary>
		public override ConnectionId TransferConnID
		{
			get {
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				return (properties.Contains("TransferConnID")) ? (ConnectionId)properties["TransferConnID"] : (ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); }
			set { properties["TransferConnID"] = value; }
		}

		///<summary>
		/// Gets or sets the TRANSFERRED_NETWORK_CALL_ID attribute value.
		///</summary>
		public override int TransferredNetworkCallID
		{
			get { return (properties.Contains("TransferredNetworkCallID")) ? (int)properties["TransferredNetworkCallID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["TransferredNetworkCallID"] = value; }
		}

		///<summary>
		/// Gets or sets the TRANSFERRED_NETWORK_NODE_ID attribute value.
		///</summary>
		public override int TransferredNetworkNodeID
		{
			get { return (properties.Contains("TransferredNetworkNodeID")) ? (int)properties["TransferredNetworkNodeID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["TransferredNetworkNodeID"] = value; }
		}

		///<summary>
		/// Gets or sets the TREATMENT_PARAMETERS attribute value.
		///</summary>
		public override KeyValueCollection TreatmentParameters
		{
			get {
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				return (properties.Contains("TreatmentParameters")) ? (KeyValueCollection)properties["TreatmentParameters"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); }
			set { properties["TreatmentParameters"] = value; }
		}

		///<summary>
		/// Gets or sets the TREATMENT_TYPE attribute value.
		///</summary>
		public override TreatmentType TreatmentType
		{
			get { return (properties.Contains("TreatmentType")) ? (TreatmentType)properties["TreatmentType"] : (TreatmentType)NullValues.GetDefault(typeof(TreatmentType)); }
			set { properties["TreatmentType"] = value; }
		}

		///<summary>
		/// Gets or sets the USER_DATA attribute value.
		///</summary>
		public override KeyValueCollection UserData
		{
			get {
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				return (properties.Contains("UserData")) ? (KeyValueCollection)properties["UserData"] : (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); }
			set { properties["UserData"] = value; }
		}

		///<summary>
		/// Gets or sets the USER_EVENT attribute value.
		///</summary>
		public override int UserEvent
		{
			get { return (properties.Contains("UserEvent")) ? (int)properties["UserEvent"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["UserEvent"] = value; }
		}

		///<summary>
		/// Gets or sets the X_REFERENCE_ID attribute value.
		///</summary>
		public override int XReferenceID
		{
			get { return (properties.Contains("XReferenceID")) ? (int)properties["XReferenceID"] : (int)NullValues.GetDefault(typeof(int)); }
			set { properties["XReferenceID"] = value; }
		}

		///<summary>
		/// Gets or sets the CALL_UUID attribute value.
		///</summary>
		public override string CallUuid
		{
			get { return (properties.Contains("CallUuid")) ? (string)properties["CallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["CallUuid"] = value; }
		}

		///<summary>
		/// Gets or sets the NEW_CALL_UUID attribute value.
		///</summary>
		public override string NewCallUuid
		{
			get { return (properties.Contains("NewCallUuid")) ? (string)properties["NewCallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["NewCallUuid"] = value; }
		}

		///<summary>
		/// Gets or sets the ORIGINAL_CALL_UUID attribute value.
		///</summary>
		public override string OriginalCallUuid
		{
			get { return (properties.Contains("OriginalCallUuid")) ? (string)properties["OriginalCallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["OriginalCallUuid"] = value; }
		}

		///<summary>
		/// Gets or sets the Party_UUID attribute value.
		///</summary>
		public override string PartyUuid
		{
			get { return (properties.Contains("PartyUuid")) ? (string)properties["PartyUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["PartyUuid"] = value; }
		}

		///<summary>
		/// Gets or sets the REF_CALL_UUID attribute value.
		///</summary>
		public override string RefCallUuid
		{
			get { return (properties.Contains("RefCallUuid")) ? (string)properties["RefCallUuid"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["RefCallUuid"] = value; }
		}

		///<summary>
		/// Gets or sets the RELIABILITY attribute value.
		///</summary>
		public override Reliability Reliability
		{
			get { return (properties.Contains("Reliability")) ? (Reliability)properties["Reliability"] : (Reliability)NullValues.GetDefault(typeof(Reliability)); }
			set { properties["Reliability"] = value; }
		}

		///<summary>
		/// Gets or sets the SERVER_START_TIME attribute value.
		///</summary>
		public override long ServerStartTime
		{
			// Held as a boxed long, like NetworkCallID and EventSequenceNumber. The indexer setter
			// casts to long before storing, so a boxed int passed there fails the unboxing cast
			// instead of being widened.
			get { return (properties.Contains("ServerStartTime")) ? (long)properties["ServerStartTime"] : (long)NullValues.GetDefault(typeof(long)); }
			set { properties["ServerStartTime"] = value; }
		}

		///<summary>
		/// Gets or sets the EVENT_SEQUENCE_NUMBER attribute value.
		///</summary>
		public override long EventSequenceNumber
		{
			get { return (properties.Contains("EventSequenceNumber")) ? (long)properties["EventSequenceNumber"] : (long)NullValues.GetDefault(typeof(long)); }
			set { properties["EventSequenceNumber"] = value; }
		}

		///<summary>
		/// Gets or sets the MEDIA_TYPE attribute value.
		///</summary>
		public override MediaType MediaType
		{
			get { return (properties.Contains("MediaType")) ? (MediaType)properties["MediaType"] : (MediaType)NullValues.GetDefault(typeof(MediaType)); }
			set { properties["MediaType"] = value; }
		}

		///<summary>
		/// Gets or sets the LOCAL_CALL_TYPE attribute value.
		///</summary>
		public override CallType LocalCallType
		{
			// LocalCallType and PropagatedCallType reuse the CallType enum but are separate keys,
			// so setting one leaves CallType and the other unchanged.
			get { return (properties.Contains("LocalCallType")) ? (CallType)properties["LocalCallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
			set { properties["LocalCallType"] = value; }
		}

		///<summary>
		/// Gets or sets the PROPAGATED_CALL_TYPE attribute value.
		///</summary>
		public override CallType PropagatedCallType
		{
			get { return (properties.Contains("PropagatedCallType")) ? (CallType)properties["PropagatedCallType"] : (CallType)NullValues.GetDefault(typeof(CallType)); }
			set { properties["PropagatedCallType"] = value; }
		}

		///<summary>
		/// Gets or sets the SUBSCRIPTION_ID attribute value.
		///</summary>
		public override string SubscriptionID
		{
			get { return (properties.Contains("SubscriptionID")) ? (string)properties["SubscriptionID"] : (string)NullValues.GetDefault(typeof(string)); }
			set { properties["SubscriptionID"] = value; }
		}

		///<summary>
		/// Gets or sets the CallHistory attribute value.
		///</summary>
		public override CallHistoryInfo CallHistory
		{
			// CallHistory is registered with plain AttributeInfo, so its getter reads properties
			// only and never calls the lazy parser.
			get { return (properties.Contains("CallHistory")) ? (CallHistoryInfo)properties["CallHistory"] : (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo)); }
			set { properties["CallHistory"] = value; }
		}

		///<summary>
		/// Gets or sets the Time attribute value.
		///</summary>
		public override TimeStamp Time
		{
			// Time is set by the two non-default constructors or by this setter. The indexer
			// setter has no branch for it.
			get { return (properties.Contains("Time")) ? (TimeStamp)properties["Time"] : (TimeStamp)NullValues.GetDefault(typeof(TimeStamp)); }
			set { properties["Time"] = value; }
		}

		///<summary>
		/// Contains keys for underlying message properties
		///</summary>
		public IDictionary Properties
		{
			// Returns the live dictionary, not a copy, so entries added or removed through it
			// change what the typed getters, the indexer and Contains see. Stored values must
			// match the types the typed getters unbox, for example a boxed long under
			// NetworkCallID.
			get { return properties; }
		}

		///<summary>
		/// Attribute descriptions keyed by property name
		///</summary>
		public IDictionary AttrsInfo 
		{
			// Returns the static table shared by all instances, keyed by the same names as
			// Properties.
			get { return attrsInfo; }
		}

		#endregion

		#region Implementation of IEndpointSupport

		Endpoint IEndpointSupport.Endpoint 
		{
			// This explicit implementation is reachable only through an IEndpointSupport
			// reference. The getter reads the inherited Endpoint member, while the setter writes
			// the inherited end_point field directly.
			get { return Endpoint; }
			set { end_point = value; }
		}

		#endregion

		#region Implementation of IProtocolDescriptionSupport

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			// Stores the description in the inherited protocolDescr field, replacing any earlier
			// one. The argument is stored as given, including null.
			protocolDescr = pd;
		}

		#endregion

		#region Implementation of IUpdatableProtocolId

		public void SetProtocolId(int prot_id)
		{
			// Overwrites the inherited protId field with the given id, as given.
			protId = prot_id;
		}

		#endregion

		/// <summary>
		/// Contains all the custom packagers that were used during 
		/// the deserialization of this message.
		/// </summary>
		public IList CustomPackagers 
		{
			// Returns the list reference held in the packagers field itself, so callers see the
			// same list object the instance holds.
			get { return packagers; }
		}
		
		#region Implementation of IReferenceable

		public object RetrieveReference()
		{
			// Returns ReferenceID boxed as an object only when its key is present. A stored 0
			// therefore yields 0, while a message that never had ReferenceID yields null. The key
			// is checked directly, without asking the parser.
			return (properties.Contains("ReferenceID")) ? ReferenceID : null;
		}

		public void UpdateReference(object reference) 
		{
			// A null reference leaves ReferenceID unchanged, so this method cannot clear it.
			if(reference == null)
				return;
			// The object is unboxed to int, so it must be a boxed int. For example, a boxed long
			// of 5 throws InvalidCastException instead of being converted.
			ReferenceID = (int)reference;
		}

		#endregion

		/// <summary>
		/// Returns underlying property value by name
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public override object this[string name] 
		{
			get 
			{
				// Stored values take priority: a name already in properties is returned without
				// asking the parser, even if the parser also reports it.
				if (properties.Contains(name))
				{
					return properties[name];
				}

				// Typed getters lazy-parse only the codec-backed attributes, but the indexer asks
				// the parser for any name it reports.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// HybridDictionary returns null for a missing key, so an unknown or unparsed name
				// yields null here rather than the NullValues default a typed getter gives. Value
				// types come back boxed.
				return properties[name];
			}
			set
			{
				// The name is compared with String.Compare, case-sensitively, against each known
				// property name in turn. The value is cast to that property's type before storing.
				// A value of the wrong type throws at the cast, either InvalidCastException or
				// NullReferenceException when null meets a value type, and nothing is stored.
				if (String.Compare(name, "AccessNumber") == 0)
				{
					// A null string passes the cast and is stored, so the key becomes present and
					// the typed getter returns null rather than the default.
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "AddressInfoStatus") == 0)
				{
					// Value-type branches unbox, so a boxed int is required here. Passing a boxed
					// long of 3 throws InvalidCastException rather than narrowing.
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "AddressInfoType") == 0)
				{
					properties[name] = (AddressInfoType)value;
				}
				else
				if (String.Compare(name, "AddressType") == 0)
				{
					properties[name] = (AddressType)value;
				}
				else
				if (String.Compare(name, "AgentID") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "AgentWorkMode") == 0)
				{
					properties[name] = (AgentWorkMode)value;
				}
				else
				if (String.Compare(name, "ANI") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "ApplicationName") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "CallID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "CallInfoType") == 0)
				{
					properties[name] = (CallInfoType)value;
				}
				else
				if (String.Compare(name, "CallState") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "CallType") == 0)
				{
					properties[name] = (CallType)value;
				}
				else
				if (String.Compare(name, "Capabilities") == 0)
				{
					// Capabilities set through the indexer is stored directly, just as with the
					// typed setter. The lazy parser is then skipped for it on later reads.
					properties[name] = (EventMask)value;
				}
				else
				if (String.Compare(name, "Cause") == 0)
				{
					properties[name] = (Cause)value;
				}
				else
				if (String.Compare(name, "ClientID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "CollectedDigits") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "ConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else
				if (String.Compare(name, "CustomerID") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "DNIS") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "ErrorMessage") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "Extensions") == 0)
				{
					// Storing here makes properties.Contains true, so the lazy parser is no longer
					// consulted when Extensions is read later.
					properties[name] = (KeyValueCollection)value;
				}
				else
				if (String.Compare(name, "FileHandle") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "FirstTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else
				if (String.Compare(name, "ForwardMode") == 0)
				{
					properties[name] = (ForwardMode)value;
				}
				else
				if (String.Compare(name, "HomeLocation") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "LastCollectedDigit") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "LastTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else
				if (String.Compare(name, "Location") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "LocationInfoType") == 0)
				{
					properties[name] = (LocationInfoType)value;
				}
				else
				if (String.Compare(name, "MakeCallType") == 0)
				{
					properties[name] = (MakeCallType)value;
				}
				else
				if (String.Compare(name, "MonitorNextCallType") == 0)
				{
					properties[name] = (MonitorNextCallType)value;
				}
				else
				if (String.Compare(name, "NetworkCallID") == 0)
				{
					properties[name] = (long)value;
				}
				else
				if (String.Compare(name, "NetworkCallState") == 0)
				{
					properties[name] = (NetworkCallState)value;
				}
				else
				if (String.Compare(name, "NetworkDestDN") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "NetworkDestState") == 0)
				{
					properties[name] = (NetworkDestState)value;
				}
				else
				if (String.Compare(name, "NetworkNodeID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "NetworkOrigDN") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "NetworkPartyRole") == 0)
				{
					properties[name] = (NetworkPartyRole)value;
				}
				else
				if (String.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "OtherDNRole") == 0)
				{
					properties[name] = (DNRole)value;
				}
				else
				if (String.Compare(name, "OtherQueue") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "OtherTrunk") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "Place") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "PreviousConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else
				if (String.Compare(name, "PrivateMsgID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "Reasons") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else
				if (String.Compare(name, "RemoteDN") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "ReferenceID") == 0)
				{
					// This branch lets the indexer supply the value RetrieveReference returns,
					// even though the full constructor does not set ReferenceID.
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "RegistrationCode") == 0)
				{
					properties[name] = (ServerRole)value;
				}
				else
				if (String.Compare(name, "RouteType") == 0)
				{
					properties[name] = (RouteType)value;
				}
				else
				if (String.Compare(name, "ServerRole") == 0)
				{
					properties[name] = (ServerRole)value;
				}
				else
				if (String.Compare(name, "ServerVersion") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "ServerXCapabilities") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "SessionID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "ThirdPartyDN") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "ThirdPartyDNRole") == 0)
				{
					properties[name] = (DNRole)value;
				}
				else
				if (String.Compare(name, "ThirdPartyQueue") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "ThirdPartyTrunk") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "ThisDNRole") == 0)
				{
					properties[name] = (DNRole)value;
				}
				else
				if (String.Compare(name, "ThisQueue") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "ThisTrunk") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "Timeout") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "TransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
				}
				else
				if (String.Compare(name, "TransferredNetworkCallID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "TreatmentParameters") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else
				if (String.Compare(name, "TreatmentType") == 0)
				{
					properties[name] = (TreatmentType)value;
				}
				else
				if (String.Compare(name, "UserData") == 0)
				{
					properties[name] = (KeyValueCollection)value;
				}
				else
				if (String.Compare(name, "UserEvent") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "XReferenceID") == 0)
				{
					properties[name] = (int)value;
				}
				else
				if (String.Compare(name, "CallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "NewCallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "OriginalCallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "PartyUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "RefCallUuid") == 0)
				{
					properties[name] = (string)value;
				}
				else
				if (String.Compare(name, "Reliability") == 0)
				{
					properties[name] = (Reliability)value;
				}
				else
				if (String.Compare(name, "ServerStartTime") == 0)
				{
					properties[name] = (long)value;
				}
				else
				if (String.Compare(name, "EventSequenceNumber") == 0)
				{
					properties[name] = (long)value;
				}
				else
				if (String.Compare(name, "MediaType") == 0)
				{
					properties[name] = (MediaType)value;
				}
				else
				if (String.Compare(name, "LocalCallType") == 0)
				{
					properties[name] = (CallType)value;
				}
				else
				if (String.Compare(name, "PropagatedCallType") == 0)
				{
					properties[name] = (CallType)value;
				}
				else
				if (String.Compare(name, "SubscriptionID") == 0)
				{
					// There is no final else. A name that matches no branch, CallHistory and Time
					// included, is ignored without error, and properties is left unchanged.
					properties[name] = (string)value;
				}
			}
		}

		/// <summary>
		/// Checks presence of certain property
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public override bool Contains(string name)
		{
			// True when a value is stored or the parser reports the attribute, and no parsing
			// happens here. Contains can therefore be true while properties does not yet hold the
			// key; the first read through a getter or the indexer does the decoding.
			return properties.Contains(name) || lazyParser.HasAttribute(name); 
		}

		/// <summary>
		/// Converts underlying properties to string
		/// </summary>
		/// <param name="hide">indicates whether or not hide attributes that are not parsed</param>
		/// <param name="truncate">indicates whether or not truncate attributes that have values significantly large to be printed out</param>
		/// <returns></returns>
		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper with this instance; hide and truncate are
			// passed through unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
	#endregion
}
