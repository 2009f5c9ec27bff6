/*
 * Holds one on-hook event message whose field values live in a per-instance dictionary keyed by
 * field name, while a static table, built once per type, pairs each of those names with its .NET
 * type, an attribute name and a string code. The typed property overrides read that dictionary
 * and, when a key is absent, fall back to NullValues.GetDefault for the property's type; setters
 * simply store. Ten fields registered with a codec (five connection ids, four key-value
 * collections and the event mask) are decoded on demand: their getters, and the string indexer,
 * ask the CodecLazyParser created in the parameterless constructor whether the raw attribute
 * exists and, if nothing is stored yet, call Parse before looking again. The string indexer and
 * Contains give the same data by name, and the remaining members let the protocol layer attach an
 * endpoint, a protocol description and a protocol id, and read or update ReferenceID as a boxed
 * reference.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.Internal;


namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Every public constructor chains to the parameterless one, so lazyParser is always set before
	/// any field is stored; the value dictionary belongs to one instance while attrsInfo is shared
	/// by all instances of the type.
	/// </summary>
	[System.SerializableAttribute()]
	internal sealed class EventOnHookData : EventOnHook, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared description of every field this message can carry, keyed by the same names used
		/// in the properties dictionary; it is filled once in the static constructor and handed out
		/// by AttrsInfo, so any change made through that property is seen by every instance.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Bound to this instance at construction and never replaced; the codec-backed getters
		/// consult it only when their key is missing from properties, so they never trigger parsing
		/// for a key that is already stored.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Backing list handed out as-is by CustomPackagers.
		/// </summary>
		private ArrayList packagers;
		/// <summary>
		/// Exposes the same parser instance the codec-backed getters, the indexer and Contains use,
		/// so callers see the lazy-decoding state this message works with.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}
		
		/// <summary>
		/// Delegates to TServerEnumDescription, passing the enum type and the raw integer
		/// unchanged; this class adds no lookup or caching of its own.
		/// </summary>
		public String GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}
        

		//////////////////////////// data /////////////////////////////////
		#region DATA


		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		

		#endregion

		/// <summary>
		/// Default constructor. Constructor for deserialization
		/// </summary>
		public EventOnHookData()
		{
			// Passing this ties the parser to this message; because both other constructors chain
			// here with this(), the parser exists before their bodies store any field.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Created new and filled up message EventOnHookData
		/// </summary>
		public EventOnHookData(string accessNumber, int addressInfoStatus, Torravan.Platform.Voice.Protocols.TServer.AddressInfoType addressInfoType, Torravan.Platform.Voice.Protocols.TServer.AddressType addressType, string agentID, Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, Torravan.Platform.Voice.Protocols.TServer.CallInfoType callInfoType, int callState, Torravan.Platform.Voice.Protocols.TServer.CallType callType, Torravan.Platform.Voice.Protocols.TServer.EventMask capabilities, Torravan.Platform.Voice.Protocols.TServer.Cause cause, int clientID, string collectedDigits, Torravan.Platform.Voice.Protocols.TServer.ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, int fileHandle, Torravan.Platform.Voice.Protocols.TServer.ConnectionId firstTransferConnID, Torravan.Platform.Voice.Protocols.TServer.ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, Torravan.Platform.Voice.Protocols.TServer.ConnectionId lastTransferConnID, string location, Torravan.Platform.Voice.Protocols.TServer.LocationInfoType locationInfoType, Torravan.Platform.Voice.Protocols.TServer.MakeCallType makeCallType, Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType monitorNextCallType, long networkCallID, Torravan.Platform.Voice.Protocols.TServer.NetworkCallState networkCallState, string networkDestDN, Torravan.Platform.Voice.Protocols.TServer.NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole networkPartyRole, string otherDN, Torravan.Platform.Voice.Protocols.TServer.DNRole otherDNRole, string otherQueue, int otherTrunk, string place, Torravan.Platform.Voice.Protocols.TServer.ConnectionId previousConnID, int privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, string remoteDN, Torravan.Platform.Voice.Protocols.TServer.ServerRole registrationCode, Torravan.Platform.Voice.Protocols.TServer.RouteType routeType, Torravan.Platform.Voice.Protocols.TServer.ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, Torravan.Platform.Voice.Protocols.TServer.DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, Torravan.Platform.Voice.Protocols.TServer.DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, Torravan.Platform.Voice.Protocols.TServer.ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, Torravan.Platform.Voice.Protocols.TServer.TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Torravan.Platform.Voice.Protocols.TServer.Reliability reliability, long serverStartTime, long eventSequenceNumber, Torravan.Platform.Voice.Protocols.TServer.MediaType mediaType, Torravan.Platform.Voice.Protocols.TServer.CallType localCallType, Torravan.Platform.Voice.Protocols.TServer.CallType propagatedCallType, string subscriptionID, Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo callHistory, Torravan.Platform.Voice.Protocols.TServer.TimeStamp time):
			this()
		{
			
			// Every argument is stored, null strings and zero numbers included, so afterwards
			// Contains reports true for all these names and each typed getter returns the passed
			// value rather than the NullValues default; for example callID 0 is stored as a boxed
			// 0 and CallID then reads 0 from the dictionary, not from the default.
			properties["AccessNumber"] = accessNumber;
			properties["AddressInfoStatus"] = addressInfoStatus;
			properties["AddressInfoType"] = addressInfoType;
			properties["AddressType"] = addressType;
			properties["AgentID"] = agentID;
			properties["AgentWorkMode"] = agentWorkMode;
			properties["ANI"] = aNI;
			properties["ApplicationName"] = applicationName;
			// The int argument is boxed as Int32 here, which is the exact type the CallID getter
			// unboxes to, so the round trip through the dictionary cannot fail.
			properties["CallID"] = callID;
			properties["CallInfoType"] = callInfoType;
			properties["CallState"] = callState;
			properties["CallType"] = callType;
			properties["Capabilities"] = capabilities;
			properties["Cause"] = cause;
			properties["ClientID"] = clientID;
			properties["CollectedDigits"] = collectedDigits;
			// Storing ConnID here means its getter finds the key and never calls the lazy parser
			// for it, even when raw data for ConnID is present; the same holds for the other codec
			// fields passed to this constructor.
			properties["ConnID"] = connID;
			properties["CustomerID"] = customerID;
			properties["DNIS"] = dNIS;
			properties["ErrorCode"] = errorCode;
			properties["ErrorMessage"] = errorMessage;
			// The collection object itself is stored, not a copy, so later changes the caller
			// makes to the same KeyValueCollection show up in this message.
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
			// networkCallID is a long and is boxed as Int64, matching the typeof(long) entry for
			// NetworkCallID in attrsInfo and the long unboxing in its getter.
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
			// RegistrationCode is stored with the ServerRole type, the same enum as ServerRole two
			// lines below, matching its attrsInfo entry.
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
			// ReferenceID is not a parameter of this constructor, so after it runs
			// RetrieveReference still returns null until ReferenceID is set some other way.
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
			// LocalCallType and PropagatedCallType reuse the CallType enum, so any CallType value
			// is accepted for all three of these fields.
			properties["LocalCallType"] = localCallType;
			properties["PropagatedCallType"] = propagatedCallType;
			properties["SubscriptionID"] = subscriptionID;
			properties["CallHistory"] = callHistory;
			// Time is stored last; the key order has no effect on lookups, which go by name.
			properties["Time"] = time;
		}

		/// <summary>
		/// Runs once, before the type is first used; each entry pairs a field name with its value
		/// type, an attribute name and a string code, and the same spelling must be used by the
		/// typed property, the constructor and the indexer setter for the three to agree on one
		/// key.
		/// </summary>
		static EventOnHookData()
		{
			// A plain Hashtable keyed by field name, the same keys the per-instance properties
			// dictionary uses.
			attrsInfo = new Hashtable();
			// Entries built with plain AttributeInfo describe fields stored as simple values;
			// every seven-argument entry in this table passes the same four boolean flags, false,
			// false, true, false.
			attrsInfo["AccessNumber"] = new AttributeInfo(typeof(string), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(int), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new AttributeInfo(typeof(string), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new AttributeInfo(typeof(string), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new AttributeInfo(typeof(string), "AttributeApplicationName", "64", false, false, true, false);
			// CallID is registered as typeof(int), matching the Int32 unboxing in its getter and
			// the Int32 cast in the indexer setter.
			attrsInfo["CallID"] = new AttributeInfo(typeof(int), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new AttributeInfo(typeof(int), "AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributeCallType", "54", false, false, true, false);
			// One of ten entries built as CodecAttributeInfo with a codec type argument; exactly
			// these ten names have getters that call the lazy parser before reading, and here
			// EventMaskCodec is paired with the EventMask value type.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			// ConnectionIdCodec is registered for five fields in this table: ConnID,
			// FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			// KeyValueCodec is registered for four fields: Extensions, Reasons,
			// TreatmentParameters and UserData, each typed as KeyValueCollection.
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo(typeof(string), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			// NetworkCallID is described as typeof(long), unlike TransferredNetworkCallID further
			// down, which is typeof(int); the getter and indexer setter follow these types.
			attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(long), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(string), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(string), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(string), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new AttributeInfo(typeof(string), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(int), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new AttributeInfo(typeof(string), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID is described here and has a typed property, but it is not a parameter of
			// the full constructor; it gets a value through its setter, the indexer or
			// UpdateReference.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
			// RegistrationCode reuses the ServerRole enum type, so the same enum describes both
			// this field and ServerRole.
			attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new AttributeInfo(typeof(string), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(string), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new AttributeInfo(typeof(int), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(string), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(string), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(int), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(int), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new AttributeInfo(typeof(int), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new AttributeInfo(typeof(int), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new AttributeInfo(typeof(int), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] = new AttributeInfo(typeof(string), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(string), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(string), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new AttributeInfo(typeof(string), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(string), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.Reliability), "AttributeReliability", "119", false, false, true, false);
			// ServerStartTime and EventSequenceNumber are the two long fields besides
			// NetworkCallID, and the indexer setter unboxes all three as Int64.
			attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.MediaType), "AttributeMediaType", "97", false, false, true, false);
			attrsInfo["LocalCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time use a shorter five-argument AttributeInfo overload and pass the
			// bare field name as their attribute name, unlike every other entry, which uses an
			// Attribute prefix.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Fill up new message EventOnHookData
		/// </summary>
		public EventOnHookData(Torravan.Platform.Voice.Protocols.TServer.TimeStamp time):
			this()
		{
			
			// Only Time is stored; every other typed getter returns its NullValues default, and
			// Contains is false for the other names unless the lazy parser reports that attribute.
			properties["Time"] = time;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the string value of field AccessNumber.
		/// </summary>
		public override string AccessNumber
		{
			// The key check, not a null test, decides the result: a key stored with a null string
			// returns null, while an absent key returns NullValues.GetDefault(typeof(string)).
			get
			{
				if (properties.Contains("AccessNumber"))
				{
					return ((string) properties["AccessNumber"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				// Stores the value as given, null included; no length, type or range check is made
				// and the lazy parser is not consulted, so the value simply replaces any earlier
				// one.
				properties["AccessNumber"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field AddressInfoStatus.
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
				if (properties.Contains("AddressInfoStatus"))
				{
					// The stored object is unboxed to int, so the entry must be a boxed Int32; a
					// boxed long placed directly through Properties would raise
					// InvalidCastException here.
					return ((int) properties["AddressInfoStatus"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["AddressInfoStatus"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the AddressInfoType (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType) value of field AddressInfoType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.AddressInfoType AddressInfoType
		{
			get
			{
				if (properties.Contains("AddressInfoType"))
				{
					// The entry is unboxed to the AddressInfoType enum; values set through this
					// property or the constructor always have that exact type.
					return ((Torravan.Platform.Voice.Protocols.TServer.AddressInfoType) properties["AddressInfoType"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType));
			}
			set
			{
				// Enum values are not checked against the defined members, so any value of the
				// enum type is stored as given.
				properties["AddressInfoType"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the AddressType (Torravan.Platform.Voice.Protocols.TServer.AddressType) value of field AddressType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.AddressType AddressType
		{
			get
			{
				if (properties.Contains("AddressType"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.AddressType) properties["AddressType"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.AddressType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AddressType));
			}
			set
			{
				properties["AddressType"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field AgentID.
		/// </summary>
		public override string AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
				{
					// Same rule as the other string fields: absent key gives the NullValues
					// default for string, a stored null gives null.
					return ((string) properties["AgentID"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["AgentID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the AgentWorkMode (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode) value of field AgentWorkMode.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode AgentWorkMode
		{
			get
			{
				if (properties.Contains("AgentWorkMode"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode) properties["AgentWorkMode"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode));
			}
			set
			{
				properties["AgentWorkMode"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field ANI.
		/// </summary>
		public override string ANI
		{
			get
			{
				if (properties.Contains("ANI"))
				{
					return ((string) properties["ANI"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ANI"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field ApplicationName.
		/// </summary>
		public override string ApplicationName
		{
			get
			{
				if (properties.Contains("ApplicationName"))
				{
					return ((string) properties["ApplicationName"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ApplicationName"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field CallID.
		/// </summary>
		public override int CallID
		{
			get
			{
				if (properties.Contains("CallID"))
				{
					// CallID reads only from properties; it is not a codec field, so a message
					// whose CallID was never stored returns the int default even if the raw data
					// held one, unless something else put it into properties.
					return ((int) properties["CallID"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["CallID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the CallInfoType (Torravan.Platform.Voice.Protocols.TServer.CallInfoType) value of field CallInfoType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallInfoType CallInfoType
		{
			get
			{
				if (properties.Contains("CallInfoType"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.CallInfoType) properties["CallInfoType"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.CallInfoType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallInfoType));
			}
			set
			{
				properties["CallInfoType"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field CallState.
		/// </summary>
		public override int CallState
		{
			get
			{
				if (properties.Contains("CallState"))
				{
					return ((int) properties["CallState"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["CallState"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the CallType (Torravan.Platform.Voice.Protocols.TServer.CallType) value of field CallType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallType CallType
		{
			get
			{
				if (properties.Contains("CallType"))
				{
					// CallType shares its enum with LocalCallType and PropagatedCallType, but each
					// is kept under its own key, so setting one leaves the others unchanged.
					return ((Torravan.Platform.Voice.Protocols.TServer.CallType) properties["CallType"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType));
			}
			set
			{
				properties["CallType"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the EventMask (Torravan.Platform.Voice.Protocols.TServer.EventMask) value of field Capabilities.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.EventMask Capabilities
		{
			get
			{
				// Parsing happens only when the raw message has the attribute and nothing is
				// stored yet, so a value set through the setter wins over the raw data, and once
				// Parse has stored the value later reads skip the parser.
				if(lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					lazyParser.Parse("Capabilities");
				}
				// Checked again after parsing: the value comes from properties only if Parse put
				// it there; otherwise the default for EventMask is returned, the same as when the
				// attribute was never present.
				if (properties.Contains("Capabilities"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.EventMask) properties["Capabilities"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.EventMask)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.EventMask));
			}
			set
			{
				// Setting Capabilities stores the value directly, so later reads take it from
				// properties and the raw attribute is no longer parsed.
				properties["Capabilities"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the Cause (Torravan.Platform.Voice.Protocols.TServer.Cause) value of field Cause.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.Cause Cause
		{
			get
			{
				if (properties.Contains("Cause"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.Cause) properties["Cause"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.Cause)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.Cause));
			}
			set
			{
				properties["Cause"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field ClientID.
		/// </summary>
		public override int ClientID
		{
			get
			{
				if (properties.Contains("ClientID"))
				{
					return ((int) properties["ClientID"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ClientID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field CollectedDigits.
		/// </summary>
		public override string CollectedDigits
		{
			get
			{
				if (properties.Contains("CollectedDigits"))
				{
					return ((string) properties["CollectedDigits"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CollectedDigits"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the ConnectionId (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value of field ConnID.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId ConnID
		{
			get
			{
				// ConnID is decoded through ConnectionIdCodec on first read; if the raw message
				// lacks the attribute, the parser is skipped and the ConnectionId default is
				// returned.
				if(lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
				{
					// The cast returns the same ConnectionId object that Parse or the setter
					// stored, so reading twice gives the same instance.
					return ((Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["ConnID"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
				// A connection id set here, including null, is stored under the key, so the getter
				// then returns it and never parses the raw attribute.
				properties["ConnID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field CustomerID.
		/// </summary>
		public override string CustomerID
		{
			get
			{
				if (properties.Contains("CustomerID"))
				{
					return ((string) properties["CustomerID"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CustomerID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field DNIS.
		/// </summary>
		public override string DNIS
		{
			get
			{
				if (properties.Contains("DNIS"))
				{
					return ((string) properties["DNIS"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["DNIS"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field ErrorCode.
		/// </summary>
		public override int ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
				{
					return ((int) properties["ErrorCode"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ErrorCode"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field ErrorMessage.
		/// </summary>
		public override string ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
				{
					return ((string) properties["ErrorMessage"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ErrorMessage"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the KeyValueCollection (Torravan.Platform.Commons.Collections.KeyValueCollection) value of field Extensions.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			get
			{
				// Extensions is decoded through KeyValueCodec on first read only; the parsed
				// collection is then kept in properties for later reads.
				if(lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
				{
					// The stored collection is returned by reference, so adding or removing pairs
					// on the result changes this message directly.
					return ((Torravan.Platform.Commons.Collections.KeyValueCollection) properties["Extensions"]);
				}
				
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["Extensions"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field FileHandle.
		/// </summary>
		public override int FileHandle
		{
			get
			{
				if (properties.Contains("FileHandle"))
				{
					return ((int) properties["FileHandle"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["FileHandle"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the ConnectionId (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value of field FirstTransferConnID.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId FirstTransferConnID
		{
			get
			{
				// FirstTransferConnID follows the same parse-once rule as ConnID, with its own
				// key, so parsing one connection id does not decode the others.
				if(lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				if (properties.Contains("FirstTransferConnID"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["FirstTransferConnID"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
				properties["FirstTransferConnID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the ForwardMode (Torravan.Platform.Voice.Protocols.TServer.ForwardMode) value of field ForwardMode.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ForwardMode ForwardMode
		{
			get
			{
				if (properties.Contains("ForwardMode"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.ForwardMode) properties["ForwardMode"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.ForwardMode)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode));
			}
			set
			{
				properties["ForwardMode"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field HomeLocation.
		/// </summary>
		public override string HomeLocation
		{
			get
			{
				if (properties.Contains("HomeLocation"))
				{
					return ((string) properties["HomeLocation"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["HomeLocation"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field LastCollectedDigit.
		/// </summary>
		public override int LastCollectedDigit
		{
			get
			{
				if (properties.Contains("LastCollectedDigit"))
				{
					return ((int) properties["LastCollectedDigit"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["LastCollectedDigit"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the ConnectionId (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value of field LastTransferConnID.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId LastTransferConnID
		{
			get
			{
				// LastTransferConnID is parsed independently of FirstTransferConnID; reading one
				// leaves the other raw until its own getter runs.
				if(lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if (properties.Contains("LastTransferConnID"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["LastTransferConnID"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
				properties["LastTransferConnID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field Location.
		/// </summary>
		public override string Location
		{
			get
			{
				if (properties.Contains("Location"))
				{
					return ((string) properties["Location"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["Location"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the LocationInfoType (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType) value of field LocationInfoType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.LocationInfoType LocationInfoType
		{
			get
			{
				if (properties.Contains("LocationInfoType"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.LocationInfoType) properties["LocationInfoType"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType));
			}
			set
			{
				properties["LocationInfoType"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the MakeCallType (Torravan.Platform.Voice.Protocols.TServer.MakeCallType) value of field MakeCallType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.MakeCallType MakeCallType
		{
			get
			{
				if (properties.Contains("MakeCallType"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.MakeCallType) properties["MakeCallType"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.MakeCallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MakeCallType));
			}
			set
			{
				properties["MakeCallType"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the MonitorNextCallType (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType) value of field MonitorNextCallType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if (properties.Contains("MonitorNextCallType"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType) properties["MonitorNextCallType"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType));
			}
			set
			{
				properties["MonitorNextCallType"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the long value of field NetworkCallID.
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				if (properties.Contains("NetworkCallID"))
				{
					// Unboxed as long, so the entry must be a boxed Int64, which the constructor,
					// this setter and the indexer setter all produce.
					return ((long) properties["NetworkCallID"]);
				}
				
				return (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				properties["NetworkCallID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the NetworkCallState (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState) value of field NetworkCallState.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.NetworkCallState NetworkCallState
		{
			get
			{
				if (properties.Contains("NetworkCallState"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.NetworkCallState) properties["NetworkCallState"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState));
			}
			set
			{
				properties["NetworkCallState"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field NetworkDestDN.
		/// </summary>
		public override string NetworkDestDN
		{
			get
			{
				if (properties.Contains("NetworkDestDN"))
				{
					return ((string) properties["NetworkDestDN"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["NetworkDestDN"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the NetworkDestState (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState) value of field NetworkDestState.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.NetworkDestState NetworkDestState
		{
			get
			{
				if (properties.Contains("NetworkDestState"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.NetworkDestState) properties["NetworkDestState"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState));
			}
			set
			{
				properties["NetworkDestState"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field NetworkNodeID.
		/// </summary>
		public override int NetworkNodeID
		{
			get
			{
				if (properties.Contains("NetworkNodeID"))
				{
					return ((int) properties["NetworkNodeID"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["NetworkNodeID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field NetworkOrigDN.
		/// </summary>
		public override string NetworkOrigDN
		{
			get
			{
				if (properties.Contains("NetworkOrigDN"))
				{
					return ((string) properties["NetworkOrigDN"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["NetworkOrigDN"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the NetworkPartyRole (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole) value of field NetworkPartyRole.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if (properties.Contains("NetworkPartyRole"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole) properties["NetworkPartyRole"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole));
			}
			set
			{
				properties["NetworkPartyRole"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field OtherDN.
		/// </summary>
		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
				{
					return ((string) properties["OtherDN"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OtherDN"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the DNRole (Torravan.Platform.Voice.Protocols.TServer.DNRole) value of field OtherDNRole.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.DNRole OtherDNRole
		{
			get
			{
				if (properties.Contains("OtherDNRole"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.DNRole) properties["OtherDNRole"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole));
			}
			set
			{
				properties["OtherDNRole"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field OtherQueue.
		/// </summary>
		public override string OtherQueue
		{
			get
			{
				if (properties.Contains("OtherQueue"))
				{
					return ((string) properties["OtherQueue"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OtherQueue"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field OtherTrunk.
		/// </summary>
		public override int OtherTrunk
		{
			get
			{
				if (properties.Contains("OtherTrunk"))
				{
					return ((int) properties["OtherTrunk"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["OtherTrunk"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field Place.
		/// </summary>
		public override string Place
		{
			get
			{
				if (properties.Contains("Place"))
				{
					return ((string) properties["Place"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["Place"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the ConnectionId (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value of field PreviousConnID.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId PreviousConnID
		{
			get
			{
				// PreviousConnID follows the same lazy rule; removing its key from Properties
				// makes the next read parse the raw attribute again.
				if(lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if (properties.Contains("PreviousConnID"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["PreviousConnID"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
				properties["PreviousConnID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field PrivateMsgID.
		/// </summary>
		public override int PrivateMsgID
		{
			get
			{
				if (properties.Contains("PrivateMsgID"))
				{
					return ((int) properties["PrivateMsgID"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["PrivateMsgID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the KeyValueCollection (Torravan.Platform.Commons.Collections.KeyValueCollection) value of field Reasons.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get
			{
				// Reasons is decoded through KeyValueCodec on first read and then returned by
				// reference, like the other collection fields.
				if(lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
				{
					return ((Torravan.Platform.Commons.Collections.KeyValueCollection) properties["Reasons"]);
				}
				
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["Reasons"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field RemoteDN.
		/// </summary>
		public override string RemoteDN
		{
			get
			{
				if (properties.Contains("RemoteDN"))
				{
					return ((string) properties["RemoteDN"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["RemoteDN"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field ReferenceID.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
					// This is the value RetrieveReference boxes and UpdateReference writes, so
					// these three paths share one key.
					return ((int) properties["ReferenceID"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the ServerRole (Torravan.Platform.Voice.Protocols.TServer.ServerRole) value of field RegistrationCode.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ServerRole RegistrationCode
		{
			get
			{
				if (properties.Contains("RegistrationCode"))
				{
					// RegistrationCode is unboxed as ServerRole, the enum declared for it in
					// attrsInfo.
					return ((Torravan.Platform.Voice.Protocols.TServer.ServerRole) properties["RegistrationCode"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.ServerRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole));
			}
			set
			{
				properties["RegistrationCode"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the RouteType (Torravan.Platform.Voice.Protocols.TServer.RouteType) value of field RouteType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.RouteType RouteType
		{
			get
			{
				if (properties.Contains("RouteType"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.RouteType) properties["RouteType"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.RouteType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.RouteType));
			}
			set
			{
				properties["RouteType"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the ServerRole (Torravan.Platform.Voice.Protocols.TServer.ServerRole) value of field ServerRole.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ServerRole ServerRole
		{
			get
			{
				if (properties.Contains("ServerRole"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.ServerRole) properties["ServerRole"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.ServerRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole));
			}
			set
			{
				properties["ServerRole"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field ServerVersion.
		/// </summary>
		public override string ServerVersion
		{
			get
			{
				if (properties.Contains("ServerVersion"))
				{
					return ((string) properties["ServerVersion"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ServerVersion"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field ServerXCapabilities.
		/// </summary>
		public override string ServerXCapabilities
		{
			get
			{
				if (properties.Contains("ServerXCapabilities"))
				{
					return ((string) properties["ServerXCapabilities"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ServerXCapabilities"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field SessionID.
		/// </summary>
		public override int SessionID
		{
			get
			{
				if (properties.Contains("SessionID"))
				{
					return ((int) properties["SessionID"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["SessionID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field ThirdPartyDN.
		/// </summary>
		public override string ThirdPartyDN
		{
			get
			{
				if (properties.Contains("ThirdPartyDN"))
				{
					return ((string) properties["ThirdPartyDN"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThirdPartyDN"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the DNRole (Torravan.Platform.Voice.Protocols.TServer.DNRole) value of field ThirdPartyDNRole.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.DNRole ThirdPartyDNRole
		{
			get
			{
				if (properties.Contains("ThirdPartyDNRole"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.DNRole) properties["ThirdPartyDNRole"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole));
			}
			set
			{
				properties["ThirdPartyDNRole"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field ThirdPartyQueue.
		/// </summary>
		public override string ThirdPartyQueue
		{
			get
			{
				if (properties.Contains("ThirdPartyQueue"))
				{
					return ((string) properties["ThirdPartyQueue"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThirdPartyQueue"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field ThirdPartyTrunk.
		/// </summary>
		public override int ThirdPartyTrunk
		{
			get
			{
				if (properties.Contains("ThirdPartyTrunk"))
				{
					return ((int) properties["ThirdPartyTrunk"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ThirdPartyTrunk"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field ThisDN.
		/// </summary>
		public override string ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
				{
					return ((string) properties["ThisDN"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThisDN"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the DNRole (Torravan.Platform.Voice.Protocols.TServer.DNRole) value of field ThisDNRole.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.DNRole ThisDNRole
		{
			get
			{
				if (properties.Contains("ThisDNRole"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.DNRole) properties["ThisDNRole"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.DNRole)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole));
			}
			set
			{
				properties["ThisDNRole"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field ThisQueue.
		/// </summary>
		public override string ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue"))
				{
					return ((string) properties["ThisQueue"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ThisQueue"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field ThisTrunk.
		/// </summary>
		public override int ThisTrunk
		{
			get
			{
				if (properties.Contains("ThisTrunk"))
				{
					return ((int) properties["ThisTrunk"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ThisTrunk"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field Timeout.
		/// </summary>
		public override int Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
				{
					return ((int) properties["Timeout"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["Timeout"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the ConnectionId (Torravan.Platform.Voice.Protocols.TServer.ConnectionId) value of field TransferConnID.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.ConnectionId TransferConnID
		{
			get
			{
				// TransferConnID is the last of the five connection id fields with lazy decoding;
				// its key is independent of the other four.
				if(lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				if (properties.Contains("TransferConnID"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.ConnectionId) properties["TransferConnID"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId));
			}
			set
			{
				properties["TransferConnID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field TransferredNetworkCallID.
		/// </summary>
		public override int TransferredNetworkCallID
		{
			get
			{
				if (properties.Contains("TransferredNetworkCallID"))
				{
					// Unboxed as int, unlike NetworkCallID, which is long; the two are kept under
					// separate keys and are never converted into each other.
					return ((int) properties["TransferredNetworkCallID"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["TransferredNetworkCallID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field TransferredNetworkNodeID.
		/// </summary>
		public override int TransferredNetworkNodeID
		{
			get
			{
				if (properties.Contains("TransferredNetworkNodeID"))
				{
					return ((int) properties["TransferredNetworkNodeID"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["TransferredNetworkNodeID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the KeyValueCollection (Torravan.Platform.Commons.Collections.KeyValueCollection) value of field TreatmentParameters.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{
			get
			{
				// TreatmentParameters is decoded on first read only when the parser reports it;
				// otherwise the default for KeyValueCollection is returned.
				if(lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				if (properties.Contains("TreatmentParameters"))
				{
					return ((Torravan.Platform.Commons.Collections.KeyValueCollection) properties["TreatmentParameters"]);
				}
				
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["TreatmentParameters"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the TreatmentType (Torravan.Platform.Voice.Protocols.TServer.TreatmentType) value of field TreatmentType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.TreatmentType TreatmentType
		{
			get
			{
				if (properties.Contains("TreatmentType"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.TreatmentType) properties["TreatmentType"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.TreatmentType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType));
			}
			set
			{
				properties["TreatmentType"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the KeyValueCollection (Torravan.Platform.Commons.Collections.KeyValueCollection) value of field UserData.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			get
			{
				// UserData follows the same lazy rule; once decoded or set, the same collection
				// object is handed out on every read.
				if(lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
				{
					return ((Torravan.Platform.Commons.Collections.KeyValueCollection) properties["UserData"]);
				}
				
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["UserData"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field UserEvent.
		/// </summary>
		public override int UserEvent
		{
			get
			{
				if (properties.Contains("UserEvent"))
				{
					return ((int) properties["UserEvent"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["UserEvent"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the int value of field XReferenceID.
		/// </summary>
		public override int XReferenceID
		{
			get
			{
				if (properties.Contains("XReferenceID"))
				{
					return ((int) properties["XReferenceID"]);
				}
				
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["XReferenceID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field CallUuid.
		/// </summary>
		public override string CallUuid
		{
			get
			{
				if (properties.Contains("CallUuid"))
				{
					return ((string) properties["CallUuid"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["CallUuid"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field NewCallUuid.
		/// </summary>
		public override string NewCallUuid
		{
			get
			{
				if (properties.Contains("NewCallUuid"))
				{
					return ((string) properties["NewCallUuid"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["NewCallUuid"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field OriginalCallUuid.
		/// </summary>
		public override string OriginalCallUuid
		{
			get
			{
				if (properties.Contains("OriginalCallUuid"))
				{
					return ((string) properties["OriginalCallUuid"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OriginalCallUuid"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field PartyUuid.
		/// </summary>
		public override string PartyUuid
		{
			get
			{
				if (properties.Contains("PartyUuid"))
				{
					return ((string) properties["PartyUuid"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["PartyUuid"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field RefCallUuid.
		/// </summary>
		public override string RefCallUuid
		{
			get
			{
				if (properties.Contains("RefCallUuid"))
				{
					return ((string) properties["RefCallUuid"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["RefCallUuid"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the Reliability (Torravan.Platform.Voice.Protocols.TServer.Reliability) value of field Reliability.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.Reliability Reliability
		{
			get
			{
				if (properties.Contains("Reliability"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.Reliability) properties["Reliability"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.Reliability)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.Reliability));
			}
			set
			{
				properties["Reliability"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the long value of field ServerStartTime.
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
				if (properties.Contains("ServerStartTime"))
				{
					// Unboxed as long, matching the Int64 cast in the indexer setter and the
					// typeof(long) entry in attrsInfo.
					return ((long) properties["ServerStartTime"]);
				}
				
				return (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				properties["ServerStartTime"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the long value of field EventSequenceNumber.
		/// </summary>
		public override long EventSequenceNumber
		{
			get
			{
				if (properties.Contains("EventSequenceNumber"))
				{
					// EventSequenceNumber is also a long field; a stored boxed int under this key
					// would fail the unboxing cast.
					return ((long) properties["EventSequenceNumber"]);
				}
				
				return (long)NullValues.GetDefault(typeof(long));
			}
			set
			{
				properties["EventSequenceNumber"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the MediaType (Torravan.Platform.Voice.Protocols.TServer.MediaType) value of field MediaType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.MediaType MediaType
		{
			get
			{
				if (properties.Contains("MediaType"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.MediaType) properties["MediaType"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.MediaType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.MediaType));
			}
			set
			{
				properties["MediaType"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the CallType (Torravan.Platform.Voice.Protocols.TServer.CallType) value of field LocalCallType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallType LocalCallType
		{
			get
			{
				if (properties.Contains("LocalCallType"))
				{
					// LocalCallType shares the CallType enum with CallType and PropagatedCallType
					// but is kept under its own key.
					return ((Torravan.Platform.Voice.Protocols.TServer.CallType) properties["LocalCallType"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType));
			}
			set
			{
				properties["LocalCallType"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the CallType (Torravan.Platform.Voice.Protocols.TServer.CallType) value of field PropagatedCallType.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallType PropagatedCallType
		{
			get
			{
				if (properties.Contains("PropagatedCallType"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.CallType) properties["PropagatedCallType"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.CallType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallType));
			}
			set
			{
				properties["PropagatedCallType"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the string value of field SubscriptionID.
		/// </summary>
		public override string SubscriptionID
		{
			get
			{
				if (properties.Contains("SubscriptionID"))
				{
					return ((string) properties["SubscriptionID"]);
				}
				
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["SubscriptionID"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the CallHistoryInfo (Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo) value of field CallHistory.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo CallHistory
		{
			get
			{
				// CallHistory is not a codec field here, so it is read only from properties and
				// never parsed lazily by this getter.
				if (properties.Contains("CallHistory"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo) properties["CallHistory"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo));
			}
			set
			{
				properties["CallHistory"] = value;				
			}
		}

		/// <summary>
		/// Gets or sets the TimeStamp (Torravan.Platform.Voice.Protocols.TServer.TimeStamp) value of field Time.
		/// </summary>
		public override Torravan.Platform.Voice.Protocols.TServer.TimeStamp Time
		{
			get
			{
				// Time is the one field the short constructor stores, so for such a message this
				// getter returns the passed TimeStamp.
				if (properties.Contains("Time"))
				{
					return ((Torravan.Platform.Voice.Protocols.TServer.TimeStamp) properties["Time"]);
				}
				
				return (Torravan.Platform.Voice.Protocols.TServer.TimeStamp)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.TimeStamp));
			}
			set
			{
				properties["Time"] = value;				
			}
		}
		/// <summary>
		/// Properties of message. The key in map contains name of field
		/// </summary>
		public IDictionary Properties
		{
			// Returns the live dictionary, not a copy: writes through it skip the casts the
			// indexer setter applies, and removing a key makes the typed getter fall back to its
			// default or, for a codec field, to lazy parsing again.
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Attributes info for protocol message. 
		/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				// Returns the shared static table, so all instances see the same object and any
				// change through it applies to every message of this type.
				return attrsInfo;
			}
		}


		#endregion



		/// <summary>
		/// This explicit member is only callable through an IEndpointSupport reference; reading
		/// goes through base.Endpoint while writing sets the inherited end_point field directly.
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
		/// Stores the description in the inherited protocolDescr field with no check, so null is
		/// accepted and replaces any earlier value.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		/// <summary>
		/// Stores the id in the inherited protId field; any int is accepted and the last call wins.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		/// <summary>
		/// Returns the packagers field itself, with no copy, so callers see the same list object
		/// this instance holds.
		/// </summary>
		public IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}
		/// <summary>
		/// Checks the key rather than the value, so a stored ReferenceID of 0 comes back as a boxed
		/// 0 while an absent one returns null; for example after UpdateReference(7) this returns 7.
		/// </summary>
		public object RetrieveReference()
		{
			if(!properties.Contains("ReferenceID"))
			{
				return null;
			}
			return ReferenceID;
		}

		/// <summary>
		/// A null reference leaves any existing ReferenceID unchanged; any other value must be a
		/// boxed int, since the unboxing cast throws InvalidCastException for other types such as a
		/// boxed long.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if( reference == null )
				return;
			ReferenceID = (int)reference;
		}

		#region Overrides


		/// <summary>
		/// Unlike the typed getters, this returns null for a name that is neither stored nor
		/// parsed, because the HybridDictionary indexer yields null for a missing key instead of a
		/// NullValues default.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				// Any name the parser reports is parsed, not only the ten codec fields; a name it
				// does not report falls through to the lookup below and gives null.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Names are matched with String.Compare, which is case-sensitive and uses the
				// current culture, so "accessnumber" matches no branch; a name that matches none
				// of the branches returns without storing anything.
				if (String.Compare(name, "AccessNumber") == 0)
				{
					// Casting to String accepts null, which is stored as a null entry, but a
					// non-string value throws InvalidCastException before anything is stored.
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "AddressInfoStatus") == 0)
				{					
					// (Int32)value unboxes, so this["AddressInfoStatus"] = 5 stores 5 while 5L
					// throws InvalidCastException and a null value throws NullReferenceException.
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "AddressInfoType") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AddressInfoType)value;				
					return;
				}
				if (String.Compare(name, "AddressType") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AddressType)value;				
					return;
				}
				if (String.Compare(name, "AgentID") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "AgentWorkMode") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)value;				
					return;
				}
				if (String.Compare(name, "ANI") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "ApplicationName") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "CallID") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "CallInfoType") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallInfoType)value;				
					return;
				}
				if (String.Compare(name, "CallState") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "CallType") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType)value;				
					return;
				}
				if (String.Compare(name, "Capabilities") == 0)
				{					
					// Setting Capabilities through the indexer stores it directly, so the lazy
					// parser is skipped for it on later reads, the same as with the typed setter.
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.EventMask)value;				
					return;
				}
				if (String.Compare(name, "Cause") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.Cause)value;				
					return;
				}
				if (String.Compare(name, "ClientID") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "CollectedDigits") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "ConnID") == 0)
				{					
					// A ConnectionId set by name is stored as given, null included, and then hides
					// any raw ConnID attribute from later reads.
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;				
					return;
				}
				if (String.Compare(name, "CustomerID") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "DNIS") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "ErrorCode") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "ErrorMessage") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "Extensions") == 0)
				{
					// The collection object is stored by reference, so later changes to it by the
					// caller show up in this message.
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (String.Compare(name, "FileHandle") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "FirstTransferConnID") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;				
					return;
				}
				if (String.Compare(name, "ForwardMode") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ForwardMode)value;				
					return;
				}
				if (String.Compare(name, "HomeLocation") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "LastCollectedDigit") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "LastTransferConnID") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;				
					return;
				}
				if (String.Compare(name, "Location") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "LocationInfoType") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.LocationInfoType)value;				
					return;
				}
				if (String.Compare(name, "MakeCallType") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MakeCallType)value;				
					return;
				}
				if (String.Compare(name, "MonitorNextCallType") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType)value;				
					return;
				}
				if (String.Compare(name, "NetworkCallID") == 0)
				{					
					// Unboxed as Int64, so this["NetworkCallID"] = 5 throws because a boxed int
					// cannot be unboxed as long; pass 5L instead.
					properties[name] = (Int64)value;				
					return;
				}
				if (String.Compare(name, "NetworkCallState") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)value;				
					return;
				}
				if (String.Compare(name, "NetworkDestDN") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "NetworkDestState") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)value;				
					return;
				}
				if (String.Compare(name, "NetworkNodeID") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "NetworkOrigDN") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "NetworkPartyRole") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)value;				
					return;
				}
				if (String.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "OtherDNRole") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole)value;				
					return;
				}
				if (String.Compare(name, "OtherQueue") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "OtherTrunk") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "Place") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "PreviousConnID") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;				
					return;
				}
				if (String.Compare(name, "PrivateMsgID") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "Reasons") == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (String.Compare(name, "RemoteDN") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "ReferenceID") == 0)
				{					
					// Writes the same key UpdateReference and the ReferenceID property use, so a
					// value set here is what RetrieveReference returns.
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "RegistrationCode") == 0)
				{					
					// RegistrationCode expects a boxed ServerRole, the same enum type as the
					// ServerRole branch below.
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ServerRole)value;				
					return;
				}
				if (String.Compare(name, "RouteType") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.RouteType)value;				
					return;
				}
				if (String.Compare(name, "ServerRole") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ServerRole)value;				
					return;
				}
				if (String.Compare(name, "ServerVersion") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "ServerXCapabilities") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "SessionID") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "ThirdPartyDN") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "ThirdPartyDNRole") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole)value;				
					return;
				}
				if (String.Compare(name, "ThirdPartyQueue") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "ThirdPartyTrunk") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "ThisDNRole") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole)value;				
					return;
				}
				if (String.Compare(name, "ThisQueue") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "ThisTrunk") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "Timeout") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "TransferConnID") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;				
					return;
				}
				if (String.Compare(name, "TransferredNetworkCallID") == 0)
				{					
					// TransferredNetworkCallID is unboxed as Int32, unlike NetworkCallID above, so
					// the same number must be boxed differently for the two names.
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "TransferredNetworkNodeID") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "TreatmentParameters") == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (String.Compare(name, "TreatmentType") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.TreatmentType)value;				
					return;
				}
				if (String.Compare(name, "UserData") == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (String.Compare(name, "UserEvent") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "XReferenceID") == 0)
				{					
					properties[name] = (Int32)value;				
					return;
				}
				if (String.Compare(name, "CallUuid") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "NewCallUuid") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "OriginalCallUuid") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "PartyUuid") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "RefCallUuid") == 0)
				{
					properties[name] = (String)value;
					return;
				}
				if (String.Compare(name, "Reliability") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.Reliability)value;				
					return;
				}
				if (String.Compare(name, "ServerStartTime") == 0)
				{					
					// ServerStartTime also needs a boxed long; a boxed int here throws
					// InvalidCastException before the store.
					properties[name] = (Int64)value;				
					return;
				}
				if (String.Compare(name, "EventSequenceNumber") == 0)
				{					
					// EventSequenceNumber follows the same Int64 rule as ServerStartTime and
					// NetworkCallID.
					properties[name] = (Int64)value;				
					return;
				}
				if (String.Compare(name, "MediaType") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MediaType)value;				
					return;
				}
				if (String.Compare(name, "LocalCallType") == 0)
				{					
					// LocalCallType and PropagatedCallType both unbox to the CallType enum but are
					// stored under separate keys.
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType)value;				
					return;
				}
				if (String.Compare(name, "PropagatedCallType") == 0)
				{					
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType)value;				
					return;
				}
				// SubscriptionID is the last name handled; past this branch the setter ends
				// without a store.
				if (String.Compare(name, "SubscriptionID") == 0)
				{
					properties[name] = (String)value;
					return;
				}
			}
		}


		/// <summary>
		/// True as soon as the parser reports the attribute, before any parsing, so Contains can be
		/// true while Properties still lacks the key; for a stored name it returns without touching
		/// the parser.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		
		public override string ToString(bool hide, bool truncate)
		{
			// Delegates all formatting to ToStringHelper, passing this message and both flags
			// unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
		
    }//EventOnHookData
}//Torravan.Platform.Voice.Protocols.TServer.Events
