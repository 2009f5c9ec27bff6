/*
 * Holds every attribute of a treatment-required event in a per-instance HybridDictionary keyed by
 * attribute name, and exposes it through typed override properties, a string indexer, Contains and
 * the live Properties view. Plain attributes are read straight from that dictionary. Attributes
 * that the shared static attrsInfo table describes with a CodecAttributeInfo are first looked up
 * in a CodecLazyParser and decoded into the dictionary on first read, so a value already stored
 * always takes precedence over the raw one. Absent attributes read as NullValues defaults through
 * the typed properties but as null through the indexer. IReferenceable is mapped onto ReferenceID,
 * and the remaining interface members store the endpoint, protocol description and protocol id.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// The class is marked Serializable, so the properties dictionary and lazyParser are part of
	/// its serialized state.
	/// </summary>
	[Serializable]
	sealed class EventTreatmentRequiredData:
		EventTreatmentRequired
		,IDataSupport
        ,IEndpointSupport
        ,IProtocolDescriptionSupport
        ,IUpdatableProtocolId
        ,IReferenceable
	{
        /// <summary>
        /// This decodes complex attributes such as ConnectionId, EventMask and KeyValueCollection
        /// on first read instead of when the message is received.
        /// </summary>
        readonly  CodecLazyParser lazyParser;
        /// <summary>
        /// Returns the one parser instance created by the default constructor. The lazy getters,
        /// the indexer getter and Contains all consult this same object, so anything it reports
        /// through HasAttribute counts as present for this message.
        /// </summary>
        public  CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }
        /// <summary>
        /// Does no lookup of its own: the enum type and raw integer go unchanged to
        /// TServerEnumDescription.GetDescription, and its result is returned as is.
        /// </summary>
        public string GetEnumDescription(Type enumType, int val)
        {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// This field is never assigned in this class, so CustomPackagers stays null unless set
        /// elsewhere.
        /// </summary>
        IList packagers;
        /// <summary>
        /// This holds decoded and assigned attribute values keyed by attribute name. The key
        /// strings must match the attrsInfo keys and the property names exactly.
        /// </summary>
        readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		/// The properties field initializer runs before this body, so an instance built here starts
		/// with an empty dictionary. Every typed getter then returns its NullValues default unless
		/// the parser supplies a value, and Contains answers only from the parser. The parser
		/// receives this instance as its constructor argument.
		/// </summary>
		public EventTreatmentRequiredData()
		{
            // Every other constructor chains to this one, so lazyParser is never null in any
            // instance.
            lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Every argument is stored, including nulls and zeros. As a result, Contains reports all
		/// these attributes as present, and lazy parsing never runs for the complex ones set here.
		/// ReferenceID is not among them, so RetrieveReference returns null until it is set.
		/// </summary>
		public EventTreatmentRequiredData(System.String accessNumber, System.Int32 addressInfoStatus, Torravan.Platform.Voice.Protocols.TServer.AddressInfoType addressInfoType, Torravan.Platform.Voice.Protocols.TServer.AddressType addressType, System.String agentID, Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode agentWorkMode, System.String aNI, System.String applicationName, System.Int32 callID, Torravan.Platform.Voice.Protocols.TServer.CallInfoType callInfoType, System.Int32 callState, Torravan.Platform.Voice.Protocols.TServer.CallType callType, Torravan.Platform.Voice.Protocols.TServer.EventMask capabilities, Torravan.Platform.Voice.Protocols.TServer.Cause cause, System.Int32 clientID, System.String collectedDigits, Torravan.Platform.Voice.Protocols.TServer.ConnectionId connID, System.String customerID, System.String dNIS, System.Int32 errorCode, System.String errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, System.Int32 fileHandle, Torravan.Platform.Voice.Protocols.TServer.ConnectionId firstTransferConnID, Torravan.Platform.Voice.Protocols.TServer.ForwardMode forwardMode, System.String homeLocation, System.Int32 lastCollectedDigit, Torravan.Platform.Voice.Protocols.TServer.ConnectionId lastTransferConnID, System.String location, Torravan.Platform.Voice.Protocols.TServer.LocationInfoType locationInfoType, Torravan.Platform.Voice.Protocols.TServer.MakeCallType makeCallType, Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType monitorNextCallType, System.Int64 networkCallID, Torravan.Platform.Voice.Protocols.TServer.NetworkCallState networkCallState, System.String networkDestDN, Torravan.Platform.Voice.Protocols.TServer.NetworkDestState networkDestState, System.Int32 networkNodeID, System.String networkOrigDN, Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole networkPartyRole, System.String otherDN, Torravan.Platform.Voice.Protocols.TServer.DNRole otherDNRole, System.String otherQueue, System.Int32 otherTrunk, System.String place, Torravan.Platform.Voice.Protocols.TServer.ConnectionId previousConnID, System.Int32 privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, System.String remoteDN, Torravan.Platform.Voice.Protocols.TServer.ServerRole registrationCode, Torravan.Platform.Voice.Protocols.TServer.RouteType routeType, Torravan.Platform.Voice.Protocols.TServer.ServerRole serverRole, System.String serverVersion, System.String serverXCapabilities, System.Int32 sessionID, System.String thirdPartyDN, Torravan.Platform.Voice.Protocols.TServer.DNRole thirdPartyDNRole, System.String thirdPartyQueue, System.Int32 thirdPartyTrunk, System.String thisDN, Torravan.Platform.Voice.Protocols.TServer.DNRole thisDNRole, System.String thisQueue, System.Int32 thisTrunk, System.Int32 timeout, Torravan.Platform.Voice.Protocols.TServer.ConnectionId transferConnID, System.Int32 transferredNetworkCallID, System.Int32 transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, Torravan.Platform.Voice.Protocols.TServer.TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, System.Int32 userEvent, System.Int32 xReferenceID, System.String callUuid, System.String newCallUuid, System.String originalCallUuid, System.String partyUuid, System.String refCallUuid, Torravan.Platform.Voice.Protocols.TServer.Reliability reliability, System.Int64 serverStartTime, System.Int64 eventSequenceNumber, Torravan.Platform.Voice.Protocols.TServer.MediaType mediaType, Torravan.Platform.Voice.Protocols.TServer.CallType localCallType, Torravan.Platform.Voice.Protocols.TServer.CallType propagatedCallType, System.String subscriptionID, Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo callHistory, Torravan.Platform.Voice.Protocols.TServer.TimeStamp time)
            :this()
        {
            // Keys are literal strings that must equal, case-sensitively, the keys used by the
            // getters, the indexer setter and attrsInfo. A key misspelled here would be stored
            // where no typed getter looks, and the real attribute would still read as its default.
            properties["AccessNumber"] = accessNumber;
            properties["AddressInfoStatus"] = addressInfoStatus;
            properties["AddressInfoType"] = addressInfoType;
            properties["AddressType"] = addressType;
            properties["AgentID"] = agentID;
            properties["AgentWorkMode"] = agentWorkMode;
            // The key is spelled ANI in capitals while the parameter is aNI. Callers of the
            // indexer or Properties must use the capitalised key, because HybridDictionary lookups
            // and the indexer comparisons are both case-sensitive.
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
            // A null connID still creates the ConnID key, so the ConnID getter returns that null
            // instead of the NullValues default and never asks the parser for a raw value.
            properties["ConnID"] = connID;
            properties["CustomerID"] = customerID;
            properties["DNIS"] = dNIS;
            properties["ErrorCode"] = errorCode;
            properties["ErrorMessage"] = errorMessage;
            // A collection passed here is stored as given. Later reads of Extensions return this
            // object, not a decoded one.
            properties["Extensions"] = extensions;
            properties["FileHandle"] = fileHandle;
            properties["FirstTransferConnID"] = firstTransferConnID;
            properties["ForwardMode"] = forwardMode;
            properties["HomeLocation"] = homeLocation;
            // lastCollectedDigit is an Int32 while collectedDigits is a string. They live under
            // separate keys, and neither is derived from the other.
            properties["LastCollectedDigit"] = lastCollectedDigit;
            properties["LastTransferConnID"] = lastTransferConnID;
            properties["Location"] = location;
            properties["LocationInfoType"] = locationInfoType;
            properties["MakeCallType"] = makeCallType;
            properties["MonitorNextCallType"] = monitorNextCallType;
            // networkCallID is boxed as Int64 here, which matches the Int64 cast in the
            // NetworkCallID getter. A boxed Int32 stored under this key through Properties would
            // make that getter throw InvalidCastException.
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
            // RegistrationCode is typed as ServerRole, the same type as the ServerRole attribute,
            // but the two are stored under separate keys and never affect each other.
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
            // TransferredNetworkCallID is boxed as Int32, unlike NetworkCallID, which is Int64.
            // The getter and indexer branch for each unbox to their own width, so the two keys
            // cannot exchange boxed values.
            properties["TransferredNetworkCallID"] = transferredNetworkCallID;
            properties["TransferredNetworkNodeID"] = transferredNetworkNodeID;
            properties["TreatmentParameters"] = treatmentParameters;
            properties["TreatmentType"] = treatmentType;
            properties["UserData"] = userData;
            properties["UserEvent"] = userEvent;
            // XReferenceID is stored here, but ReferenceID, which RetrieveReference reads, is not.
            // Setting one never changes the other.
            properties["XReferenceID"] = xReferenceID;
            properties["CallUuid"] = callUuid;
            properties["NewCallUuid"] = newCallUuid;
            properties["OriginalCallUuid"] = originalCallUuid;
            properties["PartyUuid"] = partyUuid;
            properties["RefCallUuid"] = refCallUuid;
            properties["Reliability"] = reliability;
            // serverStartTime and the following eventSequenceNumber are boxed as Int64, matching
            // the casts in their getters and indexer branches.
            properties["ServerStartTime"] = serverStartTime;
            properties["EventSequenceNumber"] = eventSequenceNumber;
            properties["MediaType"] = mediaType;
            properties["LocalCallType"] = localCallType;
            properties["PropagatedCallType"] = propagatedCallType;
            properties["SubscriptionID"] = subscriptionID;
            // The indexer setter has no branch for CallHistory. After construction, it can be
            // replaced only through the CallHistory property or by writing to Properties directly.
            properties["CallHistory"] = callHistory;
            // Time is stored like any other attribute, but the indexer setter does not accept it.
            properties["Time"] = time;

		}

		/// <summary>
		/// This holds per-attribute metadata, keyed by the same names used in properties. It is
		/// built once per type in the static constructor and shared by every instance.
		/// </summary>
		static readonly Hashtable attrsInfo;

		/// <summary>
		/// Entries built with CodecAttributeInfo are exactly the ones whose getters parse lazily,
		/// so adding a codec entry also needs the lazy check in its getter.
		/// </summary>
		static EventTreatmentRequiredData()
		{
			// The static constructor runs once, before the first instance is created or any static
			// member is used, so attrsInfo is fully populated before any instance exists. The
			// Hashtable is created with default settings, so its string keys compare
			// case-sensitively, like the keys in properties.
			attrsInfo = new Hashtable();

			// In every seven-argument entry, the key matches the properties key, the type matches
			// the cast in that attribute's getter, and the name is the key with an Attribute
			// prefix. The trailing four flags are identical across all of those entries, so only
			// the type, the name and the quoted string differ between them.
			attrsInfo["AccessNumber"] = new AttributeInfo(typeof(System.String), "AttributeAccessNumber", "90", false, false, true, false);

			attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(System.Int32), "AttributeAddressInfoStatus", "57", false, false, true, false);

			attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);

			attrsInfo["AddressType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressType), "AttributeAddressType", "47", false, false, true, false);

			attrsInfo["AgentID"] = new AttributeInfo(typeof(System.String), "AttributeAgentID", "14", false, false, true, false);

			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);

			attrsInfo["ANI"] = new AttributeInfo(typeof(System.String), "AttributeANI", "19", false, false, true, false);

			attrsInfo["ApplicationName"] = new AttributeInfo(typeof(System.String), "AttributeApplicationName", "64", false, false, true, false);

			// CallID is registered as Int32, matching the getter's cast and the indexer branch.
			// Changing an attribute's type means changing the entry, the typed property and the
			// indexer cast together, or reads and writes will disagree.
			attrsInfo["CallID"] = new AttributeInfo(typeof(System.Int32), "AttributeCallID", "3", false, false, true, false);

			attrsInfo["CallInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);

			attrsInfo["CallState"] = new AttributeInfo(typeof(System.Int32), "AttributeCallState", "13", false, false, true, false);

			attrsInfo["CallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributeCallType", "54", false, false, true, false);

			// EventMask is carried through EventMaskCodec rather than as a plain enum value. That
			// is why the Capabilities getter parses lazily.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.EventMask), "AttributeCapabilities", "63", false, false, true, false);

			// Cause uses plain AttributeInfo, so its getter reads properties directly and never
			// calls the parser, unlike Capabilities above.
			attrsInfo["Cause"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.Cause), "AttributeCause", "114", false, false, true, false);

			attrsInfo["ClientID"] = new AttributeInfo(typeof(System.Int32), "AttributeClientID", "102", false, false, true, false);

			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(System.String), "AttributeCollectedDigits", "43", false, false, true, false);

			// Every ConnectionId attribute uses ConnectionIdCodec, which matches the lazy getters
			// for ConnID, FirstTransferConnID, LastTransferConnID, PreviousConnID and
			// TransferConnID.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeConnID", "9", false, false, true, false);

			attrsInfo["CustomerID"] = new AttributeInfo(typeof(System.String), "AttributeCustomerID", "76", false, false, true, false);

			attrsInfo["DNIS"] = new AttributeInfo(typeof(System.String), "AttributeDNIS", "18", false, false, true, false);

			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(System.Int32), "AttributeErrorCode", "46", false, false, true, false);

			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(System.String), "AttributeErrorMessage", "1", false, false, true, false);

			// KeyValueCollection attributes (Extensions, Reasons, TreatmentParameters and
			// UserData) use KeyValueCodec and are decoded lazily.
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);

			attrsInfo["FileHandle"] = new AttributeInfo(typeof(System.Int32), "AttributeFileHandle", "34", false, false, true, false);

			// FirstTransferConnID uses the same ConnectionIdCodec as ConnID. Its getter carries
			// the matching lazy check, and that pairing has to be kept if either side changes.
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);

			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode), "AttributeForwardMode", "67", false, false, true, false);

			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(System.String), "AttributeHomeLocation", "75", false, false, true, false);

			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(System.Int32), "AttributeLastCollectedDigit", "44", false, false, true, false);

			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);

			attrsInfo["Location"] = new AttributeInfo(typeof(System.String), "AttributeLocation", "69", false, false, true, false);

			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);

			attrsInfo["MakeCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);

			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);

			attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(System.Int64), "AttributeNetworkCallID", "5", false, false, true, false);

			attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);

			attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(System.String), "AttributeNetworkDestDN", "140", false, false, true, false);

			attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);

			attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(System.Int32), "AttributeNetworkNodeID", "6", false, false, true, false);

			attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(System.String), "AttributeNetworkOrigDN", "139", false, false, true, false);

			attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);

			attrsInfo["OtherDN"] = new AttributeInfo(typeof(System.String), "AttributeOtherDN", "24", false, false, true, false);

			attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeOtherDNRole", "27", false, false, true, false);

			attrsInfo["OtherQueue"] = new AttributeInfo(typeof(System.String), "AttributeOtherQueue", "25", false, false, true, false);

			attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(System.Int32), "AttributeOtherTrunk", "26", false, false, true, false);

			attrsInfo["Place"] = new AttributeInfo(typeof(System.String), "AttributePlace", "92", false, false, true, false);

			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);

			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(System.Int32), "AttributePrivateMsgID", "105", false, false, true, false);

			// Reasons is one of the KeyValueCodec entries. Reading Reasons may therefore trigger a
			// decode, while Contains("Reasons") can be true without any decode having happened
			// yet.
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);

			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(System.String), "AttributeRemoteDN", "72", false, false, true, false);

			// ReferenceID has an entry here even though the full constructor does not set it.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);

			// RegistrationCode is described with the ServerRole type, which matches the cast in
			// its getter and in its indexer branch.
			attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);

			attrsInfo["RouteType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.RouteType), "AttributeRouteType", "60", false, false, true, false);

			attrsInfo["ServerRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole), "AttributeServerRole", "62", false, false, true, false);

			attrsInfo["ServerVersion"] = new AttributeInfo(typeof(System.String), "AttributeServerVersion", "61", false, false, true, false);

			attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(System.String), "AttributeServerXCapabilities", "135", false, false, true, false);

			attrsInfo["SessionID"] = new AttributeInfo(typeof(System.Int32), "AttributeSessionID", "108", false, false, true, false);

			attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(System.String), "AttributeThirdPartyDN", "28", false, false, true, false);

			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);

			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(System.String), "AttributeThirdPartyQueue", "29", false, false, true, false);

			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(System.Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false);

			attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);

			attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeThisDNRole", "23", false, false, true, false);

			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(System.String), "AttributeThisQueue", "21", false, false, true, false);

			attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(System.Int32), "AttributeThisTrunk", "22", false, false, true, false);

			attrsInfo["Timeout"] = new AttributeInfo(typeof(System.Int32), "AttributeTimeout", "42", false, false, true, false);

			attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);

			// Registered as Int32, not Int64 like NetworkCallID. A boxed long stored for this key
			// would fail the Int32 unboxing in the getter, even when its value fits in 32 bits.
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false);

			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);

			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);

			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);

			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);

			attrsInfo["UserEvent"] = new AttributeInfo(typeof(System.Int32), "AttributeUserEvent", "58", false, false, true, false);

			attrsInfo["XReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeXReferenceID", "91", false, false, true, false);

			// The five Uuid entries that start here are plain strings with no codec, so their
			// getters never decode lazily and only return what was stored.
			attrsInfo["CallUuid"] = new AttributeInfo(typeof(System.String), "AttributeCallUuid", "141", false, false, true, false);

			attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(System.String), "AttributeNewCallUuid", "142", false, false, true, false);

			attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(System.String), "AttributeOriginalCallUuid", "143", false, false, true, false);

			attrsInfo["PartyUuid"] = new AttributeInfo(typeof(System.String), "AttributePartyUuid", "145", false, false, true, false);

			attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(System.String), "AttributeRefCallUuid", "144", false, false, true, false);

			attrsInfo["Reliability"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.Reliability), "AttributeReliability", "119", false, false, true, false);

			attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(System.Int64), "AttributeServerStartTime", "147", false, false, true, false);

			attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(System.Int64), "AttributeEventSequenceNumber", "148", false, false, true, false);

			// MediaType is a plain typed entry. Like the other non-codec attributes, it is read
			// straight from properties.
			attrsInfo["MediaType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MediaType), "AttributeMediaType", "97", false, false, true, false);

			attrsInfo["LocalCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributeLocalCallType", "151", false, false, true, false);

			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributePropagatedCallType", "152", false, false, true, false);

			// SubscriptionID is the last seven-argument entry, and its branch is also the last one
			// in the indexer setter. A new attribute needs an entry here, a typed property and an
			// indexer branch to behave like the others.
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(System.String), "AttributeSubscriptionID", "150", false, false, true, false);

			// CallHistory and Time use the shorter AttributeInfo form, with an empty id string and
			// no "Attribute" prefix in their name. This sets them apart from the numbered wire
			// attributes above.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo), "CallHistory", "", false, true);

			// Time, like CallHistory, uses the five-argument form. No indexer branch exists for
			// it, so it is written only by the constructors, the Time property or Properties.
			attrsInfo["Time"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.TimeStamp), "Time", "", false, true);

		}







		/// <summary>
		/// This stores only Time. Every other attribute reads as its NullValues default until it is
		/// set or decoded.
		/// </summary>
		public EventTreatmentRequiredData(TimeStamp time)
			:this()
		{
            // Stores the argument as given, so Contains("Time") is true afterwards and the Time
            // getter returns exactly what was passed. Every other attribute, for example CallID,
            // still reads as its NullValues default unless the parser reports it.
            properties["Time"] = time;
		}







        #region Public Properties

		public  override System.String AccessNumber
		{
			get
			{
				// An absent attribute reads as the NullValues default for the type, not as an
				// exception. The same holds for every property below.
				if (this.properties.Contains("AccessNumber"))
					return (System.String)this.properties["AccessNumber"];
				// For a string attribute, the absent case returns whatever NullValues gives for
				// String. An explicitly stored null is returned as null.
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                // Assigning a value, including null, makes Contains("AccessNumber") true from then
                // on.
                this.properties["AccessNumber"] = value;
			}
		}
        
		/// <summary>
		/// The full constructor always stores a boxed Int32 under this key, so after that
		/// constructor this getter never reaches the default branch.
		/// </summary>
		public override System.Int32 AddressInfoStatus
		{
			get
			{
				if (this.properties.Contains("AddressInfoStatus"))
					return (System.Int32)this.properties["AddressInfoStatus"];
				// For value types, a stored attribute must hold a boxed Int32. A value of another
				// boxed type stored through Properties would throw InvalidCastException here.
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["AddressInfoStatus"] = value;
			}
		}
        
		/// <summary>
		/// The indexer setter enforces this type on writes, but Properties does not. Whatever was
		/// written through Properties is unboxed here as is.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.AddressInfoType AddressInfoType
		{
			get
			{
				if (this.properties.Contains("AddressInfoType"))
					return (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)this.properties["AddressInfoType"];
				return (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType));
			}
			set
			{
                this.properties["AddressInfoType"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.AddressType AddressType
		{
			get
			{
				if (this.properties.Contains("AddressType"))
					return (Torravan.Platform.Voice.Protocols.TServer.AddressType)this.properties["AddressType"];
				return (Torravan.Platform.Voice.Protocols.TServer.AddressType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressType));
			}
			set
			{
                this.properties["AddressType"] = value;
			}
		}
        
		/// <summary>
		/// Each string attribute below follows the same pattern. The cast to String can fail only
		/// if a non-string object was written through Properties, because the indexer setter
		/// already casts on write.
		/// </summary>
		public override System.String AgentID
		{
			get
			{
				if (this.properties.Contains("AgentID"))
					return (System.String)this.properties["AgentID"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["AgentID"] = value;
			}
		}
        
		/// <summary>
		/// As with the other value-typed getters, the unboxing cast here needs the stored type.
		/// Assignments through this property's setter always satisfy it, because the setter boxes
		/// an AgentWorkMode.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode AgentWorkMode
		{
			get
			{
				if (this.properties.Contains("AgentWorkMode"))
					return (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)this.properties["AgentWorkMode"];
				return (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode));
			}
			set
			{
                this.properties["AgentWorkMode"] = value;
			}
		}
        
		public override System.String ANI
		{
			get
			{
				// ANI reads only the capitalised key. A value stored through Properties under a
				// differently cased name, such as Ani, is invisible here.
				if (this.properties.Contains("ANI"))
					return (System.String)this.properties["ANI"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["ANI"] = value;
			}
		}
        
		public override System.String ApplicationName
		{
			get
			{
				if (this.properties.Contains("ApplicationName"))
					return (System.String)this.properties["ApplicationName"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["ApplicationName"] = value;
			}
		}
        
		/// <summary>
		/// With the full constructor, CallID returns the callID argument: passing 12 reads back 12.
		/// With the Time-only constructor the key is absent, and the Int32 default from NullValues
		/// is returned instead.
		/// </summary>
		public override System.Int32 CallID
		{
			get
			{
				if (this.properties.Contains("CallID"))
					return (System.Int32)this.properties["CallID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			// Each set overwrites the previous value for the key. No history is kept, and no other
			// attribute is touched.
			set
			{
                this.properties["CallID"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.CallInfoType CallInfoType
		{
			get
			{
				if (this.properties.Contains("CallInfoType"))
					return (Torravan.Platform.Voice.Protocols.TServer.CallInfoType)this.properties["CallInfoType"];
				return (Torravan.Platform.Voice.Protocols.TServer.CallInfoType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallInfoType));
			}
			set
			{
                this.properties["CallInfoType"] = value;
			}
		}
        
		/// <summary>
		/// CallState is read as a raw Int32 rather than as a dedicated type. This class neither
		/// maps nor validates the number.
		/// </summary>
		public override System.Int32 CallState
		{
			get
			{
				if (this.properties.Contains("CallState"))
					return (System.Int32)this.properties["CallState"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["CallState"] = value;
			}
		}
        
		/// <summary>
		/// CallType, LocalCallType and PropagatedCallType share this type but use three separate
		/// keys, so setting one leaves the other two unchanged.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallType CallType
		{
			get
			{
				if (this.properties.Contains("CallType"))
					return (Torravan.Platform.Voice.Protocols.TServer.CallType)this.properties["CallType"];
				return (Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType));
			}
			set
			{
                this.properties["CallType"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.EventMask Capabilities
		{
			get
			{
                // The properties check comes first so that a value assigned through the setter or
                // the indexer is never overwritten by the raw encoded attribute. Parsing happens
                // at most once, on the first read after decoding.
                if (this.lazyParser.HasAttribute("Capabilities") && !this.properties.Contains("Capabilities"))
                    this.lazyParser.Parse("Capabilities");
				// This second check runs whether or not Parse was called. It returns whatever the
				// parser placed under Capabilities, and falls back to the default only when
				// neither route stored anything.
				if (this.properties.Contains("Capabilities"))
					return (Torravan.Platform.Voice.Protocols.TServer.EventMask)this.properties["Capabilities"];
				return (Torravan.Platform.Voice.Protocols.TServer.EventMask)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.EventMask));
			}
			// Setting after a decode replaces the decoded value. Because the key now exists, this
			// getter does not consult the parser again.
			set
			{
                this.properties["Capabilities"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.Cause Cause
		{
			get
			{
				if (this.properties.Contains("Cause"))
					return (Torravan.Platform.Voice.Protocols.TServer.Cause)this.properties["Cause"];
				return (Torravan.Platform.Voice.Protocols.TServer.Cause)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.Cause));
			}
			set
			{
                this.properties["Cause"] = value;
			}
		}
        
		public override System.Int32 ClientID
		{
			get
			{
				if (this.properties.Contains("ClientID"))
					return (System.Int32)this.properties["ClientID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["ClientID"] = value;
			}
		}
        
		/// <summary>
		/// CollectedDigits is returned as stored. This class does not split, trim or validate the
		/// digit string.
		/// </summary>
		public override System.String CollectedDigits
		{
			get
			{
				if (this.properties.Contains("CollectedDigits"))
					return (System.String)this.properties["CollectedDigits"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["CollectedDigits"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId ConnID
		{
			get
			{
                // This is the same lazy rule as Capabilities. The ConnectionId is decoded on first
                // read unless a value was already stored.
                if (this.lazyParser.HasAttribute("ConnID") && !this.properties.Contains("ConnID"))
                    this.lazyParser.Parse("ConnID");
				// Trace for a received message whose parser holds a raw ConnID. On the first read,
				// HasAttribute is true and the key is absent, so Parse runs and this check finds
				// the decoded value. On the second read the key exists, so Parse is skipped and
				// the same stored object is returned.
				if (this.properties.Contains("ConnID"))
					return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)this.properties["ConnID"];
				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			// A set before the first read means the raw ConnID held by the parser is never decoded
			// by this getter. The assigned value is returned instead.
			set
			{
                this.properties["ConnID"] = value;
			}
		}
        
		public override System.String CustomerID
		{
			get
			{
				if (this.properties.Contains("CustomerID"))
					return (System.String)this.properties["CustomerID"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["CustomerID"] = value;
			}
		}
        
		/// <summary>
		/// DNIS uses the capitalised key DNIS, while the constructor parameter is dNIS. Indexer and
		/// Properties callers must use the capitalised form.
		/// </summary>
		public override System.String DNIS
		{
			get
			{
				if (this.properties.Contains("DNIS"))
					return (System.String)this.properties["DNIS"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["DNIS"] = value;
			}
		}
        
		/// <summary>
		/// ErrorCode is a plain Int32 with no codec. When it was never stored, the getter returns
		/// the NullValues Int32 default, and only Contains can tell that apart from a stored value
		/// equal to it.
		/// </summary>
		public override System.Int32 ErrorCode
		{
			get
			{
				if (this.properties.Contains("ErrorCode"))
					return (System.Int32)this.properties["ErrorCode"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["ErrorCode"] = value;
			}
		}
        
		public override System.String ErrorMessage
		{
			get
			{
				if (this.properties.Contains("ErrorMessage"))
					return (System.String)this.properties["ErrorMessage"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["ErrorMessage"] = value;
			}
		}
        
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			get
			{
                // The KeyValueCollection is decoded by KeyValueCodec on first read. A stored
                // value, including null, takes precedence over the encoded one.
                if (this.lazyParser.HasAttribute("Extensions") && !this.properties.Contains("Extensions"))
                    this.lazyParser.Parse("Extensions");
				// Returns the stored collection object itself. A caller that adds or removes
				// entries changes this message's Extensions for every later reader.
				if (this.properties.Contains("Extensions"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["Extensions"];
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			// Assigning after a decode discards the decoded collection in favour of the new one.
			// The parser is not asked for Extensions again.
			set
			{
                this.properties["Extensions"] = value;
			}
		}
        
		public override System.Int32 FileHandle
		{
			get
			{
				if (this.properties.Contains("FileHandle"))
					return (System.Int32)this.properties["FileHandle"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["FileHandle"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId FirstTransferConnID
		{
			get
			{
                // Same precedence as ConnID. Any FirstTransferConnID stored by a constructor, the
                // setter, the indexer or Properties hides the raw value, and Parse runs only on
                // reads that find no stored key.
                if (this.lazyParser.HasAttribute("FirstTransferConnID") && !this.properties.Contains("FirstTransferConnID"))
                    this.lazyParser.Parse("FirstTransferConnID");
				if (this.properties.Contains("FirstTransferConnID"))
					return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)this.properties["FirstTransferConnID"];
				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
                this.properties["FirstTransferConnID"] = value;
			}
		}
        
		/// <summary>
		/// ForwardMode is a plain attribute with no lazy step. Even so, Contains("ForwardMode") is
		/// true when the parser reports it, although this getter would not read that raw value.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ForwardMode ForwardMode
		{
			get
			{
				if (this.properties.Contains("ForwardMode"))
					return (Torravan.Platform.Voice.Protocols.TServer.ForwardMode)this.properties["ForwardMode"];
				return (Torravan.Platform.Voice.Protocols.TServer.ForwardMode)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode));
			}
			set
			{
                this.properties["ForwardMode"] = value;
			}
		}
        
		public override System.String HomeLocation
		{
			get
			{
				if (this.properties.Contains("HomeLocation"))
					return (System.String)this.properties["HomeLocation"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["HomeLocation"] = value;
			}
		}
        
		/// <summary>
		/// LastCollectedDigit is stored and read as Int32. The full constructor always stores it,
		/// so after that constructor it never falls back to the default.
		/// </summary>
		public override System.Int32 LastCollectedDigit
		{
			get
			{
				if (this.properties.Contains("LastCollectedDigit"))
					return (System.Int32)this.properties["LastCollectedDigit"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["LastCollectedDigit"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId LastTransferConnID
		{
			get
			{
                // The getter relies on Parse storing under LastTransferConnID. If Parse stores
                // nothing, the check below fails, the NullValues ConnectionId default is returned,
                // and the next read attempts the parse again because the key is still absent.
                if (this.lazyParser.HasAttribute("LastTransferConnID") && !this.properties.Contains("LastTransferConnID"))
                    this.lazyParser.Parse("LastTransferConnID");
				if (this.properties.Contains("LastTransferConnID"))
					return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)this.properties["LastTransferConnID"];
				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
                this.properties["LastTransferConnID"] = value;
			}
		}
        
		public override System.String Location
		{
			get
			{
				if (this.properties.Contains("Location"))
					return (System.String)this.properties["Location"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["Location"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.LocationInfoType LocationInfoType
		{
			get
			{
				if (this.properties.Contains("LocationInfoType"))
					return (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)this.properties["LocationInfoType"];
				return (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType));
			}
			set
			{
                this.properties["LocationInfoType"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.MakeCallType MakeCallType
		{
			get
			{
				if (this.properties.Contains("MakeCallType"))
					return (Torravan.Platform.Voice.Protocols.TServer.MakeCallType)this.properties["MakeCallType"];
				return (Torravan.Platform.Voice.Protocols.TServer.MakeCallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MakeCallType));
			}
			set
			{
                this.properties["MakeCallType"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if (this.properties.Contains("MonitorNextCallType"))
					return (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)this.properties["MonitorNextCallType"];
				return (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType));
			}
			set
			{
                this.properties["MonitorNextCallType"] = value;
			}
		}
        
		/// <summary>
		/// NetworkCallID is read as Int64, while CallID, TransferredNetworkCallID and XReferenceID
		/// are read as Int32. Values cannot be moved between these keys as boxed objects without
		/// conversion.
		/// </summary>
		public override System.Int64 NetworkCallID
		{
			get
			{
				if (this.properties.Contains("NetworkCallID"))
					return (System.Int64)this.properties["NetworkCallID"];
				return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
			}
			set
			{
                this.properties["NetworkCallID"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.NetworkCallState NetworkCallState
		{
			get
			{
				if (this.properties.Contains("NetworkCallState"))
					return (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)this.properties["NetworkCallState"];
				return (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState));
			}
			set
			{
                this.properties["NetworkCallState"] = value;
			}
		}
        
		public override System.String NetworkDestDN
		{
			get
			{
				if (this.properties.Contains("NetworkDestDN"))
					return (System.String)this.properties["NetworkDestDN"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["NetworkDestDN"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.NetworkDestState NetworkDestState
		{
			get
			{
				if (this.properties.Contains("NetworkDestState"))
					return (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)this.properties["NetworkDestState"];
				return (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState));
			}
			set
			{
                this.properties["NetworkDestState"] = value;
			}
		}
        
		public override System.Int32 NetworkNodeID
		{
			get
			{
				if (this.properties.Contains("NetworkNodeID"))
					return (System.Int32)this.properties["NetworkNodeID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["NetworkNodeID"] = value;
			}
		}
        
		public override System.String NetworkOrigDN
		{
			get
			{
				if (this.properties.Contains("NetworkOrigDN"))
					return (System.String)this.properties["NetworkOrigDN"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["NetworkOrigDN"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if (this.properties.Contains("NetworkPartyRole"))
					return (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)this.properties["NetworkPartyRole"];
				return (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole));
			}
			set
			{
                this.properties["NetworkPartyRole"] = value;
			}
		}
        
		public override System.String OtherDN
		{
			get
			{
				if (this.properties.Contains("OtherDN"))
					return (System.String)this.properties["OtherDN"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["OtherDN"] = value;
			}
		}
        
		/// <summary>
		/// OtherDNRole, ThirdPartyDNRole and ThisDNRole share the DNRole type, each under its own
		/// key. None of them is decoded lazily.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.DNRole OtherDNRole
		{
			get
			{
				if (this.properties.Contains("OtherDNRole"))
					return (Torravan.Platform.Voice.Protocols.TServer.DNRole)this.properties["OtherDNRole"];
				return (Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole));
			}
			set
			{
                this.properties["OtherDNRole"] = value;
			}
		}
        
		public override System.String OtherQueue
		{
			get
			{
				if (this.properties.Contains("OtherQueue"))
					return (System.String)this.properties["OtherQueue"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["OtherQueue"] = value;
			}
		}
        
		public override System.Int32 OtherTrunk
		{
			get
			{
				if (this.properties.Contains("OtherTrunk"))
					return (System.Int32)this.properties["OtherTrunk"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["OtherTrunk"] = value;
			}
		}
        
		public override System.String Place
		{
			get
			{
				if (this.properties.Contains("Place"))
					return (System.String)this.properties["Place"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["Place"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId PreviousConnID
		{
			get
			{
                // The two conditions are evaluated in this order, so HasAttribute is queried on
                // every read, even after the key is stored. Only Parse is skipped once the key
                // exists.
                if (this.lazyParser.HasAttribute("PreviousConnID") && !this.properties.Contains("PreviousConnID"))
                    this.lazyParser.Parse("PreviousConnID");
				if (this.properties.Contains("PreviousConnID"))
					return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)this.properties["PreviousConnID"];
				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
                this.properties["PreviousConnID"] = value;
			}
		}
        
		/// <summary>
		/// PrivateMsgID is read as Int32, like the other integer identifiers that the full
		/// constructor takes as int.
		/// </summary>
		public override System.Int32 PrivateMsgID
		{
			get
			{
				if (this.properties.Contains("PrivateMsgID"))
					return (System.Int32)this.properties["PrivateMsgID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["PrivateMsgID"] = value;
			}
		}
        
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get
			{
                // For Reasons, Contains can report true from the parser alone. The first read
                // through this getter turns that raw value into a stored collection.
                if (this.lazyParser.HasAttribute("Reasons") && !this.properties.Contains("Reasons"))
                    this.lazyParser.Parse("Reasons");
				if (this.properties.Contains("Reasons"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["Reasons"];
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
                this.properties["Reasons"] = value;
			}
		}
        
		public override System.String RemoteDN
		{
			get
			{
				if (this.properties.Contains("RemoteDN"))
					return (System.String)this.properties["RemoteDN"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["RemoteDN"] = value;
			}
		}
        
		/// <summary>
		/// ReferenceID has no codec and is not set by the full constructor. On a fresh instance,
		/// this returns the NullValues Int32 default while RetrieveReference returns null.
		/// </summary>
		public override System.Int32 ReferenceID
		{
			get
			{
				if (this.properties.Contains("ReferenceID"))
					return (System.Int32)this.properties["ReferenceID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			// Writing here, through UpdateReference or through the indexer, creates the
			// ReferenceID key. After that, RetrieveReference returns the boxed value instead of
			// null.
			set
			{
                this.properties["ReferenceID"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.ServerRole RegistrationCode
		{
			get
			{
				if (this.properties.Contains("RegistrationCode"))
					return (Torravan.Platform.Voice.Protocols.TServer.ServerRole)this.properties["RegistrationCode"];
				return (Torravan.Platform.Voice.Protocols.TServer.ServerRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole));
			}
			set
			{
                this.properties["RegistrationCode"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.RouteType RouteType
		{
			get
			{
				if (this.properties.Contains("RouteType"))
					return (Torravan.Platform.Voice.Protocols.TServer.RouteType)this.properties["RouteType"];
				return (Torravan.Platform.Voice.Protocols.TServer.RouteType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.RouteType));
			}
			set
			{
                this.properties["RouteType"] = value;
			}
		}
        
		/// <summary>
		/// ServerRole and RegistrationCode are read with the same cast but from different keys.
		/// Changing one never alters what the other returns.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ServerRole ServerRole
		{
			get
			{
				if (this.properties.Contains("ServerRole"))
					return (Torravan.Platform.Voice.Protocols.TServer.ServerRole)this.properties["ServerRole"];
				return (Torravan.Platform.Voice.Protocols.TServer.ServerRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole));
			}
			set
			{
                this.properties["ServerRole"] = value;
			}
		}
        
		public override System.String ServerVersion
		{
			get
			{
				if (this.properties.Contains("ServerVersion"))
					return (System.String)this.properties["ServerVersion"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["ServerVersion"] = value;
			}
		}
        
		public override System.String ServerXCapabilities
		{
			get
			{
				if (this.properties.Contains("ServerXCapabilities"))
					return (System.String)this.properties["ServerXCapabilities"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["ServerXCapabilities"] = value;
			}
		}
        
		public override System.Int32 SessionID
		{
			get
			{
				if (this.properties.Contains("SessionID"))
					return (System.Int32)this.properties["SessionID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["SessionID"] = value;
			}
		}
        
		/// <summary>
		/// The ThirdParty, This and Other groups of DN, queue, trunk and role values are
		/// independent keys. Setting ThirdPartyDN, for example, leaves ThirdPartyQueue,
		/// ThirdPartyTrunk and ThirdPartyDNRole as they were.
		/// </summary>
		public override System.String ThirdPartyDN
		{
			get
			{
				if (this.properties.Contains("ThirdPartyDN"))
					return (System.String)this.properties["ThirdPartyDN"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["ThirdPartyDN"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.DNRole ThirdPartyDNRole
		{
			get
			{
				if (this.properties.Contains("ThirdPartyDNRole"))
					return (Torravan.Platform.Voice.Protocols.TServer.DNRole)this.properties["ThirdPartyDNRole"];
				return (Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole));
			}
			set
			{
                this.properties["ThirdPartyDNRole"] = value;
			}
		}
        
		public override System.String ThirdPartyQueue
		{
			get
			{
				if (this.properties.Contains("ThirdPartyQueue"))
					return (System.String)this.properties["ThirdPartyQueue"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["ThirdPartyQueue"] = value;
			}
		}
        
		public override System.Int32 ThirdPartyTrunk
		{
			get
			{
				if (this.properties.Contains("ThirdPartyTrunk"))
					return (System.Int32)this.properties["ThirdPartyTrunk"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["ThirdPartyTrunk"] = value;
			}
		}
        
		public override System.String ThisDN
		{
			get
			{
				if (this.properties.Contains("ThisDN"))
					return (System.String)this.properties["ThisDN"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["ThisDN"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.DNRole ThisDNRole
		{
			get
			{
				if (this.properties.Contains("ThisDNRole"))
					return (Torravan.Platform.Voice.Protocols.TServer.DNRole)this.properties["ThisDNRole"];
				return (Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole));
			}
			set
			{
                this.properties["ThisDNRole"] = value;
			}
		}
        
		public override System.String ThisQueue
		{
			get
			{
				if (this.properties.Contains("ThisQueue"))
					return (System.String)this.properties["ThisQueue"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["ThisQueue"] = value;
			}
		}
        
		public override System.Int32 ThisTrunk
		{
			get
			{
				if (this.properties.Contains("ThisTrunk"))
					return (System.Int32)this.properties["ThisTrunk"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["ThisTrunk"] = value;
			}
		}
        
		/// <summary>
		/// Timeout is returned exactly as stored. This class applies no range check or unit
		/// conversion to it.
		/// </summary>
		public override System.Int32 Timeout
		{
			get
			{
				if (this.properties.Contains("Timeout"))
					return (System.Int32)this.properties["Timeout"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["Timeout"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId TransferConnID
		{
			get
			{
                // TransferConnID follows the same decode-once rule. A raw value in the parser also
                // makes Contains("TransferConnID") true before any read.
                if (this.lazyParser.HasAttribute("TransferConnID") && !this.properties.Contains("TransferConnID"))
                    this.lazyParser.Parse("TransferConnID");
				if (this.properties.Contains("TransferConnID"))
					return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)this.properties["TransferConnID"];
				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
                this.properties["TransferConnID"] = value;
			}
		}
        
		/// <summary>
		/// Read as Int32. A value stored through Properties as a boxed Int64, such as 5L, makes
		/// this cast throw InvalidCastException even though it fits in 32 bits.
		/// </summary>
		public override System.Int32 TransferredNetworkCallID
		{
			get
			{
				if (this.properties.Contains("TransferredNetworkCallID"))
					return (System.Int32)this.properties["TransferredNetworkCallID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["TransferredNetworkCallID"] = value;
			}
		}
        
		public override System.Int32 TransferredNetworkNodeID
		{
			get
			{
				if (this.properties.Contains("TransferredNetworkNodeID"))
					return (System.Int32)this.properties["TransferredNetworkNodeID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["TransferredNetworkNodeID"] = value;
			}
		}
        
		public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{
			get
			{
                // The TreatmentParameters collection is decoded on first access. Modifying the
                // returned collection changes the stored object, because the property returns the
                // reference held in properties.
                if (this.lazyParser.HasAttribute("TreatmentParameters") && !this.properties.Contains("TreatmentParameters"))
                    this.lazyParser.Parse("TreatmentParameters");
				if (this.properties.Contains("TreatmentParameters"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["TreatmentParameters"];
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
                this.properties["TreatmentParameters"] = value;
			}
		}
        
		/// <summary>
		/// TreatmentType has no codec, so unlike TreatmentParameters it is never decoded here. It
		/// must already be in properties to be returned.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.TreatmentType TreatmentType
		{
			get
			{
				if (this.properties.Contains("TreatmentType"))
					return (Torravan.Platform.Voice.Protocols.TServer.TreatmentType)this.properties["TreatmentType"];
				return (Torravan.Platform.Voice.Protocols.TServer.TreatmentType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType));
			}
			set
			{
                this.properties["TreatmentType"] = value;
			}
		}
        
		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			get
			{
                // UserData follows the same lazy rule. Once it is decoded, later reads return the
                // same collection instance.
                if (this.lazyParser.HasAttribute("UserData") && !this.properties.Contains("UserData"))
                    this.lazyParser.Parse("UserData");
				// When Parse stores a collection, this returns it. When the parser reports nothing
				// for UserData and no value was set, the KeyValueCollection default from
				// NullValues is returned.
				if (this.properties.Contains("UserData"))
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["UserData"];
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
                this.properties["UserData"] = value;
			}
		}
        
		/// <summary>
		/// UserEvent is a plain Int32 attribute, separate from the UserData collection, and it is
		/// never decoded lazily.
		/// </summary>
		public override System.Int32 UserEvent
		{
			get
			{
				if (this.properties.Contains("UserEvent"))
					return (System.Int32)this.properties["UserEvent"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["UserEvent"] = value;
			}
		}
        
		/// <summary>
		/// XReferenceID is independent of ReferenceID. IReferenceable reads and writes only
		/// ReferenceID.
		/// </summary>
		public override System.Int32 XReferenceID
		{
			get
			{
				if (this.properties.Contains("XReferenceID"))
					return (System.Int32)this.properties["XReferenceID"];
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			set
			{
                this.properties["XReferenceID"] = value;
			}
		}
        
		/// <summary>
		/// CallUuid, NewCallUuid, OriginalCallUuid, PartyUuid and RefCallUuid are plain strings
		/// under separate keys. This class does not check their format or relate them to one
		/// another.
		/// </summary>
		public override System.String CallUuid
		{
			get
			{
				if (this.properties.Contains("CallUuid"))
					return (System.String)this.properties["CallUuid"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["CallUuid"] = value;
			}
		}
        
		public override System.String NewCallUuid
		{
			get
			{
				if (this.properties.Contains("NewCallUuid"))
					return (System.String)this.properties["NewCallUuid"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["NewCallUuid"] = value;
			}
		}
        
		public override System.String OriginalCallUuid
		{
			get
			{
				if (this.properties.Contains("OriginalCallUuid"))
					return (System.String)this.properties["OriginalCallUuid"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["OriginalCallUuid"] = value;
			}
		}
        
		public override System.String PartyUuid
		{
			get
			{
				if (this.properties.Contains("PartyUuid"))
					return (System.String)this.properties["PartyUuid"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["PartyUuid"] = value;
			}
		}
        
		public override System.String RefCallUuid
		{
			get
			{
				if (this.properties.Contains("RefCallUuid"))
					return (System.String)this.properties["RefCallUuid"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["RefCallUuid"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.Reliability Reliability
		{
			get
			{
				if (this.properties.Contains("Reliability"))
					return (Torravan.Platform.Voice.Protocols.TServer.Reliability)this.properties["Reliability"];
				return (Torravan.Platform.Voice.Protocols.TServer.Reliability)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.Reliability));
			}
			set
			{
                this.properties["Reliability"] = value;
			}
		}
        
		/// <summary>
		/// ServerStartTime is unboxed as Int64, matching the long that the full constructor and
		/// this setter store.
		/// </summary>
		public override System.Int64 ServerStartTime
		{
			get
			{
				if (this.properties.Contains("ServerStartTime"))
					return (System.Int64)this.properties["ServerStartTime"];
				return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
			}
			set
			{
                this.properties["ServerStartTime"] = value;
			}
		}
        
		/// <summary>
		/// EventSequenceNumber is returned as stored. Nothing in this class increments, compares or
		/// orders it.
		/// </summary>
		public override System.Int64 EventSequenceNumber
		{
			get
			{
				if (this.properties.Contains("EventSequenceNumber"))
					return (System.Int64)this.properties["EventSequenceNumber"];
				return (System.Int64)NullValues.GetDefault(typeof(System.Int64));
			}
			set
			{
                this.properties["EventSequenceNumber"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.MediaType MediaType
		{
			get
			{
				if (this.properties.Contains("MediaType"))
					return (Torravan.Platform.Voice.Protocols.TServer.MediaType)this.properties["MediaType"];
				return (Torravan.Platform.Voice.Protocols.TServer.MediaType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MediaType));
			}
			set
			{
                this.properties["MediaType"] = value;
			}
		}
        
		/// <summary>
		/// LocalCallType has its own key. Reading it never falls back to CallType or
		/// PropagatedCallType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallType LocalCallType
		{
			get
			{
				if (this.properties.Contains("LocalCallType"))
					return (Torravan.Platform.Voice.Protocols.TServer.CallType)this.properties["LocalCallType"];
				return (Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType));
			}
			set
			{
                this.properties["LocalCallType"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.CallType PropagatedCallType
		{
			get
			{
				if (this.properties.Contains("PropagatedCallType"))
					return (Torravan.Platform.Voice.Protocols.TServer.CallType)this.properties["PropagatedCallType"];
				return (Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType));
			}
			set
			{
                this.properties["PropagatedCallType"] = value;
			}
		}
        
		/// <summary>
		/// SubscriptionID is the last attribute with an indexer branch. The CallHistory and Time
		/// properties that follow have none.
		/// </summary>
		public override System.String SubscriptionID
		{
			get
			{
				if (this.properties.Contains("SubscriptionID"))
					return (System.String)this.properties["SubscriptionID"];
				return (System.String)NullValues.GetDefault(typeof(System.String));
			}
			set
			{
                this.properties["SubscriptionID"] = value;
			}
		}
        
		/// <summary>
		/// CallHistory has no codec and no indexer branch. It reads only what a constructor, this
		/// setter or Properties stored.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo CallHistory
		{
			get
			{
				if (this.properties.Contains("CallHistory"))
					return (Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo)this.properties["CallHistory"];
				return (Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo));
			}
			set
			{
                this.properties["CallHistory"] = value;
			}
		}
        
		public override Torravan.Platform.Voice.Protocols.TServer.TimeStamp Time
		{
			get
			{
				if (this.properties.Contains("Time"))
					return (Torravan.Platform.Voice.Protocols.TServer.TimeStamp)this.properties["Time"];
				return (Torravan.Platform.Voice.Protocols.TServer.TimeStamp)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.TimeStamp));
			}
			set
			{
                this.properties["Time"] = value;
			}
		}
        #endregion
		
		#region Public Methods
		/// <summary>
		/// This exposes the live dictionary, not a copy. Writes through it bypass the type casts in
		/// the indexer setter.
		/// </summary>
		public  IDictionary Properties
		{
			// Because this is the same object the getters read, a key added here is visible at
			// once to Contains and the typed properties. A removed key makes a lazy getter consult
			// the parser again, and a plain getter fall back to its default.
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// This returns the shared static table, so a change made through it affects every instance
		/// of this type.
		/// </summary>
		public  IDictionary AttrsInfo
		{
			// Enumerating the returned table lists every attribute this type describes, including
			// the ones not stored on this instance.
			get
			{
				return attrsInfo;
			}
		}

        /// <summary>
        /// The getter reads the endpoint from the base class, while the setter writes the end_point
        /// field directly.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint 
        { 
             get
             {
                 // This is read through base.Endpoint, the same value that end_point is written to
                 // below.
                 return base.Endpoint;
             }
             // The value is stored without validation; a null endpoint is stored as given.
             set
             {
                 end_point = value;
             }
        }

        /// <summary>
        /// This stores the protocol description used by this message.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd)
        {
            // No validation or null check happens here. A later call replaces the stored
            // description.
            protocolDescr = pd;
        }

        /// <summary>
        /// This overwrites the protocol id stored on the message.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            // The id is stored as given, and a later call replaces it.
            protId = prot_id;
        }

        #endregion

        #region Custom codecs pack support

        /// <summary>
        /// This returns null unless packagers has been assigned.
        /// </summary>
        public IList CustomPackagers { get { return packagers; } }

        #endregion Custom codecs pack support

        #region IReferenceable members
        
        /// <summary>
        /// This implements IReferenceable over the ReferenceID attribute.
        /// </summary>
        public object RetrieveReference()
        {
            // This returns null rather than the NullValues default when no ReferenceID was ever
            // stored. That lets callers tell "unset" apart from an ID of 0.
            if (!properties.Contains("ReferenceID"))
               return null;
            // Example: after UpdateReference(7) the key exists, so this returns 7 boxed as an
            // object. Only properties is checked, not Contains, so a ReferenceID reported by the
            // parser alone counts as absent here.
            return ReferenceID;
        }

        /// <summary>
        /// This writes through the ReferenceID property, so the value lands in properties under
        /// "ReferenceID".
        /// </summary>
        public  void UpdateReference(object reference)
        {
            // A null reference leaves any existing ReferenceID untouched instead of clearing it.
            if (reference == null)
                return;
            // The reference must be a boxed Int32. Any other type throws InvalidCastException.
            ReferenceID = (int)reference;
        }
        
        #endregion IReferenceable members

        #region Primitive attributes processing

		/// <summary>
		/// The getter checks stored values first and falls back to lazy decoding only for names the
		/// parser reports.
		/// </summary>
		public override object this[string name]
		{
			get
			{
                // A stored key takes precedence even when its value is null. A stored null is
                // returned without consulting the parser.
                if (this.properties.Contains(name))
				    return this.properties[name];
                // This decodes the raw attribute only on first access. After that the decoded
                // value lives in properties, so the check above returns it without parsing again.
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);
                // When the name is neither stored nor decodable, this read returns null, because a
                // missing key on the HybridDictionary yields null. Unlike the typed properties,
                // the indexer never substitutes a NullValues default.
                return this.properties[name];
			}
			set
			{
				// The name must match exactly, case-sensitive, one of the keys below. Any other
				// name, including CallHistory and Time, falls through every branch and is ignored
				// without error.
				if (string.Compare(name, "AccessNumber") == 0)
				{
					// The cast enforces the attribute's type. A value of another type throws
					// InvalidCastException.
					this.properties[name] = (System.String) value;
					// Each branch returns immediately after its store, so a matching call writes
					// exactly one key and skips all later comparisons.
					return;
				}

				if (string.Compare(name, "AddressInfoStatus") == 0)
				{
					// Unboxing to a value type throws NullReferenceException when value is null,
					// and InvalidCastException when value is another boxed type. For example, a
					// boxed long 5L is rejected here, not widened.
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "AddressInfoType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType) value;
					return;
				}

				if (string.Compare(name, "AddressType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AddressType) value;
					return;
				}

				// Names are compared one by one in declaration order, so a name near the end, such
				// as SubscriptionID, is first compared against every earlier name. The outcome is
				// the same; only the cost grows with position.
				if (string.Compare(name, "AgentID") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "AgentWorkMode") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode) value;
					return;
				}

				if (string.Compare(name, "ANI") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "ApplicationName") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				// CallID needs a boxed Int32. For example, this["CallID"] = 12 stores 12 and makes
				// Contains("CallID") true from then on.
				if (string.Compare(name, "CallID") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "CallInfoType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallInfoType) value;
					return;
				}

				if (string.Compare(name, "CallState") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "CallType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType) value;
					return;
				}

				// Capabilities set here is stored as given, without the EventMaskCodec entry in
				// attrsInfo. Any raw value in the parser then stays undecoded by the Capabilities
				// getter.
				if (string.Compare(name, "Capabilities") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.EventMask) value;
					return;
				}

				if (string.Compare(name, "Cause") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.Cause) value;
					return;
				}

				if (string.Compare(name, "ClientID") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "CollectedDigits") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				// Storing ConnID here has the same effect as the property setter. The ConnID
				// getter will no longer decode the parser's raw value.
				if (string.Compare(name, "ConnID") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
					return;
				}

				if (string.Compare(name, "CustomerID") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "DNIS") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "ErrorCode") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "ErrorMessage") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				// Extensions accepts a KeyValueCollection. The object passed in is the one stored
				// and later returned by the getter.
				if (string.Compare(name, "Extensions") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
					return;
				}

				if (string.Compare(name, "FileHandle") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "FirstTransferConnID") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
					return;
				}

				if (string.Compare(name, "ForwardMode") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ForwardMode) value;
					return;
				}

				if (string.Compare(name, "HomeLocation") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "LastCollectedDigit") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "LastTransferConnID") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
					return;
				}

				if (string.Compare(name, "Location") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "LocationInfoType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType) value;
					return;
				}

				if (string.Compare(name, "MakeCallType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MakeCallType) value;
					return;
				}

				if (string.Compare(name, "MonitorNextCallType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType) value;
					return;
				}

				if (string.Compare(name, "NetworkCallID") == 0)
				{
					// This requires a boxed Int64. A boxed Int32 such as 5 throws
					// InvalidCastException rather than being converted.
					this.properties[name] = (System.Int64) value;
					return;
				}

				if (string.Compare(name, "NetworkCallState") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState) value;
					return;
				}

				if (string.Compare(name, "NetworkDestDN") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "NetworkDestState") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState) value;
					return;
				}

				if (string.Compare(name, "NetworkNodeID") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "NetworkOrigDN") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "NetworkPartyRole") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole) value;
					return;
				}

				if (string.Compare(name, "OtherDN") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "OtherDNRole") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole) value;
					return;
				}

				if (string.Compare(name, "OtherQueue") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "OtherTrunk") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "Place") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "PreviousConnID") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
					return;
				}

				if (string.Compare(name, "PrivateMsgID") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				// Reasons stored this way takes precedence over any raw Reasons held by the
				// parser, for both the typed getter and the indexer getter.
				if (string.Compare(name, "Reasons") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
					return;
				}

				if (string.Compare(name, "RemoteDN") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "ReferenceID") == 0)
				{
					// ReferenceID can be set here even though the full constructor never stores
					// it.
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "RegistrationCode") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ServerRole) value;
					return;
				}

				if (string.Compare(name, "RouteType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.RouteType) value;
					return;
				}

				if (string.Compare(name, "ServerRole") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ServerRole) value;
					return;
				}

				if (string.Compare(name, "ServerVersion") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "ServerXCapabilities") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "SessionID") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "ThirdPartyDN") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "ThirdPartyDNRole") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole) value;
					return;
				}

				if (string.Compare(name, "ThirdPartyQueue") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "ThirdPartyTrunk") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "ThisDN") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "ThisDNRole") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole) value;
					return;
				}

				if (string.Compare(name, "ThisQueue") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "ThisTrunk") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "Timeout") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "TransferConnID") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value;
					return;
				}

				// TransferredNetworkCallID is cast to Int32, unlike the Int64 branch for
				// NetworkCallID above.
				if (string.Compare(name, "TransferredNetworkCallID") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				// TreatmentParameters written here replaces any collection already stored,
				// including one decoded earlier. References that callers already hold keep
				// pointing at the old collection.
				if (string.Compare(name, "TreatmentParameters") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
					return;
				}

				if (string.Compare(name, "TreatmentType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.TreatmentType) value;
					return;
				}

				if (string.Compare(name, "UserData") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
					return;
				}

				if (string.Compare(name, "UserEvent") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "XReferenceID") == 0)
				{
					this.properties[name] = (System.Int32) value;
					return;
				}

				if (string.Compare(name, "CallUuid") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "NewCallUuid") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "OriginalCallUuid") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "PartyUuid") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "RefCallUuid") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}

				if (string.Compare(name, "Reliability") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.Reliability) value;
					return;
				}

				// The ServerStartTime and EventSequenceNumber branches unbox to Int64, like
				// NetworkCallID, so a boxed Int32 is rejected.
				if (string.Compare(name, "ServerStartTime") == 0)
				{
					this.properties[name] = (System.Int64) value;
					return;
				}

				if (string.Compare(name, "EventSequenceNumber") == 0)
				{
					this.properties[name] = (System.Int64) value;
					return;
				}

				if (string.Compare(name, "MediaType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MediaType) value;
					return;
				}

				if (string.Compare(name, "LocalCallType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType) value;
					return;
				}

				if (string.Compare(name, "PropagatedCallType") == 0)
				{
					this.properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType) value;
					return;
				}

				// This is the last branch. A name that matches none of the comparisons, including
				// null, ends the setter with nothing stored.
				if (string.Compare(name, "SubscriptionID") == 0)
				{
					this.properties[name] = (System.String) value;
					return;
				}
			}
		}

        #endregion
		
		/// <summary>
		/// Example: on a message whose parser holds a raw UserData, Contains("UserData") is true
		/// before the UserData getter is ever read, and it stays true after the decode stores the
		/// collection.
		/// </summary>
		public override bool Contains(string name)
		{
            // This is true both for attributes already in properties and for attributes still
            // waiting in the lazy parser. Callers can therefore test for a complex attribute
            // without triggering its decode.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		#region ToString

        /// <summary>
        /// Formatting is delegated to ToStringHelper. The hide and truncate flags are passed
        /// through unchanged.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
		{
            return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}
