/*
 * Stores the attribute values of one link-connected event in a dictionary keyed by name and
 * exposes them as typed overrides of EventLinkConnected. Each typed getter reads its entry from
 * that dictionary. When the entry is missing, the getter returns what NullValues.GetDefault gives
 * for the property's type. Setters, constructors and the indexer setter just store entries. For
 * the attributes registered with a codec in the static attrsInfo table, the getters first ask the
 * CodecLazyParser built over this instance to parse the attribute when the parser reports it and
 * the dictionary has no entry yet. The string indexer and Contains follow the same order:
 * dictionary first, then parser.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;
using KeyValueCollection = Torravan.Platform.Commons.Collections.KeyValueCollection;
 
 
using Torravan.Platform.Voice.Protocols.Internal;


namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Every override reads and writes the properties dictionary, so adding an attribute means
	/// keeping four places in step: the full constructor, the static attrsInfo table, a typed
	/// property and the indexer setter. A name missing from one of them behaves differently on that
	/// path.
	/// </summary>
	[Serializable]
	sealed class EventLinkConnectedData : EventLinkConnected, Commons.Protocols.Internal.IDataSupport, Commons.Protocols.IEndpointSupport, Commons.Protocols.IProtocolDescriptionSupport, Commons.Protocols.IUpdatableProtocolId, Commons.Protocols.IReferenceable
	{
		#region Private Variables

		/// <summary>
		/// Static table from attribute name to AttributeInfo. The static constructor fills it once
		/// and every instance shares it. AttrsInfo hands out this same Hashtable, so any change
		/// made through it is seen by all events of this type.
		/// </summary>
		static readonly System.Collections.Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Created in the parameterless constructor, which every other constructor chains to, so it
		/// is set once construction finishes. The lazily decoded getters, the indexer getter and
		/// Contains all consult it when a name is not yet in properties.
		/// </summary>
		readonly Commons.Protocols.Internal.CodecLazyParser lazyParser;
		/// <summary>
		/// Starts as null and nothing in this class assigns it, so callers of CustomPackagers must
		/// expect null.
		/// </summary>
		private System.Collections.ArrayList packagers = null;
		/// <summary>
		/// Backing store for every attribute value, keyed by the property name with case-sensitive
		/// keys. A HybridDictionary keeps a small list while few keys are set and switches to a
		/// hash table as more arrive. An entry holding null still counts as present for Contains,
		/// which matters for the lazily decoded getters.
		/// </summary>
		private readonly System.Collections.IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		/// Hands out the same parser instance the getters consult, not a copy, so anything done to
		/// it through this property affects later lazy reads on this event.
		/// </summary>
		public Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get
			{
				// The field is readonly, so this returns the same parser for the object's whole
				// lifetime.
				return lazyParser;
			}
		}

 		#endregion

		/// <summary>
		/// Passes the enum type and its numeric value straight to TServerEnumDescription. This
		/// class adds no lookup or fallback of its own, so an unknown value gets whatever that
		/// helper returns.
		/// </summary>
		public string GetEnumDescription( Type enumType, int val )
		{
			return TServerEnumDescription.GetDescription( enumType, val );
		}

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the EventLinkConnectedData class
		/// </summary>
		public EventLinkConnectedData()
		{
			// Every other constructor chains here through this(), so the parser is in place before
			// any property entry is written. The parser is handed this instance, and the getters
			// rely on its Parse call leaving the decoded value in this object's properties
			// dictionary.
			this.lazyParser = new Commons.Protocols.Internal.CodecLazyParser(this);
		}

		/// <summary>
		/// Initializes a new instance of the EventLinkConnectedData class
		/// </summary>
		public EventLinkConnectedData(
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
			TimeStamp time)
			:this()
		{
			// Every parameter is stored, nulls included, so after this constructor Contains
			// reports each of these names as present and the lazily decoded getters never call the
			// parser for them. A null ConnID passed here, for example, stays null and is not
			// parsed. ReferenceID has no parameter and is left unset, so RetrieveReference returns
			// null until something assigns it.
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
			this.properties["ConnID"] = connID;
			this.properties["CustomerID"] = customerID;
			this.properties["DNIS"] = dNIS;
			this.properties["ErrorCode"] = errorCode;
			this.properties["ErrorMessage"] = errorMessage;
			// The collection reference is stored as given, so later changes the caller makes to
			// the same KeyValueCollection object show through the Extensions getter and the
			// indexer.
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
			// RegistrationCode takes a ServerRole, the same type as the serverRole parameter, so
			// swapping these two arguments still compiles and silently stores each value under the
			// other key.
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
			// Reliability is stored as its enum value. The long parameters that follow box as
			// long, which matches the long casts in the ServerStartTime and EventSequenceNumber
			// getters.
			this.properties["Reliability"] = reliability;
			this.properties["ServerStartTime"] = serverStartTime;
			this.properties["EventSequenceNumber"] = eventSequenceNumber;
			this.properties["MediaType"] = mediaType;
			this.properties["LocalCallType"] = localCallType;
			this.properties["PropagatedCallType"] = propagatedCallType;
			this.properties["SubscriptionID"] = subscriptionID;
			// CallHistory and Time are ordinary keys in the dictionary even though attrsInfo
			// registers them through a different AttributeInfo overload. The getters treat them
			// like any other plain entry.
			this.properties["CallHistory"] = callHistory;
			this.properties["Time"] = time;
		}

		/// <summary>
		/// Runs once, before the first instance is created or a static member is used, so attrsInfo
		/// is fully populated before any event can be built or inspected through AttrsInfo.
		/// </summary>
		static EventLinkConnectedData()
		{
			// Each entry pairs a property name with an AttributeInfo. It holds the property's CLR
			// type, a descriptor name and further arguments that AttributeInfo interprets. For
			// example, string here matches the string cast in the AccessNumber getter and the
			// indexer setter.
			attrsInfo["AccessNumber"] = new AttributeInfo(typeof(string),"AttributeAccessNumber","90",false,false,true,false);
			attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(int),"AttributeAddressInfoStatus","57",false,false,true,false);
			attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType),"AttributeAddressInfoType","56",false,false,true,false);
			attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType),"AttributeAddressType","47",false,false,true,false);
			attrsInfo["AgentID"] = new AttributeInfo(typeof(string),"AttributeAgentID","14",false,false,true,false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode),"AttributeAgentWorkMode","16",false,false,true,false);
			attrsInfo["ANI"] = new AttributeInfo(typeof(string),"AttributeANI","19",false,false,true,false);
			attrsInfo["ApplicationName"] = new AttributeInfo(typeof(string),"AttributeApplicationName","64",false,false,true,false);
			attrsInfo["CallID"] = new AttributeInfo(typeof(int),"AttributeCallID","3",false,false,true,false);
			attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType),"AttributeCallInfoType","74",false,false,true,false);
			attrsInfo["CallState"] = new AttributeInfo(typeof(int),"AttributeCallState","13",false,false,true,false);
			attrsInfo["CallType"] = new AttributeInfo(typeof(CallType),"AttributeCallType","54",false,false,true,false);
			// Codec-backed entries use CodecAttributeInfo with the codec as a type argument. These
			// are exactly the names whose getters call lazyParser, starting with EventMaskCodec
			// for the Capabilities mask.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask),"AttributeCapabilities","63",false,false,true,false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause),"AttributeCause","114",false,false,true,false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int),"AttributeClientID","102",false,false,true,false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string),"AttributeCollectedDigits","43",false,false,true,false);
			// ConnectionIdCodec serves ConnID and four other connection-id attributes:
			// FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId),"AttributeConnID","9",false,false,true,false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string),"AttributeCustomerID","76",false,false,true,false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string),"AttributeDNIS","18",false,false,true,false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int),"AttributeErrorCode","46",false,false,true,false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string),"AttributeErrorMessage","1",false,false,true,false);
			// KeyValueCodec covers all four KeyValueCollection attributes in this table:
			// Extensions, Reasons, TreatmentParameters and UserData.
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection),"AttributeExtensions","53",false,false,true,false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(int),"AttributeFileHandle","34",false,false,true,false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId),"AttributeFirstTransferConnID","106",false,false,true,false);
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode),"AttributeForwardMode","67",false,false,true,false);
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string),"AttributeHomeLocation","75",false,false,true,false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int),"AttributeLastCollectedDigit","44",false,false,true,false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId),"AttributeLastTransferConnID","107",false,false,true,false);
			attrsInfo["Location"] = new AttributeInfo(typeof(string),"AttributeLocation","69",false,false,true,false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType),"AttributeLocationInfoType","98",false,false,true,false);
			attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType),"AttributeMakeCallType","73",false,false,true,false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType),"AttributeMonitorNextCallType","101",false,false,true,false);
			// NetworkCallID is registered as long, matching the long cast in its getter and the
			// long branch of the indexer setter.
			attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(long),"AttributeNetworkCallID","5",false,false,true,false);
			attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState),"AttributeNetworkCallState","136",false,false,true,false);
			attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(string),"AttributeNetworkDestDN","140",false,false,true,false);
			attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState),"AttributeNetworkDestState","137",false,false,true,false);
			attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(int),"AttributeNetworkNodeID","6",false,false,true,false);
			attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(string),"AttributeNetworkOrigDN","139",false,false,true,false);
			attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole),"AttributeNetworkPartyRole","138",false,false,true,false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(string),"AttributeOtherDN","24",false,false,true,false);
			attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole),"AttributeOtherDNRole","27",false,false,true,false);
			attrsInfo["OtherQueue"] = new AttributeInfo(typeof(string),"AttributeOtherQueue","25",false,false,true,false);
			attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(int),"AttributeOtherTrunk","26",false,false,true,false);
			attrsInfo["Place"] = new AttributeInfo(typeof(string),"AttributePlace","92",false,false,true,false);
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId),"AttributePreviousConnID","10",false,false,true,false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int),"AttributePrivateMsgID","105",false,false,true,false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection),"AttributeReasons","17",false,false,true,false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string),"AttributeRemoteDN","72",false,false,true,false);

			// ReferenceID is registered here and has a typed property and an indexer branch, but
			// no parameter in the full constructor. Its value is what the IReferenceable methods
			// read and write.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int),"AttributeReferenceID","2",false,false,true,false);

			attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole),"AttributeRegistrationCode","95",false,false,true,false);
			attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType),"AttributeRouteType","60",false,false,true,false);
			attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole),"AttributeServerRole","62",false,false,true,false);
			attrsInfo["ServerVersion"] = new AttributeInfo(typeof(string),"AttributeServerVersion","61",false,false,true,false);
			attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(string),"AttributeServerXCapabilities","135",false,false,true,false);
			attrsInfo["SessionID"] = new AttributeInfo(typeof(int),"AttributeSessionID","108",false,false,true,false);
			attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(string),"AttributeThirdPartyDN","28",false,false,true,false);
			// ThirdPartyDNRole shares the DNRole enum with OtherDNRole and ThisDNRole, so all
			// three entries unbox to the same type.
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole),"AttributeThirdPartyDNRole","31",false,false,true,false);
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(string),"AttributeThirdPartyQueue","29",false,false,true,false);
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(int),"AttributeThirdPartyTrunk","30",false,false,true,false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(string),"AttributeThisDN","20",false,false,true,false);
			attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole),"AttributeThisDNRole","23",false,false,true,false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(string),"AttributeThisQueue","21",false,false,true,false);
			attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(int),"AttributeThisTrunk","22",false,false,true,false);
			attrsInfo["Timeout"] = new AttributeInfo(typeof(int),"AttributeTimeout","42",false,false,true,false);
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId),"AttributeTransferConnID","11",false,false,true,false);
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(int),"AttributeTransferredNetworkCallID","7",false,false,true,false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(int),"AttributeTransferredNetworkNodeID","8",false,false,true,false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection),"AttributeTreatmentParameters","84",false,false,true,false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType),"AttributeTreatmentType","83",false,false,true,false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection),"AttributeUserData","51",false,false,true,false);
			attrsInfo["UserEvent"] = new AttributeInfo(typeof(int),"AttributeUserEvent","58",false,false,true,false);
			attrsInfo["XReferenceID"] = new AttributeInfo(typeof(int),"AttributeXReferenceID","91",false,false,true,false);
			attrsInfo["CallUuid"] = new AttributeInfo(typeof(string),"AttributeCallUuid","141",false,false,true,false);
			attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(string),"AttributeNewCallUuid","142",false,false,true,false);
			attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(string),"AttributeOriginalCallUuid","143",false,false,true,false);
			attrsInfo["PartyUuid"] = new AttributeInfo(typeof(string),"AttributePartyUuid","145",false,false,true,false);
			attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(string),"AttributeRefCallUuid","144",false,false,true,false);
			attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability),"AttributeReliability","119",false,false,true,false);
			// ServerStartTime, EventSequenceNumber and NetworkCallID are the long entries. Every
			// other numeric entry in this table is int, and the getters cast accordingly.
			attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(long),"AttributeServerStartTime","147",false,false,true,false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(long),"AttributeEventSequenceNumber","148",false,false,true,false);
			attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType),"AttributeMediaType","97",false,false,true,false);
			// LocalCallType and PropagatedCallType reuse the CallType enum, so the three CallType
			// entries unbox to the same type.
			attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType),"AttributeLocalCallType","151",false,false,true,false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType),"AttributePropagatedCallType","152",false,false,true,false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(string),"AttributeSubscriptionID","150",false,false,true,false);
			// CallHistory and Time use a shorter AttributeInfo overload, and their descriptor
			// names lack the Attribute prefix used by every other entry. Neither name has a branch
			// in the indexer setter, so they can be set only through the typed properties, the
			// constructors or the Properties dictionary.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo),"CallHistory","",false,true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp),"Time","",false,true);
		}

		/// <summary>
		/// Initializes a new instance of the EventLinkConnectedData class
		/// </summary>
		/// <param name="time">Specifies the time when the server generates the event</param>
		public EventLinkConnectedData(TimeStamp time):this()
		{
			// Only Time is stored. Every other getter falls back to the parser or to NullValues
			// until something sets its key.
			this.properties["Time"] = time;
		}
		#endregion
		#region Properties

		/// <summary>
		/// AccessNumber shows the plain pattern used by most properties. The getter returns the
		/// stored entry, cast to the property type, when the key exists, and otherwise falls back
		/// to NullValues. It never consults the lazy parser.
		/// </summary>
		public override string AccessNumber 
		{
			get
			{
				// Contains is checked instead of reading and testing for null, because a key
				// deliberately set to null must still return null, not the type's default.
				if (this.properties.Contains("AccessNumber"))
				{
					return (string) this.properties["AccessNumber"];
				}
				else
				{
					// The fallback is whatever NullValues.GetDefault returns for string, cast
					// back. Nothing is written to the dictionary, so Contains stays false after
					// this read.
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			// The value is stored without checks, null included. The indexer setter writes the
			// same entry under the same name.
			set
			{
				this.properties["AccessNumber"] = value;
			}
		}
		/// <summary>
		/// For a value type such as int, the stored entry is a boxed int and the getter unboxes it.
		/// If code writes null under this key through the Properties dictionary, the cast at read
		/// time throws NullReferenceException. A different boxed type throws InvalidCastException.
		/// </summary>
		public override int AddressInfoStatus 
		{
			get
			{
				if (this.properties.Contains("AddressInfoStatus"))
				{
					return (int) this.properties["AddressInfoStatus"];
				}
				else
				{
					// NullValues is asked for the int default and its result is unboxed, so that
					// helper must return a boxed int here for the cast to succeed.
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["AddressInfoStatus"] = value;
			}
		}
		/// <summary>
		/// Enum-valued properties follow the same lookup. The constructors and setters store
		/// whatever enum value they receive, so an undefined numeric value passes through unchanged
		/// and comes back as is.
		/// </summary>
		public override AddressInfoType AddressInfoType 
		{
			get
			{
				if (this.properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType) this.properties["AddressInfoType"];
				}
				else
				{
					return (AddressInfoType)Commons.Protocols.Internal.NullValues.GetDefault(typeof(AddressInfoType));
				}
			}
			set
			{
				this.properties["AddressInfoType"] = value;
			}
		}
		public override AddressType AddressType 
		{
			get
			{
				if (this.properties.Contains("AddressType"))
				{
					return (AddressType) this.properties["AddressType"];
				}
				else
				{
					return (AddressType)Commons.Protocols.Internal.NullValues.GetDefault(typeof(AddressType));
				}
			}
			set
			{
				this.properties["AddressType"] = value;
			}
		}
		public override string AgentID 
		{
			get
			{
				if (this.properties.Contains("AgentID"))
				{
					return (string) this.properties["AgentID"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["AgentID"] = value;
			}
		}
		public override AgentWorkMode AgentWorkMode 
		{
			get
			{
				if (this.properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode) this.properties["AgentWorkMode"];
				}
				else
				{
					return (AgentWorkMode)Commons.Protocols.Internal.NullValues.GetDefault(typeof(AgentWorkMode));
				}
			}
			set
			{
				this.properties["AgentWorkMode"] = value;
			}
		}
		public override string ANI 
		{
			get
			{
				if (this.properties.Contains("ANI"))
				{
					return (string) this.properties["ANI"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ANI"] = value;
			}
		}
		public override string ApplicationName 
		{
			get
			{
				if (this.properties.Contains("ApplicationName"))
				{
					return (string) this.properties["ApplicationName"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ApplicationName"] = value;
			}
		}
		/// <summary>
		/// CallID is an int, while NetworkCallID is a long. Each getter's cast must match the type
		/// actually stored, since unboxing demands the exact type.
		/// </summary>
		public override int CallID 
		{
			get
			{
				if (this.properties.Contains("CallID"))
				{
					return (int) this.properties["CallID"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["CallID"] = value;
			}
		}
		public override CallInfoType CallInfoType 
		{
			get
			{
				if (this.properties.Contains("CallInfoType"))
				{
					return (CallInfoType) this.properties["CallInfoType"];
				}
				else
				{
					return (CallInfoType)Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallInfoType));
				}
			}
			set
			{
				this.properties["CallInfoType"] = value;
			}
		}
		public override int CallState 
		{
			get
			{
				if (this.properties.Contains("CallState"))
				{
					return (int) this.properties["CallState"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["CallState"] = value;
			}
		}
		public override CallType CallType 
		{
			get
			{
				if (this.properties.Contains("CallType"))
				{
					return (CallType) this.properties["CallType"];
				}
				else
				{
					return (CallType)Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				this.properties["CallType"] = value;
			}
		}
		/// <summary>
		/// First of the lazily decoded properties. Unlike the plain ones, its getter may trigger
		/// parsing of the raw attribute before it reads the dictionary.
		/// </summary>
		public override EventMask Capabilities 
		{
			get
			{
				// Parsing happens only when the parser reports the attribute and no entry exists
				// yet. A value set through the setter or a constructor therefore wins, and a value
				// already parsed is not parsed again.
				if (lazyParser.HasAttribute("Capabilities") && !this.properties.Contains("Capabilities"))
				{
					// The check that follows relies on Parse leaving the decoded EventMask in
					// properties under the same name. If it stores nothing, that check fails and
					// the default is returned.
					lazyParser.Parse("Capabilities");
				}
				// Checked again after the possible Parse, so one read covers values that were
				// already stored, freshly parsed or absent.
				if (this.properties.Contains("Capabilities"))
				{
					return (EventMask) this.properties["Capabilities"];
				}
				else
				{
					// Reached when neither the dictionary nor the parser supplies the attribute.
					// The default is not cached, so each such read repeats the parser check.
					return (EventMask)Commons.Protocols.Internal.NullValues.GetDefault(typeof(EventMask));
				}
			}
			// Setting a value, even null, creates the key. Later reads then skip the parser
			// entirely, and the raw attribute is never decoded for this instance.
			set
			{
				this.properties["Capabilities"] = value;
			}
		}
		public override Cause Cause 
		{
			get
			{
				if (this.properties.Contains("Cause"))
				{
					return (Cause) this.properties["Cause"];
				}
				else
				{
					return (Cause)Commons.Protocols.Internal.NullValues.GetDefault(typeof(Cause));
				}
			}
			set
			{
				this.properties["Cause"] = value;
			}
		}
		public override int ClientID 
		{
			get
			{
				if (this.properties.Contains("ClientID"))
				{
					return (int) this.properties["ClientID"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["ClientID"] = value;
			}
		}
		public override string CollectedDigits 
		{
			get
			{
				if (this.properties.Contains("CollectedDigits"))
				{
					return (string) this.properties["CollectedDigits"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["CollectedDigits"] = value;
			}
		}
		/// <summary>
		/// ConnID uses the same lazy path with ConnectionIdCodec. Setting it to null leaves a
		/// present-but-null entry, and the getter then returns null without parsing.
		/// </summary>
		public override ConnectionId ConnID 
		{
			get
			{
				if (lazyParser.HasAttribute("ConnID") && !this.properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				if (this.properties.Contains("ConnID"))
				{
					return (ConnectionId) this.properties["ConnID"];
				}
				else
				{
					return (ConnectionId)Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				this.properties["ConnID"] = value;
			}
		}
		public override string CustomerID 
		{
			get
			{
				if (this.properties.Contains("CustomerID"))
				{
					return (string) this.properties["CustomerID"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["CustomerID"] = value;
			}
		}
		public override string DNIS 
		{
			get
			{
				if (this.properties.Contains("DNIS"))
				{
					return (string) this.properties["DNIS"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["DNIS"] = value;
			}
		}
		/// <summary>
		/// ErrorCode and ErrorMessage are independent entries; setting one neither sets nor clears
		/// the other.
		/// </summary>
		public override int ErrorCode 
		{
			get
			{
				if (this.properties.Contains("ErrorCode"))
				{
					return (int) this.properties["ErrorCode"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["ErrorCode"] = value;
			}
		}
		public override string ErrorMessage 
		{
			get
			{
				if (this.properties.Contains("ErrorMessage"))
				{
					return (string) this.properties["ErrorMessage"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ErrorMessage"] = value;
			}
		}
		/// <summary>
		/// Returns the stored KeyValueCollection reference itself, so a caller that changes the
		/// returned collection changes the data held by this event.
		/// </summary>
		public override KeyValueCollection Extensions 
		{
			get
			{
				// Example: for an event built by the default constructor whose parser reports
				// Extensions, the first read finds no key, calls Parse and returns the stored
				// collection. A second read finds the key and skips parsing.
				if (lazyParser.HasAttribute("Extensions") && !this.properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if (this.properties.Contains("Extensions"))
				{
					return (KeyValueCollection) this.properties["Extensions"];
				}
				else
				{
					return (KeyValueCollection)Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				this.properties["Extensions"] = value;
			}
		}
		public override int FileHandle 
		{
			get
			{
				if (this.properties.Contains("FileHandle"))
				{
					return (int) this.properties["FileHandle"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["FileHandle"] = value;
			}
		}
		/// <summary>
		/// Decoded on first read only if the parser reports it. Once the entry is present, repeated
		/// reads return the same stored object.
		/// </summary>
		public override ConnectionId FirstTransferConnID 
		{
			get
			{
				if (lazyParser.HasAttribute("FirstTransferConnID") && !this.properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				if (this.properties.Contains("FirstTransferConnID"))
				{
					return (ConnectionId) this.properties["FirstTransferConnID"];
				}
				else
				{
					return (ConnectionId)Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				this.properties["FirstTransferConnID"] = value;
			}
		}
		public override ForwardMode ForwardMode 
		{
			get
			{
				if (this.properties.Contains("ForwardMode"))
				{
					return (ForwardMode) this.properties["ForwardMode"];
				}
				else
				{
					return (ForwardMode)Commons.Protocols.Internal.NullValues.GetDefault(typeof(ForwardMode));
				}
			}
			set
			{
				this.properties["ForwardMode"] = value;
			}
		}
		public override string HomeLocation 
		{
			get
			{
				if (this.properties.Contains("HomeLocation"))
				{
					return (string) this.properties["HomeLocation"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["HomeLocation"] = value;
			}
		}
		/// <summary>
		/// LastCollectedDigit is an int, unlike the string CollectedDigits, so its stored object
		/// must be a boxed int.
		/// </summary>
		public override int LastCollectedDigit 
		{
			get
			{
				if (this.properties.Contains("LastCollectedDigit"))
				{
					return (int) this.properties["LastCollectedDigit"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["LastCollectedDigit"] = value;
			}
		}
		public override ConnectionId LastTransferConnID 
		{
			get
			{
				if (lazyParser.HasAttribute("LastTransferConnID") && !this.properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if (this.properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId) this.properties["LastTransferConnID"];
				}
				else
				{
					return (ConnectionId)Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				this.properties["LastTransferConnID"] = value;
			}
		}
		public override string Location 
		{
			get
			{
				if (this.properties.Contains("Location"))
				{
					return (string) this.properties["Location"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["Location"] = value;
			}
		}
		public override LocationInfoType LocationInfoType 
		{
			get
			{
				if (this.properties.Contains("LocationInfoType"))
				{
					return (LocationInfoType) this.properties["LocationInfoType"];
				}
				else
				{
					return (LocationInfoType)Commons.Protocols.Internal.NullValues.GetDefault(typeof(LocationInfoType));
				}
			}
			set
			{
				this.properties["LocationInfoType"] = value;
			}
		}
		public override MakeCallType MakeCallType 
		{
			get
			{
				if (this.properties.Contains("MakeCallType"))
				{
					return (MakeCallType) this.properties["MakeCallType"];
				}
				else
				{
					return (MakeCallType)Commons.Protocols.Internal.NullValues.GetDefault(typeof(MakeCallType));
				}
			}
			set
			{
				this.properties["MakeCallType"] = value;
			}
		}
		public override MonitorNextCallType MonitorNextCallType 
		{
			get
			{
				if (this.properties.Contains("MonitorNextCallType"))
				{
					return (MonitorNextCallType) this.properties["MonitorNextCallType"];
				}
				else
				{
					return (MonitorNextCallType)Commons.Protocols.Internal.NullValues.GetDefault(typeof(MonitorNextCallType));
				}
			}
			set
			{
				this.properties["MonitorNextCallType"] = value;
			}
		}
		/// <summary>
		/// Stored as a boxed long. Code that puts an int under this key through Properties fails at
		/// the unbox here, even though the number fits.
		/// </summary>
		public override long NetworkCallID 
		{
			get
			{
				if (this.properties.Contains("NetworkCallID"))
				{
					return (long) this.properties["NetworkCallID"];
				}
				else
				{
					return (long)Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
				}
			}
			set
			{
				this.properties["NetworkCallID"] = value;
			}
		}
		public override NetworkCallState NetworkCallState 
		{
			get
			{
				if (this.properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState) this.properties["NetworkCallState"];
				}
				else
				{
					return (NetworkCallState)Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkCallState));
				}
			}
			set
			{
				this.properties["NetworkCallState"] = value;
			}
		}
		public override string NetworkDestDN 
		{
			get
			{
				if (this.properties.Contains("NetworkDestDN"))
				{
					return (string) this.properties["NetworkDestDN"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["NetworkDestDN"] = value;
			}
		}
		public override NetworkDestState NetworkDestState 
		{
			get
			{
				if (this.properties.Contains("NetworkDestState"))
				{
					return (NetworkDestState) this.properties["NetworkDestState"];
				}
				else
				{
					return (NetworkDestState)Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkDestState));
				}
			}
			set
			{
				this.properties["NetworkDestState"] = value;
			}
		}
		public override int NetworkNodeID 
		{
			get
			{
				if (this.properties.Contains("NetworkNodeID"))
				{
					return (int) this.properties["NetworkNodeID"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["NetworkNodeID"] = value;
			}
		}
		public override string NetworkOrigDN 
		{
			get
			{
				if (this.properties.Contains("NetworkOrigDN"))
				{
					return (string) this.properties["NetworkOrigDN"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["NetworkOrigDN"] = value;
			}
		}
		public override NetworkPartyRole NetworkPartyRole 
		{
			get
			{
				if (this.properties.Contains("NetworkPartyRole"))
				{
					return (NetworkPartyRole) this.properties["NetworkPartyRole"];
				}
				else
				{
					return (NetworkPartyRole)Commons.Protocols.Internal.NullValues.GetDefault(typeof(NetworkPartyRole));
				}
			}
			set
			{
				this.properties["NetworkPartyRole"] = value;
			}
		}
		public override string OtherDN 
		{
			get
			{
				if (this.properties.Contains("OtherDN"))
				{
					return (string) this.properties["OtherDN"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["OtherDN"] = value;
			}
		}
		public override DNRole OtherDNRole 
		{
			get
			{
				if (this.properties.Contains("OtherDNRole"))
				{
					return (DNRole) this.properties["OtherDNRole"];
				}
				else
				{
					return (DNRole)Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				this.properties["OtherDNRole"] = value;
			}
		}
		public override string OtherQueue 
		{
			get
			{
				if (this.properties.Contains("OtherQueue"))
				{
					return (string) this.properties["OtherQueue"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["OtherQueue"] = value;
			}
		}
		public override int OtherTrunk 
		{
			get
			{
				if (this.properties.Contains("OtherTrunk"))
				{
					return (int) this.properties["OtherTrunk"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["OtherTrunk"] = value;
			}
		}
		public override string Place 
		{
			get
			{
				if (this.properties.Contains("Place"))
				{
					return (string) this.properties["Place"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["Place"] = value;
			}
		}
		/// <summary>
		/// Same lazy pattern as ConnID. A PreviousConnID passed to the full constructor, even null,
		/// stops the parser from being used for this name.
		/// </summary>
		public override ConnectionId PreviousConnID 
		{
			get
			{
				if (lazyParser.HasAttribute("PreviousConnID") && !this.properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if (this.properties.Contains("PreviousConnID"))
				{
					return (ConnectionId) this.properties["PreviousConnID"];
				}
				else
				{
					return (ConnectionId)Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				this.properties["PreviousConnID"] = value;
			}
		}
		public override int PrivateMsgID 
		{
			get
			{
				if (this.properties.Contains("PrivateMsgID"))
				{
					return (int) this.properties["PrivateMsgID"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["PrivateMsgID"] = value;
			}
		}
		public override KeyValueCollection Reasons 
		{
			get
			{
				if (lazyParser.HasAttribute("Reasons") && !this.properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				if (this.properties.Contains("Reasons"))
				{
					return (KeyValueCollection) this.properties["Reasons"];
				}
				else
				{
					// A missing Reasons collection yields the NullValues default for
					// KeyValueCollection. This getter allocates nothing and stores nothing.
					return (KeyValueCollection)Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				this.properties["Reasons"] = value;
			}
		}
		public override string RemoteDN 
		{
			get
			{
				if (this.properties.Contains("RemoteDN"))
				{
					return (string) this.properties["RemoteDN"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// RetrieveReference reads this entry and UpdateReference writes it. Since no constructor
		/// sets it, the getter returns the NullValues default for int until one of those paths,
		/// this setter or the indexer stores a value.
		/// </summary>
		public override int ReferenceID 
		{
			get
			{
				if (this.properties.Contains("ReferenceID"))
				{
					return (int) this.properties["ReferenceID"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// Typed as ServerRole, the same enum as the ServerRole property, so both entries unbox to
		/// that type even though their names differ.
		/// </summary>
		public override ServerRole RegistrationCode 
		{
			get
			{
				if (this.properties.Contains("RegistrationCode"))
				{
					return (ServerRole) this.properties["RegistrationCode"];
				}
				else
				{
					return (ServerRole)Commons.Protocols.Internal.NullValues.GetDefault(typeof(ServerRole));
				}
			}
			set
			{
				this.properties["RegistrationCode"] = value;
			}
		}
		public override RouteType RouteType 
		{
			get
			{
				if (this.properties.Contains("RouteType"))
				{
					return (RouteType) this.properties["RouteType"];
				}
				else
				{
					return (RouteType)Commons.Protocols.Internal.NullValues.GetDefault(typeof(RouteType));
				}
			}
			set
			{
				this.properties["RouteType"] = value;
			}
		}
		public override ServerRole ServerRole 
		{
			get
			{
				if (this.properties.Contains("ServerRole"))
				{
					return (ServerRole) this.properties["ServerRole"];
				}
				else
				{
					return (ServerRole)Commons.Protocols.Internal.NullValues.GetDefault(typeof(ServerRole));
				}
			}
			set
			{
				this.properties["ServerRole"] = value;
			}
		}
		public override string ServerVersion 
		{
			get
			{
				if (this.properties.Contains("ServerVersion"))
				{
					return (string) this.properties["ServerVersion"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ServerVersion"] = value;
			}
		}
		public override string ServerXCapabilities 
		{
			get
			{
				if (this.properties.Contains("ServerXCapabilities"))
				{
					return (string) this.properties["ServerXCapabilities"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ServerXCapabilities"] = value;
			}
		}
		public override int SessionID 
		{
			get
			{
				if (this.properties.Contains("SessionID"))
				{
					return (int) this.properties["SessionID"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["SessionID"] = value;
			}
		}
		public override string ThirdPartyDN 
		{
			get
			{
				if (this.properties.Contains("ThirdPartyDN"))
				{
					return (string) this.properties["ThirdPartyDN"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ThirdPartyDN"] = value;
			}
		}
		public override DNRole ThirdPartyDNRole 
		{
			get
			{
				if (this.properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole) this.properties["ThirdPartyDNRole"];
				}
				else
				{
					return (DNRole)Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				this.properties["ThirdPartyDNRole"] = value;
			}
		}
		public override string ThirdPartyQueue 
		{
			get
			{
				if (this.properties.Contains("ThirdPartyQueue"))
				{
					return (string) this.properties["ThirdPartyQueue"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ThirdPartyQueue"] = value;
			}
		}
		public override int ThirdPartyTrunk 
		{
			get
			{
				if (this.properties.Contains("ThirdPartyTrunk"))
				{
					return (int) this.properties["ThirdPartyTrunk"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["ThirdPartyTrunk"] = value;
			}
		}
		public override string ThisDN 
		{
			get
			{
				if (this.properties.Contains("ThisDN"))
				{
					return (string) this.properties["ThisDN"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ThisDN"] = value;
			}
		}
		public override DNRole ThisDNRole 
		{
			get
			{
				if (this.properties.Contains("ThisDNRole"))
				{
					return (DNRole) this.properties["ThisDNRole"];
				}
				else
				{
					return (DNRole)Commons.Protocols.Internal.NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				this.properties["ThisDNRole"] = value;
			}
		}
		public override string ThisQueue 
		{
			get
			{
				if (this.properties.Contains("ThisQueue"))
				{
					return (string) this.properties["ThisQueue"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ThisQueue"] = value;
			}
		}
		public override int ThisTrunk 
		{
			get
			{
				if (this.properties.Contains("ThisTrunk"))
				{
					return (int) this.properties["ThisTrunk"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["ThisTrunk"] = value;
			}
		}
		/// <summary>
		/// The number is returned exactly as stored; this getter converts no units and checks no
		/// range.
		/// </summary>
		public override int Timeout 
		{
			get
			{
				if (this.properties.Contains("Timeout"))
				{
					return (int) this.properties["Timeout"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["Timeout"] = value;
			}
		}
		/// <summary>
		/// Last of the connection-id properties decoded on demand, following the same
		/// parse-then-read steps as ConnID.
		/// </summary>
		public override ConnectionId TransferConnID 
		{
			get
			{
				if (lazyParser.HasAttribute("TransferConnID") && !this.properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				if (this.properties.Contains("TransferConnID"))
				{
					return (ConnectionId) this.properties["TransferConnID"];
				}
				else
				{
					return (ConnectionId)Commons.Protocols.Internal.NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				this.properties["TransferConnID"] = value;
			}
		}
		public override int TransferredNetworkCallID 
		{
			get
			{
				if (this.properties.Contains("TransferredNetworkCallID"))
				{
					return (int) this.properties["TransferredNetworkCallID"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["TransferredNetworkCallID"] = value;
			}
		}
		public override int TransferredNetworkNodeID 
		{
			get
			{
				if (this.properties.Contains("TransferredNetworkNodeID"))
				{
					return (int) this.properties["TransferredNetworkNodeID"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["TransferredNetworkNodeID"] = value;
			}
		}
		/// <summary>
		/// Reads and writes only its own key. TreatmentType is a separate plain entry and is
		/// untouched when these parameters are parsed or set.
		/// </summary>
		public override KeyValueCollection TreatmentParameters 
		{
			get
			{
				if (lazyParser.HasAttribute("TreatmentParameters") && !this.properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				if (this.properties.Contains("TreatmentParameters"))
				{
					return (KeyValueCollection) this.properties["TreatmentParameters"];
				}
				else
				{
					return (KeyValueCollection)Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				this.properties["TreatmentParameters"] = value;
			}
		}
		public override TreatmentType TreatmentType 
		{
			get
			{
				if (this.properties.Contains("TreatmentType"))
				{
					return (TreatmentType) this.properties["TreatmentType"];
				}
				else
				{
					return (TreatmentType)Commons.Protocols.Internal.NullValues.GetDefault(typeof(TreatmentType));
				}
			}
			set
			{
				this.properties["TreatmentType"] = value;
			}
		}
		/// <summary>
		/// UserData is the last lazily decoded property. After a first read has parsed it, later
		/// reads return that same stored collection.
		/// </summary>
		public override KeyValueCollection UserData 
		{
			get
			{
				if (lazyParser.HasAttribute("UserData") && !this.properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if (this.properties.Contains("UserData"))
				{
					return (KeyValueCollection) this.properties["UserData"];
				}
				else
				{
					return (KeyValueCollection)Commons.Protocols.Internal.NullValues.GetDefault(typeof(KeyValueCollection));
				}
			}
			set
			{
				this.properties["UserData"] = value;
			}
		}
		public override int UserEvent 
		{
			get
			{
				if (this.properties.Contains("UserEvent"))
				{
					return (int) this.properties["UserEvent"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["UserEvent"] = value;
			}
		}
		/// <summary>
		/// XReferenceID is a plain int entry, separate from ReferenceID. The IReferenceable methods
		/// touch only ReferenceID.
		/// </summary>
		public override int XReferenceID 
		{
			get
			{
				if (this.properties.Contains("XReferenceID"))
				{
					return (int) this.properties["XReferenceID"];
				}
				else
				{
					return (int)Commons.Protocols.Internal.NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["XReferenceID"] = value;
			}
		}
		/// <summary>
		/// Call Uuid
		/// </summary>
		public override string CallUuid 
		{
			get
			{
				if (this.properties.Contains("CallUuid"))
				{
					return (string) this.properties["CallUuid"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["CallUuid"] = value;
			}
		}
		/// <summary>
		/// New Call Uuid
		/// </summary>
		public override string NewCallUuid 
		{
			get
			{
				if (this.properties.Contains("NewCallUuid"))
				{
					return (string) this.properties["NewCallUuid"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["NewCallUuid"] = value;
			}
		}
		/// <summary>
		/// Original Call Uuid
		/// </summary>
		public override string OriginalCallUuid 
		{
			get
			{
				if (this.properties.Contains("OriginalCallUuid"))
				{
					return (string) this.properties["OriginalCallUuid"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["OriginalCallUuid"] = value;
			}
		}
		/// <summary>
		/// Party Uuid
		/// </summary>
		public override string PartyUuid 
		{
			get
			{
				if (this.properties.Contains("PartyUuid"))
				{
					return (string) this.properties["PartyUuid"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["PartyUuid"] = value;
			}
		}
		/// <summary>
		/// Reference Call Uuid
		/// </summary>
		public override string RefCallUuid 
		{
			get
			{
				if (this.properties.Contains("RefCallUuid"))
				{
					return (string) this.properties["RefCallUuid"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["RefCallUuid"] = value;
			}
		}
		/// <summary>
		/// Message reliability
		/// </summary>
		public override Reliability Reliability 
		{
			get
			{
				if (this.properties.Contains("Reliability"))
				{
					return (Reliability) this.properties["Reliability"];
				}
				else
				{
					return (Reliability)Commons.Protocols.Internal.NullValues.GetDefault(typeof(Reliability));
				}
			}
			set
			{
				this.properties["Reliability"] = value;
			}
		}
		public override long ServerStartTime 
		{
			get
			{
				if (this.properties.Contains("ServerStartTime"))
				{
					return (long) this.properties["ServerStartTime"];
				}
				else
				{
					return (long)Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
				}
			}
			set
			{
				this.properties["ServerStartTime"] = value;
			}
		}
		/// <summary>
		/// Like ServerStartTime, a long plain entry. The getter returns only what a constructor, a
		/// setter, the indexer or a direct write to Properties has put in the dictionary.
		/// </summary>
		public override long EventSequenceNumber 
		{
			get
			{
				if (this.properties.Contains("EventSequenceNumber"))
				{
					return (long) this.properties["EventSequenceNumber"];
				}
				else
				{
					return (long)Commons.Protocols.Internal.NullValues.GetDefault(typeof(long));
				}
			}
			set
			{
				this.properties["EventSequenceNumber"] = value;
			}
		}
		public override MediaType MediaType 
		{
			get
			{
				if (this.properties.Contains("MediaType"))
				{
					return (MediaType) this.properties["MediaType"];
				}
				else
				{
					return (MediaType)Commons.Protocols.Internal.NullValues.GetDefault(typeof(MediaType));
				}
			}
			set
			{
				this.properties["MediaType"] = value;
			}
		}
		public override CallType LocalCallType 
		{
			get
			{
				if (this.properties.Contains("LocalCallType"))
				{
					return (CallType) this.properties["LocalCallType"];
				}
				else
				{
					return (CallType)Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				this.properties["LocalCallType"] = value;
			}
		}
		public override CallType PropagatedCallType 
		{
			get
			{
				if (this.properties.Contains("PropagatedCallType"))
				{
					return (CallType) this.properties["PropagatedCallType"];
				}
				else
				{
					return (CallType)Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				this.properties["PropagatedCallType"] = value;
			}
		}
		public override string SubscriptionID 
		{
			get
			{
				if (this.properties.Contains("SubscriptionID"))
				{
					return (string) this.properties["SubscriptionID"];
				}
				else
				{
					return (string)Commons.Protocols.Internal.NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["SubscriptionID"] = value;
			}
		}
		/// <summary>
		/// CallHistory can be stored by the full constructor or this setter, since the indexer
		/// setter has no branch for it. The indexer getter still reads it.
		/// </summary>
		public override CallHistoryInfo CallHistory 
		{
			get
			{
				if (this.properties.Contains("CallHistory"))
				{
					return (CallHistoryInfo) this.properties["CallHistory"];
				}
				else
				{
					return (CallHistoryInfo)Commons.Protocols.Internal.NullValues.GetDefault(typeof(CallHistoryInfo));
				}
			}
			set
			{
				this.properties["CallHistory"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the Time property.
		/// </summary>
		public override TimeStamp Time 
		{
			// Returns the timestamp given to the full or the TimeStamp-only constructor, or set
			// later. If none was set, it returns the NullValues default.
			get
			{
				if (this.properties.Contains("Time"))
				{
					return (TimeStamp) this.properties["Time"];
				}
				else
				{
					return (TimeStamp)Commons.Protocols.Internal.NullValues.GetDefault(typeof(TimeStamp));
				}
			}
			set
			{
				this.properties["Time"] = value;
			}
		}
		#endregion
		#region Indexers
		/// <summary>
		/// Returns the live dictionary, not a copy. Writes through it bypass the casts in the
		/// indexer setter and can store values the typed getters cannot unbox.
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return this.properties;
			}
		}
		/// <summary>
		/// Returns the static table shared by all instances; reading it from any event gives the
		/// same object.
		/// </summary>
		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		 
		/// <summary>
		/// Explicit interface implementation. Reading goes through base.Endpoint, while writing
		/// assigns the inherited end_point field directly.
		/// </summary>
		Commons.Protocols.Endpoint Commons.Protocols.IEndpointSupport.Endpoint
		{
			get { return base.Endpoint;				}
			// The field is assigned without any check, so null is accepted.
			set { 	end_point = value; 				}
		}

		/// <summary>
		/// Assigns the inherited protocolDescr field; no check is made, so null is accepted.
		/// </summary>
		public void SetProtocolDescription(Commons.Protocols.ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>
		/// Stores the id in the inherited protId field with no range check.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		/// <summary>
		/// Returns the packagers field as is; nothing in this class fills it, so the result is
		/// null.
		/// </summary>
		public IList CustomPackagers
		{
			get { return packagers; }
		}

		#region IReferenceable override
		/// <summary>
		/// Boxes ReferenceID only when its key exists, so callers can tell an unset reference
		/// (null) from a stored zero.
		/// </summary>
		public object RetrieveReference()
		{
			// Checks the dictionary directly rather than the Contains override, so the lazy parser
			// is not considered for ReferenceID.
			if(!properties.Contains( "ReferenceID" ))
			{
				return null;
			}else{
				// Goes through the typed getter, so the returned object is a new box holding the
				// stored int.
				return ReferenceID;
			}			
		}
		
		/// <summary>
		/// A null reference is ignored and leaves any existing ReferenceID in place. Any other
		/// value is unboxed to int, so passing a boxed long or a string throws
		/// InvalidCastException.
		/// </summary>
		public void UpdateReference( object reference )
		{
			// Example: UpdateReference(42) stores 42, and RetrieveReference then returns 42 boxed;
			// UpdateReference(null) changes nothing.
			if( reference != null )
				ReferenceID = (int)reference;
			return;
		}		
		#endregion

		
		/// <summary>
		/// Name-based access to the same dictionary entries the typed properties use. The getter
		/// and setter differ from them in how they treat missing and unknown names.
		/// </summary>
		public override Object this[string name]
		{
			get
			{
				// A stored entry is returned first, even when it is null, so a name already set is
				// never parsed again.
				if(properties.Contains(name))
				{
					return properties[name];
				}
				else if (lazyParser.HasAttribute(name))
				{
					// The parser is asked to fill the entry, and the next line reads the result
					// back.
					lazyParser.Parse(name);
				}
				// HybridDictionary returns null for a missing key. An unknown name, or one the
				// parser did not fill, therefore yields null here, not the NullValues default the
				// typed getters use.
				return properties[name];
			}
			// A chain of case-sensitive, culture-aware comparisons; the first match casts value to
			// that attribute's type and stores it. A mismatched type throws InvalidCastException,
			// and null for a value-typed name throws NullReferenceException. A name with no
			// branch, such as Time, CallHistory or a wrong-case spelling, stores nothing and
			// raises no error.
			set
			{
				// Example: this["AccessNumber"] = "123" matches here and stores the string, while
				// this["accessnumber"] matches no branch and is dropped.
				if (String.Compare(name, "AccessNumber" , false) == 0)
				{
					// String casts accept null, so this branch can store a null entry, after which
					// AccessNumber returns null instead of the default.
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "AddressInfoStatus" , false) == 0)
				{
					// For int attributes the object must already be a boxed int; a boxed long such
					// as 5L fails the unbox even though 5 fits.
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "AddressInfoType" , false) == 0)
				{
					properties[name] = (AddressInfoType)value ;
					return;
				}
				if (String.Compare(name, "AddressType" , false) == 0)
				{
					properties[name] = (AddressType)value ;
					return;
				}
				if (String.Compare(name, "AgentID" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "AgentWorkMode" , false) == 0)
				{
					properties[name] = (AgentWorkMode)value ;
					return;
				}
				if (String.Compare(name, "ANI" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "ApplicationName" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "CallID" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "CallInfoType" , false) == 0)
				{
					properties[name] = (CallInfoType)value ;
					return;
				}
				if (String.Compare(name, "CallState" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "CallType" , false) == 0)
				{
					properties[name] = (CallType)value ;
					return;
				}
				if (String.Compare(name, "Capabilities" , false) == 0)
				{
					// Setting Capabilities by name also creates the key, so the lazy parser is no
					// longer consulted for it, just as with the typed setter.
					properties[name] = (EventMask)value ;
					return;
				}
				if (String.Compare(name, "Cause" , false) == 0)
				{
					properties[name] = (Cause)value ;
					return;
				}
				if (String.Compare(name, "ClientID" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "CollectedDigits" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "ConnID" , false) == 0)
				{
					properties[name] = (ConnectionId)value ;
					return;
				}
				if (String.Compare(name, "CustomerID" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "DNIS" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "ErrorCode" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "ErrorMessage" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "Extensions" , false) == 0)
				{
					// The collection reference is stored as given, so the caller and this event
					// share one KeyValueCollection.
					properties[name] = (KeyValueCollection )value ;
					return;
				}
				if (String.Compare(name, "FileHandle" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "FirstTransferConnID" , false) == 0)
				{
					properties[name] = (ConnectionId)value ;
					return;
				}
				if (String.Compare(name, "ForwardMode" , false) == 0)
				{
					properties[name] = (ForwardMode)value ;
					return;
				}
				if (String.Compare(name, "HomeLocation" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "LastCollectedDigit" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "LastTransferConnID" , false) == 0)
				{
					properties[name] = (ConnectionId)value ;
					return;
				}
				if (String.Compare(name, "Location" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "LocationInfoType" , false) == 0)
				{
					properties[name] = (LocationInfoType)value ;
					return;
				}
				if (String.Compare(name, "MakeCallType" , false) == 0)
				{
					properties[name] = (MakeCallType)value ;
					return;
				}
				if (String.Compare(name, "MonitorNextCallType" , false) == 0)
				{
					properties[name] = (MonitorNextCallType)value ;
					return;
				}
				if (String.Compare(name, "NetworkCallID" , false) == 0)
				{
					// NetworkCallID requires a boxed long; an int such as 7 passed here throws,
					// the reverse of the int branches.
					properties[name] = (long)value ;
					return;
				}
				if (String.Compare(name, "NetworkCallState" , false) == 0)
				{
					properties[name] = (NetworkCallState)value ;
					return;
				}
				if (String.Compare(name, "NetworkDestDN" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "NetworkDestState" , false) == 0)
				{
					properties[name] = (NetworkDestState)value ;
					return;
				}
				if (String.Compare(name, "NetworkNodeID" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "NetworkOrigDN" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "NetworkPartyRole" , false) == 0)
				{
					properties[name] = (NetworkPartyRole)value ;
					return;
				}
				if (String.Compare(name, "OtherDN" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "OtherDNRole" , false) == 0)
				{
					properties[name] = (DNRole)value ;
					return;
				}
				if (String.Compare(name, "OtherQueue" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "OtherTrunk" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "Place" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "PreviousConnID" , false) == 0)
				{
					properties[name] = (ConnectionId)value ;
					return;
				}
				if (String.Compare(name, "PrivateMsgID" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "Reasons" , false) == 0)
				{
					properties[name] = (KeyValueCollection )value ;
					return;
				}
				if (String.Compare(name, "RemoteDN" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				// Setting ReferenceID by name is another way for RetrieveReference to start
				// returning a value.
				if (String.Compare(name, "ReferenceID" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "RegistrationCode" , false) == 0)
				{
					properties[name] = (ServerRole)value ;
					return;
				}
				if (String.Compare(name, "RouteType" , false) == 0)
				{
					properties[name] = (RouteType)value ;
					return;
				}
				if (String.Compare(name, "ServerRole" , false) == 0)
				{
					properties[name] = (ServerRole)value ;
					return;
				}
				if (String.Compare(name, "ServerVersion" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "ServerXCapabilities" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "SessionID" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "ThirdPartyDN" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "ThirdPartyDNRole" , false) == 0)
				{
					properties[name] = (DNRole)value ;
					return;
				}
				if (String.Compare(name, "ThirdPartyQueue" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "ThirdPartyTrunk" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "ThisDN" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "ThisDNRole" , false) == 0)
				{
					properties[name] = (DNRole)value ;
					return;
				}
				if (String.Compare(name, "ThisQueue" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "ThisTrunk" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "Timeout" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "TransferConnID" , false) == 0)
				{
					properties[name] = (ConnectionId)value ;
					return;
				}
				if (String.Compare(name, "TransferredNetworkCallID" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "TransferredNetworkNodeID" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "TreatmentParameters" , false) == 0)
				{
					properties[name] = (KeyValueCollection )value ;
					return;
				}
				if (String.Compare(name, "TreatmentType" , false) == 0)
				{
					properties[name] = (TreatmentType)value ;
					return;
				}
				if (String.Compare(name, "UserData" , false) == 0)
				{
					properties[name] = (KeyValueCollection )value ;
					return;
				}
				if (String.Compare(name, "UserEvent" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "XReferenceID" , false) == 0)
				{
					properties[name] = (int)value ;
					return;
				}
				if (String.Compare(name, "CallUuid" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "NewCallUuid" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "OriginalCallUuid" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "PartyUuid" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "RefCallUuid" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
				if (String.Compare(name, "Reliability" , false) == 0)
				{
					properties[name] = (Reliability)value ;
					return;
				}
				if (String.Compare(name, "ServerStartTime" , false) == 0)
				{
					properties[name] = (long)value ;
					return;
				}
				if (String.Compare(name, "EventSequenceNumber" , false) == 0)
				{
					properties[name] = (long)value ;
					return;
				}
				if (String.Compare(name, "MediaType" , false) == 0)
				{
					properties[name] = (MediaType)value ;
					return;
				}
				if (String.Compare(name, "LocalCallType" , false) == 0)
				{
					properties[name] = (CallType)value ;
					return;
				}
				if (String.Compare(name, "PropagatedCallType" , false) == 0)
				{
					properties[name] = (CallType)value ;
					return;
				}
				// SubscriptionID is the last branch; a name that gets past it leaves the setter
				// without storing anything.
				if (String.Compare(name, "SubscriptionID" , false) == 0)
				{
					properties[name] = (string)value ;
					return;
				}
			}
		}
		#endregion
		/// <summary>
		/// True when the name is stored, even as null, or when the parser reports the attribute. A
		/// true result therefore promises neither a non-null value nor that parsing has happened.
		/// </summary>
		public override bool Contains(string name)
		{
 			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		/// <summary>
		/// Formatting is left entirely to ToStringHelper, which receives this instance and both
		/// flags unchanged.
		/// </summary>
		public override string ToString( bool hide, bool truncate )
		{
			return Commons.Protocols.Internal.ToStringHelper.ToString( this, hide, truncate );
		}
	}
}
