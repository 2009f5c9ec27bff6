/*
 * Carries the attribute values of an EventDNBackInService message in a name-keyed dictionary, with
 * a typed property for each attribute layered over it. Values arrive eagerly, through the
 * constructors, setters or the string indexer, or on demand. For the ten codec-encoded attributes,
 * and for any name read through the indexer, the getter first asks this instance's CodecLazyParser
 * to parse the value into the dictionary. A static table, built once per type, records each
 * attribute's type, name and codec and is handed out through AttrsInfo. Values missing when read
 * through a typed property come back as the NullValues default for their type.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// Every override below reads or writes the properties dictionary instead of a backing field.
    /// Adding an attribute therefore means changing four places together: the full constructor, the
    /// static table, a typed property and a branch of the indexer setter.
    /// </summary>
    [Serializable]
    sealed class EventDNBackInServiceData : EventDNBackInService, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Per-type metadata keyed by attribute name. The static constructor fills it once, and all
		/// instances share it. AttrsInfo returns this same Hashtable, so a caller that writes to it
		/// changes it for every instance.
		/// </summary>
		static readonly IDictionary attrsInfo;
		/// <summary>
		/// Per-instance store of attribute values, keyed by the names in Attributes. Whether a key
		/// is present, not what its value is, decides whether a typed getter returns the stored
		/// value or the NullValues default, so a key stored with a null string reads back as null.
		/// HybridDictionary keeps a small list and switches to a hashtable as the number of entries
		/// grows.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		/// <summary>
		/// Created in the parameterless constructor. The lazy getters, the indexer getter and
		/// Contains consult it for attributes that are not yet in properties.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// Every other constructor chains here, so lazyParser is set before any attribute is
		/// stored. An instance built only this way starts with an empty properties dictionary.
		/// Plain getters return defaults until a setter runs, and codec-backed getters return
		/// defaults until the parser supplies a value.
		/// </summary>
		public EventDNBackInServiceData()
		{
			// The parser receives this instance. The getters below rely on its Parse call storing
			// decoded values into properties, because they read properties again right after
			// calling it.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores every argument under its attribute key, so all of these keys are present
		/// afterwards, even when an argument is null or zero. Getters then return the passed values
		/// rather than NullValues defaults. The lazy-parse branch in the codec-backed getters is
		/// also skipped for these keys, because properties already contains them. ReferenceID has
		/// no parameter and is not stored, so RetrieveReference returns null until it is set.
		/// </summary>
		public EventDNBackInServiceData(
			System.String accessNumber,
			System.Int32 addressInfoStatus,
			AddressInfoType addressInfoType,
			AddressType addressType,
			System.String agentID,
			AgentWorkMode agentWorkMode,
			System.String aNI,
			System.String applicationName,
			System.Int32 callID,
			CallInfoType callInfoType,
			System.Int32 callState,
			CallType callType,
			EventMask capabilities,
			Cause cause,
			System.Int32 clientID,
			System.String collectedDigits,
			ConnectionId connID,
			System.String customerID,
			System.String dNIS,
			System.Int32 errorCode,
			System.String errorMessage,
			KeyValueCollection extensions,
			System.Int32 fileHandle,
			ConnectionId firstTransferConnID,
			ForwardMode forwardMode,
			System.String homeLocation,
			System.Int32 lastCollectedDigit,
			ConnectionId lastTransferConnID,
			System.String location,
			LocationInfoType locationInfoType,
			MakeCallType makeCallType,
			MonitorNextCallType monitorNextCallType,
			System.Int64 networkCallID,
			NetworkCallState networkCallState,
			System.String networkDestDN,
			NetworkDestState networkDestState,
			System.Int32 networkNodeID,
			System.String networkOrigDN,
			NetworkPartyRole networkPartyRole,
			System.String otherDN,
			DNRole otherDNRole,
			System.String otherQueue,
			System.Int32 otherTrunk,
			System.String place,
			ConnectionId previousConnID,
			System.Int32 privateMsgID,
			KeyValueCollection reasons,
			System.String remoteDN,
			ServerRole registrationCode,
			RouteType routeType,
			ServerRole serverRole,
			System.String serverVersion,
			System.String serverXCapabilities,
			System.Int32 sessionID,
			System.String thirdPartyDN,
			DNRole thirdPartyDNRole,
			System.String thirdPartyQueue,
			System.Int32 thirdPartyTrunk,
			System.String thisDN,
			DNRole thisDNRole,
			System.String thisQueue,
			System.Int32 thisTrunk,
			System.Int32 timeout,
			ConnectionId transferConnID,
			System.Int32 transferredNetworkCallID,
			System.Int32 transferredNetworkNodeID,
			KeyValueCollection treatmentParameters,
			TreatmentType treatmentType,
			KeyValueCollection userData,
			System.Int32 userEvent,
			System.Int32 xReferenceID,
			System.String callUuid,
			System.String newCallUuid,
			System.String originalCallUuid,
			System.String partyUuid,
			System.String refCallUuid,
			Reliability reliability,
			System.Int64 serverStartTime,
			System.Int64 eventSequenceNumber,
			MediaType mediaType,
			CallType localCallType,
			CallType propagatedCallType,
			System.String subscriptionID, CallHistoryInfo callHistory, TimeStamp time
			) : this()
		{
			// Each assignment uses the dictionary indexer, which adds the key or overwrites it.
			// The typed casts of the string indexer setter do not apply here, so values go in
			// exactly as passed.
			properties[Attributes.AccessNumber] = accessNumber;
			properties[Attributes.AddressInfoStatus] = addressInfoStatus;
			properties[Attributes.AddressInfoType] = addressInfoType;
			properties[Attributes.AddressType] = addressType;
			properties[Attributes.AgentID] = agentID;
			properties[Attributes.AgentWorkMode] = agentWorkMode;
			properties[Attributes.ANI] = aNI;
			properties[Attributes.ApplicationName] = applicationName;
			properties[Attributes.CallID] = callID;
			properties[Attributes.CallInfoType] = callInfoType;
			properties[Attributes.CallState] = callState;
			properties[Attributes.CallType] = callType;
			properties[Attributes.Capabilities] = capabilities;
			properties[Attributes.Cause]      = cause;
			properties[Attributes.ClientID]   = clientID;
			properties[Attributes.CollectedDigits] = collectedDigits;
			properties[Attributes.ConnID] = connID;
			properties[Attributes.CustomerID] = customerID;
			properties[Attributes.DNIS] = dNIS;
			properties[Attributes.ErrorCode] = errorCode;
			properties[Attributes.ErrorMessage] = errorMessage;
			properties[Attributes.Extensions] = extensions;
			properties[Attributes.FileHandle] = fileHandle;
			properties[Attributes.FirstTransferConnID] = firstTransferConnID;
			properties[Attributes.ForwardMode] = forwardMode;
			properties[Attributes.HomeLocation] = homeLocation;
			properties[Attributes.LastCollectedDigit] = lastCollectedDigit;
			properties[Attributes.LastTransferConnID] = lastTransferConnID;
			properties[Attributes.Location] = location;
			properties[Attributes.LocationInfoType] = locationInfoType;
			properties[Attributes.MakeCallType] = makeCallType;
			properties[Attributes.MonitorNextCallType] = monitorNextCallType;
			// networkCallID is an Int64, while transferredNetworkCallID, stored further down, is
			// an Int32. The two are therefore not interchangeable when set through the indexer,
			// which unboxes each to its own type.
			properties[Attributes.NetworkCallID] = networkCallID;
			properties[Attributes.NetworkCallState] = networkCallState;
			properties[Attributes.NetworkDestDN] = networkDestDN;
			properties[Attributes.NetworkDestState] = networkDestState;
			properties[Attributes.NetworkNodeID] = networkNodeID;
			properties[Attributes.NetworkOrigDN] = networkOrigDN;
			properties[Attributes.NetworkPartyRole] = networkPartyRole;
			properties[Attributes.OtherDN] = otherDN;
			properties[Attributes.OtherDNRole] = otherDNRole;
			properties[Attributes.OtherQueue] = otherQueue;
			properties[Attributes.OtherTrunk] = otherTrunk;
			properties[Attributes.Place] = place;
			properties[Attributes.PreviousConnID] = previousConnID;
			properties[Attributes.PrivateMsgID] = privateMsgID;
			properties[Attributes.Reasons] = reasons;
			properties[Attributes.RemoteDN] = remoteDN;
			// RegistrationCode uses the ServerRole enum, the same type as the ServerRole attribute
			// stored two lines below. The two keys remain separate entries.
			properties[Attributes.RegistrationCode] = registrationCode;
			properties[Attributes.RouteType] = routeType;
			properties[Attributes.ServerRole] = serverRole;
			properties[Attributes.ServerVersion] = serverVersion;
			properties[Attributes.ServerXCapabilities] = serverXCapabilities;
			properties[Attributes.SessionID] = sessionID;
			properties[Attributes.ThirdPartyDN] = thirdPartyDN;
			properties[Attributes.ThirdPartyDNRole] = thirdPartyDNRole;
			properties[Attributes.ThirdPartyQueue] = thirdPartyQueue;
			properties[Attributes.ThirdPartyTrunk] = thirdPartyTrunk;
			properties[Attributes.ThisDN] = thisDN;
			properties[Attributes.ThisDNRole] = thisDNRole;
			properties[Attributes.ThisQueue] = thisQueue;
			properties[Attributes.ThisTrunk] = thisTrunk;
			properties[Attributes.Timeout] = timeout;
			properties[Attributes.TransferConnID] = transferConnID;
			properties[Attributes.TransferredNetworkCallID] = transferredNetworkCallID;
			properties[Attributes.TransferredNetworkNodeID] = transferredNetworkNodeID;
			properties[Attributes.TreatmentParameters] = treatmentParameters;
			properties[Attributes.TreatmentType] = treatmentType;
			properties[Attributes.UserData] = userData;
			properties[Attributes.UserEvent] = userEvent;
			properties[Attributes.XReferenceID] = xReferenceID;
			properties[Attributes.CallUuid] = callUuid;
			properties[Attributes.NewCallUuid] = newCallUuid;
			properties[Attributes.OriginalCallUuid] = originalCallUuid;
			properties[Attributes.PartyUuid] = partyUuid;
			properties[Attributes.RefCallUuid] = refCallUuid;
			properties[Attributes.Reliability] = reliability;
			properties[Attributes.ServerStartTime] = serverStartTime;
			properties[Attributes.EventSequenceNumber] = eventSequenceNumber;
			properties[Attributes.MediaType] = mediaType;
			properties[Attributes.LocalCallType] = localCallType;
			properties[Attributes.PropagatedCallType] = propagatedCallType;
			properties[Attributes.SubscriptionID] = subscriptionID;
			// CallHistory and Time are the last two parameters. They are also the only attributes
			// whose table entries use the shorter AttributeInfo overload.
			properties[Attributes.CallHistory] = callHistory;
			properties[Attributes.Time] = time;
		}

		
		/// <summary>
		/// Runs once per type, before the first instance is created or any static member is used,
		/// so attrsInfo is complete by the time any AttrsInfo caller sees it. Each entry pairs an
		/// attribute key with its .NET type, a name string and a numeric string, followed by flags
		/// that are passed through unchanged.
		/// </summary>
		static EventDNBackInServiceData()
		{
			// This class writes to the Hashtable only here, during type initialization.
			// Afterwards, instances only read it through AttrsInfo.
			attrsInfo = new Hashtable();
			// The keys here are the same Attributes names used in properties and by the indexer.
			// Every attribute the full constructor stores has an entry, and ReferenceID has one as
			// well.
			attrsInfo[Attributes.AccessNumber] = new AttributeInfo(typeof(System.String), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo[Attributes.AddressInfoStatus] = new AttributeInfo(typeof(System.Int32), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo[Attributes.AddressInfoType] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo[Attributes.AddressType] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo[Attributes.AgentID] = new AttributeInfo(typeof(System.String), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo[Attributes.AgentWorkMode] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo[Attributes.ANI] = new AttributeInfo(typeof(System.String), "AttributeANI", "19", false, false, true, false);
			attrsInfo[Attributes.ApplicationName] = new AttributeInfo(typeof(System.String), "AttributeApplicationName", "64", false, false, true, false);
			attrsInfo[Attributes.CallID] = new AttributeInfo(typeof(System.Int32), "AttributeCallID", "3", false, false, true, false);
			attrsInfo[Attributes.CallInfoType] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo[Attributes.CallState] = new AttributeInfo(typeof(System.Int32), "AttributeCallState", "13", false, false, true, false);
			attrsInfo[Attributes.CallType] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
			// Entries built with CodecAttributeInfo name a codec type for their value. These ten
			// entries are exactly the attributes whose getters consult lazyParser, so keep the two
			// in step when an attribute changes between plain and codec-backed. Capabilities uses
			// EventMaskCodec, the connection IDs use ConnectionIdCodec, and the key-value
			// collections use KeyValueCodec.
			attrsInfo[Attributes.Capabilities] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo[Attributes.Cause]      = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo[Attributes.ClientID] = new AttributeInfo(typeof(System.Int32), "AttributeClientID", "102", false, false, true, false);
			attrsInfo[Attributes.CollectedDigits] = new AttributeInfo(typeof(System.String), "AttributeCollectedDigits", "43", false, false, true, false);
			attrsInfo[Attributes.ConnID] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo[Attributes.CustomerID] = new AttributeInfo(typeof(System.String), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo[Attributes.DNIS] = new AttributeInfo(typeof(System.String), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo[Attributes.ErrorCode] = new AttributeInfo(typeof(System.Int32), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo[Attributes.ErrorMessage] = new AttributeInfo(typeof(System.String), "AttributeErrorMessage", "1", false, false, true, false);
			attrsInfo[Attributes.Extensions] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo[Attributes.FileHandle] = new AttributeInfo(typeof(System.Int32), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo[Attributes.FirstTransferConnID] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo[Attributes.ForwardMode] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo[Attributes.HomeLocation] = new AttributeInfo(typeof(System.String), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo[Attributes.LastCollectedDigit] = new AttributeInfo(typeof(System.Int32), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo[Attributes.LastTransferConnID] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo[Attributes.Location] = new AttributeInfo(typeof(System.String), "AttributeLocation", "69", false, false, true, false);
			attrsInfo[Attributes.LocationInfoType] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo[Attributes.MakeCallType] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo[Attributes.MonitorNextCallType] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			attrsInfo[Attributes.NetworkCallID] = new AttributeInfo(typeof(System.Int64), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo[Attributes.NetworkCallState] = new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo[Attributes.NetworkDestDN] = new AttributeInfo(typeof(System.String), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo[Attributes.NetworkDestState] = new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo[Attributes.NetworkNodeID] = new AttributeInfo(typeof(System.Int32), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo[Attributes.NetworkOrigDN] = new AttributeInfo(typeof(System.String), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo[Attributes.NetworkPartyRole] = new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo[Attributes.OtherDN] = new AttributeInfo(typeof(System.String), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo[Attributes.OtherDNRole] = new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo[Attributes.OtherQueue] = new AttributeInfo(typeof(System.String), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo[Attributes.OtherTrunk] = new AttributeInfo(typeof(System.Int32), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo[Attributes.Place] = new AttributeInfo(typeof(System.String), "AttributePlace", "92", false, false, true, false);
			attrsInfo[Attributes.PreviousConnID] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo[Attributes.PrivateMsgID] = new AttributeInfo(typeof(System.Int32), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo[Attributes.Reasons] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo[Attributes.RemoteDN] = new AttributeInfo(typeof(System.String), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID has a table entry, a property and an indexer branch, but no constructor
			// parameter. Outside the indexer and its setter, it is reached through
			// RetrieveReference and UpdateReference.
			attrsInfo[Attributes.ReferenceID] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo[Attributes.RegistrationCode] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo[Attributes.RouteType] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo[Attributes.ServerRole] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo[Attributes.ServerVersion] = new AttributeInfo(typeof(System.String), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo[Attributes.ServerXCapabilities] = new AttributeInfo(typeof(System.String), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo[Attributes.SessionID] = new AttributeInfo(typeof(System.Int32), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo[Attributes.ThirdPartyDN] = new AttributeInfo(typeof(System.String), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo[Attributes.ThirdPartyDNRole] = new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo[Attributes.ThirdPartyQueue] = new AttributeInfo(typeof(System.String), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo[Attributes.ThirdPartyTrunk] = new AttributeInfo(typeof(System.Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo[Attributes.ThisDN] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo[Attributes.ThisDNRole] = new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo[Attributes.ThisQueue] = new AttributeInfo(typeof(System.String), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo[Attributes.ThisTrunk] = new AttributeInfo(typeof(System.Int32), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo[Attributes.Timeout] = new AttributeInfo(typeof(System.Int32), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo[Attributes.TransferConnID] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			attrsInfo[Attributes.TransferredNetworkCallID] = new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo[Attributes.TransferredNetworkNodeID] = new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo[Attributes.TreatmentParameters] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo[Attributes.TreatmentType] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo[Attributes.UserData] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo[Attributes.UserEvent] = new AttributeInfo(typeof(System.Int32), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo[Attributes.XReferenceID] = new AttributeInfo(typeof(System.Int32), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo[Attributes.CallUuid] = new AttributeInfo(typeof(System.String), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo[Attributes.NewCallUuid] = new AttributeInfo(typeof(System.String), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo[Attributes.OriginalCallUuid] = new AttributeInfo(typeof(System.String), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo[Attributes.PartyUuid] = new AttributeInfo(typeof(System.String), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo[Attributes.RefCallUuid] = new AttributeInfo(typeof(System.String), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo[Attributes.Reliability] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
			attrsInfo[Attributes.ServerStartTime] = new AttributeInfo(typeof(System.Int64), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo[Attributes.EventSequenceNumber] = new AttributeInfo(typeof(System.Int64), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo[Attributes.MediaType] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
			attrsInfo[Attributes.LocalCallType] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo[Attributes.PropagatedCallType] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo[Attributes.SubscriptionID] = new AttributeInfo(typeof(System.String), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time use a shorter AttributeInfo overload with two flags instead of
			// four. Neither has a branch in the indexer setter.
			attrsInfo[Attributes.CallHistory] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo[Attributes.Time] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}
		
		/// <summary>
		/// Builds an event that carries only Time. Until something else is set, every other plain
		/// getter returns its NullValues default, and every codec-backed getter returns its default
		/// unless the parser reports that attribute.
		/// </summary>
		public EventDNBackInServiceData(TimeStamp time) : this()
		{
			properties[Attributes.Time] = time;
		}


		/// <summary>
		/// Returns the same parser instance that the lazy getters, the indexer getter and Contains
		/// consult.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		public override System.String AccessNumber
		{
			get
			{
				// This is the pattern for every plain getter. Contains is checked first, so a
				// missing key yields NullValues.GetDefault for the type rather than the
				// dictionary's null for missing keys. A plain getter never consults lazyParser, so
				// a value that only the parser holds is not seen here.
				return properties.Contains(Attributes.AccessNumber) ? (System.String) properties[Attributes.AccessNumber] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				// Setters write straight to properties with no validation. They overwrite any
				// value that an earlier lazy parse stored under the same key.
				properties[Attributes.AccessNumber] = value;
			}
		}

		public override System.Int32 AddressInfoStatus
		{
			get
			{
				// For value types the cast unboxes, which requires the stored object to be exactly
				// a boxed Int32. A boxed Int64 placed under this key through the Properties
				// dictionary would throw InvalidCastException here.
				return properties.Contains(Attributes.AddressInfoStatus) ? (System.Int32) properties[Attributes.AddressInfoStatus] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.AddressInfoStatus] = value;
			}
		}

		public override AddressInfoType AddressInfoType
		{
			get
			{
				return properties.Contains(Attributes.AddressInfoType) ? (AddressInfoType) properties[Attributes.AddressInfoType] : (AddressInfoType) NullValues.GetDefault(typeof (AddressInfoType));
			}
			set
			{
				properties[Attributes.AddressInfoType] = value;
			}
		}

		public override AddressType AddressType
		{
			get
			{
				return properties.Contains(Attributes.AddressType) ? (AddressType) properties[Attributes.AddressType] : (AddressType) NullValues.GetDefault(typeof (AddressType));
			}
			set
			{
				properties[Attributes.AddressType] = value;
			}
		}

		public override System.String AgentID
		{
			get
			{
				return properties.Contains(Attributes.AgentID) ? (System.String) properties[Attributes.AgentID] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.AgentID] = value;
			}
		}

		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				return properties.Contains(Attributes.AgentWorkMode) ? (AgentWorkMode) properties[Attributes.AgentWorkMode] : (AgentWorkMode) NullValues.GetDefault(typeof (AgentWorkMode));
			}
			set
			{
				properties[Attributes.AgentWorkMode] = value;
			}
		}

		public override System.String ANI
		{
			get
			{
				return properties.Contains(Attributes.ANI) ? (System.String) properties[Attributes.ANI] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.ANI] = value;
			}
		}

		public override System.String ApplicationName
		{
			get
			{
				return properties.Contains(Attributes.ApplicationName) ? (System.String) properties[Attributes.ApplicationName] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.ApplicationName] = value;
			}
		}

		public override System.Int32 CallID
		{
			get
			{
				// The full constructor always stores callID, so the Int32 NullValues default is
				// seen only on instances built by the other two constructors and never given a
				// CallID.
				return properties.Contains(Attributes.CallID) ? (System.Int32) properties[Attributes.CallID] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.CallID] = value;
			}
		}

		public override CallInfoType CallInfoType
		{
			get
			{
				return properties.Contains(Attributes.CallInfoType) ? (CallInfoType) properties[Attributes.CallInfoType] : (CallInfoType) NullValues.GetDefault(typeof (CallInfoType));
			}
			set
			{
				properties[Attributes.CallInfoType] = value;
			}
		}

		public override System.Int32 CallState
		{
			get
			{
				// CallState is stored as a raw Int32 rather than an enum, so the indexer setter
				// unboxes it with (int) and needs a boxed int.
				return properties.Contains(Attributes.CallState) ? (System.Int32) properties[Attributes.CallState] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.CallState] = value;
			}
		}

		public override CallType CallType
		{
			get
			{
				return properties.Contains(Attributes.CallType) ? (CallType) properties[Attributes.CallType] : (CallType) NullValues.GetDefault(typeof (CallType));
			}
			set
			{
				properties[Attributes.CallType] = value;
			}
		}

		public override EventMask Capabilities
		{
			get
			{
				// This is the codec-backed getter pattern. The parser is asked only when it
				// reports the attribute and nothing is stored yet. A value that was already set or
				// parsed is therefore never reparsed, and a setter's value is never replaced by a
				// parse. If Parse stores nothing, the read below falls through to the NullValues
				// default for EventMask.
				if (lazyParser.HasAttribute(Attributes.Capabilities) && !properties.Contains(Attributes.Capabilities)) {lazyParser.Parse(Attributes.Capabilities);}

				return properties.Contains(Attributes.Capabilities) ? (EventMask) properties[Attributes.Capabilities] : (EventMask) NullValues.GetDefault(typeof (EventMask));
			}
			set
			{
				// Once a value is stored here, the lazy branch above is skipped on every later
				// read, even if the parser still holds an encoded value.
				properties[Attributes.Capabilities] = value;
			}
		}

		public override Cause Cause
		{
			get
			{
				return properties.Contains(Attributes.Cause) ? (Cause) properties[Attributes.Cause] : (Cause) NullValues.GetDefault(typeof (Cause));
			}
			set
			{
				properties[Attributes.Cause] = value;
			}
		}

		public override System.Int32 ClientID
		{
			get
			{
				return properties.Contains(Attributes.ClientID) ? (System.Int32) properties[Attributes.ClientID] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.ClientID] = value;
			}
		}

		public override System.String CollectedDigits
		{
			get
			{
				return properties.Contains(Attributes.CollectedDigits) ? (System.String) properties[Attributes.CollectedDigits] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.CollectedDigits] = value;
			}
		}

		public override ConnectionId ConnID
		{
			get
			{
				// This uses the same lazy pattern as Capabilities, decoding through
				// ConnectionIdCodec as listed in the static table. The first read pays the parse
				// cost, and later reads come straight from the dictionary.
				if (lazyParser.HasAttribute(Attributes.ConnID) && !properties.Contains(Attributes.ConnID)) {lazyParser.Parse(Attributes.ConnID);}

				return properties.Contains(Attributes.ConnID) ? (ConnectionId) properties[Attributes.ConnID] : (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set
			{
				properties[Attributes.ConnID] = value;
			}
		}

		public override System.String CustomerID
		{
			get
			{
				return properties.Contains(Attributes.CustomerID) ? (System.String) properties[Attributes.CustomerID] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.CustomerID] = value;
			}
		}

		public override System.String DNIS
		{
			get
			{
				return properties.Contains(Attributes.DNIS) ? (System.String) properties[Attributes.DNIS] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.DNIS] = value;
			}
		}

		public override System.Int32 ErrorCode
		{
			get
			{
				return properties.Contains(Attributes.ErrorCode) ? (System.Int32) properties[Attributes.ErrorCode] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.ErrorCode] = value;
			}
		}

		public override System.String ErrorMessage
		{
			get
			{
				return properties.Contains(Attributes.ErrorMessage) ? (System.String) properties[Attributes.ErrorMessage] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.ErrorMessage] = value;
			}
		}

		public override KeyValueCollection Extensions
		{
			get
			{
				// Extensions decodes through KeyValueCodec. If neither a stored value nor a
				// parseable one exists, the NullValues default for KeyValueCollection is returned
				// rather than null from the dictionary.
				if (lazyParser.HasAttribute(Attributes.Extensions) && !properties.Contains(Attributes.Extensions)) {lazyParser.Parse(Attributes.Extensions);}

				return properties.Contains(Attributes.Extensions) ? (KeyValueCollection) properties[Attributes.Extensions] : (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set
			{
				properties[Attributes.Extensions] = value;
			}
		}

		public override System.Int32 FileHandle
		{
			get
			{
				return properties.Contains(Attributes.FileHandle) ? (System.Int32) properties[Attributes.FileHandle] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.FileHandle] = value;
			}
		}

		public override ConnectionId FirstTransferConnID
		{
			get
			{
				// FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID each
				// parse only their own key. Reading one of them does not, through its getter,
				// decode the others.
				if (lazyParser.HasAttribute(Attributes.FirstTransferConnID) && !properties.Contains(Attributes.FirstTransferConnID)) {lazyParser.Parse(Attributes.FirstTransferConnID);}

				return properties.Contains(Attributes.FirstTransferConnID) ? (ConnectionId) properties[Attributes.FirstTransferConnID] : (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set
			{
				properties[Attributes.FirstTransferConnID] = value;
			}
		}

		public override ForwardMode ForwardMode
		{
			get
			{
				return properties.Contains(Attributes.ForwardMode) ? (ForwardMode) properties[Attributes.ForwardMode] : (ForwardMode) NullValues.GetDefault(typeof (ForwardMode));
			}
			set
			{
				properties[Attributes.ForwardMode] = value;
			}
		}

		public override System.String HomeLocation
		{
			get
			{
				return properties.Contains(Attributes.HomeLocation) ? (System.String) properties[Attributes.HomeLocation] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.HomeLocation] = value;
			}
		}

		public override System.Int32 LastCollectedDigit
		{
			get
			{
				return properties.Contains(Attributes.LastCollectedDigit) ? (System.Int32) properties[Attributes.LastCollectedDigit] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.LastCollectedDigit] = value;
			}
		}

		public override ConnectionId LastTransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute(Attributes.LastTransferConnID) && !properties.Contains(Attributes.LastTransferConnID)) {lazyParser.Parse(Attributes.LastTransferConnID);}

				return properties.Contains(Attributes.LastTransferConnID) ? (ConnectionId) properties[Attributes.LastTransferConnID] : (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set
			{
				properties[Attributes.LastTransferConnID] = value;
			}
		}

		public override System.String Location
		{
			get
			{
				return properties.Contains(Attributes.Location) ? (System.String) properties[Attributes.Location] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.Location] = value;
			}
		}

		public override LocationInfoType LocationInfoType
		{
			get
			{
				return properties.Contains(Attributes.LocationInfoType) ? (LocationInfoType) properties[Attributes.LocationInfoType] : (LocationInfoType) NullValues.GetDefault(typeof (LocationInfoType));
			}
			set
			{
				properties[Attributes.LocationInfoType] = value;
			}
		}

		public override MakeCallType MakeCallType
		{
			get
			{
				return properties.Contains(Attributes.MakeCallType) ? (MakeCallType) properties[Attributes.MakeCallType] : (MakeCallType) NullValues.GetDefault(typeof (MakeCallType));
			}
			set
			{
				properties[Attributes.MakeCallType] = value;
			}
		}

		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
				return properties.Contains(Attributes.MonitorNextCallType) ? (MonitorNextCallType) properties[Attributes.MonitorNextCallType] : (MonitorNextCallType) NullValues.GetDefault(typeof (MonitorNextCallType));
			}
			set
			{
				properties[Attributes.MonitorNextCallType] = value;
			}
		}

		public override System.Int64 NetworkCallID
		{
			get
			{
				// NetworkCallID reads as an Int64. The indexer setter likewise unboxes it with
				// (long), so passing a boxed int for this name there throws InvalidCastException.
				return properties.Contains(Attributes.NetworkCallID) ? (System.Int64) properties[Attributes.NetworkCallID] : (System.Int64) NullValues.GetDefault(typeof (System.Int64));
			}
			set
			{
				properties[Attributes.NetworkCallID] = value;
			}
		}

		public override NetworkCallState NetworkCallState
		{
			get
			{
				return properties.Contains(Attributes.NetworkCallState) ? (NetworkCallState) properties[Attributes.NetworkCallState] : (NetworkCallState) NullValues.GetDefault(typeof (NetworkCallState));
			}
			set
			{
				properties[Attributes.NetworkCallState] = value;
			}
		}

		public override System.String NetworkDestDN
		{
			get
			{
				return properties.Contains(Attributes.NetworkDestDN) ? (System.String) properties[Attributes.NetworkDestDN] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.NetworkDestDN] = value;
			}
		}

		public override NetworkDestState NetworkDestState
		{
			get
			{
				return properties.Contains(Attributes.NetworkDestState) ? (NetworkDestState) properties[Attributes.NetworkDestState] : (NetworkDestState) NullValues.GetDefault(typeof (NetworkDestState));
			}
			set
			{
				properties[Attributes.NetworkDestState] = value;
			}
		}

		public override System.Int32 NetworkNodeID
		{
			get
			{
				return properties.Contains(Attributes.NetworkNodeID) ? (System.Int32) properties[Attributes.NetworkNodeID] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.NetworkNodeID] = value;
			}
		}

		public override System.String NetworkOrigDN
		{
			get
			{
				return properties.Contains(Attributes.NetworkOrigDN) ? (System.String) properties[Attributes.NetworkOrigDN] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.NetworkOrigDN] = value;
			}
		}

		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
				return properties.Contains(Attributes.NetworkPartyRole) ? (NetworkPartyRole) properties[Attributes.NetworkPartyRole] : (NetworkPartyRole) NullValues.GetDefault(typeof (NetworkPartyRole));
			}
			set
			{
				properties[Attributes.NetworkPartyRole] = value;
			}
		}

		public override System.String OtherDN
		{
			get
			{
				return properties.Contains(Attributes.OtherDN) ? (System.String) properties[Attributes.OtherDN] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.OtherDN] = value;
			}
		}

		public override DNRole OtherDNRole
		{
			get
			{
				return properties.Contains(Attributes.OtherDNRole) ? (DNRole) properties[Attributes.OtherDNRole] : (DNRole) NullValues.GetDefault(typeof (DNRole));
			}
			set
			{
				properties[Attributes.OtherDNRole] = value;
			}
		}

		public override System.String OtherQueue
		{
			get
			{
				return properties.Contains(Attributes.OtherQueue) ? (System.String) properties[Attributes.OtherQueue] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.OtherQueue] = value;
			}
		}

		public override System.Int32 OtherTrunk
		{
			get
			{
				return properties.Contains(Attributes.OtherTrunk) ? (System.Int32) properties[Attributes.OtherTrunk] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.OtherTrunk] = value;
			}
		}

		public override System.String Place
		{
			get
			{
				return properties.Contains(Attributes.Place) ? (System.String) properties[Attributes.Place] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.Place] = value;
			}
		}

		public override ConnectionId PreviousConnID
		{
			get
			{
				if (lazyParser.HasAttribute(Attributes.PreviousConnID) && !properties.Contains(Attributes.PreviousConnID)) {lazyParser.Parse(Attributes.PreviousConnID);}

				return properties.Contains(Attributes.PreviousConnID) ? (ConnectionId) properties[Attributes.PreviousConnID] : (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set
			{
				properties[Attributes.PreviousConnID] = value;
			}
		}

		public override System.Int32 PrivateMsgID
		{
			get
			{
				return properties.Contains(Attributes.PrivateMsgID) ? (System.Int32) properties[Attributes.PrivateMsgID] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.PrivateMsgID] = value;
			}
		}

		public override KeyValueCollection Reasons
		{
			get
			{
				// Reasons is one of the four KeyValueCollection attributes parsed lazily.
				// Extensions, TreatmentParameters and UserData follow the same path.
				if (lazyParser.HasAttribute(Attributes.Reasons) && !properties.Contains(Attributes.Reasons)) {lazyParser.Parse(Attributes.Reasons);}

				return properties.Contains(Attributes.Reasons) ? (KeyValueCollection) properties[Attributes.Reasons] : (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set
			{
				properties[Attributes.Reasons] = value;
			}
		}

		public override System.String RemoteDN
		{
			get
			{
				return properties.Contains(Attributes.RemoteDN) ? (System.String) properties[Attributes.RemoteDN] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.RemoteDN] = value;
			}
		}

		public override System.Int32 ReferenceID
		{
			get
			{
				// Neither constructor fills ReferenceID, so this returns the Int32 NullValues
				// default until the value is set directly, through the indexer or through
				// UpdateReference. RetrieveReference checks whether the key is present rather than
				// comparing against that default.
				return properties.Contains(Attributes.ReferenceID) ? (System.Int32) properties[Attributes.ReferenceID] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.ReferenceID] = value;
			}
		}

		public override ServerRole RegistrationCode
		{
			get
			{
				// RegistrationCode unboxes to ServerRole, just like the ServerRole property, so
				// values from the two can be compared directly.
				return properties.Contains(Attributes.RegistrationCode) ? (ServerRole) properties[Attributes.RegistrationCode] : (ServerRole) NullValues.GetDefault(typeof (ServerRole));
			}
			set
			{
				properties[Attributes.RegistrationCode] = value;
			}
		}

		public override RouteType RouteType
		{
			get
			{
				return properties.Contains(Attributes.RouteType) ? (RouteType) properties[Attributes.RouteType] : (RouteType) NullValues.GetDefault(typeof (RouteType));
			}
			set
			{
				properties[Attributes.RouteType] = value;
			}
		}

		public override ServerRole ServerRole
		{
			get
			{
				return properties.Contains(Attributes.ServerRole) ? (ServerRole) properties[Attributes.ServerRole] : (ServerRole) NullValues.GetDefault(typeof (ServerRole));
			}
			set
			{
				properties[Attributes.ServerRole] = value;
			}
		}

		public override System.String ServerVersion
		{
			get
			{
				return properties.Contains(Attributes.ServerVersion) ? (System.String) properties[Attributes.ServerVersion] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.ServerVersion] = value;
			}
		}

		public override System.String ServerXCapabilities
		{
			get
			{
				return properties.Contains(Attributes.ServerXCapabilities) ? (System.String) properties[Attributes.ServerXCapabilities] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.ServerXCapabilities] = value;
			}
		}

		public override System.Int32 SessionID
		{
			get
			{
				return properties.Contains(Attributes.SessionID) ? (System.Int32) properties[Attributes.SessionID] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.SessionID] = value;
			}
		}

		public override System.String ThirdPartyDN
		{
			get
			{
				return properties.Contains(Attributes.ThirdPartyDN) ? (System.String) properties[Attributes.ThirdPartyDN] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.ThirdPartyDN] = value;
			}
		}

		public override DNRole ThirdPartyDNRole
		{
			get
			{
				return properties.Contains(Attributes.ThirdPartyDNRole) ? (DNRole) properties[Attributes.ThirdPartyDNRole] : (DNRole) NullValues.GetDefault(typeof (DNRole));
			}
			set
			{
				properties[Attributes.ThirdPartyDNRole] = value;
			}
		}

		public override System.String ThirdPartyQueue
		{
			get
			{
				return properties.Contains(Attributes.ThirdPartyQueue) ? (System.String) properties[Attributes.ThirdPartyQueue] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.ThirdPartyQueue] = value;
			}
		}

		public override System.Int32 ThirdPartyTrunk
		{
			get
			{
				return properties.Contains(Attributes.ThirdPartyTrunk) ? (System.Int32) properties[Attributes.ThirdPartyTrunk] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.ThirdPartyTrunk] = value;
			}
		}

		public override System.String ThisDN
		{
			get
			{
				return properties.Contains(Attributes.ThisDN) ? (System.String) properties[Attributes.ThisDN] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.ThisDN] = value;
			}
		}

		public override DNRole ThisDNRole
		{
			get
			{
				return properties.Contains(Attributes.ThisDNRole) ? (DNRole) properties[Attributes.ThisDNRole] : (DNRole) NullValues.GetDefault(typeof (DNRole));
			}
			set
			{
				properties[Attributes.ThisDNRole] = value;
			}
		}

		public override System.String ThisQueue
		{
			get
			{
				return properties.Contains(Attributes.ThisQueue) ? (System.String) properties[Attributes.ThisQueue] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.ThisQueue] = value;
			}
		}

		public override System.Int32 ThisTrunk
		{
			get
			{
				return properties.Contains(Attributes.ThisTrunk) ? (System.Int32) properties[Attributes.ThisTrunk] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.ThisTrunk] = value;
			}
		}

		public override System.Int32 Timeout
		{
			get
			{
				return properties.Contains(Attributes.Timeout) ? (System.Int32) properties[Attributes.Timeout] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.Timeout] = value;
			}
		}

		public override ConnectionId TransferConnID
		{
			get
			{
				if (lazyParser.HasAttribute(Attributes.TransferConnID) && !properties.Contains(Attributes.TransferConnID)) {lazyParser.Parse(Attributes.TransferConnID);}

				return properties.Contains(Attributes.TransferConnID) ? (ConnectionId) properties[Attributes.TransferConnID] : (ConnectionId) NullValues.GetDefault(typeof (ConnectionId));
			}
			set
			{
				properties[Attributes.TransferConnID] = value;
			}
		}

		public override System.Int32 TransferredNetworkCallID
		{
			get
			{
				// TransferredNetworkCallID is an Int32, unlike NetworkCallID, so it cannot hold a
				// value above Int32.MaxValue.
				return properties.Contains(Attributes.TransferredNetworkCallID) ? (System.Int32) properties[Attributes.TransferredNetworkCallID] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.TransferredNetworkCallID] = value;
			}
		}

		public override System.Int32 TransferredNetworkNodeID
		{
			get
			{
				return properties.Contains(Attributes.TransferredNetworkNodeID) ? (System.Int32) properties[Attributes.TransferredNetworkNodeID] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.TransferredNetworkNodeID] = value;
			}
		}

		public override KeyValueCollection TreatmentParameters
		{
			get
			{
				// TreatmentParameters is parsed on first read, just like Extensions. If a setter
				// assigns a collection before that read, the encoded value is never decoded.
				if (lazyParser.HasAttribute(Attributes.TreatmentParameters) && !properties.Contains(Attributes.TreatmentParameters)) {lazyParser.Parse(Attributes.TreatmentParameters);}

				return properties.Contains(Attributes.TreatmentParameters) ? (KeyValueCollection) properties[Attributes.TreatmentParameters] : (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set
			{
				properties[Attributes.TreatmentParameters] = value;
			}
		}

		public override TreatmentType TreatmentType
		{
			get
			{
				return properties.Contains(Attributes.TreatmentType) ? (TreatmentType) properties[Attributes.TreatmentType] : (TreatmentType) NullValues.GetDefault(typeof (TreatmentType));
			}
			set
			{
				properties[Attributes.TreatmentType] = value;
			}
		}

		public override KeyValueCollection UserData
		{
			get
			{
				// UserData follows the same lazy path. Until it is read, Contains can report
				// UserData as present while Properties has no such key.
				if (lazyParser.HasAttribute(Attributes.UserData) && !properties.Contains(Attributes.UserData)) {lazyParser.Parse(Attributes.UserData);}

				return properties.Contains(Attributes.UserData) ? (KeyValueCollection) properties[Attributes.UserData] : (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set
			{
				properties[Attributes.UserData] = value;
			}
		}

		public override System.Int32 UserEvent
		{
			get
			{
				return properties.Contains(Attributes.UserEvent) ? (System.Int32) properties[Attributes.UserEvent] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.UserEvent] = value;
			}
		}

		public override System.Int32 XReferenceID
		{
			get
			{
				// XReferenceID is a separate Int32 key from ReferenceID. RetrieveReference and
				// UpdateReference touch only ReferenceID.
				return properties.Contains(Attributes.XReferenceID) ? (System.Int32) properties[Attributes.XReferenceID] : (System.Int32) NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties[Attributes.XReferenceID] = value;
			}
		}

		public override System.String CallUuid
		{
			get
			{
				return properties.Contains(Attributes.CallUuid) ? (System.String) properties[Attributes.CallUuid] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.CallUuid] = value;
			}
		}

		public override System.String NewCallUuid
		{
			get
			{
				return properties.Contains(Attributes.NewCallUuid) ? (System.String) properties[Attributes.NewCallUuid] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.NewCallUuid] = value;
			}
		}

		public override System.String OriginalCallUuid
		{
			get
			{
				return properties.Contains(Attributes.OriginalCallUuid) ? (System.String) properties[Attributes.OriginalCallUuid] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.OriginalCallUuid] = value;
			}
		}

		public override System.String PartyUuid
		{
			get
			{
				return properties.Contains(Attributes.PartyUuid) ? (System.String) properties[Attributes.PartyUuid] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.PartyUuid] = value;
			}
		}

		public override System.String RefCallUuid
		{
			get
			{
				return properties.Contains(Attributes.RefCallUuid) ? (System.String) properties[Attributes.RefCallUuid] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.RefCallUuid] = value;
			}
		}

		public override Reliability Reliability
		{
			get
			{
				return properties.Contains(Attributes.Reliability) ? (Reliability) properties[Attributes.Reliability] : (Reliability) NullValues.GetDefault(typeof (Reliability));
			}
			set
			{
				properties[Attributes.Reliability] = value;
			}
		}

		public override System.Int64 ServerStartTime
		{
			get
			{
				// ServerStartTime and EventSequenceNumber are Int64 values. As with NetworkCallID,
				// the indexer setter needs a boxed long for them.
				return properties.Contains(Attributes.ServerStartTime) ? (System.Int64) properties[Attributes.ServerStartTime] : (System.Int64) NullValues.GetDefault(typeof (System.Int64));
			}
			set
			{
				properties[Attributes.ServerStartTime] = value;
			}
		}

		public override System.Int64 EventSequenceNumber
		{
			get
			{
				return properties.Contains(Attributes.EventSequenceNumber) ? (System.Int64) properties[Attributes.EventSequenceNumber] : (System.Int64) NullValues.GetDefault(typeof (System.Int64));
			}
			set
			{
				properties[Attributes.EventSequenceNumber] = value;
			}
		}

		public override MediaType MediaType
		{
			get
			{
				return properties.Contains(Attributes.MediaType) ? (MediaType) properties[Attributes.MediaType] : (MediaType) NullValues.GetDefault(typeof (MediaType));
			}
			set
			{
				properties[Attributes.MediaType] = value;
			}
		}

		public override CallType LocalCallType
		{
			get
			{
				// LocalCallType and PropagatedCallType share the CallType enum with CallType but
				// use separate keys, so each one is stored and defaulted independently.
				return properties.Contains(Attributes.LocalCallType) ? (CallType) properties[Attributes.LocalCallType] : (CallType) NullValues.GetDefault(typeof (CallType));
			}
			set
			{
				properties[Attributes.LocalCallType] = value;
			}
		}

		public override CallType PropagatedCallType
		{
			get
			{
				return properties.Contains(Attributes.PropagatedCallType) ? (CallType) properties[Attributes.PropagatedCallType] : (CallType) NullValues.GetDefault(typeof (CallType));
			}
			set
			{
				properties[Attributes.PropagatedCallType] = value;
			}
		}

		public override System.String SubscriptionID
		{
			get
			{
				return properties.Contains(Attributes.SubscriptionID) ? (System.String) properties[Attributes.SubscriptionID] : (System.String) NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties[Attributes.SubscriptionID] = value;
			}
		}

		public override CallHistoryInfo CallHistory
		{
			get
			{
				// This is a plain getter with no lazy branch, and the indexer setter has no case
				// for CallHistory. Among this class's members, only this setter and the full
				// constructor store it.
				return properties.Contains(Attributes.CallHistory) ? (CallHistoryInfo) properties[Attributes.CallHistory] : (CallHistoryInfo) NullValues.GetDefault(typeof (CallHistoryInfo));
			}
			set
			{
				properties[Attributes.CallHistory] = value;
			}
		}

		public override TimeStamp Time
		{
			get
			{
				// Time is set by both non-default constructors. Like CallHistory, it cannot be
				// assigned through the indexer setter.
				return properties.Contains(Attributes.Time) ? (TimeStamp) properties[Attributes.Time] : (TimeStamp) NullValues.GetDefault(typeof (TimeStamp));
			}
			set
			{
				properties[Attributes.Time] = value;
			}
		}

		public IDictionary Properties
		{
			// Returns the live dictionary, not a copy. Writes through it bypass the typed casts of
			// the setters and the indexer. A value stored there with the wrong boxed type only
			// shows up later, as an InvalidCastException in the typed getter.
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			// Returns the static table shared by all instances of this class.
			get { return attrsInfo; }
		}

		/// <summary>
		/// This is an explicit implementation. The getter reads the inherited Endpoint property,
		/// while the setter writes the inherited end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			set { end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			// Stores the description in the inherited protocolDescr field, replacing any earlier
			// one. The argument is not checked.
			protocolDescr = pd;
		}
		
		public string GetEnumDescription(Type enumType, int val)
		{
			// Delegates to TServerEnumDescription with the enum type and the raw integer value.
			// Descriptions therefore come from that lookup, not from anything stored in this
			// event.
			return TServerEnumDescription.GetDescription(enumType, val);
		}
		
		public void SetProtocolId(int prot_id)
		{
			// Overwrites the inherited protId field on every call.
			protId = prot_id;
		}

		readonly System.Collections.ArrayList packagers;
		public System.Collections.IList CustomPackagers
		{
			get { return packagers; }
		}

		/// <summary>
		/// Pairs with UpdateReference to round-trip ReferenceID as an object. A missing key yields
		/// null rather than the Int32 default, so callers can tell "never set" apart from a stored
		/// 0. When the key is present, the value comes back boxed: a stored 7, for example, is
		/// returned as a boxed Int32 7.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains(Attributes.ReferenceID))
			{
				return null;
			}
			return ReferenceID;
		}

		/// <summary>
		/// A null argument leaves ReferenceID untouched, mirroring the null that RetrieveReference
		/// returns when nothing is stored. Feeding that result back in is therefore a no-op. Any
		/// non-null argument must be a boxed Int32; a boxed long or a string throws
		/// InvalidCastException from the unboxing cast.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			ReferenceID = (int) reference;
		}

		/// <summary>
		/// Provides name-based access alongside the typed properties. Unlike them, the getter
		/// returns null for an absent name instead of a NullValues default. It also attempts a lazy
		/// parse for any name the parser reports, not just the ten codec-backed attributes.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// Stored values take priority, so a parse never replaces a value that was set or
				// already parsed. A null name makes the dictionary throw ArgumentNullException
				// here.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				// After a possible parse the dictionary is read again. HybridDictionary returns
				// null for a missing key, so a name that is neither stored nor parseable yields
				// null rather than throwing.
				if (lazyParser.HasAttribute(name)) {lazyParser.Parse(name);}
				return properties[name];
			}
			// Walks the names in order and stores the value after casting it to that attribute's
			// type. A name that matches no branch stores nothing and raises no error. The casts
			// throw for a mismatched boxed type, for example a boxed int under
			// Attributes.NetworkCallID fails the (long) unbox. They also throw
			// NullReferenceException for a null value on a value-typed attribute, while null
			// strings and collections are stored as null.
			set
			{
				// string.Compare with two arguments is case-sensitive, so a name that differs only
				// in letter case selects no branch. The chain is linear, so names near the end
				// take more comparisons.
				if (0 == string.Compare(name, Attributes.AccessNumber))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.AddressInfoStatus))
				{
					// Integer attributes unbox with (int), which requires a boxed Int32. A boxed
					// short or long of the same number fails.
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.AddressInfoType))
				{
					// The cast unboxes the value, and the assignment boxes it again as
					// AddressInfoType. The typed getter's cast therefore succeeds on what is
					// stored here.
					properties[name] = (AddressInfoType) value;
				}
				else
				if (0 == string.Compare(name, Attributes.AddressType))
				{
					properties[name] = (AddressType) value;
				}
				else
				if (0 == string.Compare(name, Attributes.AgentID))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.AgentWorkMode))
				{
					properties[name] = (AgentWorkMode) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ANI))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ApplicationName))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.CallID))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.CallInfoType))
				{
					properties[name] = (CallInfoType) value;
				}
				else
				if (0 == string.Compare(name, Attributes.CallState))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.CallType))
				{
					properties[name] = (CallType) value;
				}
				else
				if (0 == string.Compare(name, Attributes.Capabilities))
				{
					// A Capabilities value set through the indexer is stored directly, so the lazy
					// branch in its getter is skipped afterwards.
					properties[name] = (EventMask) value;
				}
				else
				if (0 == string.Compare(name, Attributes.Cause))
				{
					properties[name] = (Cause) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ClientID))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.CollectedDigits))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ConnID))
				{
					properties[name] = (ConnectionId) value;
				}
				else
				if (0 == string.Compare(name, Attributes.CustomerID))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.DNIS))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ErrorCode))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ErrorMessage))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.Extensions))
				{
					properties[name] = (KeyValueCollection) value;
				}
				else
				if (0 == string.Compare(name, Attributes.FileHandle))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.FirstTransferConnID))
				{
					properties[name] = (ConnectionId) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ForwardMode))
				{
					properties[name] = (ForwardMode) value;
				}
				else
				if (0 == string.Compare(name, Attributes.HomeLocation))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.LastCollectedDigit))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.LastTransferConnID))
				{
					properties[name] = (ConnectionId) value;
				}
				else
				if (0 == string.Compare(name, Attributes.Location))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.LocationInfoType))
				{
					properties[name] = (LocationInfoType) value;
				}
				else
				if (0 == string.Compare(name, Attributes.MakeCallType))
				{
					properties[name] = (MakeCallType) value;
				}
				else
				if (0 == string.Compare(name, Attributes.MonitorNextCallType))
				{
					properties[name] = (MonitorNextCallType) value;
				}
				else
				if (0 == string.Compare(name, Attributes.NetworkCallID))
				{
					// NetworkCallID, ServerStartTime and EventSequenceNumber are the three Int64
					// branches, and each needs a boxed long.
					properties[name] = (long) value;
				}
				else
				if (0 == string.Compare(name, Attributes.NetworkCallState))
				{
					properties[name] = (NetworkCallState) value;
				}
				else
				if (0 == string.Compare(name, Attributes.NetworkDestDN))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.NetworkDestState))
				{
					properties[name] = (NetworkDestState) value;
				}
				else
				if (0 == string.Compare(name, Attributes.NetworkNodeID))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.NetworkOrigDN))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.NetworkPartyRole))
				{
					properties[name] = (NetworkPartyRole) value;
				}
				else
				if (0 == string.Compare(name, Attributes.OtherDN))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.OtherDNRole))
				{
					properties[name] = (DNRole) value;
				}
				else
				if (0 == string.Compare(name, Attributes.OtherQueue))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.OtherTrunk))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.Place))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.PreviousConnID))
				{
					properties[name] = (ConnectionId) value;
				}
				else
				if (0 == string.Compare(name, Attributes.PrivateMsgID))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.Reasons))
				{
					properties[name] = (KeyValueCollection) value;
				}
				else
				if (0 == string.Compare(name, Attributes.RemoteDN))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ReferenceID))
				{
					// ReferenceID can be set here as well as through UpdateReference. Both routes
					// need a boxed Int32.
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.RegistrationCode))
				{
					// RegistrationCode unboxes to ServerRole here, matching its getter and its
					// static table entry.
					properties[name] = (ServerRole) value;
				}
				else
				if (0 == string.Compare(name, Attributes.RouteType))
				{
					properties[name] = (RouteType) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ServerRole))
				{
					properties[name] = (ServerRole) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ServerVersion))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ServerXCapabilities))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.SessionID))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ThirdPartyDN))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ThirdPartyDNRole))
				{
					properties[name] = (DNRole) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ThirdPartyQueue))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ThirdPartyTrunk))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ThisDN))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ThisDNRole))
				{
					properties[name] = (DNRole) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ThisQueue))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ThisTrunk))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.Timeout))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.TransferConnID))
				{
					properties[name] = (ConnectionId) value;
				}
				else
				if (0 == string.Compare(name, Attributes.TransferredNetworkCallID))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.TransferredNetworkNodeID))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.TreatmentParameters))
				{
					properties[name] = (KeyValueCollection) value;
				}
				else
				if (0 == string.Compare(name, Attributes.TreatmentType))
				{
					properties[name] = (TreatmentType) value;
				}
				else
				if (0 == string.Compare(name, Attributes.UserData))
				{
					properties[name] = (KeyValueCollection) value;
				}
				else
				if (0 == string.Compare(name, Attributes.UserEvent))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.XReferenceID))
				{
					properties[name] = (int) value;
				}
				else
				if (0 == string.Compare(name, Attributes.CallUuid))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.NewCallUuid))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.OriginalCallUuid))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.PartyUuid))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.RefCallUuid))
				{
					properties[name] = (string) value;
				}
				else
				if (0 == string.Compare(name, Attributes.Reliability))
				{
					properties[name] = (Reliability) value;
				}
				else
				if (0 == string.Compare(name, Attributes.ServerStartTime))
				{
					properties[name] = (long) value;
				}
				else
				if (0 == string.Compare(name, Attributes.EventSequenceNumber))
				{
					properties[name] = (long) value;
				}
				else
				if (0 == string.Compare(name, Attributes.MediaType))
				{
					properties[name] = (MediaType) value;
				}
				else
				if (0 == string.Compare(name, Attributes.LocalCallType))
				{
					properties[name] = (CallType) value;
				}
				else
				if (0 == string.Compare(name, Attributes.PropagatedCallType))
				{
					properties[name] = (CallType) value;
				}
				else
				if (0 == string.Compare(name, Attributes.SubscriptionID))
				{
					// This is the last branch. CallHistory and Time, which follow SubscriptionID
					// in the constructor order, fall through with no effect.
					properties[name] = (string) value;
				}
			}
		}

		/// <summary>
		/// Returns true as soon as the parser reports the name, even before it is decoded, so
		/// Contains can be true while Properties lacks the key. For a plain attribute that only the
		/// parser holds, the typed getter does not parse and returns the NullValues default,
		/// whereas the indexer parses it and returns the value.
		/// </summary>
		public override bool Contains(String name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override String ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper, with this event and both flags passed
			// through unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
