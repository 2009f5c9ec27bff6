using System;
using System.Collections;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// The EventDNDOff event is distributed to those clients that monitor the specified
	/// extension when the Do Not Disturb feature is disabled.
	/// </summary>
	[Serializable]
	internal sealed class EventDNDOffData : EventDNDOff, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Public properties

		#region IDataSupport
		/// <summary>
		/// Shared per type, not per instance. It is filled once in the static constructor and
		/// exposed read-only through AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Readonly, so the parser bound in the constructor stays with this instance for its
		/// lifetime.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		#endregion

		/// <summary>
		/// Delegates to the T-Server enum table so that values such as Cause or CallType can be
		/// shown by name. The enum type and its numeric value must be passed together.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		#endregion

		/// <summary>
		///	Properties collection.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		#region Constructors

		/// <summary>
		/// Every instance gets its own lazy parser bound to this object, so decoded values end up
		/// in this instance's dictionary. All other constructors chain here so the parser is never
		/// null when a getter runs.
		/// </summary>
		public EventDNDOffData()
		{
			// The parser receives this instance, which is how Parse can write into the properties
			// dictionary that the getters read.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores every argument under its attribute name, including defaults and nulls. Afterwards
		/// Contains is true for all these names, and the lazy parser is never consulted for them. A
		/// null collection passed here stays null, and the wire value is not decoded in its place.
		/// </summary>
		public EventDNDOffData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time) 
			: this()
		{
			// Keys must match the names used in attrsInfo and in the indexer. A misspelt key would
			// be stored but never found by the typed property.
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
			properties["Time"] = time;
		 
		}

		/// <summary>
		/// Builds the shared table describing every attribute this event can carry, keyed by the
		/// same names used in the properties dictionary and the indexer. It runs once per AppDomain
		/// before first use, and all instances share it. Each entry gives the .NET type, the wire
		/// attribute name and a numeric id as a string. The key, the property name and the indexer
		/// branch must stay spelled alike, or lookups by name miss.
		/// </summary>
		static EventDNDOffData()
		{
			// A plain Hashtable is enough here because it is filled only in this static
			// constructor and read afterwards.
			attrsInfo = new Hashtable();
			attrsInfo["AccessNumber"] = new AttributeInfo(typeof(System.String), "AttributeAccessNumber", "90", false, false, true, false);
			attrsInfo["AddressInfoStatus"] = new AttributeInfo(typeof(System.Int32), "AttributeAddressInfoStatus", "57", false, false, true, false);
			attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
			attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
			attrsInfo["AgentID"] = new AttributeInfo(typeof(System.String), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["AgentWorkMode"] = new AttributeInfo(typeof(AgentWorkMode), "AttributeAgentWorkMode", "16", false, false, true, false);
			attrsInfo["ANI"] = new AttributeInfo(typeof(System.String), "AttributeANI", "19", false, false, true, false);
			attrsInfo["ApplicationName"] = new AttributeInfo(typeof(System.String), "AttributeApplicationName", "64", false, false, true, false);
			attrsInfo["CallID"] = new AttributeInfo(typeof(System.Int32), "AttributeCallID", "3", false, false, true, false);
			attrsInfo["CallInfoType"] = new AttributeInfo(typeof(CallInfoType), "AttributeCallInfoType", "74", false, false, true, false);
			attrsInfo["CallState"] = new AttributeInfo(typeof(System.Int32), "AttributeCallState", "13", false, false, true, false);
			attrsInfo["CallType"] = new AttributeInfo(typeof(CallType), "AttributeCallType", "54", false, false, true, false);
			// CodecAttributeInfo entries name the codec that decodes the attribute. These are
			// exactly the attributes whose getters consult the lazy parser: Capabilities, the six
			// ConnectionId attributes and the four key-value collections.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(System.Int32), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(System.String), "AttributeCollectedDigits", "43", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(System.String), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(System.String), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(System.Int32), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(System.String), "AttributeErrorMessage", "1", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(System.Int32), "AttributeFileHandle", "34", false, false, true, false);
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false);
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false);
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(System.String), "AttributeHomeLocation", "75", false, false, true, false);
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(System.Int32), "AttributeLastCollectedDigit", "44", false, false, true, false);
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo(typeof(System.String), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["LocationInfoType"] = new AttributeInfo(typeof(LocationInfoType), "AttributeLocationInfoType", "98", false, false, true, false);
			attrsInfo["MakeCallType"] = new AttributeInfo(typeof(MakeCallType), "AttributeMakeCallType", "73", false, false, true, false);
			attrsInfo["MonitorNextCallType"] = new AttributeInfo(typeof(MonitorNextCallType), "AttributeMonitorNextCallType", "101", false, false, true, false);
			attrsInfo["NetworkCallID"] = new AttributeInfo(typeof(System.Int64), "AttributeNetworkCallID", "5", false, false, true, false);
			attrsInfo["NetworkCallState"] = new AttributeInfo(typeof(NetworkCallState), "AttributeNetworkCallState", "136", false, false, true, false);
			attrsInfo["NetworkDestDN"] = new AttributeInfo(typeof(System.String), "AttributeNetworkDestDN", "140", false, false, true, false);
			attrsInfo["NetworkDestState"] = new AttributeInfo(typeof(NetworkDestState), "AttributeNetworkDestState", "137", false, false, true, false);
			attrsInfo["NetworkNodeID"] = new AttributeInfo(typeof(System.Int32), "AttributeNetworkNodeID", "6", false, false, true, false);
			attrsInfo["NetworkOrigDN"] = new AttributeInfo(typeof(System.String), "AttributeNetworkOrigDN", "139", false, false, true, false);
			attrsInfo["NetworkPartyRole"] = new AttributeInfo(typeof(NetworkPartyRole), "AttributeNetworkPartyRole", "138", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(System.String), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["OtherDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeOtherDNRole", "27", false, false, true, false);
			attrsInfo["OtherQueue"] = new AttributeInfo(typeof(System.String), "AttributeOtherQueue", "25", false, false, true, false);
			attrsInfo["OtherTrunk"] = new AttributeInfo(typeof(System.Int32), "AttributeOtherTrunk", "26", false, false, true, false);
			attrsInfo["Place"] = new AttributeInfo(typeof(System.String), "AttributePlace", "92", false, false, true, false);
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false);
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(System.Int32), "AttributePrivateMsgID", "105", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(System.String), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID is described here like the other wire attributes. This is the key read
			// by RetrieveReference and written by UpdateReference.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["RegistrationCode"] = new AttributeInfo(typeof(ServerRole), "AttributeRegistrationCode", "95", false, false, true, false);
			attrsInfo["RouteType"] = new AttributeInfo(typeof(RouteType), "AttributeRouteType", "60", false, false, true, false);
			attrsInfo["ServerRole"] = new AttributeInfo(typeof(ServerRole), "AttributeServerRole", "62", false, false, true, false);
			attrsInfo["ServerVersion"] = new AttributeInfo(typeof(System.String), "AttributeServerVersion", "61", false, false, true, false);
			attrsInfo["ServerXCapabilities"] = new AttributeInfo(typeof(System.String), "AttributeServerXCapabilities", "135", false, false, true, false);
			attrsInfo["SessionID"] = new AttributeInfo(typeof(System.Int32), "AttributeSessionID", "108", false, false, true, false);
			attrsInfo["ThirdPartyDN"] = new AttributeInfo(typeof(System.String), "AttributeThirdPartyDN", "28", false, false, true, false);
			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThirdPartyDNRole", "31", false, false, true, false);
			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(typeof(System.String), "AttributeThirdPartyQueue", "29", false, false, true, false);
			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(typeof(System.Int32), "AttributeThirdPartyTrunk", "30", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ThisDNRole"] = new AttributeInfo(typeof(DNRole), "AttributeThisDNRole", "23", false, false, true, false);
			attrsInfo["ThisQueue"] = new AttributeInfo(typeof(System.String), "AttributeThisQueue", "21", false, false, true, false);
			attrsInfo["ThisTrunk"] = new AttributeInfo(typeof(System.Int32), "AttributeThisTrunk", "22", false, false, true, false);
			attrsInfo["Timeout"] = new AttributeInfo(typeof(System.Int32), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false);
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(System.Int32), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["UserEvent"] = new AttributeInfo(typeof(System.Int32), "AttributeUserEvent", "58", false, false, true, false);
			attrsInfo["XReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeXReferenceID", "91", false, false, true, false);
			attrsInfo["CallUuid"] = new AttributeInfo(typeof(System.String), "AttributeCallUuid", "141", false, false, true, false);
			attrsInfo["NewCallUuid"] = new AttributeInfo(typeof(System.String), "AttributeNewCallUuid", "142", false, false, true, false);
			attrsInfo["OriginalCallUuid"] = new AttributeInfo(typeof(System.String), "AttributeOriginalCallUuid", "143", false, false, true, false);
			attrsInfo["PartyUuid"] = new AttributeInfo(typeof(System.String), "AttributePartyUuid", "145", false, false, true, false);
			attrsInfo["RefCallUuid"] = new AttributeInfo(typeof(System.String), "AttributeRefCallUuid", "144", false, false, true, false);
			attrsInfo["Reliability"] = new AttributeInfo(typeof(Reliability), "AttributeReliability", "119", false, false, true, false);
			attrsInfo["ServerStartTime"] = new AttributeInfo(typeof(System.Int64), "AttributeServerStartTime", "147", false, false, true, false);
			attrsInfo["EventSequenceNumber"] = new AttributeInfo(typeof(System.Int64), "AttributeEventSequenceNumber", "148", false, false, true, false);
			attrsInfo["MediaType"] = new AttributeInfo(typeof(MediaType), "AttributeMediaType", "97", false, false, true, false);
			attrsInfo["LocalCallType"] = new AttributeInfo(typeof(CallType), "AttributeLocalCallType", "151", false, false, true, false);
			attrsInfo["PropagatedCallType"] = new AttributeInfo(typeof(CallType), "AttributePropagatedCallType", "152", false, false, true, false);
			attrsInfo["SubscriptionID"] = new AttributeInfo(typeof(System.String), "AttributeSubscriptionID", "150", false, false, true, false);
			// CallHistory and Time carry no wire id string and use a shorter constructor with
			// different flags from the wire attributes above. They are registered by name only.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);

		}

		/// <summary>
		/// Sets only the timestamp. Every other property reads as its NullValues default, or is
		/// decoded lazily, until it is set.
		/// </summary>
		public EventDNDOffData(TimeStamp time) 
			: this()
		{
			// Only "Time" is stored. Contains reports every other attribute as present only if the
			// lazy parser holds it.
			properties["Time"] = time;
		 
		}
		#endregion

		/// <summary>
		/// Reads or writes a string parameter that encodes destination for the
		/// remote-to-local routing type.
		/// </summary>
		public override System.String AccessNumber
		{
			get 
			{
				// Every plain getter follows this shape: the stored value if the key exists,
				// otherwise NullValues' default for the declared type. A missing string and a
				// stored null therefore look alike to callers. Use Contains to tell them apart.
				return properties.Contains("AccessNumber") ?
					(System.String)properties["AccessNumber"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["AccessNumber"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that contains status of information about
		/// the party that first went off hold in the connection.
		/// </summary>
		public override System.Int32 AddressInfoStatus
		{
			get 
			{
				// For value types, a stored entry must be a boxed Int32 exactly. The typed setter
				// guarantees this, but a value placed straight into Properties with another
				// numeric type would make this cast throw.
				return properties.Contains("AddressInfoStatus") ?
					(System.Int32)properties["AddressInfoStatus"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["AddressInfoStatus"] = value; }
		}

		/// <summary>
		/// Reads or writes an AddressInfoType parameter that identifies the type of information
		/// reported by the first party to go off hold in the connection.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			get 
			{
				return properties.Contains("AddressInfoType") ?
					(AddressInfoType)properties["AddressInfoType"] :
					(AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType)); 
			}
			set { properties["AddressInfoType"] = value; }
		}

		/// <summary>
		/// Reads or writes an AddressType type parameter that identifies the type of address
		/// notified by the server for the associated agent.
		/// </summary>
		public override AddressType AddressType
		{
			get 
			{
				return properties.Contains("AddressType") ?
					(AddressType)properties["AddressType"] :
					(AddressType)NullValues.GetDefault(typeof(AddressType)); 
			}
			set { properties["AddressType"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that contains the Agent ID of the associated
		/// party.
		/// </summary>
		public override System.String AgentID
		{
			get 
			{
				return properties.Contains("AgentID") ?
					(System.String)properties["AgentID"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["AgentID"] = value; }
		}

		/// <summary>
		/// Reads or writes an AgentWorkMode type parameter that identifies the mode of the agent's
		/// work. This parameter is not used for Universal Routing.
		/// </summary>
		public override AgentWorkMode AgentWorkMode
		{
			get 
			{
				return properties.Contains("AgentWorkMode") ?
					(AgentWorkMode)properties["AgentWorkMode"] :
					(AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode)); 
			}
			set { properties["AgentWorkMode"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that contains Automatic Number Identification
		/// (ANI) information, which is used mostly in Release 7.1 telephony networks for
		/// routing interactions that do not include a DNIS.
		/// </summary>
		public override System.String ANI
		{
			get 
			{
				return properties.Contains("ANI") ?
					(System.String)properties["ANI"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["ANI"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that identifies the application type.
		/// </summary>
		public override System.String ApplicationName
		{
			get 
			{
				return properties.Contains("ApplicationName") ?
					(System.String)properties["ApplicationName"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["ApplicationName"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that provides the T-Server-assigned
		/// reference ID of the call.
		/// </summary>
		public override System.Int32 CallID
		{
			get 
			{
				return properties.Contains("CallID") ?
					(System.Int32)properties["CallID"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["CallID"] = value; }
		}

		/// <summary>
		/// Reads or writes a CallInfoType parameter that identifies the type of information
		/// that is being updated.
		/// </summary>
		public override CallInfoType CallInfoType
		{
			get 
			{
				return properties.Contains("CallInfoType") ?
					(CallInfoType)properties["CallInfoType"] :
					(CallInfoType)NullValues.GetDefault(typeof(CallInfoType)); 
			}
			set { properties["CallInfoType"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that indicates the state of the call.
		/// </summary>
		public override System.Int32 CallState
		{
			get 
			{
				return properties.Contains("CallState") ?
					(System.Int32)properties["CallState"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["CallState"] = value; }
		}

		/// <summary>
		/// Reads or writes a CallType type parameter that identifies the type of the call.
		/// </summary>
		public override CallType CallType
		{
			get 
			{
				return properties.Contains("CallType") ?
					(CallType)properties["CallType"] :
					(CallType)NullValues.GetDefault(typeof(CallType)); 
			}
			set { properties["CallType"] = value; }
		}

		/// <summary>
		/// Reads or writes an EventMask parameter whose bit mask identifies the events
		/// that T-Server generates.
		/// </summary>
		public override EventMask Capabilities
		{
			get 
			{
				// Lazy decoding: the attribute is parsed only when the wire data holds it and no
				// value has been stored yet. A locally set value is never overwritten by the
				// encoded one. Only attributes registered with a CodecAttributeInfo use this
				// check, and plain attributes are read straight from the dictionary.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					// Parse is expected to add the decoded value to the properties dictionary. The
					// return below relies on that and falls back to the type default when nothing
					// is added.
					lazyParser.Parse("Capabilities");
				}
				// When the attribute is absent both locally and on the wire, this returns
				// NullValues' default for EventMask instead of throwing.
				return properties.Contains("Capabilities") ?
					(EventMask)properties["Capabilities"] :
					(EventMask)NullValues.GetDefault(typeof(EventMask)); 
			}
			set { properties["Capabilities"] = value; }
		}

		/// <summary>
		/// Reads or writes a Cause parameter that identifies the reason for a call's state change,
		/// especially if the state change has failed.
		/// </summary>
		public override Cause Cause
		{
			get 
			{
				return properties.Contains("Cause") ?
					(Cause)properties["Cause"] :
					(Cause)NullValues.GetDefault(typeof(Cause)); 
			}
			set { properties["Cause"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that describes the client ID associated
		/// with the request.
		/// </summary>
		public override System.Int32 ClientID
		{
			get 
			{
				return properties.Contains("ClientID") ?
					(System.Int32)properties["ClientID"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["ClientID"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that identifies the collected digits sent by
		/// the software.
		/// </summary>
		public override System.String CollectedDigits
		{
			get 
			{
				return properties.Contains("CollectedDigits") ?
					(System.String)properties["CollectedDigits"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["CollectedDigits"] = value; }
		}

		/// <summary>
		/// Reads or writes a ConnectionId parameter that indicates the connection ID for
		/// the call that is assigned by T-Server.
		/// </summary>
		public override ConnectionId ConnID
		{
			get 
			{
				// Same lazy pattern as Capabilities. ConnID is one of the ConnectionId attributes
				// decoded through ConnectionIdCodec, so it is decoded only on first read.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				return properties.Contains("ConnID") ?
					(ConnectionId)properties["ConnID"] :
					(ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			}
			set { properties["ConnID"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that identifies the customer associated with
		/// the routed interaction.
		/// </summary>
		public override System.String CustomerID
		{
			get 
			{
				return properties.Contains("CustomerID") ?
					(System.String)properties["CustomerID"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["CustomerID"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that provides either the dialed number (DNIS)
		/// of inbound calls or a requested number when there is no inbound call.
		/// </summary>
		public override System.String DNIS
		{
			get 
			{
				return properties.Contains("DNIS") ?
					(System.String)properties["DNIS"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["DNIS"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that provides the error code in the case
		/// of a negative response.
		/// </summary>
		public override System.Int32 ErrorCode
		{
			get 
			{
				return properties.Contains("ErrorCode") ?
					(System.Int32)properties["ErrorCode"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["ErrorCode"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that provides the text of the error message
		/// in the case of a negative response.
		/// </summary>
		public override System.String ErrorMessage
		{
			get 
			{
				return properties.Contains("ErrorMessage") ?
					(System.String)properties["ErrorMessage"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["ErrorMessage"] = value; }
		}

		/// <summary>
		/// Reads or writes a KeyValueCollection of extensions, or attributes extracted
		/// from UserData for faster access (depending on T-Server configuration). This
		/// is a list of key-value pairs whose keys are extension keys, and whose values
		/// are the associated values for those keys. 
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{
			get 
			{
				// Same lazy pattern. Extensions is decoded with KeyValueCodec on first read. Once
				// stored, later reads return the same collection instance, so changes made to it
				// by a caller persist in this event.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				return properties.Contains("Extensions") ?
					(Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extensions"] :
					(Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)); 
			}
			set { properties["Extensions"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that identifies the thread file handle.
		/// </summary>
		public override System.Int32 FileHandle
		{
			get 
			{
				return properties.Contains("FileHandle") ?
					(System.Int32)properties["FileHandle"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["FileHandle"] = value; }
		}

		/// <summary>
		/// Reads or writes a ConnectionId parameter that identifies the connection that T-Server
		/// assigned at the start of the transfer to the party that initialized the transfer.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get 
			{
				// Same lazy pattern for a ConnectionId attribute decoded with ConnectionIdCodec.
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				return properties.Contains("FirstTransferConnID") ?
					(ConnectionId)properties["FirstTransferConnID"] :
					(ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			}
			set { properties["FirstTransferConnID"] = value; }
		}

		/// <summary>
		/// Reads or writes a ForwardMode parameter that indicates the mode of the forwarded
		/// call.
		/// </summary>
		public override ForwardMode ForwardMode
		{
			get 
			{
				return properties.Contains("ForwardMode") ?
					(ForwardMode)properties["ForwardMode"] :
					(ForwardMode)NullValues.GetDefault(typeof(ForwardMode)); 
			}
			set { properties["ForwardMode"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter whose value can be statically defined per
		/// DN in a Tserver section. T-Server passes this parameter to the Stat Server
		/// in all requests.
		/// </summary>
		public override System.String HomeLocation
		{
			get 
			{
				return properties.Contains("HomeLocation") ?
					(System.String)properties["HomeLocation"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["HomeLocation"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that identifies the last collected digit.
		/// </summary>
		public override System.Int32 LastCollectedDigit
		{
			get 
			{
				return properties.Contains("LastCollectedDigit") ?
					(System.Int32)properties["LastCollectedDigit"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["LastCollectedDigit"] = value; }
		}

		/// <summary>
		/// Reads or writes a ConnectionId parameter that identifies the connection that T-Server
		/// assigned to the routed interaction (or updated) as part of a routed transfer.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get 
			{
				// Same lazy pattern for a ConnectionId attribute decoded with ConnectionIdCodec.
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				return properties.Contains("LastTransferConnID") ?
					(ConnectionId)properties["LastTransferConnID"] :
					(ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			}
			set { properties["LastTransferConnID"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter whose value can be statically defined per
		/// DN in the Tserver section. T-Server passes this parameter to the Stat Server
		/// in all requests.
		/// </summary>
		public override System.String Location
		{
			get 
			{
				return properties.Contains("Location") ?
					(System.String)properties["Location"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["Location"] = value; }
		}

		/// <summary>
		/// Reads or writes a LocationInfoType parameter that provides information according
		/// to which the server must try to connect the party. T-Server sends this attribute
		/// only if the InfoType field in the LocationInfoType attribute contains a value.
		/// </summary>
		public override LocationInfoType LocationInfoType
		{
			get 
			{
				return properties.Contains("LocationInfoType") ?
					(LocationInfoType)properties["LocationInfoType"] :
					(LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType)); 
			}
			set { properties["LocationInfoType"] = value; }
		}

		/// <summary>
		/// Reads or writes a MakeCallType parameter that indicates the type of a call request.
		/// </summary>
		public override MakeCallType MakeCallType
		{
			get 
			{
				return properties.Contains("MakeCallType") ?
					(MakeCallType)properties["MakeCallType"] :
					(MakeCallType)NullValues.GetDefault(typeof(MakeCallType)); 
			}
			set { properties["MakeCallType"] = value; }
		}

		/// <summary>
		/// Reads or writes a MonitorNextCallType parameter that indicates the expected
		/// type of the next call arriving to the monitored object.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType
		{
			get 
			{
				return properties.Contains("MonitorNextCallType") ?
					(MonitorNextCallType)properties["MonitorNextCallType"] :
					(MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType)); 
			}
			set { properties["MonitorNextCallType"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that indicates the ID that T-Server assigned
		/// to the call that was originated at another T-Server site (application).
		/// </summary>
		public override System.Int64 NetworkCallID
		{
			get 
			{
				// NetworkCallID is the only call id held as Int64. A boxed Int32 stored under this
				// key directly through Properties would fail to unbox here.
				return properties.Contains("NetworkCallID") ?
					(System.Int64)properties["NetworkCallID"] :
					(System.Int64)NullValues.GetDefault(typeof(System.Int64)); 
			}
			set { properties["NetworkCallID"] = value; }
		}

		/// <summary>
		/// Reads or writes a NetworkCallState parameter that indicates the state of a call
		/// at another T-Server.
		/// </summary>
		public override NetworkCallState NetworkCallState
		{
			get 
			{
				return properties.Contains("NetworkCallState") ?
					(NetworkCallState)properties["NetworkCallState"] :
					(NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState)); 
			}
			set { properties["NetworkCallState"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that indicates the dial In which a call terminates
		/// at another T-Server.
		/// </summary>
		public override System.String NetworkDestDN
		{
			get 
			{
				return properties.Contains("NetworkDestDN") ?
					(System.String)properties["NetworkDestDN"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["NetworkDestDN"] = value; }
		}

		/// <summary>
		/// Reads or writes a NetworkDestState parameter that indicates the state of the
		/// destination party at another T-Server.
		/// </summary>
		public override NetworkDestState NetworkDestState
		{
			get 
			{
				return properties.Contains("NetworkDestState") ?
					(NetworkDestState)properties["NetworkDestState"] :
					(NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState)); 
			}
			set { properties["NetworkDestState"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that indicates the ID of the T-Server site
		/// at which a call was originated.
		/// </summary>
		public override System.Int32 NetworkNodeID
		{
			get 
			{
				return properties.Contains("NetworkNodeID") ?
					(System.Int32)properties["NetworkNodeID"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["NetworkNodeID"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that indicates the dial number from which
		/// a call comes at another T-Server.
		/// </summary>
		public override System.String NetworkOrigDN
		{
			get 
			{
				return properties.Contains("NetworkOrigDN") ?
					(System.String)properties["NetworkOrigDN"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["NetworkOrigDN"] = value; }
		}

		/// <summary>
		/// Reads or writes a NetworkPartyRole parameter that indicates the role of a call
		/// at another T-Server.
		/// </summary>
		public override NetworkPartyRole NetworkPartyRole
		{
			get 
			{
				return properties.Contains("NetworkPartyRole") ?
					(NetworkPartyRole)properties["NetworkPartyRole"] :
					(NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole)); 
			}
			set { properties["NetworkPartyRole"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter whose meaning depends upon the event type.
		/// In the case of an inbound call, this parameter provides the number of the calling
		/// party, which is usually known as automatic number identification, or ANI. For
		/// outbound call treatments, this parameter provides the number to which the call
		/// was routed.
		/// </summary>
		public override System.String OtherDN
		{
			get 
			{
				return properties.Contains("OtherDN") ?
					(System.String)properties["OtherDN"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["OtherDN"] = value; }
		}

		/// <summary>
		/// Reads or writes a DNRole type parameter that specifies the role of DN described
		/// by the OtherDN the T-Server sends in the EventDialing events only.
		/// </summary>
		public override DNRole OtherDNRole
		{
			get 
			{
				return properties.Contains("OtherDNRole") ?
					(DNRole)properties["OtherDNRole"] :
					(DNRole)NullValues.GetDefault(typeof(DNRole)); 
			}
			set { properties["OtherDNRole"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that identifies the other queue (other than
		/// the beginning queue) to which a call was routed.
		/// </summary>
		public override System.String OtherQueue
		{
			get 
			{
				return properties.Contains("OtherQueue") ?
					(System.String)properties["OtherQueue"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["OtherQueue"] = value; }
		}

		/// <summary>
		/// Reads or writes a value that T-Server has specified internally as the value of
		/// the Other Trunk to be reported to StatServer. This value is being reported
		/// so that StatServer can generate DN group statistics.
		/// </summary>
		public override System.Int32 OtherTrunk
		{
			get 
			{
				return properties.Contains("OtherTrunk") ?
					(System.Int32)properties["OtherTrunk"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["OtherTrunk"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter whose value can be statically defined per
		/// DN in the Tserver section. T-Server passes this parameter to Stat Server in
		/// all requests.
		/// </summary>
		public override System.String Place
		{
			get 
			{
				return properties.Contains("Place") ?
					(System.String)properties["Place"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["Place"] = value; }
		}

		/// <summary>
		/// Reads or writes a ConnectionId parameter that indicates the connection ID
		/// that T-Server previously assigned to the call at this party.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get 
			{
				// Same lazy pattern for a ConnectionId attribute decoded with ConnectionIdCodec.
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				return properties.Contains("PreviousConnID") ?
					(ConnectionId)properties["PreviousConnID"] :
					(ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			}
			set { properties["PreviousConnID"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that provides the reference ID of a private
		/// message.
		/// </summary>
		public override System.Int32 PrivateMsgID
		{
			get 
			{
				return properties.Contains("PrivateMsgID") ?
					(System.Int32)properties["PrivateMsgID"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["PrivateMsgID"] = value; }
		}

		/// <summary>
		/// Reads or writes a KeyValueCollection parameter whose key-value pairs represent
		/// a set of reason codes.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{
			get 
			{
				// Same lazy pattern. Reasons is decoded with KeyValueCodec the first time it is
				// read.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				return properties.Contains("Reasons") ?
					(Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Reasons"] :
					(Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)); 
			}
			set { properties["Reasons"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that defines the other party.
		/// </summary>
		public override System.String RemoteDN
		{
			get 
			{
				return properties.Contains("RemoteDN") ?
					(System.String)properties["RemoteDN"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["RemoteDN"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that identifies the transaction. For requests,
		/// this is the ID that the client application assigns to the specific request.
		/// For related event(s), T-Server sets this parameter to the same value that
		/// was used in the client's request.
		/// </summary>
		public override System.Int32 ReferenceID
		{
			get 
			{
				// Absence yields the Int32 default, so this getter cannot show whether a reference
				// was set. RetrieveReference checks the key for that reason.
				return properties.Contains("ReferenceID") ?
					(System.Int32)properties["ReferenceID"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["ReferenceID"] = value; }
		}

		/// <summary>
		/// Reads or writes a ServerRole type parameter that identifies the OCS role
		/// of a T-Server or HA Proxy client.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get 
			{
				return properties.Contains("RegistrationCode") ?
					(ServerRole)properties["RegistrationCode"] :
					(ServerRole)NullValues.GetDefault(typeof(ServerRole)); 
			}
			set { properties["RegistrationCode"] = value; }
		}

		/// <summary>
		/// Reads or writes a RouteType parameter that identifies a routing type to be applied
		/// to the call.
		/// </summary>
		public override RouteType RouteType
		{
			get 
			{
				return properties.Contains("RouteType") ?
					(RouteType)properties["RouteType"] :
					(RouteType)NullValues.GetDefault(typeof(RouteType)); 
			}
			set { properties["RouteType"] = value; }
		}

		/// <summary>
		/// Reads or writes a ServerRole type parameter that identifies the OCS role
		/// of a T-Server or HA Proxy client.
		/// </summary>
		public override ServerRole ServerRole
		{
			get 
			{
				return properties.Contains("ServerRole") ?
					(ServerRole)properties["ServerRole"] :
					(ServerRole)NullValues.GetDefault(typeof(ServerRole)); 
			}
			set { properties["ServerRole"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that identifies the configuration version
		/// of the server or client application.
		/// </summary>
		public override System.String ServerVersion
		{
			get 
			{
				return properties.Contains("ServerVersion") ?
					(System.String)properties["ServerVersion"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["ServerVersion"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that identifies additional capabilities
		/// of T-Server.
		/// </summary>
		public override System.String ServerXCapabilities
		{
			get 
			{
				return properties.Contains("ServerXCapabilities") ?
					(System.String)properties["ServerXCapabilities"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["ServerXCapabilities"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that contains the session ID for this interaction.
		/// </summary>
		public override System.Int32 SessionID
		{
			get 
			{
				return properties.Contains("SessionID") ?
					(System.Int32)properties["SessionID"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["SessionID"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that defines a third party.
		/// </summary>
		public override System.String ThirdPartyDN
		{
			get 
			{
				return properties.Contains("ThirdPartyDN") ?
					(System.String)properties["ThirdPartyDN"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["ThirdPartyDN"] = value; }
		}

		/// <summary>
		/// Reads or writes a DNRole type parameter that specifies the role of DN described by the ThirdPartyDN
		/// that T-Server sends in an EventNetworkReached or EventDestinationBusy event.
		/// </summary>
		public override DNRole ThirdPartyDNRole
		{
			get 
			{
				return properties.Contains("ThirdPartyDNRole") ?
					(DNRole)properties["ThirdPartyDNRole"] :
					(DNRole)NullValues.GetDefault(typeof(DNRole)); 
			}
			set { properties["ThirdPartyDNRole"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that identifies a third-party queue, if present.
		/// </summary>
		public override System.String ThirdPartyQueue
		{
			get 
			{
				return properties.Contains("ThirdPartyQueue") ?
					(System.String)properties["ThirdPartyQueue"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["ThirdPartyQueue"] = value; }
		}

		/// <summary>
		/// Reads or writes a value that T-Server has specified internally as the value of
		/// the Third Party Trunk to be reported to StatServer. This value is being reported
		/// so that StatServer can generate DN group statistics.
		/// </summary>
		public override System.Int32 ThirdPartyTrunk
		{
			get 
			{
				return properties.Contains("ThirdPartyTrunk") ?
					(System.Int32)properties["ThirdPartyTrunk"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["ThirdPartyTrunk"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that defines a current party.
		/// </summary>
		public override System.String ThisDN
		{
			get 
			{
				return properties.Contains("ThisDN") ?
					(System.String)properties["ThisDN"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["ThisDN"] = value; }
		}

		/// <summary>
		/// Reads or writes a DNRole type parameter that specifies the role of DN described
		/// by the ThisDN that T-Server sends in TEventQueued and TEventReleased events.
		/// </summary>
		public override DNRole ThisDNRole
		{
			get 
			{
				return properties.Contains("ThisDNRole") ?
					(DNRole)properties["ThisDNRole"] :
					(DNRole)NullValues.GetDefault(typeof(DNRole)); 
			}
			set { properties["ThisDNRole"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that identifies the starting queue.
		/// </summary>
		public override System.String ThisQueue
		{
			get 
			{
				return properties.Contains("ThisQueue") ?
					(System.String)properties["ThisQueue"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["ThisQueue"] = value; }
		}

		/// <summary>
		/// Reads or writes a value that T-Server has specified internally as the value of
		/// the This Trunk to be reported to StatServer. This value is being reported
		/// so that StatServer can generate DN group statistics.
		/// </summary>
		public override System.Int32 ThisTrunk
		{
			get 
			{
				return properties.Contains("ThisTrunk") ?
					(System.Int32)properties["ThisTrunk"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["ThisTrunk"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that defines the timeout of the timed acknowledgment
		/// request in seconds.
		/// </summary>
		public override System.Int32 Timeout
		{
			get 
			{
				return properties.Contains("Timeout") ?
					(System.Int32)properties["Timeout"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["Timeout"] = value; }
		}

		/// <summary>
		/// Reads or writes a ConnectionId parameter that identifies the new connection
		/// assigned by T-Server in a routed transfer.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get 
			{
				// Same lazy pattern for a ConnectionId attribute decoded with ConnectionIdCodec.
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				return properties.Contains("TransferConnID") ?
					(ConnectionId)properties["TransferConnID"] :
					(ConnectionId)NullValues.GetDefault(typeof(ConnectionId)); 
			}
			set { properties["TransferConnID"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that identifies the reference ID of the
		/// call that was transferred to another site.
		/// </summary>
		public override System.Int32 TransferredNetworkCallID
		{
			get 
			{
				return properties.Contains("TransferredNetworkCallID") ?
					(System.Int32)properties["TransferredNetworkCallID"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["TransferredNetworkCallID"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that specifies the ID of the T-Server site
		/// to which a call was transferred.
		/// </summary>
		public override System.Int32 TransferredNetworkNodeID
		{
			get 
			{
				return properties.Contains("TransferredNetworkNodeID") ?
					(System.Int32)properties["TransferredNetworkNodeID"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["TransferredNetworkNodeID"] = value; }
		}

		/// <summary>
		/// Reads or writes a KeyValueCollection parameter whose key-value pairs are the
		/// treatment parameters.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{
			get 
			{
				// Same lazy pattern. TreatmentParameters is decoded with KeyValueCodec the first
				// time it is read.
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				return properties.Contains("TreatmentParameters") ?
					(Torravan.Platform.Commons.Collections.KeyValueCollection)properties["TreatmentParameters"] :
					(Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)); 
			}
			set { properties["TreatmentParameters"] = value; }
		}

		/// <summary>
		/// Reads or writes a TreatmentType parameter that contains the type of the call
		/// treatment (or a zero treatment duration).
		/// </summary>
		public override TreatmentType TreatmentType
		{
			get 
			{
				return properties.Contains("TreatmentType") ?
					(TreatmentType)properties["TreatmentType"] :
					(TreatmentType)NullValues.GetDefault(typeof(TreatmentType)); 
			}
			set { properties["TreatmentType"] = value; }
		}

		/// <summary>
		/// Reads or writes a KeyValueCollection attribute that contains user data, which
		/// is a list of key-value pairs.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{
			get 
			{
				// Same lazy pattern. UserData is decoded with KeyValueCodec the first time it is
				// read.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				return properties.Contains("UserData") ?
					(Torravan.Platform.Commons.Collections.KeyValueCollection)properties["UserData"] :
					(Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection)); 
			}
			set { properties["UserData"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that describes the event code (if no error
		/// occurred) or the error code (if the event was negative). User event codes
		/// are less than 64000. Codes equal to or greater than 64000 are reserved for T-Server.
		/// </summary>
		public override System.Int32 UserEvent
		{
			get 
			{
				return properties.Contains("UserEvent") ?
					(System.Int32)properties["UserEvent"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["UserEvent"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that identifies a call stored in the
		/// T-Server database or recovering after failure.
		/// </summary>
		public override System.Int32 XReferenceID
		{
			get 
			{
				return properties.Contains("XReferenceID") ?
					(System.Int32)properties["XReferenceID"] :
					(System.Int32)NullValues.GetDefault(typeof(System.Int32)); 
			}
			set { properties["XReferenceID"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that provides an identifier assigned by Call
		/// Concentrator to the call in this connection.
		/// </summary>
		public override System.String CallUuid
		{
			get 
			{
				return properties.Contains("CallUuid") ?
					(System.String)properties["CallUuid"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["CallUuid"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that provides an identifier, assigned by
		/// Call Concentrator, of the consultation call that will be established by transfer
		/// (with or without consultation) on this connection.
		/// </summary>
		public override System.String NewCallUuid
		{
			get 
			{
				return properties.Contains("NewCallUuid") ?
					(System.String)properties["NewCallUuid"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["NewCallUuid"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that provides an identifier, assigned by
		/// Call Concentrator, for the call that will be merged into the current call (for
		/// example, if a party passively merges into this call, or the consultation
		/// call that the agent joins in the RetrieveParty request).
		/// </summary>
		public override System.String OriginalCallUuid
		{
			get 
			{
				return properties.Contains("OriginalCallUuid") ?
					(System.String)properties["OriginalCallUuid"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["OriginalCallUuid"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that provides an identifier, assigned by Call
		/// Concentrator, of the call that has arrived at this T-Server.
		/// </summary>
		public override System.String PartyUuid
		{
			get 
			{
				return properties.Contains("PartyUuid") ?
					(System.String)properties["PartyUuid"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["PartyUuid"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that provides an identifier, assigned by
		/// Call Concentrator, for a call that is going to be transferred, with or without
		/// consultation, on this connection.
		/// </summary>
		public override System.String RefCallUuid
		{
			get 
			{
				return properties.Contains("RefCallUuid") ?
					(System.String)properties["RefCallUuid"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["RefCallUuid"] = value; }
		}

		/// <summary>
		/// Reads or writes a Reliability parameter that indicates whether one or more event
		/// sequence numbers were skipped before this event, and what step T-Server
		/// took to solve this problem.
		/// </summary>
		public override Reliability Reliability
		{
			get 
			{
				return properties.Contains("Reliability") ?
					(Reliability)properties["Reliability"] :
					(Reliability)NullValues.GetDefault(typeof(Reliability)); 
			}
			set { properties["Reliability"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that provides the timestamp of the
		/// T-Server startup time.
		/// </summary>
		public override System.Int64 ServerStartTime
		{
			get 
			{
				return properties.Contains("ServerStartTime") ?
					(System.Int64)properties["ServerStartTime"] :
					(System.Int64)NullValues.GetDefault(typeof(System.Int64)); 
			}
			set { properties["ServerStartTime"] = value; }
		}

		/// <summary>
		/// Reads or writes an integer parameter that contains a transaction sequence number
		/// for this event.
		/// </summary>
		public override System.Int64 EventSequenceNumber
		{
			get 
			{
				return properties.Contains("EventSequenceNumber") ?
					(System.Int64)properties["EventSequenceNumber"] :
					(System.Int64)NullValues.GetDefault(typeof(System.Int64)); 
			}
			set { properties["EventSequenceNumber"] = value; }
		}

		/// <summary>
		/// Reads or writes a MediaType parameter that represents a communication channel.
		/// </summary>
		public override MediaType MediaType
		{
			get 
			{
				return properties.Contains("MediaType") ?
					(MediaType)properties["MediaType"] :
					(MediaType)NullValues.GetDefault(typeof(MediaType)); 
			}
			set { properties["MediaType"] = value; }
		}

		/// <summary>
		/// Reads or writes a CallType parameter that identifies the type of a call on a
		/// local T-Server.
		/// </summary>
		public override CallType LocalCallType
		{
			get 
			{
				return properties.Contains("LocalCallType") ?
					(CallType)properties["LocalCallType"] :
					(CallType)NullValues.GetDefault(typeof(CallType)); 
			}
			set { properties["LocalCallType"] = value; }
		}

		/// <summary>
		/// Reads or writes a CallType parameter that identifies the type of a propagated
		/// call.
		/// </summary>
		public override CallType PropagatedCallType
		{
			get 
			{
				return properties.Contains("PropagatedCallType") ?
					(CallType)properties["PropagatedCallType"] :
					(CallType)NullValues.GetDefault(typeof(CallType)); 
			}
			set { properties["PropagatedCallType"] = value; }
		}

		/// <summary>
		/// Reads or writes a string parameter that identifies the client subscription to
		/// Server.
		/// </summary>
		public override System.String SubscriptionID
		{
			get 
			{
				return properties.Contains("SubscriptionID") ?
					(System.String)properties["SubscriptionID"] :
					(System.String)NullValues.GetDefault(typeof(System.String)); 
			}
			set { properties["SubscriptionID"] = value; }
		}

		/// <summary>
		/// Reads or writes a CallHistory parameter that identifies the history of the call.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get 
			{
				// CallHistory is never decoded lazily. It reads as the NullValues default unless a
				// constructor or the setter stored it.
				return properties.Contains("CallHistory") ?
					(CallHistoryInfo)properties["CallHistory"] :
					(CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo)); 
			}
			set { properties["CallHistory"] = value; }
		}

		/// <summary>
		/// Time inserted by the sender.
		/// </summary>
		public override TimeStamp Time
		{
			get 
			{
				// Time has no wire id in attrsInfo and no lazy parsing. It is present only when a
				// constructor or setter stores it.
				return properties.Contains("Time") ?
					(TimeStamp)properties["Time"] :
					(TimeStamp)NullValues.GetDefault(typeof(TimeStamp)); 
			}
			set { properties["Time"] = value; }
		}
		#region IDataSupport
		
		/// <summary>
		/// Gets the collection of properties and values (for internal use).
		/// </summary>
		public IDictionary Properties { get { return properties; } }

		/// <summary>
		/// Gets the collection of attributes info (for internal use).
		/// </summary>
		public IDictionary AttrsInfo { get { return attrsInfo; } }
		#endregion IDataSupport

		#region IEndpointSupport

		/// <summary>
		/// Explicit interface implementation. Reads go through the base class property, while
		/// writes go straight to the inherited end_point field. Any logic in a base setter is
		/// therefore bypassed when the endpoint is assigned through IEndpointSupport.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			// Reading through base.Endpoint keeps whatever the base getter does for this event
			// type.
			get{ return base.Endpoint; }
			// Assigns the field directly. Code that reads base.Endpoint sees the new value only if
			// the base getter returns this field.
			set{ end_point = value; }
		}
		#endregion IEndpointSupport

		#region IProtocolDescriptionSupport
		
		/// <summary>
		/// Updates the protocol description (for internal use).
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			// Replaces the inherited protocol description. This is called by the protocol layer
			// after construction, so the description is not fixed when the object is created.
			protocolDescr = pd;
		}
		#endregion IProtocolDescriptionSupport

		#region IUpdatableProtocolId
		/// <summary>
		/// Updates the protocol id (for internal use).
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			// Overwrites the inherited protocol id so that a decoded message can be tagged with
			// the id of the protocol that delivered it.
			protId = prot_id;
		}
		#endregion IUpdatableProtocolId

		#region CustomPackagesSupport

		private ArrayList packagers;

		/// <summary>
		/// Exposes the list held in the packagers field as is. Callers get the same list object,
		/// not a copy.
		/// </summary>
		public IList CustomPackagers
		{
			get { return packagers; }
		}
		#endregion

		#region IReferenceable

		/// <summary>
		/// Returns null when no ReferenceID has been stored, rather than the Int32 default. Callers
		/// can therefore tell "no reference" apart from a reference of 0. When present, the value
		/// comes back boxed as an Int32.
		/// </summary>
		public object RetrieveReference()
		{
			// This checks the dictionary key, not the property getter, because the getter would
			// turn a missing entry into a default value.
			if (!properties.Contains("ReferenceID")) { return null; }
			return ReferenceID;
		}

		/// <summary>
		/// A null reference is ignored and leaves any existing ReferenceID in place. Any other
		/// object must unbox to Int32, or the cast throws InvalidCastException before anything is
		/// stored.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null) { return; }
			// This goes through the typed property, so the value lands under the "ReferenceID" key
			// that RetrieveReference checks.
			ReferenceID = (Int32)reference;
		}
		#endregion

		/// <summary>
		/// Reads an attribute by its wire name. A value already held in the properties dictionary
		/// is returned at once. Otherwise the name is handed to the lazy parser when the parser
		/// still holds it encoded, and the dictionary is read again. A name that is neither stored
		/// nor parseable yields null, which is what HybridDictionary returns for a missing key. The
		/// getter then returns that null rather than throwing, and does not fall back to the typed
		/// defaults the named properties use.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// A stored value always wins over the encoded one. After a setter or the
				// constructor has written a name, the wire data for that name is never decoded
				// again.
				if (properties.Contains(name)) { return properties[name];  }

				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name); 
				}
				// This relies on Parse having written the decoded value into the same properties
				// dictionary. If parsing adds nothing, this still returns null rather than
				// throwing.
				return properties[name];
			}
			// Writes by wire name, casting the value to the type the matching property declares.
			// For example, "CallID" accepts only a boxed Int32 and "NetworkCallID" only a boxed
			// Int64. A value of another type makes the cast throw InvalidCastException, and a null
			// for a value-typed name throws on unboxing. In both cases the dictionary is left
			// unchanged. A name that matches no branch falls through every test and the assignment
			// is dropped without error. That includes "CallHistory" and "Time", which can only be
			// set through their typed properties.
			set {
				// Each branch returns as soon as it stores its value, so the order of the tests
				// does not matter. A new attribute needs its own branch here as well as entries in
				// the static constructor and a typed property.
				if(name == "AccessNumber")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "AddressInfoStatus")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "AddressInfoType")
				{
					properties[name] = (AddressInfoType) value;
					return;
				} 
				if(name == "AddressType")
				{
					properties[name] = (AddressType) value;
					return;
				} 
				if(name == "AgentID")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "AgentWorkMode")
				{
					properties[name] = (AgentWorkMode) value;
					return;
				} 
				if(name == "ANI")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "ApplicationName")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "CallID")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "CallInfoType")
				{
					properties[name] = (CallInfoType) value;
					return;
				} 
				if(name == "CallState")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "CallType")
				{
					properties[name] = (CallType) value;
					return;
				} 
				if(name == "Capabilities")
				{
					properties[name] = (EventMask) value;
					return;
				} 
				if(name == "Cause")
				{
					properties[name] = (Cause) value;
					return;
				} 
				if(name == "ClientID")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "CollectedDigits")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "ConnID")
				{
					properties[name] = (ConnectionId) value;
					return;
				} 
				if(name == "CustomerID")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "DNIS")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "ErrorCode")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "ErrorMessage")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "Extensions")
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
					return;
				} 
				if(name == "FileHandle")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "FirstTransferConnID")
				{
					properties[name] = (ConnectionId) value;
					return;
				} 
				if(name == "ForwardMode")
				{
					properties[name] = (ForwardMode) value;
					return;
				} 
				if(name == "HomeLocation")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "LastCollectedDigit")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "LastTransferConnID")
				{
					properties[name] = (ConnectionId) value;
					return;
				} 
				if(name == "Location")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "LocationInfoType")
				{
					properties[name] = (LocationInfoType) value;
					return;
				} 
				if(name == "MakeCallType")
				{
					properties[name] = (MakeCallType) value;
					return;
				} 
				if(name == "MonitorNextCallType")
				{
					properties[name] = (MonitorNextCallType) value;
					return;
				} 
				if(name == "NetworkCallID")
				{
					properties[name] = (System.Int64) value;
					return;
				} 
				if(name == "NetworkCallState")
				{
					properties[name] = (NetworkCallState) value;
					return;
				} 
				if(name == "NetworkDestDN")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "NetworkDestState")
				{
					properties[name] = (NetworkDestState) value;
					return;
				} 
				if(name == "NetworkNodeID")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "NetworkOrigDN")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "NetworkPartyRole")
				{
					properties[name] = (NetworkPartyRole) value;
					return;
				} 
				if(name == "OtherDN")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "OtherDNRole")
				{
					properties[name] = (DNRole) value;
					return;
				} 
				if(name == "OtherQueue")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "OtherTrunk")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "Place")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "PreviousConnID")
				{
					properties[name] = (ConnectionId) value;
					return;
				} 
				if(name == "PrivateMsgID")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "Reasons")
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
					return;
				} 
				if(name == "RemoteDN")
				{
					properties[name] = (System.String) value;
					return;
				} 
				// "ReferenceID" is settable here and registered in attrsInfo, but the full
				// constructor does not store it. Until it is set, RetrieveReference reports it as
				// absent.
				if(name == "ReferenceID")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "RegistrationCode")
				{
					properties[name] = (ServerRole) value;
					return;
				} 
				if(name == "RouteType")
				{
					properties[name] = (RouteType) value;
					return;
				} 
				if(name == "ServerRole")
				{
					properties[name] = (ServerRole) value;
					return;
				} 
				if(name == "ServerVersion")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "ServerXCapabilities")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "SessionID")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "ThirdPartyDN")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "ThirdPartyDNRole")
				{
					properties[name] = (DNRole) value;
					return;
				} 
				if(name == "ThirdPartyQueue")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "ThirdPartyTrunk")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "ThisDN")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "ThisDNRole")
				{
					properties[name] = (DNRole) value;
					return;
				} 
				if(name == "ThisQueue")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "ThisTrunk")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "Timeout")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "TransferConnID")
				{
					properties[name] = (ConnectionId) value;
					return;
				} 
				if(name == "TransferredNetworkCallID")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "TransferredNetworkNodeID")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "TreatmentParameters")
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
					return;
				} 
				if(name == "TreatmentType")
				{
					properties[name] = (TreatmentType) value;
					return;
				} 
				if(name == "UserData")
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
					return;
				} 
				if(name == "UserEvent")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "XReferenceID")
				{
					properties[name] = (System.Int32) value;
					return;
				} 
				if(name == "CallUuid")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "NewCallUuid")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "OriginalCallUuid")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "PartyUuid")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "RefCallUuid")
				{
					properties[name] = (System.String) value;
					return;
				} 
				if(name == "Reliability")
				{
					properties[name] = (Reliability) value;
					return;
				} 
				if(name == "ServerStartTime")
				{
					properties[name] = (System.Int64) value;
					return;
				} 
				if(name == "EventSequenceNumber")
				{
					properties[name] = (System.Int64) value;
					return;
				} 
				if(name == "MediaType")
				{
					properties[name] = (MediaType) value;
					return;
				} 
				if(name == "LocalCallType")
				{
					properties[name] = (CallType) value;
					return;
				} 
				if(name == "PropagatedCallType")
				{
					properties[name] = (CallType) value;
					return;
				} 
				if(name == "SubscriptionID")
				{
					properties[name] = (System.String) value;
					return;
				} 
			}
		}

		/// <summary>
		/// True when the name is either already stored or still held encoded by the lazy parser.
		/// This lets callers test for a codec attribute without forcing it to be decoded. Stored
		/// null values still count as present, because only the key is checked.
		/// </summary>
		public override bool Contains(string name)
		{
			// The properties test comes first so that names set locally are reported without
			// asking the parser.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is left to the shared helper. The hide and truncate flags are passed through
		/// unchanged so that every event prints in one style.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			// The helper receives this instance, so it can read attributes through the indexer or
			// AttrsInfo. Any value it reads through the indexer may trigger lazy decoding.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
