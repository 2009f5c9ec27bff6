/*
 * Holds the data of one voice-file end-play event as a bag of named attributes. Values live in a
 * per-instance dictionary keyed by attribute name, and a static table describes each name's CLR
 * type, attribute name, string code and flags. Typed property getters read the dictionary and fall
 * back to NullValues.GetDefault when a key is absent. Ten of them, the ConnectionId,
 * KeyValueCollection and EventMask ones, first ask the CodecLazyParser to turn a pending raw
 * attribute into a dictionary entry. A string indexer, Contains and the reference, endpoint and
 * protocol hooks give generic access to the same dictionary, so a value set any of these ways is
 * seen by all of them.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Concrete data class behind the abstract EventVoiceFileEndPlay members. Apart from the static
	/// table and the lazy parser, its only per-event state is the properties dictionary. The
	/// interfaces it implements all read or write that dictionary, or inherited fields, and do
	/// nothing more.
	/// </summary>
	[Serializable]
	internal sealed class EventVoiceFileEndPlayData : EventVoiceFileEndPlay, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Static metadata shared by every instance, filled once by the static constructor. Its
		/// keys match the dictionary keys used by the properties. Each value is an AttributeInfo,
		/// or a CodecAttributeInfo whose type argument names the codec for that attribute.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Created in the parameterless constructor with this instance as its owner. Every other
		/// constructor chains to this(), so the field is never null once construction finishes.
		/// Getters use its HasAttribute and Parse calls only for keys that the dictionary does not
		/// yet hold.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Exposes the same parser instance the lazy getters use, so callers outside this class can
		/// reach the pending raw attributes.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		private ArrayList packagers;

		/// <summary>
		/// Delegates to TServerEnumDescription with the enum type and the raw integer unchanged, so
		/// the text returned for a value depends only on that helper.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// The single store for attribute values. A HybridDictionary created with its default
		/// constructor compares keys case-sensitively, so "ConnID" and "connid" are different keys.
		/// Its indexer returns null for a missing key rather than throwing. That null is what the
		/// string indexer below hands back for an unknown name.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		/// <summary>
		/// Leaves the dictionary empty, so until a value is set or parsed, each typed getter
		/// returns the NullValues default for its type.
		/// </summary>
		public EventVoiceFileEndPlayData() : base()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Fills the dictionary from one argument per attribute, in the same order as the static
		/// table, except that ReferenceID has no argument. Callers must pass values of the listed
		/// types. Nothing is validated or converted here.
		/// </summary>
		public EventVoiceFileEndPlayData(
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
			TimeStamp time
		)
			: this() 
		{
			// Every argument is stored, even a null string or a zero. Each of these keys is
			// therefore present afterwards, and from then on the getters return the stored value,
			// null included, and never the NullValues default. The lazy parser is also never
			// consulted for these keys, because each lazy getter checks for an existing dictionary
			// entry first.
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
			// ConnID is one of the lazily parsed keys. Storing it here, even as null, means a
			// later ConnID read returns this value and skips the parser.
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
			// Reasons, Extensions, TreatmentParameters and UserData are stored by reference. A
			// getter later returns this same collection object, so changes the caller makes to it
			// afterwards show through this event.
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
			// Time is the last key stored. After this constructor runs, the only key in the static
			// table still missing from the dictionary is ReferenceID.
			properties["Time"] = time;
		}

		/// <summary>
		/// Runs once per application domain, before the first use of the type, and builds the table
		/// that AttrsInfo hands to every instance. The entries follow one pattern: the CLR type of
		/// the value, the attribute name, a string code, then boolean flags whose meaning is
		/// defined by AttributeInfo.
		/// </summary>
		static EventVoiceFileEndPlayData()
		{
			attrsInfo = new Hashtable();
			// A plain AttributeInfo is used for strings, integers, longs and enums. The three
			// CodecAttributeInfo variants below appear only for EventMask, ConnectionId and
			// KeyValueCollection.
			attrsInfo["AccessNumber"] = new AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(Int32), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false);
			attrsInfo["CallID"] = new AttributeInfo(typeof(Int32), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new AttributeInfo(typeof(Int32), "AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
			// Capabilities carries the EventMaskCodec type argument. It is also the one EventMask
			// member whose getter goes through the lazy parser.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(Int32), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnID uses ConnectionIdCodec. The same codec is used by the FirstTransferConnID,
			// LastTransferConnID, PreviousConnID and TransferConnID entries, and each of those has
			// a lazy getter.
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(Int32), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			// Extensions uses KeyValueCodec, as do Reasons, TreatmentParameters and UserData.
			// These four plus the five ConnectionId entries and Capabilities make up the ten
			// lazily parsed attributes.
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(Int32), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(Int32), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			// NetworkCallID is declared Int64, while TransferredNetworkCallID further down is
			// Int32. Code that copies one into the other must convert explicitly, because the
			// indexer's unboxing cast accepts only the exact boxed type.
			attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(Int64), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(string), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(Int32), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(string), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new AttributeInfo(typeof(string), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(Int32), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new AttributeInfo(typeof(string), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(Int32), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID has a table entry and a property, but no parameter in the full
			// constructor. On a constructed event it stays absent until the setter, the indexer,
			// UpdateReference or the lazy parser supplies it.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2", false, false, true, false);
			// RegistrationCode is typed as ServerRole here, matching its property and its indexer
			// cast. A value written to it must be that enum and not a plain integer.
			attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(string), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new AttributeInfo(typeof(Int32), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(string), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(string), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(Int32), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new AttributeInfo(typeof(Int32), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new AttributeInfo(typeof(Int32), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] = new AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
			// ServerStartTime and EventSequenceNumber are Int64, like NetworkCallID. Their getters
			// unbox as long and the indexer casts with Int64.
			attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(Int64), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(Int64), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
			attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time use the shorter AttributeInfo overload with one flag fewer and
			// a different value in the second flag position. Their attribute name is the bare
			// property name, without the "Attribute" prefix used by the other entries.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Builds an event that carries only its timestamp. Every other typed getter returns its
		/// NullValues default until a value is set or parsed.
		/// </summary>
		public EventVoiceFileEndPlayData(TimeStamp time) : this()
		{
			properties["Time"] = time;
		}

		/// <summary>
		/// AttributeAccessNumber is SendSignalData data parameter represents the access number.
		/// </summary>
		public override string AccessNumber
		{
			// Template for every non-lazy getter. If the key is present, the stored object is cast
			// to the property type. Otherwise the getter returns whatever NullValues.GetDefault
			// yields for that type. It never calls the lazy parser, so a raw attribute of this
			// name would go unread here.
			get
			{
				if(properties.Contains("AccessNumber"))
					return (string)
						properties["AccessNumber"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			// Template for every setter. It overwrites any earlier entry, and storing null still
			// creates the key. For example, after AccessNumber = null, Contains("AccessNumber") is
			// true and the getter returns null, not the default.
			set
			{
				properties["AccessNumber"] = value;
			}
		}
		/// <summary>
		/// AttributeAddressInfoStatus is AttributeInformation data parameter represents the subrequest status.
		/// </summary>
		public override int AddressInfoStatus
		{
			// The unboxing cast (int) succeeds only if the stored object is a boxed Int32. The
			// typed setter and the indexer guarantee that. A long or an enum written straight
			// through Properties would make this getter throw InvalidCastException.
			get
			{
				if(properties.Contains("AddressInfoStatus"))
					return (int)
						properties["AddressInfoStatus"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["AddressInfoStatus"] = value;
			}
		}
		/// <summary>
		/// AttributeAddressInfoType is AttributeInformation data parameter represents the sub type of the associated subrequest.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			// Enum getters unbox to the exact enum type. A boxed int placed through Properties
			// would fail here, even though the typed setter accepts only the enum.
			get
			{
				if(properties.Contains("AddressInfoType"))
					return (AddressInfoType)
						properties["AddressInfoType"];
				else
					return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			}
			set
			{
				properties["AddressInfoType"] = value;
			}
		}
		/// <summary>
		/// AttributeAddressType is GetAccessNumber data parameter specifies whether the access number is an agent login or a Personal CallBack Service.
		/// </summary>
		public override AddressType AddressType
		{
			get
			{
				if(properties.Contains("AddressType"))
					return (AddressType)
						properties["AddressType"];
				else
					return (AddressType)NullValues.GetDefault(typeof(AddressType));
			}
			set
			{
				properties["AddressType"] = value;
			}
		}
		/// <summary>
		/// AttributeAgentID is ATTRIBUTE_AGENT_ID.
		/// </summary>
		public override string AgentID
		{
			get
			{
				if(properties.Contains("AgentID"))
					return (string)
						properties["AgentID"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["AgentID"] = value;
			}
		}
		/// <summary>
		/// AttributeAgentWorkMode is ATTRIBUTE_AGENT_WORK_MODE.
		/// </summary>
		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				if(properties.Contains("AgentWorkMode"))
					return (AgentWorkMode)
						properties["AgentWorkMode"];
				else
					return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set
			{
				properties["AgentWorkMode"] = value;
			}
		}
		/// <summary>
		/// AttributeANI is a Datatype:String.
		/// </summary>
		public override string ANI
		{
			get
			{
				// Same shape as AccessNumber. A key absent from the dictionary and a key holding
				// null can both surface as the string default, but only the second makes Contains
				// true.
				if(properties.Contains("ANI"))
					return (string)
						properties["ANI"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ANI"] = value;
			}
		}
		/// <summary>
		/// AttributeApplicationName is EventGiveup data parameter that contains the name of the external service.
		/// </summary>
		public override string ApplicationName
		{
			get
			{
				if(properties.Contains("ApplicationName"))
					return (string)
						properties["ApplicationName"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ApplicationName"] = value;
			}
		}
		/// <summary>
		/// AttributeCallID is ATTRIBUTE_CALL_ID.
		/// </summary>
		public override int CallID
		{
			get
			{
				// CallID is a plain Int32 attribute with no lazy parsing. An event created by the
				// parameterless constructor reports the int default from NullValues until CallID
				// is assigned.
				if(properties.Contains("CallID"))
					return (int)
						properties["CallID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["CallID"] = value;
			}
		}
		/// <summary>
		/// AttributeCallInfoType is ATTRIBUTE_CALL_INFO_TYPE.
		/// </summary>
		public override CallInfoType CallInfoType
		{
			get
			{
				if(properties.Contains("CallInfoType"))
					return (CallInfoType)
						properties["CallInfoType"];
				else
					return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			}
			set
			{
				properties["CallInfoType"] = value;
			}
		}
		/// <summary>
		/// AttributeCallState is Event data parameter describing the state of a Telephony object.
		/// </summary>
		public override int CallState
		{
			get
			{
				if(properties.Contains("CallState"))
					return (int)
						properties["CallState"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["CallState"] = value;
			}
		}
		/// <summary>
		/// AttributeCallType is RegisterAddress data parameter specifies whether to monitor internal or external calls.
		/// </summary>
		public override CallType CallType
		{
			get
			{
				if(properties.Contains("CallType"))
					return (CallType)
						properties["CallType"];
				else
					return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				properties["CallType"] = value;
			}
		}
		/// <summary>
		/// AttributeCapabilities is a list of functional capabilities that can be enabled for Telephone, Telephone_Monitoring data parameter.
		/// </summary>
		public override EventMask Capabilities
		{
			// First of the ten lazy getters. When the dictionary lacks the key but the parser
			// still has the raw attribute, Parse("Capabilities") runs before the normal lookup. A
			// value assigned through the setter or the indexer always wins over the raw one.
			get
			{
				// The two checks ensure parsing happens at most once per key while an entry
				// exists. Once a value is in the dictionary, later reads take the plain lookup
				// path, even if the parser still reports the attribute.
				if( lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities") )
				{
					lazyParser.Parse("Capabilities");
				}

				// The key is checked again after parsing. If Parse added no entry, the getter
				// falls back to the EventMask default instead of throwing.
				if(properties.Contains("Capabilities"))
					return (EventMask)
						properties["Capabilities"];
				else
					return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			// Assigning here places an entry in the dictionary, so later reads never parse the raw
			// Capabilities attribute.
			set
			{
				properties["Capabilities"] = value;
			}
		}
		/// <summary>
		/// AttributeCause is a reason for the event.
		/// </summary>
		public override Cause Cause
		{
			get
			{
				if(properties.Contains("Cause"))
					return (Cause)
						properties["Cause"];
				else
					return (Cause)NullValues.GetDefault(typeof(Cause));
			}
			set
			{
				properties["Cause"] = value;
			}
		}
		/// <summary>
		/// AttributeClientID is GetTrunkStatus data parameter that identifies the reference ID provided by Configuration Server in a previous RegisterTrunk request.
		/// </summary>
		public override int ClientID
		{
			get
			{
				if(properties.Contains("ClientID"))
					return (int)
						properties["ClientID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ClientID"] = value;
			}
		}
		/// <summary>
		/// AttributeCollectedDigits is Extended attribute. Gathered digits, such as a car service account number or pin.
		/// </summary>
		public override string CollectedDigits
		{
			get
			{
				if(properties.Contains("CollectedDigits"))
					return (string)
						properties["CollectedDigits"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CollectedDigits"] = value;
			}
		}
		/// <summary>
		/// AttributeConnID is ATTRIBUTE_CONN_ID.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				// Same lazy pattern for the main connection id. A ConnectionId assigned before the
				// first read hides the raw value for good, because the getter then finds the key
				// and skips Parse.
				if( lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID") )
				{
					lazyParser.Parse("ConnID");
				}

				if(properties.Contains("ConnID"))
					return (ConnectionId)
						properties["ConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["ConnID"] = value;
			}
		}
		/// <summary>
		/// AttributeCustomerID is EventInfo attribute. ID of customer for this call or transaction.
		/// </summary>
		public override string CustomerID
		{
			get
			{
				if(properties.Contains("CustomerID"))
					return (string)
						properties["CustomerID"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CustomerID"] = value;
			}
		}
		/// <summary>
		/// AttributeDNIS is TInvite attribute, Dialed Number Identification Service.
		/// </summary>
		public override string DNIS
		{
			get
			{
				if(properties.Contains("DNIS"))
					return (string)
						properties["DNIS"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["DNIS"] = value;
			}
		}
		/// <summary>
		/// AttributeErrorCode is error Event data parameter containing an error code.
		/// </summary>
		public override int ErrorCode
		{
			get
			{
				if(properties.Contains("ErrorCode"))
					return (int)
						properties["ErrorCode"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ErrorCode"] = value;
			}
		}
		/// <summary>
		/// AttributeErrorMessage is an error information message text provided by Telephony Server.
		/// </summary>
		public override string ErrorMessage
		{
			get
			{
				if(properties.Contains("ErrorMessage"))
					return (string)
						properties["ErrorMessage"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ErrorMessage"] = value;
			}
		}
		/// <summary>
		/// AttributeExtensions is attribute Extension.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
				// Returns the stored KeyValueCollection object itself, not a copy. Editing the
				// returned collection changes what this event holds and what later reads and
				// ToString see.
				if( lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions") )
				{
					lazyParser.Parse("Extensions");
				}

				if(properties.Contains("Extensions"))
					return (KeyValueCollection)
						properties["Extensions"];
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Extensions"] = value;
			}
		}
		/// <summary>
		/// AttributeFileHandle is a VoicePlayFileByte request, TEvent VoicePlayFileByte data parameter that identifies the file being played.
		/// </summary>
		public override int FileHandle
		{
			get
			{
				// FileHandle is stored as a plain Int32 and has no lazy path. Its value comes only
				// from a constructor, the setter or the indexer.
				if(properties.Contains("FileHandle"))
					return (int)
						properties["FileHandle"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["FileHandle"] = value;
			}
		}
		/// <summary>
		/// AttributeFirstTransferConnID is ATTRIBUTE_FIRSTTRANSFERCONNID.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
				// Lazy ConnectionId getter. Parsing is triggered only when the parser holds
				// FirstTransferConnID and the dictionary does not.
				if( lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID") )
				{
					lazyParser.Parse("FirstTransferConnID");
				}

				if(properties.Contains("FirstTransferConnID"))
					return (ConnectionId)
						properties["FirstTransferConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["FirstTransferConnID"] = value;
			}
		}
		/// <summary>
		/// AttributeForwardMode is EventForward data parameter identifying how to connect the inbound to the target Agent.
		/// </summary>
		public override ForwardMode ForwardMode
		{
			get
			{
				if(properties.Contains("ForwardMode"))
					return (ForwardMode)
						properties["ForwardMode"];
				else
					return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
			}
			set
			{
				properties["ForwardMode"] = value;
			}
		}
		/// <summary>
		/// AttributeHomeLocation is GetAgentInfo data parameter that specifies the home location of a mobile agent.
		/// </summary>
		public override string HomeLocation
		{
			get
			{
				if(properties.Contains("HomeLocation"))
					return (string)
						properties["HomeLocation"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["HomeLocation"] = value;
			}
		}
		/// <summary>
		/// AttributeLastCollectedDigit is Extended attribute. Last DTMF digit collected from a caller during a Collect action.
		/// </summary>
		public override int LastCollectedDigit
		{
			get
			{
				if(properties.Contains("LastCollectedDigit"))
					return (int)
						properties["LastCollectedDigit"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["LastCollectedDigit"] = value;
			}
		}
		/// <summary>
		/// AttributeLastTransferConnID is ATTRIBUTE_LASTTRANSFERCONNID.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get
			{
				// Same lazy rule as FirstTransferConnID. LastTransferConnID is parsed on its own
				// first read, independently of any other key.
				if( lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID") )
				{
					lazyParser.Parse("LastTransferConnID");
				}

				if(properties.Contains("LastTransferConnID"))
					return (ConnectionId)
						properties["LastTransferConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["LastTransferConnID"] = value;
			}
		}
		/// <summary>
		/// AttributeLocation is DelinkNetworkCall data parameter that indicates whether SIP Server was passed a 302 as TWaitNetworkAnswer and will set the call back in service.
		/// </summary>
		public override string Location
		{
			get
			{
				if(properties.Contains("Location"))
					return (string)
						properties["Location"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["Location"] = value;
			}
		}
		/// <summary>
		/// AttributeLocationInfoType is ATTRIBUTE_LOCATION_INFO_TYPE.
		/// </summary>
		public override LocationInfoType LocationInfoType
		{
			get
			{
				if(properties.Contains("LocationInfoType"))
					return (LocationInfoType)
						properties["LocationInfoType"];
				else
					return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
			}
			set
			{
				properties["LocationInfoType"] = value;
			}
		}
		/// <summary>
		/// AttributeMakeCallType is MakeCallType data parameter indicating whether the call should be made to an external or an internal party.
		/// </summary>
		public override MakeCallType MakeCallType
		{
			get
			{
				if(properties.Contains("MakeCallType"))
					return (MakeCallType)
						properties["MakeCallType"];
				else
					return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
			}
			set
			{
				properties["MakeCallType"] = value;
			}
		}
		/// <summary>
		/// AttributeMonitorNextCallType is MonitorNextCall data parameter specifying whether the server monitor all calls external or internal calls.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if(properties.Contains("MonitorNextCallType"))
					return (MonitorNextCallType)
						properties["MonitorNextCallType"];
				else
					return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set
			{
				properties["MonitorNextCallType"] = value;
			}
		}
		/// <summary>
		/// AttributeNetworkCallID is Event attribute, ID of the call in the routing network.
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				// NetworkCallID unboxes as long. A boxed int stored under this key through
				// Properties would throw here, since C# unboxing does not widen.
				if(properties.Contains("NetworkCallID"))
					return (long)
						properties["NetworkCallID"];
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				properties["NetworkCallID"] = value;
			}
		}
		/// <summary>
		/// AttributeNetworkCallState is the state of a call at dialing endpoints.
		/// </summary>
		public override NetworkCallState NetworkCallState
		{
			get
			{
				if(properties.Contains("NetworkCallState"))
					return (NetworkCallState)
						properties["NetworkCallState"];
				else
					return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
			}
			set
			{
				properties["NetworkCallState"] = value;
			}
		}
		/// <summary>
		/// AttributeNetworkDestDN is the Destination DN (set to NULL if unknown).
		/// </summary>
		public override string NetworkDestDN
		{
			get
			{
				if(properties.Contains("NetworkDestDN"))
					return (string)
						properties["NetworkDestDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["NetworkDestDN"] = value;
			}
		}
		/// <summary>
		/// AttributeNetworkDestState is the state of a call at destination endpoints.
		/// </summary>
		public override NetworkDestState NetworkDestState
		{
			get
			{
				if(properties.Contains("NetworkDestState"))
					return (NetworkDestState)
						properties["NetworkDestState"];
				else
					return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			}
			set
			{
				properties["NetworkDestState"] = value;
			}
		}
		/// <summary>
		/// AttributeNetworkNodeID is Event attribute, ID of the node where the call was interacted.
		/// </summary>
		public override int NetworkNodeID
		{
			get
			{
				if(properties.Contains("NetworkNodeID"))
					return (int)
						properties["NetworkNodeID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["NetworkNodeID"] = value;
			}
		}
		/// <summary>
		/// AttributeNetworkOrigDN is the Origination DN (set to NULL if unknown).
		/// </summary>
		public override string NetworkOrigDN
		{
			get
			{
				if(properties.Contains("NetworkOrigDN"))
					return (string)
						properties["NetworkOrigDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["NetworkOrigDN"] = value;
			}
		}
		/// <summary>
		/// AttributeNetworkPartyRole is the role of the endpoint in the network-peer session.
		/// </summary>
		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if(properties.Contains("NetworkPartyRole"))
					return (NetworkPartyRole)
						properties["NetworkPartyRole"];
				else
					return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set
			{
				properties["NetworkPartyRole"] = value;
			}
		}
		/// <summary>
		/// AttributeOtherDN is the other DN of the call.
		/// </summary>
		public override string OtherDN
		{
			get
			{
				if(properties.Contains("OtherDN"))
					return (string)
						properties["OtherDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OtherDN"] = value;
			}
		}
		/// <summary>
		/// AttributeOtherDNRole is the role of the other DN of the call.
		/// </summary>
		public override DNRole OtherDNRole
		{
			get
			{
				if(properties.Contains("OtherDNRole"))
					return (DNRole)
						properties["OtherDNRole"];
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set
			{
				properties["OtherDNRole"] = value;
			}
		}
		/// <summary>
		/// AttributeOtherQueue is other Queue DN affected by the event.
		/// </summary>
		public override string OtherQueue
		{
			get
			{
				if(properties.Contains("OtherQueue"))
					return (string)
						properties["OtherQueue"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OtherQueue"] = value;
			}
		}
		/// <summary>
		/// AttributeOtherTrunk is a phone number of the other device.
		/// </summary>
		public override int OtherTrunk
		{
			get
			{
				if(properties.Contains("OtherTrunk"))
					return (int)
						properties["OtherTrunk"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["OtherTrunk"] = value;
			}
		}
		/// <summary>
		/// AttributePlace is the ID of the place (the Person object known within Configuration Delivery).
		/// </summary>
		public override string Place
		{
			get
			{
				if(properties.Contains("Place"))
					return (string)
						properties["Place"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["Place"] = value;
			}
		}
		/// <summary>
		/// AttributePreviousConnID is ATTRIBUTE_PREVIOUSCONNID.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{
				// PreviousConnID follows the lazy ConnectionId pattern. Reading it parses only
				// this attribute, not the other connection ids.
				if( lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID") )
				{
					lazyParser.Parse("PreviousConnID");
				}

				if(properties.Contains("PreviousConnID"))
					return (ConnectionId)
						properties["PreviousConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["PreviousConnID"] = value;
			}
		}
		/// <summary>
		/// AttributePrivateMsgID is ATTRIBUTE_PRIVATE_MSG_ID.
		/// </summary>
		public override int PrivateMsgID
		{
			get
			{
				if(properties.Contains("PrivateMsgID"))
					return (int)
						properties["PrivateMsgID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["PrivateMsgID"] = value;
			}
		}
		/// <summary>
		/// AttributeReasons is additional known reasons why a particular event was generated.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				// Reasons is parsed lazily like the other key-value collections. The returned
				// collection is the stored instance.
				if( lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons") )
				{
					lazyParser.Parse("Reasons");
				}

				if(properties.Contains("Reasons"))
					return (KeyValueCollection)
						properties["Reasons"];
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Reasons"] = value;
			}
		}
		/// <summary>
		/// AttributeRemoteDN is the DN that was forbidden to monitor at SIP Server.
		/// </summary>
		public override string RemoteDN
		{
			get
			{
				if(properties.Contains("RemoteDN"))
					return (string)
						properties["RemoteDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["RemoteDN"] = value;
			}
		}
		/// <summary>
		/// AttributeReferenceID is ATTRIBUTE_REFERENCE_ID.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				// ReferenceID is the key RetrieveReference checks. Because the full constructor
				// never stores it, this getter returns the int default on such an event until
				// something assigns it.
				if(properties.Contains("ReferenceID"))
					return (int)
						properties["ReferenceID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}
		/// <summary>
		/// AttributeRegistrationCode is GetTrunkStatus data parameter that represents the action identifier generated by the CTI client.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				// RegistrationCode reads back as ServerRole, the type the static table and the
				// indexer both use for this key.
				if(properties.Contains("RegistrationCode"))
					return (ServerRole)
						properties["RegistrationCode"];
				else
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set
			{
				properties["RegistrationCode"] = value;
			}
		}
		/// <summary>
		/// AttributeRouteType is TRouteCall attribute.
		/// </summary>
		public override RouteType RouteType
		{
			get
			{
				if(properties.Contains("RouteType"))
					return (RouteType)
						properties["RouteType"];
				else
					return (RouteType)NullValues.GetDefault(typeof(RouteType));
			}
			set
			{
				properties["RouteType"] = value;
			}
		}
		/// <summary>
		/// AttributeServerRole is ATTRIBUTE_SERVER_ROLE.
		/// </summary>
		public override ServerRole ServerRole
		{
			get
			{
				if(properties.Contains("ServerRole"))
					return (ServerRole)
						properties["ServerRole"];
				else
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set
			{
				properties["ServerRole"] = value;
			}
		}
		/// <summary>
		/// AttributeServerVersion is ATTRIBUTE_SERVER_VERSION.
		/// </summary>
		public override string ServerVersion
		{
			get
			{
				if(properties.Contains("ServerVersion"))
					return (string)
						properties["ServerVersion"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ServerVersion"] = value;
			}
		}
		/// <summary>
		/// AttributeServerXCapabilities is a list of server X-capabilities available for use in the Server connection.
		/// </summary>
		public override string ServerXCapabilities
		{
			get
			{
				if(properties.Contains("ServerXCapabilities"))
					return (string)
						properties["ServerXCapabilities"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ServerXCapabilities"] = value;
			}
		}
		/// <summary>
		/// AttributeSessionID is specifies the session the event belongs to.
		/// </summary>
		public override int SessionID
		{
			get
			{
				// SessionID is a plain Int32 lookup. An absent key and a stored value equal to the
				// default look the same through this getter, and only Contains("SessionID") tells
				// them apart.
				if(properties.Contains("SessionID"))
					return (int)
						properties["SessionID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["SessionID"] = value;
			}
		}
		/// <summary>
		/// AttributeThirdPartyDN is a phone number of the other device.
		/// </summary>
		public override string ThirdPartyDN
		{
			get
			{
				if(properties.Contains("ThirdPartyDN"))
					return (string)
						properties["ThirdPartyDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThirdPartyDN"] = value;
			}
		}
		/// <summary>
		/// AttributeThirdPartyDNRole is the role of the third party DN.
		/// </summary>
		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if(properties.Contains("ThirdPartyDNRole"))
					return (DNRole)
						properties["ThirdPartyDNRole"];
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set
			{
				properties["ThirdPartyDNRole"] = value;
			}
		}
		/// <summary>
		/// AttributeThirdPartyQueue is other Queue DN affected by the event.
		/// </summary>
		public override string ThirdPartyQueue
		{
			get
			{
				if(properties.Contains("ThirdPartyQueue"))
					return (string)
						properties["ThirdPartyQueue"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThirdPartyQueue"] = value;
			}
		}
		/// <summary>
		/// AttributeThirdPartyTrunk is a phone number of the other device.
		/// </summary>
		public override int ThirdPartyTrunk
		{
			get
			{
				if(properties.Contains("ThirdPartyTrunk"))
					return (int)
						properties["ThirdPartyTrunk"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ThirdPartyTrunk"] = value;
			}
		}
		/// <summary>
		/// AttributeThisDN is the Internal DN of the call, notification of which where sent by T-Server.
		/// </summary>
		public override string ThisDN
		{
			get
			{
				if(properties.Contains("ThisDN"))
					return (string)
						properties["ThisDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}
		/// <summary>
		/// AttributeThisDNRole is the role of the internal DN of the call, notification of which where sent by T-Server.
		/// </summary>
		public override DNRole ThisDNRole
		{
			get
			{
				if(properties.Contains("ThisDNRole"))
					return (DNRole)
						properties["ThisDNRole"];
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set
			{
				properties["ThisDNRole"] = value;
			}
		}
		/// <summary>
		/// AttributeThisQueue is the queue dn for the call, notification of which where sent by T-Server.
		/// </summary>
		public override string ThisQueue
		{
			get
			{
				if(properties.Contains("ThisQueue"))
					return (string)
						properties["ThisQueue"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThisQueue"] = value;
			}
		}
		/// <summary>
		/// AttributeThisTrunk is a phone number of the other device.
		/// </summary>
		public override int ThisTrunk
		{
			get
			{
				if(properties.Contains("ThisTrunk"))
					return (int)
						properties["ThisTrunk"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ThisTrunk"] = value;
			}
		}
		/// <summary>
		/// AttributeTimeout is VoicePlayFileByte request, TEvent VoicePlayFileByte data parameter that controls the amount of time before the operation is given up.
		/// </summary>
		public override int Timeout
		{
			get
			{
				if(properties.Contains("Timeout"))
					return (int)
						properties["Timeout"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["Timeout"] = value;
			}
		}
		/// <summary>
		/// AttributeTransferConnID is ATTRIBUTE_TRANSFERCONNID.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get
			{
				// TransferConnID is the last of the five lazily parsed ConnectionId attributes and
				// follows the same check-parse-lookup order.
				if( lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID") )
				{
					lazyParser.Parse("TransferConnID");
				}

				if(properties.Contains("TransferConnID"))
					return (ConnectionId)
						properties["TransferConnID"];
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				properties["TransferConnID"] = value;
			}
		}
		/// <summary>
		/// AttributeTransferredNetworkCallID is Event attribute, ID of the call in the routing network before the interaction.
		/// </summary>
		public override int TransferredNetworkCallID
		{
			get
			{
				// TransferredNetworkCallID is Int32, unlike the Int64 NetworkCallID. Its getter
				// and indexer branch use int.
				if(properties.Contains("TransferredNetworkCallID"))
					return (int)
						properties["TransferredNetworkCallID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["TransferredNetworkCallID"] = value;
			}
		}
		/// <summary>
		/// AttributeTransferredNetworkNodeID is Event attribute, ID of the node that received the call before the interaction.
		/// </summary>
		public override int TransferredNetworkNodeID
		{
			get
			{
				if(properties.Contains("TransferredNetworkNodeID"))
					return (int)
						properties["TransferredNetworkNodeID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["TransferredNetworkNodeID"] = value;
			}
		}
		/// <summary>
		/// AttributeTreatmentParameters is parameters associated with TreatTrunksType.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{
			get
			{
				// TreatmentParameters is parsed lazily on first read. Writing the property first
				// discards the need for the raw value.
				if( lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters") )
				{
					lazyParser.Parse("TreatmentParameters");
				}

				if(properties.Contains("TreatmentParameters"))
					return (KeyValueCollection)
						properties["TreatmentParameters"];
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["TreatmentParameters"] = value;
			}
		}
		/// <summary>
		/// AttributeTreatmentType is TreatCall data parameter that identifies the treatment to be provided.
		/// </summary>
		public override TreatmentType TreatmentType
		{
			get
			{
				if(properties.Contains("TreatmentType"))
					return (TreatmentType)
						properties["TreatmentType"];
				else
					return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			}
			set
			{
				properties["TreatmentType"] = value;
			}
		}
		/// <summary>
		/// AttributeUserData is attributes attached with originating call.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				// UserData follows the same lazy KeyValueCollection pattern. The returned object
				// is the stored instance, so edits to it persist in this event.
				if( lazyParser.HasAttribute("UserData") && !properties.Contains("UserData") )
				{
					lazyParser.Parse("UserData");
				}

				if(properties.Contains("UserData"))
					return (KeyValueCollection)
						properties["UserData"];
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["UserData"] = value;
			}
		}
		/// <summary>
		/// AttributeUserEvent is user-defined events.
		/// </summary>
		public override int UserEvent
		{
			get
			{
				if(properties.Contains("UserEvent"))
					return (int)
						properties["UserEvent"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["UserEvent"] = value;
			}
		}
		/// <summary>
		/// AttributeXReferenceID is is attribute, user defined cross-reference ID used in pair of requests and events.
		/// </summary>
		public override int XReferenceID
		{
			get
			{
				// XReferenceID is an ordinary Int32 attribute. The reference hooks below use
				// ReferenceID, not this key.
				if(properties.Contains("XReferenceID"))
					return (int)
						properties["XReferenceID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["XReferenceID"] = value;
			}
		}
		/// <summary>
		/// AttributeCallUuid is ATTRIBUTE_CALLUUID.
		/// </summary>
		public override string CallUuid
		{
			get
			{
				if(properties.Contains("CallUuid"))
					return (string)
						properties["CallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CallUuid"] = value;
			}
		}
		/// <summary>
		/// AttributeNewCallUuid is ATTRIBUTE_NEWCALLUUID.
		/// </summary>
		public override string NewCallUuid
		{
			get
			{
				if(properties.Contains("NewCallUuid"))
					return (string)
						properties["NewCallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["NewCallUuid"] = value;
			}
		}
		/// <summary>
		/// AttributeOriginalCallUuid is ATTRIBUTE_ORIGINALCALLUUID.
		/// </summary>
		public override string OriginalCallUuid
		{
			get
			{
				if(properties.Contains("OriginalCallUuid"))
					return (string)
						properties["OriginalCallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OriginalCallUuid"] = value;
			}
		}
		/// <summary>
		/// AttributePartyUuid is ATTRIBUTE_UUID_PARTY.
		/// </summary>
		public override string PartyUuid
		{
			get
			{
				if(properties.Contains("PartyUuid"))
					return (string)
						properties["PartyUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["PartyUuid"] = value;
			}
		}
		/// <summary>
		/// AttributeRefCallUuid is ATTRIBUTE_REFCALLUUID.
		/// </summary>
		public override string RefCallUuid
		{
			get
			{
				if(properties.Contains("RefCallUuid"))
					return (string)
						properties["RefCallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["RefCallUuid"] = value;
			}
		}
		/// <summary>
		/// AttributeReliability is ATTRIBUTE_RELIABILITY.
		/// </summary>
		public override Reliability Reliability
		{
			get
			{
				if(properties.Contains("Reliability"))
					return (Reliability)
						properties["Reliability"];
				else
					return (Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			set
			{
				properties["Reliability"] = value;
			}
		}
		/// <summary>
		/// AttributeServerStartTime is ATTRIBUTE_SERVER_START_TIME.
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
				// ServerStartTime unboxes as long, matching its Int64 table entry and the
				// indexer's Int64 cast.
				if(properties.Contains("ServerStartTime"))
					return (long)
						properties["ServerStartTime"];
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				properties["ServerStartTime"] = value;
			}
		}
		/// <summary>
		/// AttributeEventSequenceNumber is ATTRIBUTE_EVENT_SEQUENCE_NUMBER.
		/// </summary>
		public override long EventSequenceNumber
		{
			get
			{
				// EventSequenceNumber is also Int64 and has no lazy path.
				if(properties.Contains("EventSequenceNumber"))
					return (long)
						properties["EventSequenceNumber"];
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				properties["EventSequenceNumber"] = value;
			}
		}
		/// <summary>
		/// AttributeMediaType is ATTRIBUTE_MEDIA_TYPE.
		/// </summary>
		public override MediaType MediaType
		{
			get
			{
				if(properties.Contains("MediaType"))
					return (MediaType)
						properties["MediaType"];
				else
					return (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set
			{
				properties["MediaType"] = value;
			}
		}
		/// <summary>
		/// AttributeLocalCallType is ATTRIBUTE_LOCALCALLTYPE.
		/// </summary>
		public override CallType LocalCallType
		{
			get
			{
				if(properties.Contains("LocalCallType"))
					return (CallType)
						properties["LocalCallType"];
				else
					return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				properties["LocalCallType"] = value;
			}
		}
		/// <summary>
		/// AttributePropagatedCallType is ATTRIBUTE_PROPAGATEDCALLTYPE.
		/// </summary>
		public override CallType PropagatedCallType
		{
			get
			{
				if(properties.Contains("PropagatedCallType"))
					return (CallType)
						properties["PropagatedCallType"];
				else
					return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				properties["PropagatedCallType"] = value;
			}
		}
		/// <summary>
		/// AttributeSubscriptionID is ATTRIBUTE_SUBSCRIPTION_ID.
		/// </summary>
		public override string SubscriptionID
		{
			get
			{
				if(properties.Contains("SubscriptionID"))
					return (string)
						properties["SubscriptionID"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["SubscriptionID"] = value;
			}
		}
		/// <summary>
		/// AttributeCallHistory is list of DN-related information on routed calls.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				// CallHistory has no lazy path, and the indexer setter has no branch for it. Only
				// the constructors, this setter or a direct Properties write can supply it.
				if(properties.Contains("CallHistory"))
					return (CallHistoryInfo)
						properties["CallHistory"];
				else
					return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set
			{
				properties["CallHistory"] = value;
			}
		}
		/// <summary>
		/// AttributeTime is timestamp for underlayer protocols
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				// Time, like CallHistory, cannot be assigned through the string indexer. Use the
				// property, a constructor or Properties.
				if(properties.Contains("Time"))
					return (TimeStamp)
						properties["Time"];
				else
					return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			}
			set
			{
				properties["Time"] = value;
			}
		}
		/// <summary>
		/// Returns the live dictionary, not a snapshot. Writes through it skip the typed casts, so
		/// a wrongly typed value surfaces later as an InvalidCastException in the matching getter.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Returns the static table shared by all instances. A change made through it affects every
		/// EventVoiceFileEndPlayData in the process.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		/// <summary>
		/// Explicit implementation. Reading goes through the inherited Endpoint property, while
		/// writing assigns the inherited end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}

		/// <summary>
		/// Stores the description in the inherited protocolDescr field. No validation is done, and
		/// null is accepted as given.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
		/// Overwrites the inherited protocol id with the given value. The identifier is not
		/// checked.
		/// </summary>
		public void SetProtocolId(Int32 prot_id)
		{
			protId = prot_id;
		}

		public IList CustomPackagers
		{
			get { return packagers; }
		}

		/// <summary>
		/// Reports null when no ReferenceID key exists, and otherwise the boxed Int32 from the
		/// getter. A stored zero is therefore still returned as 0 and not as null.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;
			else
				return ReferenceID;
		}

		/// <summary>
		/// A null reference leaves the event unchanged. Otherwise the object must be a boxed Int32,
		/// or the unboxing cast throws InvalidCastException. For example, a boxed long 7L fails,
		/// while a boxed 7 sets ReferenceID to 7.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceID = (Int32)reference;
		}

		/// <summary>
		/// Name-based access to the same dictionary the typed properties use. Lookups are
		/// case-sensitive and must use the dictionary key names, such as "ConnID" or "UserData".
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// A stored entry is returned as is, including a stored null, without consulting
				// the parser.
				if(properties.Contains(name))
				{
					return properties[name];
				}
				// Any name the parser holds is parsed on demand here, not only the ten names with
				// lazy typed getters.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// If the name is unknown to both the dictionary and the parser, or Parse added
				// nothing, the HybridDictionary indexer yields null rather than throwing.
				return properties[name];
			}

			// Each branch compares the name case-sensitively and casts the value to that
			// attribute's type before storing it, then returns at once. A name that matches no
			// branch falls through and stores nothing. That includes CallHistory, Time and any
			// misspelt or differently cased name.
			set
			{
				// The cast enforces the type at write time. A non-string value throws
				// InvalidCastException here, while null is stored as a null string.
				if (string.Compare(name, "AccessNumber") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "AddressInfoStatus") == 0)
				{
					// Unboxing to Int32 requires a boxed int. Null throws NullReferenceException,
					// and a boxed long or short throws InvalidCastException.
					properties[name] = (Int32)value;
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
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "CallInfoType") == 0)
				{
					properties[name] = (CallInfoType)value;
					return;
				}
				if (string.Compare(name, "CallState") == 0)
				{
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "CallType") == 0)
				{
					properties[name] = (CallType)value;
					return;
				}
				// Capabilities is written without touching the parser. The stored value then
				// shadows any raw attribute the parser still holds.
				if (string.Compare(name, "Capabilities") == 0)
				{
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
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "CollectedDigits") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				// Storing a ConnectionId here has the same effect as the typed setter. The lazy
				// getter will no longer parse ConnID.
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
					properties[name] = (Int32)value;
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
					properties[name] = (Int32)value;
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
					properties[name] = (Int32)value;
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
				// Worked example: this["NetworkCallID"] = 5 passes a boxed int, and the Int64 cast
				// throws InvalidCastException. Callers must pass 5L instead, and the same holds
				// for ServerStartTime and EventSequenceNumber below.
				if (string.Compare(name, "NetworkCallID") == 0)
				{
					properties[name] = (Int64)value;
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
					properties[name] = (Int32)value;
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
					properties[name] = (Int32)value;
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
					properties[name] = (Int32)value;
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
				// The indexer is one of the ways to give ReferenceID a value. After this branch
				// runs, RetrieveReference stops returning null.
				if (string.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "RegistrationCode") == 0)
				{
					// RegistrationCode must be passed as the ServerRole enum, because unboxing a
					// plain int into an enum type is rejected when the boxed type differs.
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
					properties[name] = (Int32)value;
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
					properties[name] = (Int32)value;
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
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "Timeout") == 0)
				{
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "TransferConnID") == 0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if (string.Compare(name, "TransferredNetworkCallID") == 0)
				{
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					properties[name] = (Int32)value;
					return;
				}
				// TreatmentParameters accepts a KeyValueCollection or null. Storing null still
				// creates the key, so the lazy getter then returns null instead of parsing.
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
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "XReferenceID") == 0)
				{
					properties[name] = (Int32)value;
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
				// Int64 cast for ServerStartTime. The same exact-box rule applies as for
				// NetworkCallID.
				if (string.Compare(name, "ServerStartTime") == 0)
				{
					properties[name] = (Int64)value;
					return;
				}
				if (string.Compare(name, "EventSequenceNumber") == 0)
				{
					properties[name] = (Int64)value;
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
				// SubscriptionID is the last branch. Past it the setter simply returns, so an
				// unmatched name leaves the dictionary untouched and raises no error.
				if (string.Compare(name, "SubscriptionID") == 0)
				{
					properties[name] = (string)value;
					return;
				}
			}
		}

		/// <summary>
		/// True when a value is stored or the parser still holds a raw attribute of that name.
		/// Nothing is parsed, so a true result does not mean the dictionary already has the entry.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is left entirely to ToStringHelper, which receives this instance and both
		/// flags unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

#pragma warning restore 1591
