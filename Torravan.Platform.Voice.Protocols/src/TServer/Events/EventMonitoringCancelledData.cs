/*
 * Holds the attributes of the EventMonitoringCancelled event in a per-instance dictionary keyed by
 * name, alongside a static table that records each attribute's CLR type and registration data.
 * Values come from the constructors, the typed setters or the string indexer, which all write into
 * that one dictionary, or from the lazy parser, which is asked to decode an attribute only when a
 * reader finds it missing. Typed getters read the dictionary and fall back to
 * NullValues.GetDefault when a key is absent. Only the ten codec-backed attributes ask the lazy
 * parser first. The interface members hand the dictionaries, the reference attribute, the endpoint
 * and the protocol fields to infrastructure code.
 */
using System;
using System.Collections;

using Torravan.Platform.Commons.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// The certain event used to represent the data of the <c>EventMonitoringCancelled</c> event.
	/// </summary> 
	/// <remarks>
	/// The class defines event factory method and IDataSupport interface implementation
	/// </remarks>
	/// <seealso cref="EventMonitoringCancelled"/>
    [Serializable]
	sealed class EventMonitoringCancelledData : EventMonitoringCancelled
		, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
{
		/// <summary>
		/// Created in the default constructor, which the full and Time constructors both chain to,
		/// and given this object so it can decode attributes on demand. The codec-backed getters,
		/// the indexer getter and Contains all ask it about names that are absent from properties.
		/// Because the field is readonly, the same parser instance serves the object for its whole
		/// life.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

        /// <returns>
        /// Returns reference to lazy parser 
        /// </returns>   
		/// <seealso cref="LazyParser"/>
		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
			{
			get
				{
				// Returns the field itself, so callers get the same parser instance that the
				// getters and Contains query.
				return lazyParser;
				}
			}



		/// <summary>
		/// Returns <c>description</c> for specified <c>enumType</c> and <c>val</c> enum value.
		/// </summary>
		/// <param name="enumType">Requested type.</param>
		/// <param name="val">Requested value's index.</param>
		public string GetEnumDescription(Type enumType, int val)
		{
			// Passes the type and integer value unchanged to
			// TServerEnumDescription.GetDescription. None of this instance's attributes affect the
			// result.
			return TServerEnumDescription.GetDescription(enumType, val);
		}


		/// <summary>
		/// The single store for attribute values, keyed by the names used throughout this class,
		/// such as "ConnID" and "UserData". The new modifier hides an inherited member of the same
		/// name, so every reference inside this class, including the Properties getter, reaches
		/// this dictionary and not the base one. HybridDictionary built with its parameterless
		/// constructor compares keys case-sensitively, so "connid" and "ConnID" are separate
		/// entries. A key that is present makes getters return its stored value instead of the
		/// default, even when that value is null.
		/// </summary>
		private readonly new IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Initializes a new instance of the <see cref="EventMonitoringCancelledData"/> class. 
		/// </summary>                       
		public EventMonitoringCancelledData()
			{
				// Instance field initializers run before this body, so properties already exists
				// when the parser receives this. The other constructors chain here through this(),
				// so every instance has a parser before any attribute is stored.
				lazyParser = new CodecLazyParser(this);
			}


			/// <summary>
		/// Initializes a new instance of the <see cref="EventMonitoringCancelledData"/> class. 
		/// </summary>                       
		public EventMonitoringCancelledData(
		string accessNumber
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
		, TimeStamp time
			):this()
{
			// Every parameter is written, including nulls and zeros. After this constructor,
			// Contains reports true for all these names, and the getters return exactly the passed
			// values without asking the lazy parser or NullValues. For example, passing null for
			// connID makes ConnID return null, and passing 0 for callID makes CallID return 0.
			properties["AccessNumber"] = accessNumber;
			properties["AddressInfoStatus"] = addressInfoStatus;
			properties["AddressInfoType"] = addressInfoType;
			properties["AddressType"] = addressType;
			properties["AgentID"] = agentID;
			properties["AgentWorkMode"] = agentWorkMode;
			properties["ANI"] = aNI;
			properties["ApplicationName"] = applicationName;
			// Value-type arguments such as this int are boxed when stored. The CallID getter
			// unboxes with an exact-type cast, which succeeds because the boxed value is an Int32.
			properties["CallID"] = callID;
			properties["CallInfoType"] = callInfoType;
			properties["CallState"] = callState;
			properties["CallType"] = callType;
			properties["Capabilities"] = capabilities;
			properties["Cause"] = cause;
			properties["ClientID"] = clientID;
			properties["CollectedDigits"] = collectedDigits;
			// ConnID is one of the ten codec-backed attributes. Once it is stored here, even as
			// null, the ConnID getter returns this value directly and never calls Parse for it.
			properties["ConnID"] = connID;
			properties["CustomerID"] = customerID;
			properties["DNIS"] = dNIS;
			properties["ErrorCode"] = errorCode;
			properties["ErrorMessage"] = errorMessage;
			// Extensions is also codec-backed, so storing it here, null included, stops the
			// Extensions getter from asking the lazy parser.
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
			// networkCallID is a long, so this entry is a boxed Int64. That matches the Int64 cast
			// in the NetworkCallID getter and the Int64 type registered for it in attrsInfo.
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
			// Reasons is one of the four KeyValueCollection attributes stored from a parameter;
			// the other three are Extensions, TreatmentParameters and UserData.
			properties["Reasons"] = reasons;
			// ReferenceID has no parameter here, although attrsInfo registers it. It stays absent
			// until it is set through the ReferenceID property, the indexer or UpdateReference, so
			// RetrieveReference returns null for an object built this way.
			properties["RemoteDN"] = remoteDN;
			// RegistrationCode uses ServerRole, the same enum type as the ServerRole attribute two
			// lines below. The two are separate keys, and writing one does not affect the other.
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
			// UserData is stored under the same key that its getter, the indexer and Contains
			// check first, so the lazily decoded form is never used for an object built here.
			properties["UserData"] = userData;
			properties["UserEvent"] = userEvent;
			properties["XReferenceID"] = xReferenceID;
			properties["CallUuid"] = callUuid;
			properties["NewCallUuid"] = newCallUuid;
			properties["OriginalCallUuid"] = originalCallUuid;
			properties["PartyUuid"] = partyUuid;
			properties["RefCallUuid"] = refCallUuid;
			properties["Reliability"] = reliability;
			// serverStartTime and eventSequenceNumber are longs, and they are stored as boxed
			// Int64 to match their Int64 getters.
			properties["ServerStartTime"] = serverStartTime;
			properties["EventSequenceNumber"] = eventSequenceNumber;
			properties["MediaType"] = mediaType;
			properties["LocalCallType"] = localCallType;
			properties["PropagatedCallType"] = propagatedCallType;
			properties["SubscriptionID"] = subscriptionID;
			// CallHistory and Time are stored under the keys their getters read. The indexer
			// setter has no branch for either name, so constructors and the typed setters are the
			// ways to write them.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;

		}

			/// <summary>
			/// Shared by every instance and filled once by the static constructor. It maps each
			/// attribute name to an AttributeInfo holding its CLR type and registration data.
			/// AttrsInfo exposes it, and its keys are the same names written into properties.
			/// </summary>
			private static readonly IDictionary attrsInfo;

		/// <summary>
		/// Runs once, before the type is first used. The table covers every attribute that has a
		/// typed property, ReferenceID included, plus CallHistory and Time.
		/// </summary>
		static EventMonitoringCancelledData()
		{
			// The readonly modifier only allows the field to be assigned here; the Hashtable it
			// holds is the object that AttrsInfo returns.
			attrsInfo = new Hashtable();
			// Each entry passes the property's CLR type, a name with an Attribute prefix, a string
			// value that differs from entry to entry, and four flags. Every entry from here
			// through SubscriptionID uses the same flags, false, false, true, false, so these
			// entries differ only in type, name and that string.
			attrsInfo["AccessNumber"] = new AttributeInfo(
				typeof(System.String),	"AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new AttributeInfo(
				typeof(AddressInfoType),	"AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new AttributeInfo(
				typeof(AddressType),	"AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new AttributeInfo(
				typeof(System.String),	"AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(
				typeof(AgentWorkMode),	"AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new AttributeInfo(
				typeof(System.String),	"AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new AttributeInfo(
				typeof(System.String),	"AttributeApplicationName", "64", false, false, true, false);
			attrsInfo["CallID"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new AttributeInfo(
				typeof(CallInfoType),	"AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] = new AttributeInfo(
				typeof(CallType),	"AttributeCallType", "54", false, false, true, false);
			// Capabilities is registered through CodecAttributeInfo with EventMaskCodec instead of
			// plain AttributeInfo. Ten attributes are registered this way: Capabilities, the five
			// ConnectionId attributes and the four KeyValueCollection attributes. They are exactly
			// the ten whose getters call the lazy parser before reading properties, so a change to
			// one side leaves the two lists out of step unless the other side changes too.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(
				typeof(EventMask),	"AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(
				typeof(Cause),	"AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(
				typeof(System.String),	"AttributeCollectedDigits", "43", false, false, true, false);
			// ConnectionIdCodec is paired with ConnectionId here and also for FirstTransferConnID,
			// LastTransferConnID, PreviousConnID and TransferConnID.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(
				typeof(ConnectionId),	"AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(
				typeof(System.String),	"AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(
				typeof(System.String),	"AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(
				typeof(System.String),	"AttributeErrorMessage", "1", false, false, true, false);
			// KeyValueCodec is paired with KeyValueCollection here and also for Reasons,
			// TreatmentParameters and UserData.
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(
				typeof(KeyValueCollection),	"AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(
				typeof(ConnectionId),	"AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new AttributeInfo(
				typeof(ForwardMode),	"AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new AttributeInfo(
				typeof(System.String),	"AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(
				typeof(ConnectionId),	"AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo(
				typeof(System.String),	"AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(
				typeof(LocationInfoType),	"AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new AttributeInfo(
				typeof(MakeCallType),	"AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(
				typeof(MonitorNextCallType),	"AttributeMonitorNextCallType", "101", false, false, true, false);
			// NetworkCallID is registered as Int64, matching its long parameter and Int64
			// property. ServerStartTime and EventSequenceNumber are the other Int64 entries.
			attrsInfo["NetworkCallID"] = new AttributeInfo(
				typeof(System.Int64),	"AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new AttributeInfo(
				typeof(NetworkCallState),	"AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new AttributeInfo(
				typeof(System.String),	"AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new AttributeInfo(
				typeof(NetworkDestState),	"AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new AttributeInfo(
				typeof(System.String),	"AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new AttributeInfo(
				typeof(NetworkPartyRole),	"AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(
				typeof(System.String),	"AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new AttributeInfo(
				typeof(DNRole),	"AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new AttributeInfo(
				typeof(System.String),	"AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new AttributeInfo(
				typeof(System.String),	"AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(
				typeof(ConnectionId),	"AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(
				typeof(System.Int32),	"AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(
				typeof(KeyValueCollection),	"AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(
				typeof(System.String),	"AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID is registered here, although the full constructor does not supply it.
			// RetrieveReference and UpdateReference read and write it.
			attrsInfo["ReferenceID"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeReferenceID", "2", false, false, true, false);
			// RegistrationCode is registered with the ServerRole type, the same type as the
			// ServerRole entry below, but each has its own key.
			attrsInfo["RegistrationCode"] = new AttributeInfo(
				typeof(ServerRole),	"AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new AttributeInfo(
				typeof(RouteType),	"AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new AttributeInfo(
				typeof(ServerRole),	"AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new AttributeInfo(
				typeof(System.String),	"AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new AttributeInfo(
				typeof(System.String),	"AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new AttributeInfo(
				typeof(System.String),	"AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(
				typeof(DNRole),	"AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(
				typeof(System.String),	"AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(
				typeof(System.String),	"AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new AttributeInfo(
				typeof(DNRole),	"AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo(
				typeof(System.String),	"AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(
				typeof(ConnectionId),	"AttributeTransferConnID", "11", false, false, true, false);
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(
				typeof(KeyValueCollection),	"AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(
				typeof(TreatmentType),	"AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(
				typeof(KeyValueCollection),	"AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new AttributeInfo(
				typeof(System.Int32),	"AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] = new AttributeInfo(
				typeof(System.String),	"AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new AttributeInfo(
				typeof(System.String),	"AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new AttributeInfo(
				typeof(System.String),	"AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new AttributeInfo(
				typeof(System.String),	"AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new AttributeInfo(
				typeof(System.String),	"AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] = new AttributeInfo(
				typeof(Reliability),	"AttributeReliability", "119", false, false, true, false);
			attrsInfo["ServerStartTime"] = new AttributeInfo(
				typeof(System.Int64),	"AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(
				typeof(System.Int64),	"AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new AttributeInfo(
				typeof(MediaType),	"AttributeMediaType", "97", false, false, true, false);
			// LocalCallType and PropagatedCallType reuse the CallType enum that is registered for
			// CallType, each under its own key.
			attrsInfo["LocalCallType"] = new AttributeInfo(
				typeof(CallType),	"AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(
				typeof(CallType),	"AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(
				typeof(System.String),	"AttributeSubscriptionID", "150", false, false, true, false);

			// CallHistory and Time use a five-argument AttributeInfo overload. Their registered
			// names carry no Attribute prefix, and their second flag is true where the entries
			// above pass false.
			attrsInfo["CallHistory"] = new AttributeInfo(
				typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(
				typeof(TimeStamp), "Time", "", false, true);

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EventMonitoringCancelledData"/> class. 
		/// </summary>                       
		public EventMonitoringCancelledData(
			TimeStamp time
			):this()
		{
			// Only Time is stored. Until a value is set, every other typed getter returns its
			// NullValues default, except that the codec-backed getters first ask the lazy parser.
			properties["Time"] = time;
		}


		#region EventMonitoringCancelled Members

		/// <summary>
		/// Gets or sets <c>the string attribute AccessNumber</c>.
		/// </summary>
		override public System.String AccessNumber
		{
		    get
		    {	
				// Contains is checked first because the HybridDictionary indexer returns null for
				// a missing key. When the key is absent, the getter falls back to the NullValues
				// default for System.String. A key stored with a null value counts as present, so
				// after AccessNumber is set to null this getter returns null and skips the
				// default.
				if(properties.Contains("AccessNumber"))
					return (System.String)properties["AccessNumber"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				// Setters write straight into properties without checks or conversion. The indexer
				// uses the same key, so this["AccessNumber"] returns whatever was set here.
				properties["AccessNumber"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute AddressInfoStatus</c>.
		/// </summary>
		override public System.Int32 AddressInfoStatus
		{
		    get
		    {	
				// Int32 attributes come back through an unboxing cast. It succeeds because both
				// this setter and the full constructor store a boxed Int32. If another path, such
				// as the Properties dictionary, put a differently typed box under this key, such
				// as a boxed long, the cast would throw InvalidCastException.
				if(properties.Contains("AddressInfoStatus"))
					return (System.Int32)properties["AddressInfoStatus"];
				// When the key is absent, the value comes from
				// NullValues.GetDefault(typeof(Int32)) and not from a literal, so callers see
				// whatever that helper returns for an absent integer.
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["AddressInfoStatus"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute AddressInfoType</c>.
		/// </summary>
		override public AddressInfoType AddressInfoType
		{
		    get
		    {	
				// Enum getters follow the same pattern: a stored entry is unboxed to
				// AddressInfoType, and otherwise the NullValues default for that type is returned.
				if(properties.Contains("AddressInfoType"))
					return (AddressInfoType)properties["AddressInfoType"];
				return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
		    }
            set 
			{
				properties["AddressInfoType"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute AddressType</c>.
		/// </summary>
		override public AddressType AddressType
		{
		    get
		    {	
				if(properties.Contains("AddressType"))
					return (AddressType)properties["AddressType"];
				return (AddressType)NullValues.GetDefault(typeof(AddressType));
		    }
            set 
			{
				properties["AddressType"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute AgentID</c>.
		/// </summary>
		override public System.String AgentID
		{
		    get
		    {	
				// Unlike the indexer getter, this getter never asks the lazy parser, so it sees
				// only what is already in properties.
				if(properties.Contains("AgentID"))
					return (System.String)properties["AgentID"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["AgentID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute AgentWorkMode</c>.
		/// </summary>
		override public AgentWorkMode AgentWorkMode
		{
		    get
		    {	
				if(properties.Contains("AgentWorkMode"))
					return (AgentWorkMode)properties["AgentWorkMode"];
				return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
		    }
            set 
			{
				properties["AgentWorkMode"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute ANI</c>.
		/// </summary>
		override public System.String ANI
		{
		    get
		    {	
				if(properties.Contains("ANI"))
					return (System.String)properties["ANI"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["ANI"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute ApplicationName</c>.
		/// </summary>
		override public System.String ApplicationName
		{
		    get
		    {	
				if(properties.Contains("ApplicationName"))
					return (System.String)properties["ApplicationName"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["ApplicationName"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute CallID</c>.
		/// </summary>
		override public System.Int32 CallID
		{
		    get
		    {	
				// CallID is an independent Int32 key. Setting CallID does not set or clear
				// NetworkCallID, TransferredNetworkCallID or any other identifier.
				if(properties.Contains("CallID"))
					return (System.Int32)properties["CallID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["CallID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute CallInfoType</c>.
		/// </summary>
		override public CallInfoType CallInfoType
		{
		    get
		    {	
				if(properties.Contains("CallInfoType"))
					return (CallInfoType)properties["CallInfoType"];
				return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
		    }
            set 
			{
				properties["CallInfoType"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute CallState</c>.
		/// </summary>
		override public System.Int32 CallState
		{
		    get
		    {	
				// CallState is a plain Int32 here, not an enum, so any integer the setter receives
				// is stored and returned unchanged.
				if(properties.Contains("CallState"))
					return (System.Int32)properties["CallState"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["CallState"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute CallType</c>.
		/// </summary>
		override public CallType CallType
		{
		    get
		    {	
				if(properties.Contains("CallType"))
					return (CallType)properties["CallType"];
				return (CallType)NullValues.GetDefault(typeof(CallType));
		    }
            set 
			{
				properties["CallType"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute Capabilities</c>.
		/// </summary>
		override public EventMask Capabilities
		{
		    get
		    {	
				// Parse runs only when the parser holds Capabilities and properties has no entry
				// for it yet. The Contains test stops a parse whenever a value is already stored,
				// whether it came from a setter, a constructor or an earlier parse.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					// The check below reads whatever Parse stored under this key. If it stored
					// nothing, the NullValues default for EventMask is returned.
					lazyParser.Parse("Capabilities");
				}
				if(properties.Contains("Capabilities"))
					return (EventMask)properties["Capabilities"];
				return (EventMask)NullValues.GetDefault(typeof(EventMask));
		    }
            set 
			{
				// Setting Capabilities, even to a default value, adds the key, so later reads
				// never ask the lazy parser for it.
				properties["Capabilities"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute Cause</c>.
		/// </summary>
		override public Cause Cause
		{
		    get
		    {	
				if(properties.Contains("Cause"))
					return (Cause)properties["Cause"];
				return (Cause)NullValues.GetDefault(typeof(Cause));
		    }
            set 
			{
				properties["Cause"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute ClientID</c>.
		/// </summary>
		override public System.Int32 ClientID
		{
		    get
		    {	
				if(properties.Contains("ClientID"))
					return (System.Int32)properties["ClientID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["ClientID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute CollectedDigits</c>.
		/// </summary>
		override public System.String CollectedDigits
		{
		    get
		    {	
				if(properties.Contains("CollectedDigits"))
					return (System.String)properties["CollectedDigits"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["CollectedDigits"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the sequence attribute ConnID</c>.
		/// </summary>
		override public ConnectionId ConnID
		{
		    get
		    {	
				// This follows the same lazy path as Capabilities. For example, when the parser
				// holds ConnID and properties does not, the first read calls Parse("ConnID"). If
				// Parse stored the value, later reads find the key and skip the parser.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				if(properties.Contains("ConnID"))
					return (ConnectionId)properties["ConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
		    }
            set 
			{
				// Assigning null stores a null entry. The getter then returns null and stops
				// asking the lazy parser for ConnID.
				properties["ConnID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute CustomerID</c>.
		/// </summary>
		override public System.String CustomerID
		{
		    get
		    {	
				if(properties.Contains("CustomerID"))
					return (System.String)properties["CustomerID"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["CustomerID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute DNIS</c>.
		/// </summary>
		override public System.String DNIS
		{
		    get
		    {	
				if(properties.Contains("DNIS"))
					return (System.String)properties["DNIS"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["DNIS"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute ErrorCode</c>.
		/// </summary>
		override public System.Int32 ErrorCode
		{
		    get
		    {	
				// ErrorCode and ErrorMessage are stored separately, so setting one neither sets
				// nor clears the other.
				if(properties.Contains("ErrorCode"))
					return (System.Int32)properties["ErrorCode"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["ErrorCode"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute ErrorMessage</c>.
		/// </summary>
		override public System.String ErrorMessage
		{
		    get
		    {	
				if(properties.Contains("ErrorMessage"))
					return (System.String)properties["ErrorMessage"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["ErrorMessage"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the sequence attribute Extensions</c>.
		/// </summary>
		override public KeyValueCollection Extensions
		{
		    get
		    {	
				// KeyValueCollection attributes are also decoded only on demand, so code that
				// never reads Extensions through this getter or the indexer never triggers
				// Parse("Extensions") from here.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if(properties.Contains("Extensions"))
					return (KeyValueCollection)properties["Extensions"];
				// When there is neither a stored entry nor a parsed one, the result is the
				// NullValues default for KeyValueCollection.
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
		    }
            set 
			{
				properties["Extensions"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute FileHandle</c>.
		/// </summary>
		override public System.Int32 FileHandle
		{
		    get
		    {	
				if(properties.Contains("FileHandle"))
					return (System.Int32)properties["FileHandle"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["FileHandle"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the sequence attribute FirstTransferConnID</c>.
		/// </summary>
		override public ConnectionId FirstTransferConnID
		{
		    get
		    {	
				// Each codec-backed getter checks and parses only its own key, so reading
				// FirstTransferConnID calls Parse with that name alone.
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				if(properties.Contains("FirstTransferConnID"))
					return (ConnectionId)properties["FirstTransferConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
		    }
            set 
			{
				properties["FirstTransferConnID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute ForwardMode</c>.
		/// </summary>
		override public ForwardMode ForwardMode
		{
		    get
		    {	
				if(properties.Contains("ForwardMode"))
					return (ForwardMode)properties["ForwardMode"];
				return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
		    }
            set 
			{
				properties["ForwardMode"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute HomeLocation</c>.
		/// </summary>
		override public System.String HomeLocation
		{
		    get
		    {	
				if(properties.Contains("HomeLocation"))
					return (System.String)properties["HomeLocation"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["HomeLocation"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute LastCollectedDigit</c>.
		/// </summary>
		override public System.Int32 LastCollectedDigit
		{
		    get
		    {	
				// LastCollectedDigit is an Int32 and CollectedDigits is a string. They are
				// separate keys that this class never derives from each other.
				if(properties.Contains("LastCollectedDigit"))
					return (System.Int32)properties["LastCollectedDigit"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["LastCollectedDigit"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the sequence attribute LastTransferConnID</c>.
		/// </summary>
		override public ConnectionId LastTransferConnID
		{
		    get
		    {	
				// This is the same lazy rule as for ConnID, applied to the LastTransferConnID key.
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if(properties.Contains("LastTransferConnID"))
					return (ConnectionId)properties["LastTransferConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
		    }
            set 
			{
				properties["LastTransferConnID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute Location</c>.
		/// </summary>
		override public System.String Location
		{
		    get
		    {	
				if(properties.Contains("Location"))
					return (System.String)properties["Location"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["Location"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute LocationInfoType</c>.
		/// </summary>
		override public LocationInfoType LocationInfoType
		{
		    get
		    {	
				if(properties.Contains("LocationInfoType"))
					return (LocationInfoType)properties["LocationInfoType"];
				return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
		    }
            set 
			{
				properties["LocationInfoType"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute MakeCallType</c>.
		/// </summary>
		override public MakeCallType MakeCallType
		{
		    get
		    {	
				if(properties.Contains("MakeCallType"))
					return (MakeCallType)properties["MakeCallType"];
				return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
		    }
            set 
			{
				properties["MakeCallType"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute MonitorNextCallType</c>.
		/// </summary>
		override public MonitorNextCallType MonitorNextCallType
		{
		    get
		    {	
				if(properties.Contains("MonitorNextCallType"))
					return (MonitorNextCallType)properties["MonitorNextCallType"];
				return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
		    }
            set 
			{
				properties["MonitorNextCallType"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute NetworkCallID</c>.
		/// </summary>
		override public System.Int64 NetworkCallID
		{
		    get
		    {	
				// NetworkCallID is Int64 while TransferredNetworkCallID is Int32, so each key
				// needs a box of its own type for these unboxing casts to succeed.
				if(properties.Contains("NetworkCallID"))
					return (System.Int64)properties["NetworkCallID"];
				return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
		    }
            set 
			{
				properties["NetworkCallID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute NetworkCallState</c>.
		/// </summary>
		override public NetworkCallState NetworkCallState
		{
		    get
		    {	
				if(properties.Contains("NetworkCallState"))
					return (NetworkCallState)properties["NetworkCallState"];
				return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
		    }
            set 
			{
				properties["NetworkCallState"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute NetworkDestDN</c>.
		/// </summary>
		override public System.String NetworkDestDN
		{
		    get
		    {	
				if(properties.Contains("NetworkDestDN"))
					return (System.String)properties["NetworkDestDN"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["NetworkDestDN"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute NetworkDestState</c>.
		/// </summary>
		override public NetworkDestState NetworkDestState
		{
		    get
		    {	
				if(properties.Contains("NetworkDestState"))
					return (NetworkDestState)properties["NetworkDestState"];
				return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
		    }
            set 
			{
				properties["NetworkDestState"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute NetworkNodeID</c>.
		/// </summary>
		override public System.Int32 NetworkNodeID
		{
		    get
		    {	
				// NetworkNodeID and TransferredNetworkNodeID are both Int32 but live under
				// separate keys.
				if(properties.Contains("NetworkNodeID"))
					return (System.Int32)properties["NetworkNodeID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["NetworkNodeID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute NetworkOrigDN</c>.
		/// </summary>
		override public System.String NetworkOrigDN
		{
		    get
		    {	
				if(properties.Contains("NetworkOrigDN"))
					return (System.String)properties["NetworkOrigDN"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["NetworkOrigDN"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute NetworkPartyRole</c>.
		/// </summary>
		override public NetworkPartyRole NetworkPartyRole
		{
		    get
		    {	
				if(properties.Contains("NetworkPartyRole"))
					return (NetworkPartyRole)properties["NetworkPartyRole"];
				return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
		    }
            set 
			{
				properties["NetworkPartyRole"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute OtherDN</c>.
		/// </summary>
		override public System.String OtherDN
		{
		    get
		    {	
				if(properties.Contains("OtherDN"))
					return (System.String)properties["OtherDN"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["OtherDN"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute OtherDNRole</c>.
		/// </summary>
		override public DNRole OtherDNRole
		{
		    get
		    {	
				if(properties.Contains("OtherDNRole"))
					return (DNRole)properties["OtherDNRole"];
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
		    }
            set 
			{
				properties["OtherDNRole"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute OtherQueue</c>.
		/// </summary>
		override public System.String OtherQueue
		{
		    get
		    {	
				if(properties.Contains("OtherQueue"))
					return (System.String)properties["OtherQueue"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["OtherQueue"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute OtherTrunk</c>.
		/// </summary>
		override public System.Int32 OtherTrunk
		{
		    get
		    {	
				if(properties.Contains("OtherTrunk"))
					return (System.Int32)properties["OtherTrunk"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["OtherTrunk"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute Place</c>.
		/// </summary>
		override public System.String Place
		{
		    get
		    {	
				if(properties.Contains("Place"))
					return (System.String)properties["Place"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["Place"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the sequence attribute PreviousConnID</c>.
		/// </summary>
		override public ConnectionId PreviousConnID
		{
		    get
		    {	
				// This is the same lazy rule, applied to PreviousConnID: Parse runs only when the
				// parser holds the name and properties lacks it.
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if(properties.Contains("PreviousConnID"))
					return (ConnectionId)properties["PreviousConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
		    }
            set 
			{
				properties["PreviousConnID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute PrivateMsgID</c>.
		/// </summary>
		override public System.Int32 PrivateMsgID
		{
		    get
		    {	
				if(properties.Contains("PrivateMsgID"))
					return (System.Int32)properties["PrivateMsgID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["PrivateMsgID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the sequence attribute Reasons</c>.
		/// </summary>
		override public KeyValueCollection Reasons
		{
		    get
		    {	
				// Reasons is decoded on demand like the other KeyValueCollection attributes. A
				// stored null entry stops the parse and is returned as null.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				if(properties.Contains("Reasons"))
					return (KeyValueCollection)properties["Reasons"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
		    }
            set 
			{
				properties["Reasons"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute RemoteDN</c>.
		/// </summary>
		override public System.String RemoteDN
		{
		    get
		    {	
				if(properties.Contains("RemoteDN"))
					return (System.String)properties["RemoteDN"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["RemoteDN"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute ReferenceID</c>.
		/// </summary>
		override public System.Int32 ReferenceID
		{
		    get
		    {	
				// No constructor stores ReferenceID, so this getter returns the NullValues default
				// for Int32 until the value is set here, through the indexer or through
				// UpdateReference. RetrieveReference tells these cases apart by checking the key
				// instead of reading this getter.
				if(properties.Contains("ReferenceID"))
					return (System.Int32)properties["ReferenceID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				// UpdateReference calls this setter, so the indexer, this property and
				// UpdateReference all write the same key.
				properties["ReferenceID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute RegistrationCode</c>.
		/// </summary>
		override public ServerRole RegistrationCode
		{
		    get
		    {	
				if(properties.Contains("RegistrationCode"))
					return (ServerRole)properties["RegistrationCode"];
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
		    }
            set 
			{
				properties["RegistrationCode"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute RouteType</c>.
		/// </summary>
		override public RouteType RouteType
		{
		    get
		    {	
				if(properties.Contains("RouteType"))
					return (RouteType)properties["RouteType"];
				return (RouteType)NullValues.GetDefault(typeof(RouteType));
		    }
            set 
			{
				properties["RouteType"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute ServerRole</c>.
		/// </summary>
		override public ServerRole ServerRole
		{
		    get
		    {	
				// This getter reads only the ServerRole key. RegistrationCode has the same enum
				// type but is a separate entry.
				if(properties.Contains("ServerRole"))
					return (ServerRole)properties["ServerRole"];
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
		    }
            set 
			{
				properties["ServerRole"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute ServerVersion</c>.
		/// </summary>
		override public System.String ServerVersion
		{
		    get
		    {	
				if(properties.Contains("ServerVersion"))
					return (System.String)properties["ServerVersion"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["ServerVersion"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute ServerXCapabilities</c>.
		/// </summary>
		override public System.String ServerXCapabilities
		{
		    get
		    {	
				if(properties.Contains("ServerXCapabilities"))
					return (System.String)properties["ServerXCapabilities"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["ServerXCapabilities"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute SessionID</c>.
		/// </summary>
		override public System.Int32 SessionID
		{
		    get
		    {	
				if(properties.Contains("SessionID"))
					return (System.Int32)properties["SessionID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["SessionID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute ThirdPartyDN</c>.
		/// </summary>
		override public System.String ThirdPartyDN
		{
		    get
		    {	
				if(properties.Contains("ThirdPartyDN"))
					return (System.String)properties["ThirdPartyDN"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["ThirdPartyDN"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute ThirdPartyDNRole</c>.
		/// </summary>
		override public DNRole ThirdPartyDNRole
		{
		    get
		    {	
				if(properties.Contains("ThirdPartyDNRole"))
					return (DNRole)properties["ThirdPartyDNRole"];
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
		    }
            set 
			{
				properties["ThirdPartyDNRole"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute ThirdPartyQueue</c>.
		/// </summary>
		override public System.String ThirdPartyQueue
		{
		    get
		    {	
				if(properties.Contains("ThirdPartyQueue"))
					return (System.String)properties["ThirdPartyQueue"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["ThirdPartyQueue"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute ThirdPartyTrunk</c>.
		/// </summary>
		override public System.Int32 ThirdPartyTrunk
		{
		    get
		    {	
				if(properties.Contains("ThirdPartyTrunk"))
					return (System.Int32)properties["ThirdPartyTrunk"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["ThirdPartyTrunk"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute ThisDN</c>.
		/// </summary>
		override public System.String ThisDN
		{
		    get
		    {	
				// ThisDN, ThisDNRole, ThisQueue and ThisTrunk are four separate keys, and the
				// class keeps no link between them. The Other* and ThirdParty* groups work the
				// same way.
				if(properties.Contains("ThisDN"))
					return (System.String)properties["ThisDN"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["ThisDN"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute ThisDNRole</c>.
		/// </summary>
		override public DNRole ThisDNRole
		{
		    get
		    {	
				if(properties.Contains("ThisDNRole"))
					return (DNRole)properties["ThisDNRole"];
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
		    }
            set 
			{
				properties["ThisDNRole"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute ThisQueue</c>.
		/// </summary>
		override public System.String ThisQueue
		{
		    get
		    {	
				if(properties.Contains("ThisQueue"))
					return (System.String)properties["ThisQueue"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["ThisQueue"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute ThisTrunk</c>.
		/// </summary>
		override public System.Int32 ThisTrunk
		{
		    get
		    {	
				if(properties.Contains("ThisTrunk"))
					return (System.Int32)properties["ThisTrunk"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["ThisTrunk"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute Timeout</c>.
		/// </summary>
		override public System.Int32 Timeout
		{
		    get
		    {	
				// Timeout is returned exactly as stored, because neither the setter nor the getter
				// applies any range check to it.
				if(properties.Contains("Timeout"))
					return (System.Int32)properties["Timeout"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["Timeout"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the sequence attribute TransferConnID</c>.
		/// </summary>
		override public ConnectionId TransferConnID
		{
		    get
		    {	
				// TransferConnID follows the same lazy rule as the other ConnectionId attributes,
				// under its own key.
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				if(properties.Contains("TransferConnID"))
					return (ConnectionId)properties["TransferConnID"];
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
		    }
            set 
			{
				properties["TransferConnID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute TransferredNetworkCallID</c>.
		/// </summary>
		override public System.Int32 TransferredNetworkCallID
		{
		    get
		    {	
				if(properties.Contains("TransferredNetworkCallID"))
					return (System.Int32)properties["TransferredNetworkCallID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["TransferredNetworkCallID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute TransferredNetworkNodeID</c>.
		/// </summary>
		override public System.Int32 TransferredNetworkNodeID
		{
		    get
		    {	
				if(properties.Contains("TransferredNetworkNodeID"))
					return (System.Int32)properties["TransferredNetworkNodeID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["TransferredNetworkNodeID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the sequence attribute TreatmentParameters</c>.
		/// </summary>
		override public KeyValueCollection TreatmentParameters
		{
		    get
		    {	
				// This is the same lazy rule, applied to TreatmentParameters. TreatmentType is a
				// plain enum key and never goes through the parser.
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				if(properties.Contains("TreatmentParameters"))
					return (KeyValueCollection)properties["TreatmentParameters"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
		    }
            set 
			{
				properties["TreatmentParameters"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute TreatmentType</c>.
		/// </summary>
		override public TreatmentType TreatmentType
		{
		    get
		    {	
				if(properties.Contains("TreatmentType"))
					return (TreatmentType)properties["TreatmentType"];
				return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
		    }
            set 
			{
				properties["TreatmentType"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the sequence attribute UserData</c>.
		/// </summary>
		override public KeyValueCollection UserData
		{
		    get
		    {	
				// UserData is the last codec-backed getter. Once a value is stored, by any path,
				// Parse("UserData") is no longer called from here.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if(properties.Contains("UserData"))
					return (KeyValueCollection)properties["UserData"];
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
		    }
            set 
			{
				properties["UserData"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute UserEvent</c>.
		/// </summary>
		override public System.Int32 UserEvent
		{
		    get
		    {	
				if(properties.Contains("UserEvent"))
					return (System.Int32)properties["UserEvent"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["UserEvent"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute XReferenceID</c>.
		/// </summary>
		override public System.Int32 XReferenceID
		{
		    get
		    {	
				if(properties.Contains("XReferenceID"))
					return (System.Int32)properties["XReferenceID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
		    }
            set 
			{
				properties["XReferenceID"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute CallUuid</c>.
		/// </summary>
		override public System.String CallUuid
		{
		    get
		    {	
				// CallUuid and the other four Uuid attributes are plain strings, and no format is
				// checked when they are set or read.
				if(properties.Contains("CallUuid"))
					return (System.String)properties["CallUuid"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["CallUuid"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute NewCallUuid</c>.
		/// </summary>
		override public System.String NewCallUuid
		{
		    get
		    {	
				if(properties.Contains("NewCallUuid"))
					return (System.String)properties["NewCallUuid"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["NewCallUuid"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute OriginalCallUuid</c>.
		/// </summary>
		override public System.String OriginalCallUuid
		{
		    get
		    {	
				if(properties.Contains("OriginalCallUuid"))
					return (System.String)properties["OriginalCallUuid"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["OriginalCallUuid"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute PartyUuid</c>.
		/// </summary>
		override public System.String PartyUuid
		{
		    get
		    {	
				if(properties.Contains("PartyUuid"))
					return (System.String)properties["PartyUuid"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["PartyUuid"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute RefCallUuid</c>.
		/// </summary>
		override public System.String RefCallUuid
		{
		    get
		    {	
				if(properties.Contains("RefCallUuid"))
					return (System.String)properties["RefCallUuid"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["RefCallUuid"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute Reliability</c>.
		/// </summary>
		override public Reliability Reliability
		{
		    get
		    {	
				if(properties.Contains("Reliability"))
					return (Reliability)properties["Reliability"];
				return (Reliability)NullValues.GetDefault(typeof(Reliability));
		    }
            set 
			{
				properties["Reliability"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute ServerStartTime</c>.
		/// </summary>
		override public System.Int64 ServerStartTime
		{
		    get
		    {	
				if(properties.Contains("ServerStartTime"))
					return (System.Int64)properties["ServerStartTime"];
				return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
		    }
            set 
			{
				properties["ServerStartTime"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the integer attribute EventSequenceNumber</c>.
		/// </summary>
		override public System.Int64 EventSequenceNumber
		{
		    get
		    {	
				// EventSequenceNumber is stored and returned as Int64, matching its Int64
				// registration in attrsInfo.
				if(properties.Contains("EventSequenceNumber"))
					return (System.Int64)properties["EventSequenceNumber"];
				return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
		    }
            set 
			{
				properties["EventSequenceNumber"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute MediaType</c>.
		/// </summary>
		override public MediaType MediaType
		{
		    get
		    {	
				if(properties.Contains("MediaType"))
					return (MediaType)properties["MediaType"];
				return (MediaType)NullValues.GetDefault(typeof(MediaType));
		    }
            set 
			{
				properties["MediaType"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute LocalCallType</c>.
		/// </summary>
		override public CallType LocalCallType
		{
		    get
		    {	
				// This getter returns the CallType value stored under LocalCallType. Setting
				// CallType changes neither LocalCallType nor PropagatedCallType.
				if(properties.Contains("LocalCallType"))
					return (CallType)properties["LocalCallType"];
				return (CallType)NullValues.GetDefault(typeof(CallType));
		    }
            set 
			{
				properties["LocalCallType"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the enum attribute PropagatedCallType</c>.
		/// </summary>
		override public CallType PropagatedCallType
		{
		    get
		    {	
				if(properties.Contains("PropagatedCallType"))
					return (CallType)properties["PropagatedCallType"];
				return (CallType)NullValues.GetDefault(typeof(CallType));
		    }
            set 
			{
				properties["PropagatedCallType"] = value;

		 	}
		}

		/// <summary>
		/// Gets or sets <c>the string attribute SubscriptionID</c>.
		/// </summary>
		override public System.String SubscriptionID
		{
		    get
		    {	
				if(properties.Contains("SubscriptionID"))
					return (System.String)properties["SubscriptionID"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
		    }
            set 
			{
				properties["SubscriptionID"] = value;

		 	}
		}
		
		#endregion


		#region CallHistory Members

		/// <summary>
		/// Gets or sets <c>CallHistoryInfo</c>.
		/// </summary>
		override public CallHistoryInfo CallHistory
		{
		    get
		    {	
				// CallHistory reads only properties. Because the indexer setter has no branch for
				// this name, this["CallHistory"] = x stores nothing, while this property's setter
				// does.
				if(properties.Contains("CallHistory"))
					return (CallHistoryInfo)properties["CallHistory"];
				return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
		    }
            set 
			{
				properties["CallHistory"] = value;

		 	}
		}
		
		#endregion


		#region Time Members

		/// <summary>
		/// Gets or sets <c>TimeStamp</c>.
		/// </summary>
        override public TimeStamp Time
		{
		    get
		    {	
				// Time is filled by either constructor that takes it, or by this setter. As with
				// CallHistory, the indexer setter has no branch for Time.
				if(properties.Contains("Time"))
					return (TimeStamp)properties["Time"];
				return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
		    }
            set 
			{
				properties["Time"] = value;

		 	}
		}
		
		#endregion

		#region IDataSupport Members

		/// <summary>
		/// Returns underlying container with data supplied by user
		/// </summary>    
		public IDictionary Properties
        {
		    get
		    { 		
				// Returns the dictionary itself. Entries added or removed through it are seen by
				// every getter, the indexer and Contains, and they skip the casts that the indexer
				// setter applies.
				return properties;				
            }
		}

		/// <summary>
		/// Returns underlying container for attributes of this class (should supplied in constructor of derived class)
		/// </summary>    
		public IDictionary AttrsInfo
        {
		    get
		    { 		
				// Returns the shared static table, so every instance of this class returns the
				// same object.
				return attrsInfo;				
            }
		}

		#endregion

		#region IEndpointSupport Members

		/// <summary>
		/// Sets the user endpoint, 
		/// </summary>    
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				// The getter reads the inherited Endpoint property, while the setter assigns the
				// inherited end_point field directly. Because this is an explicit interface
				// implementation, both are reachable only through an IEndpointSupport reference.
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}

		#endregion


		/// <summary>
		/// Internal only
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			// Stores the argument in the inherited protocolDescr field without any checks.
			protocolDescr = pd;
		}


		/// <summary>
		/// There is an internal and compatibility method only
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			// Overwrites the inherited protId field with the given number without validating it.
			protId = prot_id;
		}


		#region Custom Packagers Members

		/// <summary>
		/// The user packager are not for retrieve only
		/// </summary>
        public IList CustomPackagers
		{
			get
			{
				// Returns the packagers field itself, typed as IList.
				return packagers;
			}
		}

		private ArrayList packagers;

		#endregion

		/// <summary>
		/// Used for internal purpose only
		/// </summary>
		/// <returns>The value of ReferenceID</returns>
		public object RetrieveReference()
		{
			// Checks the key directly instead of reading ReferenceID, because that getter returns
			// a NullValues default for an absent key, which a caller could not tell apart from a
			// real value. Null here means no ReferenceID is stored in properties. The lazy parser
			// is not asked.
			if (!properties.Contains("ReferenceID"))
			{ 
				return null;
			}
			// The Int32 from the getter is boxed into the object result.
			return ReferenceID; 
		}

		/// <summary>
		/// Used for internal purpose only
		/// </summary>
		/// <param name="reference">A value of the attribute</param>
		public void UpdateReference(object reference)
		{
			// A null argument leaves any existing ReferenceID untouched, so passing back the null
			// that RetrieveReference returned does nothing.
			if(reference == null)
			{
				return;
			}
			// Unboxes to int. A boxed Int32 works, while a boxed long or a string throws
			// InvalidCastException before anything is stored.
			ReferenceID = (int) reference;
		}

		/// <summary>
		/// Provides access to the message attribute by its name 
		/// </summary>   
		public override object this[string name]
		{
			get
			{
				// Stored entries take priority, so a value set by a constructor, a setter or an
				// earlier parse is returned without touching the parser.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				// Unlike the typed getters, this path asks the lazy parser about any name, not
				// only the ten codec-backed attributes.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// HybridDictionary returns null for a missing key. A name that is neither stored
				// nor produced by Parse therefore yields null here, with no exception and no
				// NullValues default. For example, when neither properties nor the parser holds
				// CallID, this["CallID"] is null, while the CallID property returns the default.
				return properties[name];
			}
			set
			{
				// Names are matched one at a time with string.Compare, which is case-sensitive, so
				// "accessnumber" matches no branch. Each branch casts value to the attribute's
				// type before storing it, so a value of the wrong type throws InvalidCastException
				// and leaves properties unchanged.
				if (string.Compare(name, "AccessNumber") == 0) 
				{
					// A string cast accepts null, so assigning null stores a null entry, which the
					// AccessNumber getter then returns.
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "AddressInfoStatus") == 0) 
				{
					// Unboxing to Int32 needs a boxed Int32: this["AddressInfoStatus"] = 5 works,
					// 5L throws InvalidCastException, and null throws NullReferenceException.
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "AddressInfoType") == 0) 
				{
					// Enum branches unbox value to the enum type, so a null value throws and
					// nothing is stored.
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
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "AgentWorkMode") == 0) 
				{
					properties[name] = (AgentWorkMode)value;
					return;
				}

				if (string.Compare(name, "ANI") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "ApplicationName") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "CallID") == 0) 
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "CallInfoType") == 0) 
				{
					properties[name] = (CallInfoType)value;
					return;
				}

				if (string.Compare(name, "CallState") == 0) 
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "CallType") == 0) 
				{
					properties[name] = (CallType)value;
					return;
				}

				if (string.Compare(name, "Capabilities") == 0) 
				{
					// Writing Capabilities through the indexer stops the lazy parser from being
					// asked for it, just as the typed setter does.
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
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "CollectedDigits") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "ConnID") == 0) 
				{
					// Assigning an object of any type other than ConnectionId throws
					// InvalidCastException before anything is stored.
					properties[name] = (ConnectionId)value;
					return;
				}

				if (string.Compare(name, "CustomerID") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "DNIS") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "ErrorCode") == 0) 
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "ErrorMessage") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				// Extensions, Reasons, TreatmentParameters and UserData use KeyValueCollection
				// branches.
				if (string.Compare(name, "Extensions") == 0) 
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}

				if (string.Compare(name, "FileHandle") == 0) 
				{
					properties[name] = (System.Int32)value;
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
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "LastCollectedDigit") == 0) 
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "LastTransferConnID") == 0) 
				{
					properties[name] = (ConnectionId)value;
					return;
				}

				if (string.Compare(name, "Location") == 0) 
				{
					properties[name] = (System.String)value;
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

				// NetworkCallID needs a boxed Int64 here, so an int such as 7 throws and 7L works.
				if (string.Compare(name, "NetworkCallID") == 0) 
				{
					properties[name] = (System.Int64)value;
					return;
				}

				if (string.Compare(name, "NetworkCallState") == 0) 
				{
					properties[name] = (NetworkCallState)value;
					return;
				}

				if (string.Compare(name, "NetworkDestDN") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "NetworkDestState") == 0) 
				{
					properties[name] = (NetworkDestState)value;
					return;
				}

				if (string.Compare(name, "NetworkNodeID") == 0) 
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "NetworkOrigDN") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "NetworkPartyRole") == 0) 
				{
					properties[name] = (NetworkPartyRole)value;
					return;
				}

				if (string.Compare(name, "OtherDN") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "OtherDNRole") == 0) 
				{
					properties[name] = (DNRole)value;
					return;
				}

				if (string.Compare(name, "OtherQueue") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "OtherTrunk") == 0) 
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "Place") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "PreviousConnID") == 0) 
				{
					properties[name] = (ConnectionId)value;
					return;
				}

				if (string.Compare(name, "PrivateMsgID") == 0) 
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "Reasons") == 0) 
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}

				if (string.Compare(name, "RemoteDN") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				// An indexer write to ReferenceID takes this branch. UpdateReference goes through
				// the typed property instead, and both end in the same key.
				if (string.Compare(name, "ReferenceID") == 0) 
				{
					properties[name] = (System.Int32)value;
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
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "ServerXCapabilities") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "SessionID") == 0) 
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "ThirdPartyDN") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "ThirdPartyDNRole") == 0) 
				{
					properties[name] = (DNRole)value;
					return;
				}

				if (string.Compare(name, "ThirdPartyQueue") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "ThirdPartyTrunk") == 0) 
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "ThisDN") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "ThisDNRole") == 0) 
				{
					properties[name] = (DNRole)value;
					return;
				}

				if (string.Compare(name, "ThisQueue") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "ThisTrunk") == 0) 
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "Timeout") == 0) 
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "TransferConnID") == 0) 
				{
					properties[name] = (ConnectionId)value;
					return;
				}

				if (string.Compare(name, "TransferredNetworkCallID") == 0) 
				{
					// Unlike NetworkCallID, TransferredNetworkCallID needs a boxed Int32, so 7
					// works here and 7L throws.
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "TransferredNetworkNodeID") == 0) 
				{
					properties[name] = (System.Int32)value;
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
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "XReferenceID") == 0) 
				{
					properties[name] = (System.Int32)value;
					return;
				}

				if (string.Compare(name, "CallUuid") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "NewCallUuid") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "OriginalCallUuid") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "PartyUuid") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "RefCallUuid") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}

				if (string.Compare(name, "Reliability") == 0) 
				{
					properties[name] = (Reliability)value;
					return;
				}

				if (string.Compare(name, "ServerStartTime") == 0) 
				{
					// ServerStartTime and EventSequenceNumber both need a boxed Int64.
					properties[name] = (System.Int64)value;
					return;
				}

				if (string.Compare(name, "EventSequenceNumber") == 0) 
				{
					properties[name] = (System.Int64)value;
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

				// SubscriptionID is the last branch. Any other name, including CallHistory and
				// Time, matches no branch, and the assignment returns without storing anything or
				// reporting it.
				if (string.Compare(name, "SubscriptionID") == 0) 
				{
					properties[name] = (System.String)value;
					return;
				}
			}
		}

		/// <summary>
		/// Provides the user with the ability to know if the attribute is contained in the message without causing an exception to be thrown
		/// </summary>
		/// <param name="name">Attribute's name</param>       
        public override bool Contains(string name)
		{
			// Answers without decoding anything. A name the parser holds counts as contained even
			// before Parse runs, and a stored key counts even when its value is null. Because the
			// full constructor stores every key it takes, this returns true for all of those names
			// on an object built that way.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

			public override string ToString(bool hide, bool truncate)
		{
            // Passes this object and both flags unchanged to ToStringHelper, which builds the
            // text. This class adds nothing of its own.
            return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}

	}
}
