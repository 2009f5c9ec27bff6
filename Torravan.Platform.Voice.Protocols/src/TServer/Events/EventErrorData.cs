/*
 * Holds the attribute values of one error event, derived from EventError, as named entries in a
 * per-instance HybridDictionary; the typed property overrides, the string indexer and the
 * Properties view all read and write that same dictionary. A static table, built once per type,
 * maps each name to an AttributeInfo carrying its value type, an attribute name string and further
 * arguments, and AttrsInfo hands that table to outside code. Eleven values whose table entry names
 * a codec are decoded on first read through a CodecLazyParser bound to this instance. The other
 * typed getters only look in the dictionary and fall back to NullValues defaults when a name is
 * absent. Every constructor chains to the parameterless one, so the parser exists before any value
 * is stored or read.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Marked serializable so formatter-based serialization can copy the instance fields, the
	/// properties dictionary among them; the static attrsInfo table is not part of an instance, so
	/// it is never written out with one.
	/// </summary>
	[Serializable]
	internal sealed class EventErrorData : EventError, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by every instance and filled once by the static constructor; its keys are the
		/// same strings used as keys in properties, so a name found in one can be looked up in the
		/// other. It has a ReferenceID entry although ReferenceID is not among the full
		/// constructor's parameters; that value arrives through UpdateReference, its property or
		/// the indexer.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();

		/// <summary>
		/// Created in the parameterless constructor with a reference to this instance and never
		/// replaced, since the field is readonly; the codec-backed getters, the indexer getter and
		/// Contains all ask it whether a name is still undecoded.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// Returns the parser created at construction; because the field is readonly, every caller
		/// sees the same parser object for the lifetime of the event.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				return this.lazyParser;
			}
		}

		/// <summary>
		/// Forwards the enum type and raw integer to TServerEnumDescription, so the text for a
		/// value such as a Cause comes from that shared lookup rather than from anything stored in
		/// this event.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Single store for every attribute value, keyed by the same names as attrsInfo. A key
		/// being present counts as set even when its value is null, and that presence test is what
		/// every getter, the indexer and Contains rely on. HybridDictionary keeps a small number of
		/// entries in a list and moves to a hash table as the count grows.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		private ArrayList packagers;

		/// <summary>
		/// Passes this to the parser; the lazy getters expect a Parse call to leave the decoded
		/// value in this instance's properties, since they read the dictionary again right after
		/// parsing.
		/// </summary>
		public EventErrorData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores every argument under its name, nulls and zero values included, so afterwards
		/// properties.Contains is true for each of these names and the getters return the stored
		/// value instead of a NullValues default. For the eleven codec-backed names this also means
		/// the lazy parser is never asked, because those getters parse only when the key is
		/// missing. ReferenceID is not set here, so RetrieveReference returns null until something
		/// stores it.
		/// </summary>
		public EventErrorData(ControlMode controlMode, RegisterMode registerMode, string password, string dtmfDigits, ConnectionId conferenceConnID, string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time) : this()
		{
			// Example: passing null for password stores a null under "Password"; the Password
			// getter then returns that null from the dictionary, and Contains("Password") is true
			// even though no value was given.
			properties["ControlMode"] = controlMode;
			properties["RegisterMode"] = registerMode;
			properties["Password"] = password;
			properties["DtmfDigits"] = dtmfDigits;
			properties["ConferenceConnID"] = conferenceConnID;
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
			// networkCallID is a long, so it is boxed as long and matches the (long) unboxing in
			// the NetworkCallID getter; transferredNetworkCallID further down is an int and is
			// boxed as int.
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
			// registrationCode is typed ServerRole, the same enum as serverRole, and the
			// RegistrationCode getter unboxes it as ServerRole.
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
			// CallHistory and Time are stored like every other value here, but the indexer setter
			// has no branch for either name, so the constructor, the typed setters and Properties
			// are the ways to set them.
			properties["CallHistory"] = callHistory;
			properties["Time"] = time;
		}

		/// <summary>
		/// Runs once, before the type is first used, and fills the shared table: each entry pairs a
		/// name with its value type, an attribute name string, a string of digits and boolean flags
		/// that this class itself never reads. Entries built as CodecAttributeInfo&lt;T&gt; name a
		/// codec type for ConnectionId, EventMask and KeyValueCollection values, and those eleven
		/// names are exactly the ones whose getters call the lazy parser. Adding an attribute means
		/// adding an entry here, a property, a branch in the indexer setter and, if wanted, a
		/// constructor parameter.
		/// </summary>
		static EventErrorData()
		{
			attrsInfo["ControlMode"] = new AttributeInfo(typeof(ControlMode), "AttributeControlMode", "50", false, false, true, false);
			attrsInfo["RegisterMode"] = new AttributeInfo(typeof(RegisterMode), "AttributeRegisterMode", "49", false, false, true, false);
			// Password's entry is one of two with the first flag set and the only one with the
			// last flag set; DtmfDigits is the other with the first flag set. This class stores
			// and returns both like any other string.
			attrsInfo["Password"] = new AttributeInfo(typeof(string), "AttributePassword", "36", true, false, true, true);
			attrsInfo["DtmfDigits"] = new AttributeInfo(typeof(string), "AttributeDtmfDigits", "68", true, false, true, false);
			// CodecAttributeInfo with ConnectionIdCodec marks this value as codec-encoded; the
			// matching ConferenceConnID getter decodes it on first read, unlike the plain
			// AttributeInfo entries around it.
			attrsInfo["ConferenceConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConferenceConnID", "12", false, false, true, false);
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
			// ReferenceID has an entry here although neither constructor sets it;
			// RetrieveReference, UpdateReference, the ReferenceID property and the indexer all use
			// this name.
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
			// CallHistory and Time use the shorter AttributeInfo overload, with an empty string
			// where the other entries have a digit string and with fewer flags.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Sets only Time; every other typed getter then returns its NullValues default unless a
		/// setter, the indexer or the lazy parser supplies the value. Example: new
		/// EventErrorData(t).CallID returns NullValues.GetDefault(typeof(int)) unboxed to int.
		/// </summary>
		public EventErrorData(TimeStamp time) : this()
		{
			properties["Time"] = time;
		}

		/// <summary>
		/// Plain pattern used by most properties: return the stored value when the key exists,
		/// otherwise the object NullValues gives for the type. The cast unboxes whatever is stored,
		/// so a value of another type placed through Properties throws InvalidCastException, and a
		/// null stored under a value-type name throws NullReferenceException on unboxing.
		/// </summary>
		public override ControlMode ControlMode
		{
			get
			{
				if (properties.Contains("ControlMode"))
				{
					return (ControlMode)properties["ControlMode"];
				}
				return (ControlMode)NullValues.GetDefault(typeof(ControlMode));
			}
			set
			{
				// Overwrites any earlier value; the dictionary indexer adds the key when it is
				// missing, so assigning a value also makes Contains true from then on.
				properties["ControlMode"] = value;
			}
		}

		public override RegisterMode RegisterMode
		{
			get
			{
				if (properties.Contains("RegisterMode"))
				{
					return (RegisterMode)properties["RegisterMode"];
				}
				return (RegisterMode)NullValues.GetDefault(typeof(RegisterMode));
			}
			set
			{
				properties["RegisterMode"] = value;
			}
		}

		public override string Password
		{
			get
			{
				if (properties.Contains("Password"))
				{
					return (string)properties["Password"];
				}
				// For string properties the cast accepts a stored null, so a present-but-null key
				// returns null rather than the NullValues default for string.
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["Password"] = value;
			}
		}

		public override string DtmfDigits
		{
			get
			{
				if (properties.Contains("DtmfDigits"))
				{
					return (string)properties["DtmfDigits"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["DtmfDigits"] = value;
			}
		}

		/// <summary>
		/// Lazy pattern shared by the eleven codec-backed properties: if the parser still knows the
		/// raw attribute and nothing is stored yet, Parse decodes it first, and the second check
		/// reads what Parse stored. If Parse stores nothing, the getter falls back to the default.
		/// Once a value is stored, by Parse, a setter or a constructor, the parser is not asked
		/// again for this name.
		/// </summary>
		public override ConnectionId ConferenceConnID
		{
			get
			{
				// The !Contains test keeps a value assigned by a setter or the constructor from
				// being replaced by the decoded attribute, and stops a second read from decoding
				// again.
				if (lazyParser.HasAttribute("ConferenceConnID") && !properties.Contains("ConferenceConnID"))
				{
					lazyParser.Parse("ConferenceConnID");
				}
				if (properties.Contains("ConferenceConnID"))
				{
					return (ConnectionId)properties["ConferenceConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set
			{
				// Assigning before the first read means the getter finds the key present and never
				// decodes the undecoded attribute of the same name.
				properties["ConferenceConnID"] = value;
			}
		}

		public override string AccessNumber
		{
			get
			{
				if (properties.Contains("AccessNumber"))
				{
					return (string)properties["AccessNumber"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["AccessNumber"] = value;
			}
		}

		/// <summary>
		/// int values must be stored boxed as int; a long or short placed here through Properties
		/// fails the unboxing cast with InvalidCastException.
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
				if (properties.Contains("AddressInfoStatus"))
				{
					return (int)properties["AddressInfoStatus"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["AddressInfoStatus"] = value;
			}
		}

		public override AddressInfoType AddressInfoType
		{
			get
			{
				if (properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType)properties["AddressInfoType"];
				}
				return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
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
				return (AddressType)NullValues.GetDefault(typeof(AddressType));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set
			{
				properties["AgentWorkMode"] = value;
			}
		}

		public override string ANI
		{
			get
			{
				if (properties.Contains("ANI"))
				{
					return (string)properties["ANI"];
				}
				return (string)NullValues.GetDefault(typeof(string));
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
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ApplicationName"] = value;
			}
		}

		public override int CallID
		{
			get
			{
				if (properties.Contains("CallID"))
				{
					return (int)properties["CallID"];
				}
				return (int)NullValues.GetDefault(typeof(int));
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
				return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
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
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["CallState"] = value;
			}
		}

		public override CallType CallType
		{
			get
			{
				if (properties.Contains("CallType"))
				{
					return (CallType)properties["CallType"];
				}
				return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set
			{
				properties["CallType"] = value;
			}
		}

		/// <summary>
		/// Decoded through EventMaskCodec per its attrsInfo entry, so a first read can trigger
		/// parsing work, which the plain properties never do.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					lazyParser.Parse("Capabilities");
				}
				if (properties.Contains("Capabilities"))
				{
					return (EventMask)properties["Capabilities"];
				}
				return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			set
			{
				properties["Capabilities"] = value;
			}
		}

		/// <summary>
		/// Not codec-backed, so only the dictionary is checked: if the parser held an undecoded
		/// Cause, this getter would return the default while the indexer getter would parse it.
		/// </summary>
		public override Cause Cause
		{
			get
			{
				if (properties.Contains("Cause"))
				{
					return (Cause)properties["Cause"];
				}
				return (Cause)NullValues.GetDefault(typeof(Cause));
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
				return (int)NullValues.GetDefault(typeof(int));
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
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// Same lazy pattern as ConferenceConnID; ConnID, TransferConnID, PreviousConnID,
		/// FirstTransferConnID, LastTransferConnID and ConferenceConnID each pass only their own
		/// name to Parse.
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
				{
					return (ConnectionId)properties["ConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["DNIS"] = value;
			}
		}

		/// <summary>
		/// ErrorCode and ErrorMessage are plain values; an event built with the TimeStamp
		/// constructor has neither until a setter or the indexer stores them, and reads return the
		/// NullValues defaults.
		/// </summary>
		public override int ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
				{
					return (int)properties["ErrorCode"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ErrorCode"] = value;
			}
		}

		public override string ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
				{
					return (string)properties["ErrorMessage"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// Decoded with KeyValueCodec; the lazy check runs before the default fallback, so an
		/// Extensions attribute still held by the parser is returned decoded rather than as the
		/// default.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
				{
					return (KeyValueCollection)properties["Extensions"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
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
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["FileHandle"] = value;
			}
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
				{
					return (ConnectionId)properties["FirstTransferConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
				return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (int)NullValues.GetDefault(typeof(int));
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
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if (properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId)properties["LastTransferConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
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
				return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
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
				return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set
			{
				properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// Stored as long, unlike the int TransferredNetworkCallID; ServerStartTime and
		/// EventSequenceNumber are the other long values and need a boxed long for the getter's
		/// cast.
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				if (properties.Contains("NetworkCallID"))
				{
					return (long)properties["NetworkCallID"];
				}
				return (long)NullValues.GetDefault(typeof(long));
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
				return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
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
				return (int)NullValues.GetDefault(typeof(int));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (int)NullValues.GetDefault(typeof(int));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if (properties.Contains("PreviousConnID"))
				{
					return (ConnectionId)properties["PreviousConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// Reasons follows the KeyValueCodec lazy pattern of Extensions; a null assigned through
		/// the setter is stored as present, so later reads return null and never consult the
		/// parser.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
				{
					return (KeyValueCollection)properties["Reasons"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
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
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// Neither constructor sets it, so it reads as the NullValues int default until
		/// UpdateReference, this setter or the indexer stores a value; RetrieveReference tests the
		/// key directly instead of this getter, so it can tell unset from a stored value.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
					return (int)properties["ReferenceID"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// Typed ServerRole and unboxed as ServerRole, like ServerRole below, but kept under its
		/// own key, so the two are set and read independently.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
				if (properties.Contains("RegistrationCode"))
				{
					return (ServerRole)properties["RegistrationCode"];
				}
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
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
				return (RouteType)NullValues.GetDefault(typeof(RouteType));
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
				return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (int)NullValues.GetDefault(typeof(int));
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
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThirdPartyDN"] = value;
			}
		}

		/// <summary>
		/// ThirdPartyDNRole, OtherDNRole and ThisDNRole share the DNRole enum but use separate
		/// keys; a value stored under one never shows up under another.
		/// </summary>
		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if (properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole)properties["ThirdPartyDNRole"];
				}
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (int)NullValues.GetDefault(typeof(int));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (DNRole)NullValues.GetDefault(typeof(DNRole));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ThisTrunk"] = value;
			}
		}

		public override int Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
				{
					return (int)properties["Timeout"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["Timeout"] = value;
			}
		}

		/// <summary>
		/// Lazy ConnectionId pattern again; reading it can change the dictionary, since a
		/// successful Parse adds the key, after which Contains and the indexer see it as stored.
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
				{
					return (ConnectionId)properties["TransferConnID"];
				}
				return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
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
				return (int)NullValues.GetDefault(typeof(int));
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
				return (int)NullValues.GetDefault(typeof(int));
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
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				if (properties.Contains("TreatmentParameters"))
				{
					return (KeyValueCollection)properties["TreatmentParameters"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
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
				return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			}
			set
			{
				properties["TreatmentType"] = value;
			}
		}

		/// <summary>
		/// Decoded with KeyValueCodec like Extensions, Reasons and TreatmentParameters; the parser
		/// is asked only on the first read that finds no stored key.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
				{
					return (KeyValueCollection)properties["UserData"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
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
				return (int)NullValues.GetDefault(typeof(int));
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
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["XReferenceID"] = value;
			}
		}

		public override string CallUuid
		{
			get
			{
				if (properties.Contains("CallUuid"))
				{
					return (string)properties["CallUuid"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CallUuid"] = value;
			}
		}

		/// <summary>
		/// The uuid strings are plain values; the getter does no format check and returns whatever
		/// string was stored, null included.
		/// </summary>
		public override string NewCallUuid
		{
			get
			{
				if (properties.Contains("NewCallUuid"))
				{
					return (string)properties["NewCallUuid"];
				}
				return (string)NullValues.GetDefault(typeof(string));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (string)NullValues.GetDefault(typeof(string));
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
				return (Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			set
			{
				properties["Reliability"] = value;
			}
		}

		public override long ServerStartTime
		{
			get
			{
				if (properties.Contains("ServerStartTime"))
				{
					return (long)properties["ServerStartTime"];
				}
				return (long)NullValues.GetDefault(typeof(long));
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
				return (long)NullValues.GetDefault(typeof(long));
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
				return (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set
			{
				properties["MediaType"] = value;
			}
		}

		/// <summary>
		/// LocalCallType and PropagatedCallType use the same CallType enum as CallType but separate
		/// keys, so each is stored and read on its own.
		/// </summary>
		public override CallType LocalCallType
		{
			get
			{
				if (properties.Contains("LocalCallType"))
				{
					return (CallType)properties["LocalCallType"];
				}
				return (CallType)NullValues.GetDefault(typeof(CallType));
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
				return (CallType)NullValues.GetDefault(typeof(CallType));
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
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// Never lazily decoded and has no branch in the indexer setter; it can be set through this
		/// property, the full constructor or Properties.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if (properties.Contains("CallHistory"))
				{
					return (CallHistoryInfo)properties["CallHistory"];
				}
				return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set
			{
				properties["CallHistory"] = value;
			}
		}

		/// <summary>
		/// The only value the TimeStamp constructor sets; like CallHistory, the indexer setter
		/// ignores this name.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
				if (properties.Contains("Time"))
				{
					return (TimeStamp)properties["Time"];
				}
				return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			}
			set
			{
				properties["Time"] = value;
			}
		}

		/// <summary>
		/// Returns the dictionary field itself: writes through it skip the casts the indexer setter
		/// does, so a wrongly typed value only fails when a typed getter unboxes it. Keys added
		/// here also make Contains and the getters treat the name as set.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Returns the static table shared by all instances; a change made through it affects every
		/// EventErrorData, not only this one.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		/// <summary>
		/// Reads go through the base Endpoint property while writes set the base field end_point
		/// directly; as an explicit implementation it is reachable only through an IEndpointSupport
		/// reference.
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
		/// Stores the description in the base field protocolDescr as given, null included; nothing
		/// here checks pd.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
		/// Writes the base field protId; any int is accepted and stored unchanged.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		/// <summary>
		/// Checks the key rather than calling the getter, so an event with no ReferenceID yields
		/// null instead of the NullValues int default; when present it returns ReferenceID boxed as
		/// object. Example: after UpdateReference(7) it returns a boxed 7.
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
		/// A null reference leaves ReferenceID untouched, so UpdateReference(RetrieveReference())
		/// on an event without one does not create the key. A non-null value must be a boxed int,
		/// or unboxing throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			ReferenceID = (int)reference;
		}

		/// <summary>
		/// Looks in the dictionary first, then lets the parser decode any name it knows, not only
		/// the eleven codec-backed ones; a name neither stored nor decoded returns null, since the
		/// dictionary indexer yields null for a missing key. This differs from the typed getters,
		/// which return NullValues defaults.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					// After Parse the value is read again from properties; if Parse stored nothing
					// under the name, the result is still null.
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			// Compares the name against each known attribute with string.Compare, a case-sensitive
			// culture-aware comparison, and casts value to that attribute's type before storing. A
			// name with no branch, such as CallHistory, Time, or a differently cased name, falls
			// through the whole chain and the assignment is dropped without error.
			set
			{
				if (0 == string.Compare(name, "ControlMode"))
				{
					// Casting first means a wrongly typed value throws InvalidCastException before
					// the dictionary is touched; a null for a value-type attribute such as this
					// enum throws NullReferenceException on unboxing.
					properties[name] = (ControlMode)value;
					return;
				}
				if (0 == string.Compare(name, "RegisterMode"))
				{
					properties[name] = (RegisterMode)value;
					return;
				}
				if (0 == string.Compare(name, "Password"))
				{
					// Reference-type branches such as this string accept null and store a
					// present-but-null key, which the typed getter then returns as null.
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "DtmfDigits"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "ConferenceConnID"))
				{
					// Storing a ConnectionId here also stops the ConferenceConnID getter from
					// decoding the parser's copy later, because the key is now present.
					properties[name] = (ConnectionId)value;
					return;
				}
				if (0 == string.Compare(name, "AccessNumber"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "AddressInfoStatus"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "AddressInfoType"))
				{
					properties[name] = (AddressInfoType)value;
					return;
				}
				if (0 == string.Compare(name, "AddressType"))
				{
					properties[name] = (AddressType)value;
					return;
				}
				if (0 == string.Compare(name, "AgentID"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "AgentWorkMode"))
				{
					properties[name] = (AgentWorkMode)value;
					return;
				}
				if (0 == string.Compare(name, "ANI"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "ApplicationName"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "CallID"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "CallInfoType"))
				{
					properties[name] = (CallInfoType)value;
					return;
				}
				if (0 == string.Compare(name, "CallState"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "CallType"))
				{
					properties[name] = (CallType)value;
					return;
				}
				if (0 == string.Compare(name, "Capabilities"))
				{
					properties[name] = (EventMask)value;
					return;
				}
				if (0 == string.Compare(name, "Cause"))
				{
					properties[name] = (Cause)value;
					return;
				}
				if (0 == string.Compare(name, "ClientID"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "CollectedDigits"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "ConnID"))
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if (0 == string.Compare(name, "CustomerID"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "DNIS"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "ErrorCode"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "ErrorMessage"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "Extensions"))
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (0 == string.Compare(name, "FileHandle"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "FirstTransferConnID"))
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if (0 == string.Compare(name, "ForwardMode"))
				{
					properties[name] = (ForwardMode)value;
					return;
				}
				if (0 == string.Compare(name, "HomeLocation"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "LastCollectedDigit"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "LastTransferConnID"))
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if (0 == string.Compare(name, "Location"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "LocationInfoType"))
				{
					properties[name] = (LocationInfoType)value;
					return;
				}
				if (0 == string.Compare(name, "MakeCallType"))
				{
					properties[name] = (MakeCallType)value;
					return;
				}
				if (0 == string.Compare(name, "MonitorNextCallType"))
				{
					properties[name] = (MonitorNextCallType)value;
					return;
				}
				// Needs a boxed long: this["NetworkCallID"] = 5 passes a boxed int and throws
				// InvalidCastException here, while 5L is stored.
				if (0 == string.Compare(name, "NetworkCallID"))
				{
					properties[name] = (long)value;
					return;
				}
				if (0 == string.Compare(name, "NetworkCallState"))
				{
					properties[name] = (NetworkCallState)value;
					return;
				}
				if (0 == string.Compare(name, "NetworkDestDN"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "NetworkDestState"))
				{
					properties[name] = (NetworkDestState)value;
					return;
				}
				if (0 == string.Compare(name, "NetworkNodeID"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "NetworkOrigDN"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "NetworkPartyRole"))
				{
					properties[name] = (NetworkPartyRole)value;
					return;
				}
				if (0 == string.Compare(name, "OtherDN"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "OtherDNRole"))
				{
					properties[name] = (DNRole)value;
					return;
				}
				if (0 == string.Compare(name, "OtherQueue"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "OtherTrunk"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "Place"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "PreviousConnID"))
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if (0 == string.Compare(name, "PrivateMsgID"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "Reasons"))
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (0 == string.Compare(name, "RemoteDN"))
				{
					properties[name] = (string)value;
					return;
				}
				// Writes the same key UpdateReference uses, so a value set through the indexer is
				// what RetrieveReference returns.
				if (0 == string.Compare(name, "ReferenceID"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "RegistrationCode"))
				{
					properties[name] = (ServerRole)value;
					return;
				}
				if (0 == string.Compare(name, "RouteType"))
				{
					properties[name] = (RouteType)value;
					return;
				}
				if (0 == string.Compare(name, "ServerRole"))
				{
					properties[name] = (ServerRole)value;
					return;
				}
				if (0 == string.Compare(name, "ServerVersion"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "ServerXCapabilities"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "SessionID"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "ThirdPartyDN"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "ThirdPartyDNRole"))
				{
					properties[name] = (DNRole)value;
					return;
				}
				if (0 == string.Compare(name, "ThirdPartyQueue"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "ThirdPartyTrunk"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "ThisDN"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "ThisDNRole"))
				{
					properties[name] = (DNRole)value;
					return;
				}
				if (0 == string.Compare(name, "ThisQueue"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "ThisTrunk"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "Timeout"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "TransferConnID"))
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				// int here while NetworkCallID is long; a boxed long passed for this name throws
				// InvalidCastException.
				if (0 == string.Compare(name, "TransferredNetworkCallID"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "TransferredNetworkNodeID"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "TreatmentParameters"))
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (0 == string.Compare(name, "TreatmentType"))
				{
					properties[name] = (TreatmentType)value;
					return;
				}
				if (0 == string.Compare(name, "UserData"))
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (0 == string.Compare(name, "UserEvent"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "XReferenceID"))
				{
					properties[name] = (int)value;
					return;
				}
				if (0 == string.Compare(name, "CallUuid"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "NewCallUuid"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "OriginalCallUuid"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "PartyUuid"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "RefCallUuid"))
				{
					properties[name] = (string)value;
					return;
				}
				if (0 == string.Compare(name, "Reliability"))
				{
					properties[name] = (Reliability)value;
					return;
				}
				if (0 == string.Compare(name, "ServerStartTime"))
				{
					properties[name] = (long)value;
					return;
				}
				if (0 == string.Compare(name, "EventSequenceNumber"))
				{
					properties[name] = (long)value;
					return;
				}
				if (0 == string.Compare(name, "MediaType"))
				{
					properties[name] = (MediaType)value;
					return;
				}
				if (0 == string.Compare(name, "LocalCallType"))
				{
					properties[name] = (CallType)value;
					return;
				}
				if (0 == string.Compare(name, "PropagatedCallType"))
				{
					properties[name] = (CallType)value;
					return;
				}
				// Last branch; the chain has no final else, so an unmatched name reaches the end
				// of the setter with no effect.
				if (0 == string.Compare(name, "SubscriptionID"))
				{
					properties[name] = (string)value;
					return;
				}
			}
		}

		/// <summary>
		/// True if the name is stored, even with a null value, or if the parser still holds it
		/// undecoded; nothing is decoded here, so Contains can be true while properties has no
		/// entry for the name yet.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Passes this event and both flags to ToStringHelper; how hide and truncate shape the text
		/// is decided there, not here.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
