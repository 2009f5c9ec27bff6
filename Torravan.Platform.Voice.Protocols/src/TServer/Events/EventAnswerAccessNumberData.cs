#pragma warning disable 1591


using System;
using System.Collections;

using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using MethodInfo = System.Reflection.MethodInfo;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Sealed concrete form of EventAnswerAccessNumber. It overrides each abstract property so that
	/// it routes through the dictionary. Through its interfaces it hands that dictionary, the
	/// attribute table, the endpoint, the protocol id and the reference id to the surrounding
	/// protocol code.
	/// </summary>
	[System.Serializable]
	internal sealed class EventAnswerAccessNumberData : EventAnswerAccessNumber, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// One table for all instances, keyed by the same name strings the properties use, so a key
		/// found here can be looked up in Properties. The static constructor fills it once, and
		/// AttrsInfo hands it out without copying.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		
		
		/// <summary>
		/// Created in the default constructor with this instance as its argument, and never
		/// replaced. The getters of codec-typed attributes, the indexer getter and Contains ask it
		/// HasAttribute(name), then call Parse(name) to place the decoded value into the
		/// dictionary.
		/// </summary>
		private readonly Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;
		/// <summary>
		/// Exposes the same parser instance the getters use, so outside calls to it affect what
		/// later reads of this event see.
		/// </summary>
		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser { get { return this.lazyParser; } }
		
		/// <summary>
		/// Delegates to TServerEnumDescription with the enum type and raw integer unchanged; this
		/// class adds no mapping of its own.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return Torravan.Platform.Voice.Protocols.TServer.TServerEnumDescription.GetDescription(enumType, val);
		}


		/// <summary>
		/// The single store behind every typed property and the indexer. Whether a value counts as
		/// set depends on whether its key is present, not on the value: a key stored with null
		/// still counts as present, so getters return that null instead of the default.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		
		
		/// <summary>
		/// Every other constructor chains here first. That guarantees lazyParser is non-null before
		/// any assignment or getter runs, and the getters dereference it without a null check.
		/// </summary>
		public EventAnswerAccessNumberData()
		{
			this.lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);

		}
		
		/// <summary>
		/// Runs this() first, then writes every argument into the dictionary, nulls included, so
		/// all these keys become present at once. On an instance built this way the lazy parser is
		/// never consulted for those names, because every getter checks the dictionary first.
		/// ReferenceID is not a parameter, so it stays absent until a setter, the indexer or
		/// UpdateReference stores it.
		/// </summary>
		public EventAnswerAccessNumberData(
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
			// Each key string must match, character for character, the string used by the property
			// getter and by the attrsInfo table. A key spelled differently would be stored here
			// but never read back, and the getter would return the default.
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
			// Storing a ConnectionId here, even a null one, makes the ConnID getter skip
			// lazyParser.Parse from then on, since the dictionary already holds the key.
			this.properties["ConnID"] = connID;
			this.properties["CustomerID"] = customerID;
			this.properties["DNIS"] = dNIS;
			this.properties["ErrorCode"] = errorCode;
			this.properties["ErrorMessage"] = errorMessage;
			// Extensions, Reasons, TreatmentParameters and UserData are stored as the caller's own
			// KeyValueCollection references. Later changes the caller makes to those collections
			// show through this event.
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
			// Same reference-holding rule as Extensions: the getter returns this very collection
			// object.
			this.properties["Reasons"] = reasons;
			this.properties["RemoteDN"] = remoteDN;
			// RegistrationCode is typed ServerRole, the same enum as the ServerRole argument two
			// lines below. The two are kept under separate keys.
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
			// Value-typed arguments such as enums and longs are boxed as they are stored. The
			// getters later unbox them with a cast to the same type, which succeeds because the
			// stored type matches exactly.
			this.properties["Reliability"] = reliability;
			this.properties["ServerStartTime"] = serverStartTime;
			this.properties["EventSequenceNumber"] = eventSequenceNumber;
			this.properties["MediaType"] = mediaType;
			this.properties["LocalCallType"] = localCallType;
			this.properties["PropagatedCallType"] = propagatedCallType;
			this.properties["SubscriptionID"] = subscriptionID;
			// CallHistory and Time are the two entries whose attrsInfo records use the shorter
			// AttributeInfo overload. They are also the two names the indexer setter does not
			// handle.
			this.properties["CallHistory"] = callHistory;
			// Time is set last. It is also the only value the TimeStamp-only constructor fills, so
			// both construction paths give Time a stored key.
			this.properties["Time"] = time;

		}
		
		/// <summary>
		/// Runs once, before the first instance is created or a static member is used, so every
		/// instance sees a fully filled table.
		/// </summary>
		static EventAnswerAccessNumberData()
		{
			attrsInfo = new Hashtable();
			// Each entry holds the CLR type the matching getter casts to, a wire attribute name, a
			// numeric string and four booleans. The booleans read false, false, true, false on
			// every ordinary attribute in this table.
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
			// Capabilities is registered through CodecAttributeInfo with the event-mask codec. It
			// is one of the attributes whose getter asks lazyParser to decode on first read,
			// unlike the plain AttributeInfo entries.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			// All five ConnectionId attributes (ConnID, FirstTransferConnID, LastTransferConnID,
			// PreviousConnID, TransferConnID) use ConnectionIdCodec. Their getters are exactly the
			// ConnectionId getters that call lazyParser.Parse.
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			// The four KeyValueCollection attributes (Extensions, Reasons, TreatmentParameters,
			// UserData) share KeyValueCodec, and each of their getters parses lazily in the same
			// way.
			attrsInfo["Extensions"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			// NetworkCallID is declared long here and in its property, while
			// TransferredNetworkCallID below is int. The indexer setter casts each to its own
			// type.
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
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID appears in the table even though the full constructor never sets it. The
			// ReferenceID property, RetrieveReference and UpdateReference all work on this key.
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
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			// Typed int, unlike NetworkCallID's long. A boxed long passed to the indexer under
			// this name fails the int cast.
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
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
			// CallHistory and Time use a five-argument overload: the numeric string is empty and
			// the two booleans are false and true, unlike every entry above.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}
		
		/// <summary>
		/// Fills only the Time key. Every other property on such an instance comes either from the
		/// lazy parser, for codec-typed names, or from NullValues.GetDefault.
		/// </summary>
		public EventAnswerAccessNumberData(TimeStamp time) : 
				this()
		{

			this.properties["Time"] = time;
		}
		
		/// <summary>
		/// This attribute is optional.
		/// </summary>
		public override String AccessNumber
		{
			// String getter pattern: a stored value, even null, wins. Only a missing key falls
			// back to the default that NullValues supplies for string.
			get
			{	
				// Contains tests for the key, not for a non-null value. This is why an explicit
				// null survives a read.
				if (this.properties.Contains("AccessNumber"))
				{
					return (string)this.properties["AccessNumber"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			// Stores without any check. Setting null keeps the key present, so later reads return
			// null rather than the default.
			set { this.properties["AccessNumber"] = value; }
		}

		/// <summary>
		/// Int-typed attribute with no lazy parsing. The stored boxed int is unboxed by the
		/// getter's cast.
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{	
				if (this.properties.Contains("AddressInfoStatus"))
				{
					return (int)this.properties["AddressInfoStatus"];
				}
				// When the key is absent, NullValues supplies the value for int. The indexer
				// getter, in contrast, returns null for the same missing key.
				return (int)NullValues.GetDefault(typeof(int));
			}
			// The int is boxed on store. Writing a different boxed type for this key straight into
			// Properties would make this getter's cast throw InvalidCastException.
			set { this.properties["AddressInfoStatus"] = value; }
		}

		/// <summary>
		/// Valid if the AddressInfoType extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			// Enum getter pattern: the cast unboxes the stored value. A value written through this
			// setter or the indexer setter is already of this enum type.
			get
			{	
				if (this.properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType)this.properties["AddressInfoType"];
				}
				// On an absent key, the fallback is whatever NullValues returns for
				// AddressInfoType, cast to the enum.
				return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			}
			set { this.properties["AddressInfoType"] = value; }
		}

		/// <summary>
		/// AddressType follows the same enum pattern as AddressInfoType; nothing is decoded lazily
		/// for it.
		/// </summary>
		public override AddressType AddressType
		{
			get
			{	
				if (this.properties.Contains("AddressType"))
				{
					return (AddressType)this.properties["AddressType"];
				}
				return (AddressType)NullValues.GetDefault(typeof(AddressType));
			}
			set { this.properties["AddressType"] = value; }
		}

		/// <summary>
		/// AgentID is a plain string attribute, read straight from the dictionary.
		/// </summary>
		public override String AgentID
		{
			get
			{	
				if (this.properties.Contains("AgentID"))
				{
					return (string)this.properties["AgentID"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["AgentID"] = value; }
		}

		/// <summary>
		/// AgentWorkMode follows the enum pattern: a stored value is returned as is, and an absent
		/// key gives the NullValues fallback.
		/// </summary>
		public override AgentWorkMode AgentWorkMode
		{
			get
			{	
				if (this.properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode)this.properties["AgentWorkMode"];
				}
				return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set { this.properties["AgentWorkMode"] = value; }
		}

		/// <summary>
		/// Must be valid if the EventHeld or EventRinging event is received from an SCP.
		/// This attribute is optional.
		/// </summary>
		public override String ANI
		{
			// Plain string getter. Even if the raw message carries ANI, this getter never calls
			// the lazy parser, so ANI must already be in the dictionary.
			get
			{	
				if (this.properties.Contains("ANI"))
				{
					return (string)this.properties["ANI"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["ANI"] = value; }
		}

		public override String ApplicationName
		{
			get
			{	
				if (this.properties.Contains("ApplicationName"))
				{
					return (string)this.properties["ApplicationName"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["ApplicationName"] = value; }
		}

		/// <summary>
		/// CallID is a stored int. On an event built by the TimeStamp-only constructor it returns
		/// the NullValues default for int unless a setter has run.
		/// </summary>
		public override int CallID
		{
			get
			{	
				if (this.properties.Contains("CallID"))
				{
					return (int)this.properties["CallID"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["CallID"] = value; }
		}

		/// <summary>
		/// Valid if the CallInfoType extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override CallInfoType CallInfoType
		{
			get
			{	
				if (this.properties.Contains("CallInfoType"))
				{
					return (CallInfoType)this.properties["CallInfoType"];
				}
				return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			}
			set { this.properties["CallInfoType"] = value; }
		}

		/// <summary>
		/// CallState is an int, not an enum, so no enum conversion happens here.
		/// </summary>
		public override int CallState
		{
			get
			{	
				if (this.properties.Contains("CallState"))
				{
					return (int)this.properties["CallState"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["CallState"] = value; }
		}

		public override CallType CallType
		{
			get
			{	
				if (this.properties.Contains("CallType"))
				{
					return (CallType)this.properties["CallType"];
				}
				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set { this.properties["CallType"] = value; }
		}

		/// <summary>
		/// First of the lazily decoded getters. The check for HasAttribute combined with a missing
		/// key means decoding happens at most once per name, and only when raw data exists.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{	
				// Both conditions are needed. Without the Contains test, a value set locally would
				// be overwritten by a re-parse; without HasAttribute, Parse would be asked for
				// data it does not have.
				if (this.lazyParser.HasAttribute("Capabilities") && !this.properties.Contains("Capabilities"))
				{
					// Parse is expected to place the decoded EventMask into the dictionary. The
					// Contains check below reads it from there rather than from a return value.
					this.lazyParser.Parse("Capabilities");
				}
				// The dictionary is checked again after parsing. If parsing stored nothing,
				// control falls through to the default instead of failing on a missing key.
				if (this.properties.Contains("Capabilities"))
				{
					return (EventMask)this.properties["Capabilities"];
				}
				return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			// Assigning here before the first read means the raw Capabilities data is never
			// decoded for this instance.
			set { this.properties["Capabilities"] = value; }
		}

		/// <summary>
		/// Must be valid
		/// </summary>
		public override Cause Cause
		{
			// Cause is a stored enum with no lazy step, even though it sits between two lazily
			// decoded attributes.
			get
			{	
				if (this.properties.Contains("Cause"))
				{
					return (Cause)this.properties["Cause"];
				}
				return (Cause)NullValues.GetDefault(typeof(Cause));
			}
			set { this.properties["Cause"] = value; }
		}

		public override int ClientID
		{
			get
			{	
				if (this.properties.Contains("ClientID"))
				{
					return (int)this.properties["ClientID"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["ClientID"] = value; }
		}

		public override String CollectedDigits
		{
			get
			{	
				if (this.properties.Contains("CollectedDigits"))
				{
					return (string)this.properties["CollectedDigits"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["CollectedDigits"] = value; }
		}

		/// <summary>
		/// Example: on a received event whose raw data has ConnID, the first read finds no key,
		/// calls Parse("ConnID"), then returns the stored ConnectionId. A second read finds the key
		/// and returns that same object without parsing again.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{	
				// Same guard as Capabilities. A ConnID set through the constructor, the setter or
				// the indexer shadows the raw data for good.
				if (this.lazyParser.HasAttribute("ConnID") && !this.properties.Contains("ConnID"))
				{
					this.lazyParser.Parse("ConnID");
				}
				if (this.properties.Contains("ConnID"))
				{
					return (ConnectionId)this.properties["ConnID"];
				}
				// Reached when neither the dictionary nor the parser yields a ConnID. The result
				// is NullValues' value for ConnectionId.
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { this.properties["ConnID"] = value; }
		}

		public override String CustomerID
		{
			get
			{	
				if (this.properties.Contains("CustomerID"))
				{
					return (string)this.properties["CustomerID"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["CustomerID"] = value; }
		}

		/// <summary>
		/// Must be valid if the EventDialing or EventOffered event is from an SCP.
		/// This attribute is optional.
		/// </summary>
		public override String DNIS
		{
			get
			{	
				if (this.properties.Contains("DNIS"))
				{
					return (string)this.properties["DNIS"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["DNIS"] = value; }
		}

		public override int ErrorCode
		{
			get
			{	
				if (this.properties.Contains("ErrorCode"))
				{
					return (int)this.properties["ErrorCode"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["ErrorCode"] = value; }
		}

		/// <summary>
		/// Must be valid
		/// This attribute is optional.
		/// </summary>
		public override String ErrorMessage
		{
			get
			{	
				if (this.properties.Contains("ErrorMessage"))
				{
					return (string)this.properties["ErrorMessage"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["ErrorMessage"] = value; }
		}

		/// <summary>
		/// Must be valid
		/// This attribute is optional.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			// The returned collection is the stored instance itself. A caller that adds or removes
			// entries changes this event's Extensions without calling the setter.
			get
			{	
				// Decoding happens on first read only, so raw extension data that is never read is
				// never decoded.
				if (this.lazyParser.HasAttribute("Extensions") && !this.properties.Contains("Extensions"))
				{
					this.lazyParser.Parse("Extensions");
				}
				if (this.properties.Contains("Extensions"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["Extensions"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { this.properties["Extensions"] = value; }
		}

		public override int FileHandle
		{
			get
			{	
				if (this.properties.Contains("FileHandle"))
				{
					return (int)this.properties["FileHandle"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["FileHandle"] = value; }
		}

		/// <summary>
		/// This attribute is optional.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			// Same lazy pattern as ConnID, under its own key. Decoding FirstTransferConnID does
			// not decode the other connection ids.
			get
			{	
				if (this.lazyParser.HasAttribute("FirstTransferConnID") && !this.properties.Contains("FirstTransferConnID"))
				{
					this.lazyParser.Parse("FirstTransferConnID");
				}
				if (this.properties.Contains("FirstTransferConnID"))
				{
					return (ConnectionId)this.properties["FirstTransferConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { this.properties["FirstTransferConnID"] = value; }
		}

		/// <summary>
		/// Must be valid.
		/// This attribute is optional.
		/// </summary>
		public override ForwardMode ForwardMode
		{
			// ForwardMode is a plain stored enum.
			get
			{	
				if (this.properties.Contains("ForwardMode"))
				{
					return (ForwardMode)this.properties["ForwardMode"];
				}
				return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
			}
			set { this.properties["ForwardMode"] = value; }
		}

		/// <summary>
		/// Must be valid
		/// This attribute is optional.
		/// </summary>
		public override String HomeLocation
		{
			get
			{	
				if (this.properties.Contains("HomeLocation"))
				{
					return (string)this.properties["HomeLocation"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["HomeLocation"] = value; }
		}

		/// <summary>
		/// LastCollectedDigit is stored as an int.
		/// </summary>
		public override int LastCollectedDigit
		{
			get
			{	
				if (this.properties.Contains("LastCollectedDigit"))
				{
					return (int)this.properties["LastCollectedDigit"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["LastCollectedDigit"] = value; }
		}

		/// <summary>
		/// This attribute is optional.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			// Lazy ConnectionId getter, like FirstTransferConnID. A locally set value stops the
			// parse.
			get
			{	
				if (this.lazyParser.HasAttribute("LastTransferConnID") && !this.properties.Contains("LastTransferConnID"))
				{
					this.lazyParser.Parse("LastTransferConnID");
				}
				if (this.properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId)this.properties["LastTransferConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { this.properties["LastTransferConnID"] = value; }
		}

		/// <summary>
		/// This attribute is optional.
		/// </summary>
		public override String Location
		{
			get
			{	
				if (this.properties.Contains("Location"))
				{
					return (string)this.properties["Location"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["Location"] = value; }
		}

		/// <summary>
		/// Valid if the LocationInfoType extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override LocationInfoType LocationInfoType
		{
			get
			{	
				if (this.properties.Contains("LocationInfoType"))
				{
					return (LocationInfoType)this.properties["LocationInfoType"];
				}
				return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
			}
			set { this.properties["LocationInfoType"] = value; }
		}

		public override MakeCallType MakeCallType
		{
			get
			{	
				if (this.properties.Contains("MakeCallType"))
				{
					return (MakeCallType)this.properties["MakeCallType"];
				}
				return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
			}
			set { this.properties["MakeCallType"] = value; }
		}

		/// <summary>
		/// MonitorNextCallType is a plain stored enum.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{	
				if (this.properties.Contains("MonitorNextCallType"))
				{
					return (MonitorNextCallType)this.properties["MonitorNextCallType"];
				}
				return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set { this.properties["MonitorNextCallType"] = value; }
		}

		/// <summary>
		/// Valid if the NetworkCallID extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override long NetworkCallID
		{
			// Unboxes a long. The constructor and this setter store a long, and the indexer setter
			// casts to long, so the types agree on every path shown.
			get
			{	
				if (this.properties.Contains("NetworkCallID"))
				{
					return (long)this.properties["NetworkCallID"];
				}
				return (long)NullValues.GetDefault(typeof(long));
			}
			set { this.properties["NetworkCallID"] = value; }
		}

		/// <summary>
		/// Valid if the NetworkCallState extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override NetworkCallState NetworkCallState
		{
			get
			{	
				if (this.properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState)this.properties["NetworkCallState"];
				}
				return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
			}
			set { this.properties["NetworkCallState"] = value; }
		}

		/// <summary>
		/// Valid if the NetworkDestDN extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override String NetworkDestDN
		{
			get
			{	
				if (this.properties.Contains("NetworkDestDN"))
				{
					return (string)this.properties["NetworkDestDN"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["NetworkDestDN"] = value; }
		}

		/// <summary>
		/// Valid if the NetworkDestState extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override NetworkDestState NetworkDestState
		{
			get
			{	
				if (this.properties.Contains("NetworkDestState"))
				{
					return (NetworkDestState)this.properties["NetworkDestState"];
				}
				return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			}
			set { this.properties["NetworkDestState"] = value; }
		}

		/// <summary>
		/// Valid if the NetworkNodeID extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override int NetworkNodeID
		{
			// NetworkNodeID is an int, and so is TransferredNetworkNodeID further down.
			get
			{	
				if (this.properties.Contains("NetworkNodeID"))
				{
					return (int)this.properties["NetworkNodeID"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["NetworkNodeID"] = value; }
		}

		/// <summary>
		/// Valid if the NetworkOrigDN extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override String NetworkOrigDN
		{
			get
			{	
				if (this.properties.Contains("NetworkOrigDN"))
				{
					return (string)this.properties["NetworkOrigDN"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["NetworkOrigDN"] = value; }
		}

		/// <summary>
		/// Valid if the NetworkPartyRole extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{	
				if (this.properties.Contains("NetworkPartyRole"))
				{
					return (NetworkPartyRole)this.properties["NetworkPartyRole"];
				}
				return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set { this.properties["NetworkPartyRole"] = value; }
		}

		/// <summary>
		/// OtherDN, OtherDNRole, OtherQueue and OtherTrunk each sit under their own key. Setting
		/// one leaves the others untouched.
		/// </summary>
		public override String OtherDN
		{
			get
			{	
				if (this.properties.Contains("OtherDN"))
				{
					return (string)this.properties["OtherDN"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["OtherDN"] = value; }
		}

		public override DNRole OtherDNRole
		{
			get
			{	
				if (this.properties.Contains("OtherDNRole"))
				{
					return (DNRole)this.properties["OtherDNRole"];
				}
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set { this.properties["OtherDNRole"] = value; }
		}

		public override String OtherQueue
		{
			get
			{	
				if (this.properties.Contains("OtherQueue"))
				{
					return (string)this.properties["OtherQueue"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["OtherQueue"] = value; }
		}

		public override int OtherTrunk
		{
			get
			{	
				if (this.properties.Contains("OtherTrunk"))
				{
					return (int)this.properties["OtherTrunk"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["OtherTrunk"] = value; }
		}

		/// <summary>
		/// This attribute is optional.
		/// </summary>
		public override String Place
		{
			get
			{	
				if (this.properties.Contains("Place"))
				{
					return (string)this.properties["Place"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["Place"] = value; }
		}

		/// <summary>
		/// Lazy ConnectionId getter for PreviousConnID, following the same three steps as ConnID:
		/// parse if needed, read, then fall back.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{	
				if (this.lazyParser.HasAttribute("PreviousConnID") && !this.properties.Contains("PreviousConnID"))
				{
					this.lazyParser.Parse("PreviousConnID");
				}
				if (this.properties.Contains("PreviousConnID"))
				{
					return (ConnectionId)this.properties["PreviousConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { this.properties["PreviousConnID"] = value; }
		}

		/// <summary>
		/// This attribute is optional.
		/// </summary>
		public override int PrivateMsgID
		{
			get
			{	
				if (this.properties.Contains("PrivateMsgID"))
				{
					return (int)this.properties["PrivateMsgID"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["PrivateMsgID"] = value; }
		}

		/// <summary>
		/// This attribute is optional.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			// Lazily decoded KeyValueCollection. As with Extensions, the caller gets the stored
			// reference, not a copy.
			get
			{	
				// Parsing is skipped when Reasons was supplied through the full constructor, since
				// that constructor stores the key even when it is null.
				if (this.lazyParser.HasAttribute("Reasons") && !this.properties.Contains("Reasons"))
				{
					this.lazyParser.Parse("Reasons");
				}
				if (this.properties.Contains("Reasons"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["Reasons"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { this.properties["Reasons"] = value; }
		}

		public override String RemoteDN
		{
			get
			{	
				if (this.properties.Contains("RemoteDN"))
				{
					return (string)this.properties["RemoteDN"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["RemoteDN"] = value; }
		}

		/// <summary>
		/// Plain getter with no lazy parse, although ReferenceID is in attrsInfo. Until something
		/// stores the key, it returns the NullValues int value, while RetrieveReference returns
		/// null.
		/// </summary>
		public override int ReferenceID
		{
			get
			{	
				if (this.properties.Contains("ReferenceID"))
				{
					return (int)this.properties["ReferenceID"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			// Writing here makes RetrieveReference return this value from then on, since it only
			// tests whether the key is present.
			set { this.properties["ReferenceID"] = value; }
		}

		/// <summary>
		/// RegistrationCode reuses the ServerRole enum type but is stored under its own key,
		/// separate from ServerRole.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{	
				if (this.properties.Contains("RegistrationCode"))
				{
					return (ServerRole)this.properties["RegistrationCode"];
				}
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set { this.properties["RegistrationCode"] = value; }
		}

		public override RouteType RouteType
		{
			get
			{	
				if (this.properties.Contains("RouteType"))
				{
					return (RouteType)this.properties["RouteType"];
				}
				return (RouteType)NullValues.GetDefault(typeof(RouteType));
			}
			set { this.properties["RouteType"] = value; }
		}

		/// <summary>
		/// This attribute is optional.
		/// </summary>
		public override ServerRole ServerRole
		{
			get
			{	
				if (this.properties.Contains("ServerRole"))
				{
					return (ServerRole)this.properties["ServerRole"];
				}
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set { this.properties["ServerRole"] = value; }
		}

		/// <summary>
		/// Must be valid
		/// This attribute is optional.
		/// </summary>
		public override String ServerVersion
		{
			get
			{	
				if (this.properties.Contains("ServerVersion"))
				{
					return (string)this.properties["ServerVersion"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["ServerVersion"] = value; }
		}

		public override String ServerXCapabilities
		{
			get
			{	
				if (this.properties.Contains("ServerXCapabilities"))
				{
					return (string)this.properties["ServerXCapabilities"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["ServerXCapabilities"] = value; }
		}

		/// <summary>
		/// SessionID is a stored int.
		/// </summary>
		public override int SessionID
		{
			get
			{	
				if (this.properties.Contains("SessionID"))
				{
					return (int)this.properties["SessionID"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["SessionID"] = value; }
		}

		public override String ThirdPartyDN
		{
			get
			{	
				if (this.properties.Contains("ThirdPartyDN"))
				{
					return (string)this.properties["ThirdPartyDN"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["ThirdPartyDN"] = value; }
		}

		public override DNRole ThirdPartyDNRole
		{
			get
			{	
				if (this.properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole)this.properties["ThirdPartyDNRole"];
				}
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set { this.properties["ThirdPartyDNRole"] = value; }
		}

		public override String ThirdPartyQueue
		{
			get
			{	
				if (this.properties.Contains("ThirdPartyQueue"))
				{
					return (string)this.properties["ThirdPartyQueue"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["ThirdPartyQueue"] = value; }
		}

		/// <summary>
		/// ThirdPartyTrunk is an int, like OtherTrunk and ThisTrunk.
		/// </summary>
		public override int ThirdPartyTrunk
		{
			get
			{	
				if (this.properties.Contains("ThirdPartyTrunk"))
				{
					return (int)this.properties["ThirdPartyTrunk"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["ThirdPartyTrunk"] = value; }
		}

		public override String ThisDN
		{
			get
			{	
				if (this.properties.Contains("ThisDN"))
				{
					return (string)this.properties["ThisDN"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["ThisDN"] = value; }
		}

		public override DNRole ThisDNRole
		{
			get
			{	
				if (this.properties.Contains("ThisDNRole"))
				{
					return (DNRole)this.properties["ThisDNRole"];
				}
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set { this.properties["ThisDNRole"] = value; }
		}

		public override String ThisQueue
		{
			get
			{	
				if (this.properties.Contains("ThisQueue"))
				{
					return (string)this.properties["ThisQueue"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["ThisQueue"] = value; }
		}

		public override int ThisTrunk
		{
			get
			{	
				if (this.properties.Contains("ThisTrunk"))
				{
					return (int)this.properties["ThisTrunk"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["ThisTrunk"] = value; }
		}

		/// <summary>
		/// Timeout is a stored int with the usual NullValues fallback; no unit or range check
		/// happens here.
		/// </summary>
		public override int Timeout
		{
			get
			{	
				if (this.properties.Contains("Timeout"))
				{
					return (int)this.properties["Timeout"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["Timeout"] = value; }
		}

		/// <summary>
		/// This attribute is optional.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			// Last of the lazily decoded ConnectionId getters, same guard and fallback as ConnID.
			get
			{	
				if (this.lazyParser.HasAttribute("TransferConnID") && !this.properties.Contains("TransferConnID"))
				{
					this.lazyParser.Parse("TransferConnID");
				}
				if (this.properties.Contains("TransferConnID"))
				{
					return (ConnectionId)this.properties["TransferConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set { this.properties["TransferConnID"] = value; }
		}

		/// <summary>
		/// Valid if the NetworkCallID extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override int TransferredNetworkCallID
		{
			// Declared int, while NetworkCallID is long. A value copied from NetworkCallID must be
			// narrowed by the caller before it is assigned here.
			get
			{	
				if (this.properties.Contains("TransferredNetworkCallID"))
				{
					return (int)this.properties["TransferredNetworkCallID"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["TransferredNetworkCallID"] = value; }
		}

		/// <summary>
		/// Valid if the NetworkNodeID extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override int TransferredNetworkNodeID
		{
			get
			{	
				if (this.properties.Contains("TransferredNetworkNodeID"))
				{
					return (int)this.properties["TransferredNetworkNodeID"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["TransferredNetworkNodeID"] = value; }
		}

		/// <summary>
		/// This attribute is optional.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{
			get
			{	
				// Lazily decoded KeyValueCollection, independent of TreatmentType, which is a
				// plain stored enum.
				if (this.lazyParser.HasAttribute("TreatmentParameters") && !this.properties.Contains("TreatmentParameters"))
				{
					this.lazyParser.Parse("TreatmentParameters");
				}
				if (this.properties.Contains("TreatmentParameters"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["TreatmentParameters"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { this.properties["TreatmentParameters"] = value; }
		}

		/// <summary>
		/// This attribute is optional.
		/// </summary>
		public override TreatmentType TreatmentType
		{
			get
			{	
				if (this.properties.Contains("TreatmentType"))
				{
					return (TreatmentType)this.properties["TreatmentType"];
				}
				return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			}
			set { this.properties["TreatmentType"] = value; }
		}

		/// <summary>
		/// This attribute is optional.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			// Example: an event built with the TimeStamp-only constructor whose raw data holds
			// UserData. Contains("UserData") is already true, the first read of UserData parses
			// and stores the collection, and later reads return that same collection.
			get
			{	
				if (this.lazyParser.HasAttribute("UserData") && !this.properties.Contains("UserData"))
				{
					this.lazyParser.Parse("UserData");
				}
				if (this.properties.Contains("UserData"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["UserData"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set { this.properties["UserData"] = value; }
		}

		public override int UserEvent
		{
			get
			{	
				if (this.properties.Contains("UserEvent"))
				{
					return (int)this.properties["UserEvent"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["UserEvent"] = value; }
		}

		/// <summary>
		/// XReferenceID is a plain int attribute and is separate from ReferenceID. Only ReferenceID
		/// is used by RetrieveReference and UpdateReference.
		/// </summary>
		public override int XReferenceID
		{
			get
			{	
				if (this.properties.Contains("XReferenceID"))
				{
					return (int)this.properties["XReferenceID"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set { this.properties["XReferenceID"] = value; }
		}

		/// <summary>
		/// The five uuid attributes are plain strings, stored and returned as given, with no format
		/// check.
		/// </summary>
		public override String CallUuid
		{
			get
			{	
				if (this.properties.Contains("CallUuid"))
				{
					return (string)this.properties["CallUuid"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["CallUuid"] = value; }
		}

		public override String NewCallUuid
		{
			get
			{	
				if (this.properties.Contains("NewCallUuid"))
				{
					return (string)this.properties["NewCallUuid"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["NewCallUuid"] = value; }
		}

		public override String OriginalCallUuid
		{
			get
			{	
				if (this.properties.Contains("OriginalCallUuid"))
				{
					return (string)this.properties["OriginalCallUuid"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["OriginalCallUuid"] = value; }
		}

		public override String PartyUuid
		{
			get
			{	
				if (this.properties.Contains("PartyUuid"))
				{
					return (string)this.properties["PartyUuid"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["PartyUuid"] = value; }
		}

		public override String RefCallUuid
		{
			get
			{	
				if (this.properties.Contains("RefCallUuid"))
				{
					return (string)this.properties["RefCallUuid"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["RefCallUuid"] = value; }
		}

		/// <summary>
		/// Reliability is a plain stored enum.
		/// </summary>
		public override Reliability Reliability
		{
			get
			{	
				if (this.properties.Contains("Reliability"))
				{
					return (Reliability)this.properties["Reliability"];
				}
				return (Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			set { this.properties["Reliability"] = value; }
		}
		
		/// <summary>
		/// Valid if the ServerStartTime extension is present in the received message only.
		/// This attribute is optional.
		/// </summary>
		public override long ServerStartTime
		{
			// Unboxes a long, as do EventSequenceNumber below and NetworkCallID.
			get
			{	
				if (this.properties.Contains("ServerStartTime"))
				{
					return (long)this.properties["ServerStartTime"];
				}
				return (long)NullValues.GetDefault(typeof(long));
			}
			set { this.properties["ServerStartTime"] = value; }
		}

		public override long EventSequenceNumber
		{
			get
			{	
				if (this.properties.Contains("EventSequenceNumber"))
				{
					return (long)this.properties["EventSequenceNumber"];
				}
				return (long)NullValues.GetDefault(typeof(long));
			}
			set { this.properties["EventSequenceNumber"] = value; }
		}

		public override MediaType MediaType
		{
			get
			{	
				if (this.properties.Contains("MediaType"))
				{
					return (MediaType)this.properties["MediaType"];
				}
				return (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set { this.properties["MediaType"] = value; }
		}

		/// <summary>
		/// LocalCallType and PropagatedCallType share the CallType enum with CallType, each under
		/// its own key.
		/// </summary>
		public override CallType LocalCallType
		{
			get
			{	
				if (this.properties.Contains("LocalCallType"))
				{
					return (CallType)this.properties["LocalCallType"];
				}
				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set { this.properties["LocalCallType"] = value; }
		}

		public override CallType PropagatedCallType
		{
			get
			{	
				if (this.properties.Contains("PropagatedCallType"))
				{
					return (CallType)this.properties["PropagatedCallType"];
				}
				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set { this.properties["PropagatedCallType"] = value; }
		}

		/// <summary>
		/// SubscriptionID is the last attribute the indexer setter recognises.
		/// </summary>
		public override String SubscriptionID
		{
			get
			{	
				if (this.properties.Contains("SubscriptionID"))
				{
					return (string)this.properties["SubscriptionID"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set { this.properties["SubscriptionID"] = value; }
		}
		
		/// <summary>
		/// Call History Information.
		/// This attribute is optional.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo CallHistory
		{
			// Plain getter with no lazy parse. The value comes only from the full constructor or
			// this setter.
			get
			{	
				if (this.properties.Contains("CallHistory"))
				{
					return (Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo)this.properties["CallHistory"];
				}
				return (Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo));
			}
			set { this.properties["CallHistory"] = value; }
		}
		
		public override TimeStamp Time
		{
			// Both constructors that take a TimeStamp store this key. Only the parameterless
			// constructor, used on its own, leaves it absent.
			get
			{	
				if (this.properties.Contains("Time"))
				{
					return (TimeStamp)this.properties["Time"];
				}
				return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			}
			set { this.properties["Time"] = value; }
		}
		
		/// <summary>
		/// Returns the live dictionary, not a copy. Writes made through it skip the type casts that
		/// the typed setters and the indexer apply.
		/// </summary>
		public IDictionary Properties
		{
			get { return this.properties; }
		}

		/// <summary>
		/// Hands out the static table shared by every instance. Changes made through it would be
		/// seen by all events of this type.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		/// <summary>
		/// Explicit interface member. The getter reads the base class's Endpoint property, while
		/// the setter writes the inherited end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint;}
			set { end_point = value;}
		}
		
		/// <summary>
		/// Stores the description in the inherited protocolDescr field; nothing in this class reads
		/// it back.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		
		/// <summary>
		/// Overwrites the inherited protId field with the given id.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		
		private ArrayList packagers;
		
		public IList CustomPackagers { get { return this.packagers; }}

		

		/// <summary>
		/// Returns null when ReferenceID was never stored, and otherwise the boxed int. Example:
		/// after UpdateReference(7), this returns 7 boxed as object.
		/// </summary>
		public Object RetrieveReference()
		{
			// The key is checked first, because the ReferenceID property would otherwise return
			// the NullValues default. That default would not be distinguishable from a real
			// reference.
			if (!this.properties.Contains("ReferenceID"))
			{
				return null;
			}
			return this.ReferenceID;
		}

		/// <summary>
		/// A null reference leaves any existing ReferenceID unchanged. Any other object is unboxed
		/// to int, so passing a boxed long throws InvalidCastException.
		/// </summary>
		public void UpdateReference(Object reference)
		{
			if (reference == null)
			{
				return;
			}
			this.ReferenceID = (int)reference;
		}

		/// <summary>
		/// Untyped access by attribute name, over the same dictionary the typed properties use.
		/// </summary>
		public override object this[string name]
		{
			get
            {
                // A stored value wins. This includes a stored null, which is returned as null.
                if (this.properties.Contains(name))
				{
					return this.properties[name];
				}
				// Unlike the typed getters, this asks the parser about any name, not only the
				// codec-typed ones. Any name the parser reports is decoded into the dictionary
				// here.
				if (this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}
				// If nothing was stored, the dictionary indexer gives null for the missing key.
				// For example, this["CallID"] on an event built by the TimeStamp-only constructor
				// is null, while the CallID property returns the NullValues default.
				return this.properties[name];
			}
			set
			{
				// The names are tested in order with string.Compare, which is case-sensitive. The
				// first match stores the value and returns, so "callid" matches nothing.
				if (string.Compare(name, "AccessNumber") == 0) 
                {
                    // Each branch casts the value to the attribute's declared type before storing
                    // it. A value of the wrong type throws InvalidCastException, and null throws
                    // for value types.
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "AddressInfoStatus") == 0) 
                {
                    // Example: this["AddressInfoStatus"] = 5 stores a boxed int.
                    // this["AddressInfoStatus"] = 5L throws, because a boxed long cannot be
                    // unboxed as int.
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "AddressInfoType") == 0) 
                {
                    this.properties[name] = (AddressInfoType)value;
                    return;
				}
				if (string.Compare(name, "AddressType") == 0) 
                {
                    this.properties[name] = (AddressType)value;
                    return;
				}
				if (string.Compare(name, "AgentID") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "AgentWorkMode") == 0) 
                {
                    this.properties[name] = (AgentWorkMode)value;
                    return;
				}
				if (string.Compare(name, "ANI") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "ApplicationName") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "CallID") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "CallInfoType") == 0) 
                {
                    this.properties[name] = (CallInfoType)value;
                    return;
				}
				if (string.Compare(name, "CallState") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "CallType") == 0) 
                {
                    this.properties[name] = (CallType)value;
                    return;
				}
				// Storing the EventMask here makes the Capabilities getter skip lazy decoding
				// afterwards, just as its own setter does.
				if (string.Compare(name, "Capabilities") == 0) 
                {
                    this.properties[name] = (EventMask)value;
                    return;
				}
				if (string.Compare(name, "Cause") == 0) 
                {
                    this.properties[name] = (Cause)value;
                    return;
				}
				if (string.Compare(name, "ClientID") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "CollectedDigits") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				// Setting any ConnectionId through the indexer shadows the raw data for that name,
				// in the same way the typed setters do.
				if (string.Compare(name, "ConnID") == 0) 
                {
                    this.properties[name] = (ConnectionId)value;
                    return;
				}
				if (string.Compare(name, "CustomerID") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "DNIS") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "ErrorCode") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "ErrorMessage") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				// Stores the caller's collection reference, as the Extensions setter does, so
				// later changes to it show through the event.
				if (string.Compare(name, "Extensions") == 0) 
                {
                    this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                    return;
				}
				if (string.Compare(name, "FileHandle") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "FirstTransferConnID") == 0) 
                {
                    this.properties[name] = (ConnectionId)value;
                    return;
				}
				if (string.Compare(name, "ForwardMode") == 0) 
                {
                    this.properties[name] = (ForwardMode)value;
                    return;
				}
				if (string.Compare(name, "HomeLocation") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "LastCollectedDigit") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "LastTransferConnID") == 0) 
                {
                    this.properties[name] = (ConnectionId)value;
                    return;
				}
				if (string.Compare(name, "Location") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "LocationInfoType") == 0) 
                {
                    this.properties[name] = (LocationInfoType)value;
                    return;
				}
				if (string.Compare(name, "MakeCallType") == 0) 
                {
                    this.properties[name] = (MakeCallType)value;
                    return;
				}
				if (string.Compare(name, "MonitorNextCallType") == 0) 
                {
                    this.properties[name] = (MonitorNextCallType)value;
                    return;
				}
				// Casts to long. this["NetworkCallID"] = 5 passes a boxed int and throws, so write
				// 5L.
				if (string.Compare(name, "NetworkCallID") == 0) 
                {
                    this.properties[name] = (long)value;
                    return;
				}
				if (string.Compare(name, "NetworkCallState") == 0) 
                {
                    this.properties[name] = (NetworkCallState)value;
                    return;
				}
				if (string.Compare(name, "NetworkDestDN") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "NetworkDestState") == 0) 
                {
                    this.properties[name] = (NetworkDestState)value;
                    return;
				}
				if (string.Compare(name, "NetworkNodeID") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "NetworkOrigDN") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "NetworkPartyRole") == 0) 
                {
                    this.properties[name] = (NetworkPartyRole)value;
                    return;
				}
				if (string.Compare(name, "OtherDN") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "OtherDNRole") == 0) 
                {
                    this.properties[name] = (DNRole)value;
                    return;
				}
				if (string.Compare(name, "OtherQueue") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "OtherTrunk") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "Place") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "PreviousConnID") == 0) 
                {
                    this.properties[name] = (ConnectionId)value;
                    return;
				}
				if (string.Compare(name, "PrivateMsgID") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "Reasons") == 0) 
                {
                    this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                    return;
				}
				if (string.Compare(name, "RemoteDN") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				// This is the only way, besides the ReferenceID setter and UpdateReference, to
				// store ReferenceID, since the full constructor does not.
				if (string.Compare(name, "ReferenceID") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "RegistrationCode") == 0) 
                {
                    this.properties[name] = (ServerRole)value;
                    return;
				}
				if (string.Compare(name, "RouteType") == 0) 
                {
                    this.properties[name] = (RouteType)value;
                    return;
				}
				if (string.Compare(name, "ServerRole") == 0) 
                {
                    this.properties[name] = (ServerRole)value;
                    return;
				}
				if (string.Compare(name, "ServerVersion") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "ServerXCapabilities") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "SessionID") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "ThirdPartyDN") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "ThirdPartyDNRole") == 0) 
                {
                    this.properties[name] = (DNRole)value;
                    return;
				}
				if (string.Compare(name, "ThirdPartyQueue") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "ThirdPartyTrunk") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "ThisDN") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "ThisDNRole") == 0) 
                {
                    this.properties[name] = (DNRole)value;
                    return;
				}
				if (string.Compare(name, "ThisQueue") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "ThisTrunk") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "Timeout") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "TransferConnID") == 0) 
                {
                    this.properties[name] = (ConnectionId)value;
                    return;
				}
				// Casts to int, so a long copied from NetworkCallID must be narrowed by the caller
				// first.
				if (string.Compare(name, "TransferredNetworkCallID") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "TransferredNetworkNodeID") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "TreatmentParameters") == 0) 
                {
                    this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                    return;
				}
				if (string.Compare(name, "TreatmentType") == 0) 
                {
                    this.properties[name] = (TreatmentType)value;
                    return;
				}
				if (string.Compare(name, "UserData") == 0) 
                {
                    this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                    return;
				}
				if (string.Compare(name, "UserEvent") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "XReferenceID") == 0) 
                {
                    this.properties[name] = (int)value;
                    return;
				}
				if (string.Compare(name, "CallUuid") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "NewCallUuid") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "OriginalCallUuid") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "PartyUuid") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "RefCallUuid") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
				if (string.Compare(name, "Reliability") == 0) 
                {
                    this.properties[name] = (Reliability)value;
                    return;
				}
				if (string.Compare(name, "ServerStartTime") == 0) 
                {
                    this.properties[name] = (long)value;
                    return;
				}
				if (string.Compare(name, "EventSequenceNumber") == 0) 
                {
                    this.properties[name] = (long)value;
                    return;
				}
				if (string.Compare(name, "MediaType") == 0) 
                {
                    this.properties[name] = (MediaType)value;
                    return;
				}
				if (string.Compare(name, "LocalCallType") == 0) 
                {
                    this.properties[name] = (CallType)value;
                    return;
				}
				if (string.Compare(name, "PropagatedCallType") == 0) 
                {
                    this.properties[name] = (CallType)value;
                    return;
				}
				// Last branch. A name that matched none of the branches, such as Time or
				// CallHistory, falls out of the chain and leaves the dictionary unchanged without
				// raising an error.
				if (string.Compare(name, "SubscriptionID") == 0) 
                {
                    this.properties[name] = (string)value;
                    return;
				}
			}
		}
		
		/// <summary>
		/// True when the value is already stored or the parser holds raw data for it. A true result
		/// therefore does not mean the value has been decoded yet; reading it does that.
		/// </summary>
		public override bool Contains(string name)
		{
			return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Passes this event and both flags to ToStringHelper unchanged, so the text layout and the
		/// meaning of hide and truncate are decided there.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	} // EventAnswerAccessNumberData
}
#pragma warning restore 1591
