/*
 * Holds one access-number-canceled T-Server event as a bag of attribute values keyed by name, with
 * typed overrides, a string indexer and shared lookup metadata on top of that bag. Each typed
 * getter reads the per-instance properties dictionary and falls back to NullValues.GetDefault for
 * the property's type when the name is absent. Ten getters for codec-backed attributes first ask
 * the CodecLazyParser, built in the instance constructor, to parse their value on demand. The
 * static attrsInfo table is filled once by the static constructor and shared by all instances; it
 * records each attribute's type and, where one applies, its codec. The reference, endpoint,
 * protocol-id and description members let callers read and patch the instance after construction.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	#region Class EventReqGetAccessNumberCanceledData

	/// <summary>
	/// This event informs a T-Server client about a previously requested access number being canceled.
	/// </summary>
	[Serializable]
	internal sealed class EventReqGetAccessNumberCanceledData
	:
		EventReqGetAccessNumberCanceled,
		Torravan.Platform.Commons.Protocols.Internal.IDataSupport,
		Torravan.Platform.Commons.Protocols.IEndpointSupport,
		Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport,
		Torravan.Platform.Commons.Protocols.IUpdatableProtocolId,
		Torravan.Platform.Commons.Protocols.IReferenceable
	{
		#region IDataSupport Members

		/// <summary>
		/// Shared by all instances and written only in the static constructor. It maps each
		/// property name to an AttributeInfo carrying the value type and a name string;
		/// CodecAttributeInfo entries also name the codec used for that value. AttrsInfo hands out
		/// this same table, so a change made through it is seen by every instance.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Created in the instance constructor with this instance passed in, and never replaced
		/// because the field is readonly. Getters and the indexer ask it HasAttribute and call
		/// Parse when a value is still absent from properties. After Parse they look in properties
		/// again, so a parsed value is expected to land there; if it does not, the NullValues
		/// default is returned.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

		private System.Collections.ArrayList packagers;

		/// <summary>
		/// Returns the same parser instance the getters and the indexer use, not a new one.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		/// <summary>
		/// Delegates to TServerEnumDescription, so the enum text comes from that table and not from
		/// anything stored on this instance; val is the raw integer of an enumType member.
		/// </summary>
		public string GetEnumDescription(System.Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}
		#endregion

		/// <summary>
		/// Backing store for every attribute value, keyed by the exact, case-sensitive property
		/// name. A key that is present counts as set even when its value is null, which is why
		/// getters test Contains rather than comparing with null. HybridDictionary starts as a
		/// small list and switches to a hash table as entries grow.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Creates an empty event: properties holds no keys, so each typed getter returns either a
		/// lazily parsed value or its NullValues default until something is set. The other
		/// constructors chain here so that the lazy parser exists before they store anything.
		/// </summary>
		public EventReqGetAccessNumberCanceledData()
			: base()
		{
			// Must run before any getter touches lazyParser; the readonly field can only be
			// assigned in a constructor, hence the chaining from the others.
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		//
		// Full constructor
		//
		public EventReqGetAccessNumberCanceledData(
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
			TimeStamp time)

		:
			this()
		{
			// Writes every argument into properties, including null strings and collections. After
			// this constructor Contains is true for each of these names, and getters return the
			// stored value, null included, instead of the NullValues default. ReferenceID is the
			// one attrsInfo name this constructor leaves unset, so RetrieveReference returns null
			// until ReferenceID is assigned. Keys here must match the getter names exactly; a
			// misspelt key would store a value that no typed getter reads.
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
			// ConnID goes straight into properties here, so its getter later skips the lazy parser
			// on this instance; the same holds for every codec-backed argument below.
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
			// networkCallID is a long, unlike the int NetworkNodeID beside it; the getter and the
			// indexer setter both unbox it as long.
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
			// RegistrationCode is typed ServerRole, the same enum as the ServerRole property, but
			// is stored under its own key.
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
			// XReferenceID is a separate key from ReferenceID; storing it here has no effect on
			// RetrieveReference.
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
			// CallHistory and Time have no branch in the indexer setter, so the constructors and
			// their typed setters are how they get stored through this class's members.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
			}

		/// <summary>
		/// Runs once, before the first instance is created or a static member is used, and fills
		/// attrsInfo; no other shown code writes to the table. Entries follow the full
		/// constructor's parameter order, with ReferenceID added between RemoteDN and
		/// RegistrationCode.
		/// </summary>
		static EventReqGetAccessNumberCanceledData()
		{

			#region Init AttributeObjectTypes

			// Filling finishes inside the static constructor, before any instance can read the
			// table through AttrsInfo.
			attrsInfo = new Hashtable();
			// Plain AttributeInfo entries like this one describe values that the getters read
			// straight from properties, with no lazy parsing.
			attrsInfo["AccessNumber"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false);
			attrsInfo["CallID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
			// CodecAttributeInfo entries name the codec as a generic argument. The ten names
			// registered this way are exactly the ones whose getters call lazyParser before
			// reading properties; EventMask values go through EventMaskCodec.
			attrsInfo["Capabilities"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnectionId values use ConnectionIdCodec; the same codec serves
			// FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID.
			attrsInfo["ConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			// KeyValueCollection values use KeyValueCodec, as do Reasons, TreatmentParameters and
			// UserData.
			attrsInfo["Extensions"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			attrsInfo["NetworkCallID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID has metadata, a typed property and an indexer branch but no
			// full-constructor parameter; it is the value that RetrieveReference and
			// UpdateReference read and write.
			attrsInfo["ReferenceID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["RegistrationCode"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			attrsInfo["TransferredNetworkCallID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new Torravan.Platform.Commons.Protocols.Internal.CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
			attrsInfo["ServerStartTime"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
			attrsInfo["LocalCallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time use a shorter AttributeInfo constructor form with two flags
			// instead of four, unlike every other entry in the table.
			attrsInfo["CallHistory"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new Torravan.Platform.Commons.Protocols.Internal.AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
			#endregion
		}

		/// <summary>
		/// Creates an event that carries only Time. Every other getter returns its lazily parsed
		/// value or NullValues default, and Contains is true just for Time plus whatever names the
		/// parser reports.
		/// </summary>
		public EventReqGetAccessNumberCanceledData(
			TimeStamp time)
		:
			this()
		{
			properties["Time"] = time;
			}

		#region Properties
		/// <summary>
		/// Pattern shared by the non-codec getters: return the stored value when the key exists,
		/// else the NullValues default for the type. A stored null string is returned as null and
		/// is not replaced by the default.
		/// </summary>
		public override string AccessNumber
		{
			get
			{
				if (properties.Contains("AccessNumber"))
					return (string)properties["AccessNumber"];

				// Reached only when AccessNumber was never stored; the default is not written
				// back, so Contains stays false afterwards.
				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			// The setter stores without any check, so assigning null leaves the key present and
			// later reads return null.
			set { properties["AccessNumber"] = value;}
		}
		/// <summary>
		/// Unboxing in the getter needs the stored object to be exactly a boxed int. Values stored
		/// through this setter or the indexer always are, but a raw write to Properties of, say, a
		/// boxed 5L makes this getter throw InvalidCastException.
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
				if (properties.Contains("AddressInfoStatus"))
					return (int)properties["AddressInfoStatus"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["AddressInfoStatus"] = value;}
		}
		public override AddressInfoType AddressInfoType
		{
			get
			{
				if (properties.Contains("AddressInfoType"))
					return (AddressInfoType)properties["AddressInfoType"];

				return (AddressInfoType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(AddressInfoType));
			}
			set { properties["AddressInfoType"] = value;}
		}
		public override AddressType AddressType
		{
			get
			{
				if (properties.Contains("AddressType"))
					return (AddressType)properties["AddressType"];

				return (AddressType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(AddressType));
			}
			set { properties["AddressType"] = value;}
		}
		public override string AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
					return (string)properties["AgentID"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["AgentID"] = value;}
		}
		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				if (properties.Contains("AgentWorkMode"))
					return (AgentWorkMode)properties["AgentWorkMode"];

				return (AgentWorkMode)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set { properties["AgentWorkMode"] = value;}
		}
		public override string ANI
		{
			get
			{
				if (properties.Contains("ANI"))
					return (string)properties["ANI"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["ANI"] = value;}
		}
		public override string ApplicationName
		{
			get
			{
				if (properties.Contains("ApplicationName"))
					return (string)properties["ApplicationName"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["ApplicationName"] = value;}
		}
		/// <summary>
		/// Example: when CallID was never stored, this returns the NullValues int default; after
		/// CallID = 42, properties holds a boxed 42 and the next read unboxes 42.
		/// </summary>
		public override int CallID
		{
			get
			{
				if (properties.Contains("CallID"))
					return (int)properties["CallID"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["CallID"] = value;}
		}
		public override CallInfoType CallInfoType
		{
			get
			{
				if (properties.Contains("CallInfoType"))
					return (CallInfoType)properties["CallInfoType"];

				return (CallInfoType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallInfoType));
			}
			set { properties["CallInfoType"] = value;}
		}
		/// <summary>
		/// CallState is a plain int here, not an enum, so the indexer setter casts it with (int)
		/// like CallID.
		/// </summary>
		public override int CallState
		{
			get
			{
				if (properties.Contains("CallState"))
					return (int)properties["CallState"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["CallState"] = value;}
		}
		public override CallType CallType
		{
			get
			{
				if (properties.Contains("CallType"))
					return (CallType)properties["CallType"];

				return (CallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType));
			}
			set { properties["CallType"] = value;}
		}
		/// <summary>
		/// One of the ten lazily parsed getters. Trace for an event whose parser reports
		/// Capabilities: the first read finds HasAttribute true and the key absent, calls Parse,
		/// then finds the key and returns it. A second read skips Parse because the key is now
		/// present.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
				// The Contains test keeps a value already stored, whether through the setter, a
				// constructor or an earlier Parse, from being parsed again and overwritten by the
				// decoded one.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					lazyParser.Parse("Capabilities");
				}
				if (properties.Contains("Capabilities"))
					return (EventMask)properties["Capabilities"];

				// Reached when the parser has no Capabilities, or when Parse did not add the key.
				return (EventMask)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(EventMask));
			}
			// Assigning here puts the key into properties, so later reads return this value and
			// never parse the one the parser holds.
			set { properties["Capabilities"] = value;}
		}
		public override Cause Cause
		{
			get
			{
				if (properties.Contains("Cause"))
					return (Cause)properties["Cause"];

				return (Cause)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Cause));
			}
			set { properties["Cause"] = value;}
		}
		public override int ClientID
		{
			get
			{
				if (properties.Contains("ClientID"))
					return (int)properties["ClientID"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["ClientID"] = value;}
		}
		public override string CollectedDigits
		{
			get
			{
				if (properties.Contains("CollectedDigits"))
					return (string)properties["CollectedDigits"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["CollectedDigits"] = value;}
		}
		/// <summary>
		/// Same lazy pattern with ConnectionIdCodec: decoding happens on the first read through
		/// this getter rather than at construction.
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
					return (ConnectionId)properties["ConnID"];

				return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["ConnID"] = value;}
		}
		public override string CustomerID
		{
			get
			{
				if (properties.Contains("CustomerID"))
					return (string)properties["CustomerID"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["CustomerID"] = value;}
		}
		public override string DNIS
		{
			get
			{
				if (properties.Contains("DNIS"))
					return (string)properties["DNIS"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["DNIS"] = value;}
		}
		public override int ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
					return (int)properties["ErrorCode"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["ErrorCode"] = value;}
		}
		public override string ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
					return (string)properties["ErrorMessage"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["ErrorMessage"] = value;}
		}
		/// <summary>
		/// Lazy like Capabilities; KeyValueCodec decodes the collection on first read when no
		/// Extensions key is stored.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			get
			{
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extensions"];

				return (Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["Extensions"] = value;}
		}
		public override int FileHandle
		{
			get
			{
				if (properties.Contains("FileHandle"))
					return (int)properties["FileHandle"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["FileHandle"] = value;}
		}
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				if (properties.Contains("FirstTransferConnID"))
					return (ConnectionId)properties["FirstTransferConnID"];

				return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["FirstTransferConnID"] = value;}
		}
		public override ForwardMode ForwardMode
		{
			get
			{
				if (properties.Contains("ForwardMode"))
					return (ForwardMode)properties["ForwardMode"];

				return (ForwardMode)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ForwardMode));
			}
			set { properties["ForwardMode"] = value;}
		}
		public override string HomeLocation
		{
			get
			{
				if (properties.Contains("HomeLocation"))
					return (string)properties["HomeLocation"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["HomeLocation"] = value;}
		}
		public override int LastCollectedDigit
		{
			get
			{
				if (properties.Contains("LastCollectedDigit"))
					return (int)properties["LastCollectedDigit"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["LastCollectedDigit"] = value;}
		}
		public override ConnectionId LastTransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if (properties.Contains("LastTransferConnID"))
					return (ConnectionId)properties["LastTransferConnID"];

				return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["LastTransferConnID"] = value;}
		}
		public override string Location
		{
			get
			{
				if (properties.Contains("Location"))
					return (string)properties["Location"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["Location"] = value;}
		}
		public override LocationInfoType LocationInfoType
		{
			get
			{
				if (properties.Contains("LocationInfoType"))
					return (LocationInfoType)properties["LocationInfoType"];

				return (LocationInfoType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(LocationInfoType));
			}
			set { properties["LocationInfoType"] = value;}
		}
		public override MakeCallType MakeCallType
		{
			get
			{
				if (properties.Contains("MakeCallType"))
					return (MakeCallType)properties["MakeCallType"];

				return (MakeCallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(MakeCallType));
			}
			set { properties["MakeCallType"] = value;}
		}
		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if (properties.Contains("MonitorNextCallType"))
					return (MonitorNextCallType)properties["MonitorNextCallType"];

				return (MonitorNextCallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set { properties["MonitorNextCallType"] = value;}
		}
		/// <summary>
		/// Backed by a long, so the indexer setter casts with (long): this["NetworkCallID"] = 5
		/// passes a boxed int and throws InvalidCastException, while 5L is stored.
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				if (properties.Contains("NetworkCallID"))
					return (long)properties["NetworkCallID"];

				return (long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
			}
			set { properties["NetworkCallID"] = value;}
		}
		public override NetworkCallState NetworkCallState
		{
			get
			{
				if (properties.Contains("NetworkCallState"))
					return (NetworkCallState)properties["NetworkCallState"];

				return (NetworkCallState)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkCallState));
			}
			set { properties["NetworkCallState"] = value;}
		}
		public override string NetworkDestDN
		{
			get
			{
				if (properties.Contains("NetworkDestDN"))
					return (string)properties["NetworkDestDN"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["NetworkDestDN"] = value;}
		}
		public override NetworkDestState NetworkDestState
		{
			get
			{
				if (properties.Contains("NetworkDestState"))
					return (NetworkDestState)properties["NetworkDestState"];

				return (NetworkDestState)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkDestState));
			}
			set { properties["NetworkDestState"] = value;}
		}
		public override int NetworkNodeID
		{
			get
			{
				if (properties.Contains("NetworkNodeID"))
					return (int)properties["NetworkNodeID"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["NetworkNodeID"] = value;}
		}
		public override string NetworkOrigDN
		{
			get
			{
				if (properties.Contains("NetworkOrigDN"))
					return (string)properties["NetworkOrigDN"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["NetworkOrigDN"] = value;}
		}
		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if (properties.Contains("NetworkPartyRole"))
					return (NetworkPartyRole)properties["NetworkPartyRole"];

				return (NetworkPartyRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set { properties["NetworkPartyRole"] = value;}
		}
		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
					return (string)properties["OtherDN"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["OtherDN"] = value;}
		}
		public override DNRole OtherDNRole
		{
			get
			{
				if (properties.Contains("OtherDNRole"))
					return (DNRole)properties["OtherDNRole"];

				return (DNRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole));
			}
			set { properties["OtherDNRole"] = value;}
		}
		public override string OtherQueue
		{
			get
			{
				if (properties.Contains("OtherQueue"))
					return (string)properties["OtherQueue"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["OtherQueue"] = value;}
		}
		public override int OtherTrunk
		{
			get
			{
				if (properties.Contains("OtherTrunk"))
					return (int)properties["OtherTrunk"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["OtherTrunk"] = value;}
		}
		public override string Place
		{
			get
			{
				if (properties.Contains("Place"))
					return (string)properties["Place"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["Place"] = value;}
		}
		public override ConnectionId PreviousConnID
		{
			get
			{
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if (properties.Contains("PreviousConnID"))
					return (ConnectionId)properties["PreviousConnID"];

				return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["PreviousConnID"] = value;}
		}
		public override int PrivateMsgID
		{
			get
			{
				if (properties.Contains("PrivateMsgID"))
					return (int)properties["PrivateMsgID"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["PrivateMsgID"] = value;}
		}
		/// <summary>
		/// KeyValueCodec-backed lazy getter; a Reasons value set by the full constructor, even
		/// null, stops parsing of Reasons on this instance.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get
			{
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Reasons"];

				return (Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["Reasons"] = value;}
		}
		public override string RemoteDN
		{
			get
			{
				if (properties.Contains("RemoteDN"))
					return (string)properties["RemoteDN"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["RemoteDN"] = value;}
		}
		/// <summary>
		/// Read by RetrieveReference and written by UpdateReference. The full constructor does not
		/// set it, so it stays absent, reading as the NullValues int default, until
		/// UpdateReference, this setter or the indexer assigns it.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
					return (int)properties["ReferenceID"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["ReferenceID"] = value;}
		}
		/// <summary>
		/// Shares the ServerRole type with the ServerRole property below, but reads and writes its
		/// own key.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				if (properties.Contains("RegistrationCode"))
					return (ServerRole)properties["RegistrationCode"];

				return (ServerRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ServerRole));
			}
			set { properties["RegistrationCode"] = value;}
		}
		public override RouteType RouteType
		{
			get
			{
				if (properties.Contains("RouteType"))
					return (RouteType)properties["RouteType"];

				return (RouteType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(RouteType));
			}
			set { properties["RouteType"] = value;}
		}
		public override ServerRole ServerRole
		{
			get
			{
				if (properties.Contains("ServerRole"))
					return (ServerRole)properties["ServerRole"];

				return (ServerRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ServerRole));
			}
			set { properties["ServerRole"] = value;}
		}
		public override string ServerVersion
		{
			get
			{
				if (properties.Contains("ServerVersion"))
					return (string)properties["ServerVersion"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["ServerVersion"] = value;}
		}
		public override string ServerXCapabilities
		{
			get
			{
				if (properties.Contains("ServerXCapabilities"))
					return (string)properties["ServerXCapabilities"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["ServerXCapabilities"] = value;}
		}
		public override int SessionID
		{
			get
			{
				if (properties.Contains("SessionID"))
					return (int)properties["SessionID"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["SessionID"] = value;}
		}
		public override string ThirdPartyDN
		{
			get
			{
				if (properties.Contains("ThirdPartyDN"))
					return (string)properties["ThirdPartyDN"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["ThirdPartyDN"] = value;}
		}
		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if (properties.Contains("ThirdPartyDNRole"))
					return (DNRole)properties["ThirdPartyDNRole"];

				return (DNRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole));
			}
			set { properties["ThirdPartyDNRole"] = value;}
		}
		public override string ThirdPartyQueue
		{
			get
			{
				if (properties.Contains("ThirdPartyQueue"))
					return (string)properties["ThirdPartyQueue"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["ThirdPartyQueue"] = value;}
		}
		/// <summary>
		/// Trunk values here and in OtherTrunk and ThisTrunk are plain ints, stored and unboxed as
		/// int with no range check in this class.
		/// </summary>
		public override int ThirdPartyTrunk
		{
			get
			{
				if (properties.Contains("ThirdPartyTrunk"))
					return (int)properties["ThirdPartyTrunk"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["ThirdPartyTrunk"] = value;}
		}
		public override string ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
					return (string)properties["ThisDN"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["ThisDN"] = value;}
		}
		public override DNRole ThisDNRole
		{
			get
			{
				if (properties.Contains("ThisDNRole"))
					return (DNRole)properties["ThisDNRole"];

				return (DNRole)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole));
			}
			set { properties["ThisDNRole"] = value;}
		}
		public override string ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue"))
					return (string)properties["ThisQueue"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["ThisQueue"] = value;}
		}
		public override int ThisTrunk
		{
			get
			{
				if (properties.Contains("ThisTrunk"))
					return (int)properties["ThisTrunk"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["ThisTrunk"] = value;}
		}
		public override int Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
					return (int)properties["Timeout"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["Timeout"] = value;}
		}
		/// <summary>
		/// Last of the four ConnectionId getters that parse lazily; like FirstTransferConnID,
		/// LastTransferConnID and PreviousConnID, it decodes only when its key is absent.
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
					return (ConnectionId)properties["TransferConnID"];

				return (ConnectionId)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
			}
			set { properties["TransferConnID"] = value;}
		}
		public override int TransferredNetworkCallID
		{
			get
			{
				if (properties.Contains("TransferredNetworkCallID"))
					return (int)properties["TransferredNetworkCallID"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["TransferredNetworkCallID"] = value;}
		}
		public override int TransferredNetworkNodeID
		{
			get
			{
				if (properties.Contains("TransferredNetworkNodeID"))
					return (int)properties["TransferredNetworkNodeID"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["TransferredNetworkNodeID"] = value;}
		}
		public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{
			get
			{
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				if (properties.Contains("TreatmentParameters"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["TreatmentParameters"];

				return (Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["TreatmentParameters"] = value;}
		}
		public override TreatmentType TreatmentType
		{
			get
			{
				if (properties.Contains("TreatmentType"))
					return (TreatmentType)properties["TreatmentType"];

				return (TreatmentType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(TreatmentType));
			}
			set { properties["TreatmentType"] = value;}
		}
		/// <summary>
		/// Lazy getter; when the parser has no UserData and none was stored, it returns the
		/// NullValues default for KeyValueCollection.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			get
			{
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["UserData"];

				return (Torravan.Platform.Commons.Collections.KeyValueCollection)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { properties["UserData"] = value;}
		}
		public override int UserEvent
		{
			get
			{
				if (properties.Contains("UserEvent"))
					return (int)properties["UserEvent"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["UserEvent"] = value;}
		}
		/// <summary>
		/// Distinct from ReferenceID; the reference methods never read or write it.
		/// </summary>
		public override int XReferenceID
		{
			get
			{
				if (properties.Contains("XReferenceID"))
					return (int)properties["XReferenceID"];

				return (int)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
			}
			set { properties["XReferenceID"] = value;}
		}
		public override string CallUuid
		{
			get
			{
				if (properties.Contains("CallUuid"))
					return (string)properties["CallUuid"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["CallUuid"] = value;}
		}
		public override string NewCallUuid
		{
			get
			{
				if (properties.Contains("NewCallUuid"))
					return (string)properties["NewCallUuid"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["NewCallUuid"] = value;}
		}
		public override string OriginalCallUuid
		{
			get
			{
				if (properties.Contains("OriginalCallUuid"))
					return (string)properties["OriginalCallUuid"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["OriginalCallUuid"] = value;}
		}
		public override string PartyUuid
		{
			get
			{
				if (properties.Contains("PartyUuid"))
					return (string)properties["PartyUuid"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["PartyUuid"] = value;}
		}
		public override string RefCallUuid
		{
			get
			{
				if (properties.Contains("RefCallUuid"))
					return (string)properties["RefCallUuid"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["RefCallUuid"] = value;}
		}
		public override Reliability Reliability
		{
			get
			{
				if (properties.Contains("Reliability"))
					return (Reliability)properties["Reliability"];

				return (Reliability)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(Reliability));
			}
			set { properties["Reliability"] = value;}
		}
		/// <summary>
		/// ServerStartTime and EventSequenceNumber are longs, so indexer writes need a boxed long,
		/// for example 10L, not 10.
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
				if (properties.Contains("ServerStartTime"))
					return (long)properties["ServerStartTime"];

				return (long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
			}
			set { properties["ServerStartTime"] = value;}
		}
		public override long EventSequenceNumber
		{
			get
			{
				if (properties.Contains("EventSequenceNumber"))
					return (long)properties["EventSequenceNumber"];

				return (long)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
			}
			set { properties["EventSequenceNumber"] = value;}
		}
		public override MediaType MediaType
		{
			get
			{
				if (properties.Contains("MediaType"))
					return (MediaType)properties["MediaType"];

				return (MediaType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(MediaType));
			}
			set { properties["MediaType"] = value;}
		}
		/// <summary>
		/// LocalCallType and PropagatedCallType use the same CallType enum as CallType but are
		/// separate keys, so setting one leaves the others unchanged.
		/// </summary>
		public override CallType LocalCallType
		{
			get
			{
				if (properties.Contains("LocalCallType"))
					return (CallType)properties["LocalCallType"];

				return (CallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType));
			}
			set { properties["LocalCallType"] = value;}
		}
		public override CallType PropagatedCallType
		{
			get
			{
				if (properties.Contains("PropagatedCallType"))
					return (CallType)properties["PropagatedCallType"];

				return (CallType)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType));
			}
			set { properties["PropagatedCallType"] = value;}
		}
		public override string SubscriptionID
		{
			get
			{
				if (properties.Contains("SubscriptionID"))
					return (string)properties["SubscriptionID"];

				return (string)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
			}
			set { properties["SubscriptionID"] = value;}
		}
		/// <summary>
		/// Assign through this setter or the full constructor: the indexer setter has no
		/// CallHistory branch and ignores the name.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if (properties.Contains("CallHistory"))
					return (CallHistoryInfo)properties["CallHistory"];

				return (CallHistoryInfo)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set { properties["CallHistory"] = value;}
		}
		/// <summary>
		/// Both constructors that take arguments store Time; the parameterless one leaves it
		/// absent, and the indexer setter has no Time branch.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				if (properties.Contains("Time"))
					return (TimeStamp)properties["Time"];

				return (TimeStamp)Torravan.Platform.Commons.Protocols.Internal.NullValues.GetDefault(typeof(TimeStamp));
			}
			set { properties["Time"] = value;}
		}

		/// <summary>
		/// Returns the live backing dictionary, not a copy. Writes through it skip the casts in the
		/// setters and indexer, so a wrongly typed value surfaces later as an InvalidCastException
		/// in the getter.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Instance accessor for the static table; every instance returns the same Hashtable.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		/// <summary>
		/// Explicit interface member: the getter goes through the base Endpoint property, while the
		/// setter writes the base end_point field directly.
		/// </summary>
		Torravan.Platform.Commons.Protocols.Endpoint Torravan.Platform.Commons.Protocols.IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			set { end_point = value; }
		}

		/// <summary>
		/// Stores pd in the base protocolDescr field as given, with no null check.
		/// </summary>
		public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
		/// Overwrites the base protId field; nothing here checks prot_id.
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
		/// Returns null when no ReferenceID key exists, so callers can tell an unset reference from
		/// a stored 0; otherwise it returns the int boxed as object. Example: after
		/// UpdateReference(7), this returns a boxed 7.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
			{
				return null;
			}
			return ReferenceID;
		}

		/// <summary>
		/// Any non-null reference must be a boxed int, since (int)reference unboxes and throws
		/// InvalidCastException for other types, such as a boxed long.
		/// </summary>
		public void UpdateReference(object reference)
		{
			// Returning early keeps any existing ReferenceID when no reference is supplied.
			if (reference == null)
			{
				return;
			}
			// Goes through the typed setter, so the ReferenceID key is created if it was absent.
			ReferenceID = (int)reference;
		}
		#endregion

		#region Indexer
		/// <summary>
		/// The getter parses any name the lazy parser reports, not just the ten codec attributes.
		/// It returns null for a name that is neither stored nor parsable, rather than a NullValues
		/// default. Example: when neither properties nor the parser has AgentID, this["AgentID"]
		/// gives null while AgentID gives the NullValues default for string.
		/// </summary>
		public override object this[string name]
		{
			get
				{
				// A stored key wins even when its value is null, so the parser is not consulted
				// again.
				if (properties.Contains(name))
					return properties[name];

				// Parse is expected to place the value into properties; the next line reads
				// whatever is there afterwards.
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);

				// HybridDictionary returns null for a missing key instead of throwing, so this
				// line also covers a name that is unknown or was not parsed.
				return properties[name];
				}
			// Matches name against each known attribute in turn and stores value cast to that
			// attribute's type. A wrongly typed value therefore throws InvalidCastException here
			// instead of later in a getter, and null for a value-typed attribute throws
			// NullReferenceException. Names with no branch, CallHistory and Time among them, are
			// ignored without error.
			set
				{
				// String.Compare without options is case-sensitive, so a lower-case name such as
				// accessnumber matches no branch.
				if (String.Compare(name, "AccessNumber") == 0)
				{ 
					// The string cast lets null through, storing a present key whose value is
					// null.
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
				// Storing here does not call the lazy parser, but the stored key still stops any
				// later lazy parse of Capabilities.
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
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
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
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (String.Compare(name, "RemoteDN") == 0)
				{ 
					properties[name] = (string)value;
					return;
				}
				// Writing ReferenceID here changes what RetrieveReference returns.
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
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (String.Compare(name, "TreatmentType") == 0)
				{ 
					properties[name] = (TreatmentType)value;
					return;
				}
				if (String.Compare(name, "UserData") == 0)
				{ 
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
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
					// SubscriptionID is the last branch; any name that gets past it leaves the
					// setter with nothing stored.
					return;
				}
				}
			}
		#endregion

		/// <summary>
		/// True when a value is stored, even a null one, or when the parser can still supply it, so
		/// this can be true before any Parse call has run.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name)
				|| lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Delegates formatting to ToStringHelper, passing the hide and truncate flags through
		/// unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
	#endregion
}
