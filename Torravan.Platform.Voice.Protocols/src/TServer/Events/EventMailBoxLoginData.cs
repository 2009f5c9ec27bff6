/*
 * Holds the attribute values of one mailbox-login event in a single name-keyed dictionary and
 * exposes them through typed overrides, a string indexer and several protocol support interfaces.
 * Values come in through the constructors, the typed setters and the indexer setter, which all
 * write straight into that dictionary. They can also come on demand from a CodecLazyParser built
 * around the instance: the codec-backed getters, and the indexer getter for any name, call it the
 * first time a name that is not yet stored is read. A static table shared by all instances
 * describes each attribute's type, names and codec, and AttrsInfo hands it out. A read of an
 * absent attribute gives the NullValues default through a typed getter but null through the
 * indexer, so Contains is the way to tell a missing value from a stored one.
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
	/// Sealed, serializable implementation of EventMailBoxLogin. Every override reads and writes
	/// the same properties dictionary. A value set through a typed property is therefore visible to
	/// the indexer, to Properties and to ToString, and a value stored through the indexer is
	/// visible to the typed getter of the same name.
	/// </summary>
	[Serializable]
	internal sealed class EventMailBoxLoginData : EventMailBoxLogin, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Exposes the parser that the getters consult. Every constructor is or chains to the
		/// parameterless one, which assigns it, so after construction this returns the same
		/// non-null instance for the life of the object.
		/// </summary>
		public CodecLazyParser LazyParser { get { return lazyParser; } }

		/// <summary>
		/// Delegates entirely to TServerEnumDescription and uses no instance state, so the text for
		/// a given enumType and val is the same for every event of this type.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Single store for all attribute values, keyed by attribute name. HybridDictionary uses a
		/// small list while there are few keys and switches to a hashtable as it grows. That suits
		/// this class, whose instances hold anything from one key (the TimeStamp constructor) to
		/// every constructor argument. Its default comparison is case-sensitive, so "connid" and
		/// "ConnID" are separate entries.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Assigned only in the parameterless constructor. The codec-backed getters and the indexer
		/// getter call HasAttribute and Parse on it for names not yet in properties.
		/// </summary>
		private CodecLazyParser lazyParser;
		private ArrayList packagers;

		/// <summary>
		/// Starts with an empty properties dictionary. Every plain typed getter then returns its
		/// NullValues default, and every codec-backed getter first asks the parser. Both other
		/// constructors chain here.
		/// </summary>
		public EventMailBoxLoginData()
		{
			// Passing this ties the parser to this instance. It is created before any attribute is
			// stored, so the full constructor's assignments happen with the parser already in
			// place.
			this.lazyParser = new CodecLazyParser(this);

		}

		/// <summary>
		/// Stores every argument under its attribute name, including null references and zero
		/// values. Afterwards Contains reports true for each of these names. The codec-backed
		/// getters never parse them, because their guard requires the key to be missing.
		/// ReferenceID is not a parameter, so it stays absent and RetrieveReference returns null
		/// until a setter, the indexer or UpdateReference writes it.
		/// </summary>
		public EventMailBoxLoginData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time):this()
		{
			// Values go straight into the dictionary without the casts that the indexer setter
			// performs. The parameter types already fix each runtime type, for example callID
			// boxed as int and networkCallID as long, which matches the unboxing casts in the
			// getters.
			this.properties["AccessNumber"] = accessNumber;
			this.properties["AddressInfoStatus"] = addressInfoStatus;
			this.properties["AddressInfoType"] = addressInfoType;
			this.properties["AddressType"] = addressType;
			this.properties["AgentID"] = agentID;
			this.properties["AgentWorkMode"] = agentWorkMode;
			this.properties["ANI"] = aNI;
			this.properties["ApplicationName"] = applicationName;
			this.properties["CallID"] = callID;
			this.properties["CallInfoType"] = callInfoType;
			this.properties["CallState"] = callState;
			this.properties["CallType"] = callType;
			this.properties["Capabilities"] = capabilities;
			this.properties["Cause"] = cause;
			this.properties["ClientID"] = clientID;
			this.properties["CollectedDigits"] = collectedDigits;
			// The ConnectionId is stored as given. Because the key now exists, the ConnID getter
			// returns it directly even if the parser would report data for that name.
			this.properties["ConnID"] = connID;
			this.properties["CustomerID"] = customerID;
			this.properties["DNIS"] = dNIS;
			this.properties["ErrorCode"] = errorCode;
			this.properties["ErrorMessage"] = errorMessage;
			// A null extensions argument is stored as a null entry. The Extensions getter then
			// returns null instead of the NullValues default, and it does not try the parser
			// because the key exists.
			this.properties["Extensions"] = extensions;
			this.properties["FileHandle"] = fileHandle;
			this.properties["FirstTransferConnID"] = firstTransferConnID;
			this.properties["ForwardMode"] = forwardMode;
			this.properties["HomeLocation"] = homeLocation;
			this.properties["LastCollectedDigit"] = lastCollectedDigit;
			this.properties["LastTransferConnID"] = lastTransferConnID;
			this.properties["Location"] = location;
			this.properties["LocationInfoType"] = locationInfoType;
			this.properties["MakeCallType"] = makeCallType;
			this.properties["MonitorNextCallType"] = monitorNextCallType;
			this.properties["NetworkCallID"] = networkCallID;
			this.properties["NetworkCallState"] = networkCallState;
			this.properties["NetworkDestDN"] = networkDestDN;
			this.properties["NetworkDestState"] = networkDestState;
			this.properties["NetworkNodeID"] = networkNodeID;
			this.properties["NetworkOrigDN"] = networkOrigDN;
			this.properties["NetworkPartyRole"] = networkPartyRole;
			this.properties["OtherDN"] = otherDN;
			this.properties["OtherDNRole"] = otherDNRole;
			this.properties["OtherQueue"] = otherQueue;
			this.properties["OtherTrunk"] = otherTrunk;
			this.properties["Place"] = place;
			this.properties["PreviousConnID"] = previousConnID;
			this.properties["PrivateMsgID"] = privateMsgID;
			this.properties["Reasons"] = reasons;
			this.properties["RemoteDN"] = remoteDN;
			this.properties["RegistrationCode"] = registrationCode;
			this.properties["RouteType"] = routeType;
			this.properties["ServerRole"] = serverRole;
			this.properties["ServerVersion"] = serverVersion;
			this.properties["ServerXCapabilities"] = serverXCapabilities;
			this.properties["SessionID"] = sessionID;
			this.properties["ThirdPartyDN"] = thirdPartyDN;
			this.properties["ThirdPartyDNRole"] = thirdPartyDNRole;
			this.properties["ThirdPartyQueue"] = thirdPartyQueue;
			this.properties["ThirdPartyTrunk"] = thirdPartyTrunk;
			this.properties["ThisDN"] = thisDN;
			this.properties["ThisDNRole"] = thisDNRole;
			this.properties["ThisQueue"] = thisQueue;
			this.properties["ThisTrunk"] = thisTrunk;
			this.properties["Timeout"] = timeout;
			this.properties["TransferConnID"] = transferConnID;
			this.properties["TransferredNetworkCallID"] = transferredNetworkCallID;
			this.properties["TransferredNetworkNodeID"] = transferredNetworkNodeID;
			this.properties["TreatmentParameters"] = treatmentParameters;
			this.properties["TreatmentType"] = treatmentType;
			this.properties["UserData"] = userData;
			this.properties["UserEvent"] = userEvent;
			this.properties["XReferenceID"] = xReferenceID;
			this.properties["CallUuid"] = callUuid;
			this.properties["NewCallUuid"] = newCallUuid;
			this.properties["OriginalCallUuid"] = originalCallUuid;
			this.properties["PartyUuid"] = partyUuid;
			this.properties["RefCallUuid"] = refCallUuid;
			this.properties["Reliability"] = reliability;
			this.properties["ServerStartTime"] = serverStartTime;
			this.properties["EventSequenceNumber"] = eventSequenceNumber;
			this.properties["MediaType"] = mediaType;
			this.properties["LocalCallType"] = localCallType;
			this.properties["PropagatedCallType"] = propagatedCallType;
			this.properties["SubscriptionID"] = subscriptionID;
			// CallHistory and Time have no branch in the indexer setter. After construction they
			// change only through their typed setters or the Properties dictionary.
			this.properties["CallHistory"] = callHistory;
			this.properties["Time"] = time;
		}

		/// <summary>
		/// Built once by the type initializer and shared by every instance. AttrsInfo returns this
		/// same Hashtable, so a change made through it is seen by all events of this type.
		/// </summary>
		static readonly Hashtable attrsInfo;
		/// <summary>
		/// Registers one descriptor per attribute, keyed by the same names as properties.
		/// Capabilities, the ConnectionId attributes and the KeyValueCollection attributes get a
		/// CodecAttributeInfo bound to their codec type. These are exactly the names whose typed
		/// getters try the lazy parser before reading the dictionary.
		/// </summary>
		static EventMailBoxLoginData()
		{
			attrsInfo = new Hashtable();
			// Each descriptor carries the property's .NET type, a second name string, a
			// per-attribute string and four flags. Every descriptor from here down to
			// SubscriptionID uses the flag pattern false, false, true, false.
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
			// The first codec-backed entry. Its getter below is the first to use the HasAttribute
			// and Parse step.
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
			// ReferenceID has a descriptor, a typed property, an indexer branch and the reference
			// methods, but the full constructor takes no value for it.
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
			// CallHistory and Time use the shorter constructor form, with an argument pattern that
			// differs from every entry above.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Records only the event time. Every other typed getter returns its NullValues default
		/// until a value is set, unless the parser supplies a codec-backed value first.
		/// </summary>
		public EventMailBoxLoginData(TimeStamp time):this()
		{
			this.properties["Time"] = time;
		}

		/// <summary>
		/// Plain attributes follow one pattern: return the stored value when the key exists,
		/// otherwise NullValues.GetDefault for the property type. This getter never consults the
		/// parser. If the parser ever reports AccessNumber, the indexer would parse and return it
		/// but this property would still give the default.
		/// </summary>
		public override string AccessNumber
		{
			get
			{
			// Contains is checked before the cast because the dictionary yields null for a missing
			// key. For string, this check decides between returning a stored null and the
			// NullValues default.
			if (properties.Contains("AccessNumber"))
			{
				return (string)properties["AccessNumber"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				// The setter only writes the dictionary, replacing any earlier value under the
				// same key, including one the constructor stored.
				properties["AccessNumber"] = value;
			}
		}

		/// <summary>
		/// The unboxing cast in this getter needs the stored object to be a boxed int exactly. The
		/// constructor, this setter and the indexer setter all store int, so the cast holds unless
		/// Properties is written directly with another type.
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
			if (properties.Contains("AddressInfoStatus"))
			{
				return (int)properties["AddressInfoStatus"];
			}
			else
			{
				// When the key is absent, the result comes from NullValues rather than
				// default(int), so its value depends on that shared table.
				// Contains("AddressInfoStatus") is how to tell an absent value from a stored one.
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["AddressInfoStatus"] = value;
			}
		}

		/// <summary>
		/// Enum attributes are stored boxed as their enum type. The CLR also lets a boxed value of
		/// the enum's underlying integer type unbox to the enum, so such a value written through
		/// Properties would still read back here.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			get
			{
			if (properties.Contains("AddressInfoType"))
			{
				return (AddressInfoType)properties["AddressInfoType"];
			}
			else
			{
				return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			}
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
			else
			{
				return (AddressType)NullValues.GetDefault(typeof(AddressType));
			}
			}
			set
			{
				properties["AddressType"] = value;
			}
		}

		public override string AgentID
		{
			get
			{
			if (properties.Contains("AgentID"))
			{
				return (string)properties["AgentID"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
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
			else
			{
				return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			}
			set
			{
				properties["AgentWorkMode"] = value;
			}
		}

		/// <summary>
		/// Same plain pattern as AccessNumber, under the key "ANI"; the key is case-sensitive and
		/// must match the one used in the constructor and the indexer setter.
		/// </summary>
		public override string ANI
		{
			get
			{
			if (properties.Contains("ANI"))
			{
				return (string)properties["ANI"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["ANI"] = value;
			}
		}

		public override string ApplicationName
		{
			get
			{
			if (properties.Contains("ApplicationName"))
			{
				return (string)properties["ApplicationName"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["ApplicationName"] = value;
			}
		}

		/// <summary>
		/// Example: new EventMailBoxLoginData(time) followed by CallID = 42 adds the key, and a
		/// later read returns 42. Before the set, the read returns the NullValues int default and
		/// Properties.Contains("CallID") is false.
		/// </summary>
		public override int CallID
		{
			get
			{
			if (properties.Contains("CallID"))
			{
				return (int)properties["CallID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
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
			else
			{
				return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			}
			}
			set
			{
				properties["CallInfoType"] = value;
			}
		}

		public override int CallState
		{
			get
			{
			if (properties.Contains("CallState"))
			{
				return (int)properties["CallState"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["CallState"] = value;
			}
		}

		/// <summary>
		/// CallType, LocalCallType and PropagatedCallType share the CallType enum but live under
		/// separate keys, so setting one leaves the other two unchanged.
		/// </summary>
		public override CallType CallType
		{
			get
			{
			if (properties.Contains("CallType"))
			{
				return (CallType)properties["CallType"];
			}
			else
			{
				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			}
			set
			{
				properties["CallType"] = value;
			}
		}

		/// <summary>
		/// Codec-backed getter. When the parser reports Capabilities and nothing is stored yet,
		/// Parse runs first. The Contains check that follows is what picks up any value Parse
		/// placed in properties; otherwise the getter falls back to the NullValues default for
		/// EventMask.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
			// The missing-key guard means Parse runs only until a value is stored. After that,
			// reads go straight to the dictionary. If Parse stores nothing, every read asks the
			// parser again.
			if ((lazyParser.HasAttribute("Capabilities")) && (!properties.Contains("Capabilities")))
			{
				lazyParser.Parse("Capabilities");
			}
			if (properties.Contains("Capabilities"))
			{
				return (EventMask)properties["Capabilities"];
			}
			else
			{
				return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			}
			set
			{
				// A value set here is stored directly. Since the getter parses only when the key
				// is missing, this value hides any parser data for Capabilities from then on.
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
			else
			{
				return (Cause)NullValues.GetDefault(typeof(Cause));
			}
			}
			set
			{
				properties["Cause"] = value;
			}
		}

		public override int ClientID
		{
			get
			{
			if (properties.Contains("ClientID"))
			{
				return (int)properties["ClientID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["ClientID"] = value;
			}
		}

		public override string CollectedDigits
		{
			get
			{
			if (properties.Contains("CollectedDigits"))
			{
				return (string)properties["CollectedDigits"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// Same lazy pattern as Capabilities, for the name that attrsInfo registers with
		/// ConnectionIdCodec.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
			if ((lazyParser.HasAttribute("ConnID")) && (!properties.Contains("ConnID")))
			{
				lazyParser.Parse("ConnID");
			}
			if (properties.Contains("ConnID"))
			{
				return (ConnectionId)properties["ConnID"];
			}
			else
			{
				// When neither the dictionary nor the parser supplies ConnID, the fallback comes
				// from NullValues and not from the dictionary, so Contains remains the test for
				// absence.
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			}
			set
			{
				properties["ConnID"] = value;
			}
		}

		public override string CustomerID
		{
			get
			{
			if (properties.Contains("CustomerID"))
			{
				return (string)properties["CustomerID"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["CustomerID"] = value;
			}
		}

		public override string DNIS
		{
			get
			{
			if (properties.Contains("DNIS"))
			{
				return (string)properties["DNIS"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["DNIS"] = value;
			}
		}

		public override int ErrorCode
		{
			get
			{
			if (properties.Contains("ErrorCode"))
			{
				return (int)properties["ErrorCode"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["ErrorCode"] = value;
			}
		}

		/// <summary>
		/// ErrorMessage is a plain string attribute. A stored null is returned as null, and only a
		/// missing key gives the NullValues default.
		/// </summary>
		public override string ErrorMessage
		{
			get
			{
			if (properties.Contains("ErrorMessage"))
			{
				return (string)properties["ErrorMessage"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// The parser is asked only when the key is missing. After the full constructor stored
		/// extensions, even as null, the parser is bypassed for this name.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
			if ((lazyParser.HasAttribute("Extensions")) && (!properties.Contains("Extensions")))
			{
				lazyParser.Parse("Extensions");
			}
			if (properties.Contains("Extensions"))
			{
				return (KeyValueCollection)properties["Extensions"];
			}
			else
			{
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			}
			set
			{
				properties["Extensions"] = value;
			}
		}

		public override int FileHandle
		{
			get
			{
			if (properties.Contains("FileHandle"))
			{
				return (int)properties["FileHandle"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["FileHandle"] = value;
			}
		}

		/// <summary>
		/// Same lazy pattern, for one of the four other ConnectionId attributes registered with
		/// ConnectionIdCodec: FirstTransferConnID, LastTransferConnID, PreviousConnID and
		/// TransferConnID.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
			if ((lazyParser.HasAttribute("FirstTransferConnID")) && (!properties.Contains("FirstTransferConnID")))
			{
				lazyParser.Parse("FirstTransferConnID");
			}
			if (properties.Contains("FirstTransferConnID"))
			{
				return (ConnectionId)properties["FirstTransferConnID"];
			}
			else
			{
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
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
			else
			{
				return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
			}
			}
			set
			{
				properties["ForwardMode"] = value;
			}
		}

		public override string HomeLocation
		{
			get
			{
			if (properties.Contains("HomeLocation"))
			{
				return (string)properties["HomeLocation"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["HomeLocation"] = value;
			}
		}

		public override int LastCollectedDigit
		{
			get
			{
			if (properties.Contains("LastCollectedDigit"))
			{
				return (int)properties["LastCollectedDigit"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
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
			if ((lazyParser.HasAttribute("LastTransferConnID")) && (!properties.Contains("LastTransferConnID")))
			{
				lazyParser.Parse("LastTransferConnID");
			}
			if (properties.Contains("LastTransferConnID"))
			{
				return (ConnectionId)properties["LastTransferConnID"];
			}
			else
			{
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			}
			set
			{
				properties["LastTransferConnID"] = value;
			}
		}

		public override string Location
		{
			get
			{
			if (properties.Contains("Location"))
			{
				return (string)properties["Location"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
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
			else
			{
				return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
			}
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
			else
			{
				return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
			}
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
			else
			{
				return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			}
			set
			{
				properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// Stored as long. The indexer setter also casts with (long), so every path in this class
		/// leaves a boxed long under this key.
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
			if (properties.Contains("NetworkCallID"))
			{
				return (long)properties["NetworkCallID"];
			}
			else
			{
				return (long)NullValues.GetDefault(typeof(long));
			}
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
			else
			{
				return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
			}
			}
			set
			{
				properties["NetworkCallState"] = value;
			}
		}

		public override string NetworkDestDN
		{
			get
			{
			if (properties.Contains("NetworkDestDN"))
			{
				return (string)properties["NetworkDestDN"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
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
			else
			{
				return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			}
			}
			set
			{
				properties["NetworkDestState"] = value;
			}
		}

		public override int NetworkNodeID
		{
			get
			{
			if (properties.Contains("NetworkNodeID"))
			{
				return (int)properties["NetworkNodeID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["NetworkNodeID"] = value;
			}
		}

		public override string NetworkOrigDN
		{
			get
			{
			if (properties.Contains("NetworkOrigDN"))
			{
				return (string)properties["NetworkOrigDN"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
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
			else
			{
				return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			}
			set
			{
				properties["NetworkPartyRole"] = value;
			}
		}

		public override string OtherDN
		{
			get
			{
			if (properties.Contains("OtherDN"))
			{
				return (string)properties["OtherDN"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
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
			else
			{
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			}
			set
			{
				properties["OtherDNRole"] = value;
			}
		}

		public override string OtherQueue
		{
			get
			{
			if (properties.Contains("OtherQueue"))
			{
				return (string)properties["OtherQueue"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["OtherQueue"] = value;
			}
		}

		public override int OtherTrunk
		{
			get
			{
			if (properties.Contains("OtherTrunk"))
			{
				return (int)properties["OtherTrunk"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["OtherTrunk"] = value;
			}
		}

		public override string Place
		{
			get
			{
			if (properties.Contains("Place"))
			{
				return (string)properties["Place"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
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
			if ((lazyParser.HasAttribute("PreviousConnID")) && (!properties.Contains("PreviousConnID")))
			{
				lazyParser.Parse("PreviousConnID");
			}
			if (properties.Contains("PreviousConnID"))
			{
				return (ConnectionId)properties["PreviousConnID"];
			}
			else
			{
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			}
			set
			{
				properties["PreviousConnID"] = value;
			}
		}

		public override int PrivateMsgID
		{
			get
			{
			if (properties.Contains("PrivateMsgID"))
			{
				return (int)properties["PrivateMsgID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// Reasons, TreatmentParameters and UserData follow the same lazy pattern with
		/// KeyValueCodec, as registered in attrsInfo.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
			if ((lazyParser.HasAttribute("Reasons")) && (!properties.Contains("Reasons")))
			{
				lazyParser.Parse("Reasons");
			}
			if (properties.Contains("Reasons"))
			{
				return (KeyValueCollection)properties["Reasons"];
			}
			else
			{
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			}
			set
			{
				properties["Reasons"] = value;
			}
		}

		public override string RemoteDN
		{
			get
			{
			if (properties.Contains("RemoteDN"))
			{
				return (string)properties["RemoteDN"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// Backs the IReferenceable methods further down. RetrieveReference reads it only when the
		/// key exists, and UpdateReference writes it through this setter.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
			if (properties.Contains("ReferenceID"))
			{
				return (int)properties["ReferenceID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// Typed as ServerRole like the ServerRole property but kept under its own key, so the two
		/// values are independent.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
			if (properties.Contains("RegistrationCode"))
			{
				return (ServerRole)properties["RegistrationCode"];
			}
			else
			{
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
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
			else
			{
				return (RouteType)NullValues.GetDefault(typeof(RouteType));
			}
			}
			set
			{
				properties["RouteType"] = value;
			}
		}

		public override ServerRole ServerRole
		{
			get
			{
			if (properties.Contains("ServerRole"))
			{
				return (ServerRole)properties["ServerRole"];
			}
			else
			{
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			}
			set
			{
				properties["ServerRole"] = value;
			}
		}

		public override string ServerVersion
		{
			get
			{
			if (properties.Contains("ServerVersion"))
			{
				return (string)properties["ServerVersion"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["ServerVersion"] = value;
			}
		}

		public override string ServerXCapabilities
		{
			get
			{
			if (properties.Contains("ServerXCapabilities"))
			{
				return (string)properties["ServerXCapabilities"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["ServerXCapabilities"] = value;
			}
		}

		public override int SessionID
		{
			get
			{
			if (properties.Contains("SessionID"))
			{
				return (int)properties["SessionID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["SessionID"] = value;
			}
		}

		public override string ThirdPartyDN
		{
			get
			{
			if (properties.Contains("ThirdPartyDN"))
			{
				return (string)properties["ThirdPartyDN"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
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
			else
			{
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			}
			set
			{
				properties["ThirdPartyDNRole"] = value;
			}
		}

		public override string ThirdPartyQueue
		{
			get
			{
			if (properties.Contains("ThirdPartyQueue"))
			{
				return (string)properties["ThirdPartyQueue"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["ThirdPartyQueue"] = value;
			}
		}

		public override int ThirdPartyTrunk
		{
			get
			{
			if (properties.Contains("ThirdPartyTrunk"))
			{
				return (int)properties["ThirdPartyTrunk"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["ThirdPartyTrunk"] = value;
			}
		}

		public override string ThisDN
		{
			get
			{
			if (properties.Contains("ThisDN"))
			{
				return (string)properties["ThisDN"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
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
			else
			{
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			}
			set
			{
				properties["ThisDNRole"] = value;
			}
		}

		public override string ThisQueue
		{
			get
			{
			if (properties.Contains("ThisQueue"))
			{
				return (string)properties["ThisQueue"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["ThisQueue"] = value;
			}
		}

		public override int ThisTrunk
		{
			get
			{
			if (properties.Contains("ThisTrunk"))
			{
				return (int)properties["ThisTrunk"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["ThisTrunk"] = value;
			}
		}

		/// <summary>
		/// Timeout is a plain int attribute. The missing-key fallback is the NullValues int
		/// default, the same as for the other int attributes.
		/// </summary>
		public override int Timeout
		{
			get
			{
			if (properties.Contains("Timeout"))
			{
				return (int)properties["Timeout"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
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
			if ((lazyParser.HasAttribute("TransferConnID")) && (!properties.Contains("TransferConnID")))
			{
				lazyParser.Parse("TransferConnID");
			}
			if (properties.Contains("TransferConnID"))
			{
				return (ConnectionId)properties["TransferConnID"];
			}
			else
			{
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			}
			set
			{
				properties["TransferConnID"] = value;
			}
		}

		public override int TransferredNetworkCallID
		{
			get
			{
			if (properties.Contains("TransferredNetworkCallID"))
			{
				return (int)properties["TransferredNetworkCallID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["TransferredNetworkCallID"] = value;
			}
		}

		public override int TransferredNetworkNodeID
		{
			get
			{
			if (properties.Contains("TransferredNetworkNodeID"))
			{
				return (int)properties["TransferredNetworkNodeID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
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
			if ((lazyParser.HasAttribute("TreatmentParameters")) && (!properties.Contains("TreatmentParameters")))
			{
				lazyParser.Parse("TreatmentParameters");
			}
			if (properties.Contains("TreatmentParameters"))
			{
				return (KeyValueCollection)properties["TreatmentParameters"];
			}
			else
			{
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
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
			else
			{
				return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			}
			}
			set
			{
				properties["TreatmentType"] = value;
			}
		}

		/// <summary>
		/// Codec-backed like Reasons. Once a UserData value is stored, whether set here, by the
		/// constructor or by a Parse call, later reads skip the parser.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
			if ((lazyParser.HasAttribute("UserData")) && (!properties.Contains("UserData")))
			{
				lazyParser.Parse("UserData");
			}
			if (properties.Contains("UserData"))
			{
				return (KeyValueCollection)properties["UserData"];
			}
			else
			{
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			}
			set
			{
				properties["UserData"] = value;
			}
		}

		public override int UserEvent
		{
			get
			{
			if (properties.Contains("UserEvent"))
			{
				return (int)properties["UserEvent"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["UserEvent"] = value;
			}
		}

		public override int XReferenceID
		{
			get
			{
			if (properties.Contains("XReferenceID"))
			{
				return (int)properties["XReferenceID"];
			}
			else
			{
				return (int)NullValues.GetDefault(typeof(int));
			}
			}
			set
			{
				properties["XReferenceID"] = value;
			}
		}

		/// <summary>
		/// The UUID attributes, CallUuid through RefCallUuid, are plain strings with no parser step
		/// and separate keys.
		/// </summary>
		public override string CallUuid
		{
			get
			{
			if (properties.Contains("CallUuid"))
			{
				return (string)properties["CallUuid"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["CallUuid"] = value;
			}
		}

		public override string NewCallUuid
		{
			get
			{
			if (properties.Contains("NewCallUuid"))
			{
				return (string)properties["NewCallUuid"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["NewCallUuid"] = value;
			}
		}

		public override string OriginalCallUuid
		{
			get
			{
			if (properties.Contains("OriginalCallUuid"))
			{
				return (string)properties["OriginalCallUuid"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["OriginalCallUuid"] = value;
			}
		}

		public override string PartyUuid
		{
			get
			{
			if (properties.Contains("PartyUuid"))
			{
				return (string)properties["PartyUuid"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["PartyUuid"] = value;
			}
		}

		public override string RefCallUuid
		{
			get
			{
			if (properties.Contains("RefCallUuid"))
			{
				return (string)properties["RefCallUuid"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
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
			else
			{
				return (Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			}
			set
			{
				properties["Reliability"] = value;
			}
		}

		/// <summary>
		/// Stored as long, like NetworkCallID and EventSequenceNumber. The (long) cast fails on any
		/// other boxed type.
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
			if (properties.Contains("ServerStartTime"))
			{
				return (long)properties["ServerStartTime"];
			}
			else
			{
				return (long)NullValues.GetDefault(typeof(long));
			}
			}
			set
			{
				properties["ServerStartTime"] = value;
			}
		}

		public override long EventSequenceNumber
		{
			get
			{
			if (properties.Contains("EventSequenceNumber"))
			{
				return (long)properties["EventSequenceNumber"];
			}
			else
			{
				return (long)NullValues.GetDefault(typeof(long));
			}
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
			else
			{
				return (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			}
			set
			{
				properties["MediaType"] = value;
			}
		}

		public override CallType LocalCallType
		{
			get
			{
			if (properties.Contains("LocalCallType"))
			{
				return (CallType)properties["LocalCallType"];
			}
			else
			{
				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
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
			else
			{
				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			}
			set
			{
				properties["PropagatedCallType"] = value;
			}
		}

		public override string SubscriptionID
		{
			get
			{
			if (properties.Contains("SubscriptionID"))
			{
				return (string)properties["SubscriptionID"];
			}
			else
			{
				return (string)NullValues.GetDefault(typeof(string));
			}
			}
			set
			{
				properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// Neither codec-backed nor accepted by the indexer setter. This setter and Properties are
		/// the only ways to change it after construction, though the indexer getter can still read
		/// it because it reads any key.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
			if (properties.Contains("CallHistory"))
			{
				return (CallHistoryInfo)properties["CallHistory"];
			}
			else
			{
				return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			}
			set
			{
				properties["CallHistory"] = value;
			}
		}

		/// <summary>
		/// Set by both non-default constructors. With the parameterless constructor the key stays
		/// absent, and the getter returns the NullValues TimeStamp default.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
			if (properties.Contains("Time"))
			{
				return (TimeStamp)properties["Time"];
			}
			else
			{
				return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			}
			}
			set
			{
				properties["Time"] = value;
			}
		}

		/// <summary>
		/// Returns the live dictionary. Entries written through it bypass the indexer setter's
		/// casts. A typed getter then throws InvalidCastException if its key holds another type,
		/// for example a boxed long under "CallID".
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Returns the static per-type table, not per-instance data, so every event of this class
		/// returns the same object.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		/// <summary>
		/// Explicit implementation. Reads go through the inherited Endpoint member, while writes go
		/// straight to the inherited end_point field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return this.Endpoint;
			}

			set
			{
				end_point = value;
			}
		}

		/// <summary>
		/// Stores pd in the inherited protocolDescr field as given, with no check on the argument.
		/// </summary>
		public void  SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		/// <summary>
		/// Overwrites the inherited protId field with the value given; no range or sign check is
		/// made.
		/// </summary>
		public void  SetProtocolId(int  prot_id)
		{
			this.protId = prot_id;
		}

		public IList CustomPackagers
		{
			get { return packagers; }
		}

		/// <summary>
		/// Returns null when no ReferenceID is stored, instead of the NullValues default that the
		/// typed getter would give. A caller can therefore tell a missing reference from a stored
		/// one. Example: after UpdateReference(7) it returns a boxed 7.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
			{
				return null;
			}
			// The key is known to exist at this point, so the typed getter returns the stored int,
			// which is boxed on return.
			return ReferenceID;
		}

		public void UpdateReference(object reference)
		{
			// A null reference is ignored and leaves any existing ReferenceID in place. Any other
			// value must be a boxed int; a boxed long such as 7L makes the unboxing cast throw
			// InvalidCastException.
			if (reference == null) return;
			ReferenceID = (int)reference;
		}

		/// <summary>
		/// Gives string-keyed access to any attribute, using the same names as the properties
		/// dictionary.
		/// </summary>
		public override object this[string name] 
		{ 
			get
			{
				// A stored value is returned first, even a stored null, so the parser is consulted
				// only for names that have never been written.
				if (properties.Contains(name))
					return properties[name];
				// Unlike the typed getters, this step runs for every name the parser reports, not
				// only the codec-backed ones.
				if (lazyParser.HasAttribute(name))
					lazyParser.Parse(name);
				// For a name that is neither stored nor parsed, the dictionary yields null. A
				// value-type attribute read here therefore comes back as null instead of its
				// NullValues default: this["CallID"] on a fresh event is null, while CallID gives
				// the int default.
				return properties[name];
			} 
			// Checks the known names in order. On the first exact match it casts the value to that
			// attribute's type and stores it, so a wrong type throws before the dictionary
			// changes. A name that matches no branch, CallHistory and Time included, returns
			// without storing anything.
			set 
			{ 
				// string.Compare with two arguments is case-sensitive and culture-sensitive, and 0
				// means equal, so "accessnumber" does not match this branch.
				if (string.Compare(name, "AccessNumber") == 0)
				{
					// The string cast lets null through. this["AccessNumber"] = null stores a null
					// entry, and the typed getter then returns null rather than the NullValues
					// default.
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "AddressInfoStatus") == 0)
				{
					// Unboxing to int throws NullReferenceException for null and
					// InvalidCastException for any other boxed type, such as a boxed short or
					// long. Only a boxed int reaches the dictionary.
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
					// A value stored here for a codec-backed name makes later getter reads skip
					// the parser for that name.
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
				// Example: this["NetworkCallID"] = 5 passes a boxed int, and the (long) unboxing
				// cast throws InvalidCastException. Passing 5L stores a long that the typed getter
				// can read.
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
				// The only indexer branch for a name that the full constructor does not set. With
				// a boxed int it has the same effect as UpdateReference.
				if (string.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "RegistrationCode") == 0)
				{
					// RegistrationCode takes the same ServerRole cast as the ServerRole branch but
					// is stored under its own key.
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
				// As with NetworkCallID, the value must be a boxed long; a plain int literal such
				// as 0 throws here.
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
				// SubscriptionID is the last branch. Any name that gets past it leaves the setter
				// with the dictionary unchanged.
				if (string.Compare(name, "SubscriptionID") == 0)
				{
					properties[name] = (string)value;
					return;
				}
			}
		}
        

		/// <summary>
		/// True when a value is stored or when the parser reports the name; this call never parses.
		/// Example: on a fresh event whose parser holds UserData, Contains("UserData") is true
		/// while Properties.Contains("UserData") is false until a read of UserData or
		/// this["UserData"] triggers Parse.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Passes both flags through unchanged to ToStringHelper, which does all of the formatting.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return Torravan.Platform.Commons.Protocols.Internal.ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
