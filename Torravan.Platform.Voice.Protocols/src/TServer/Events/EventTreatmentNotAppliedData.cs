using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	[Serializable]
	internal sealed class EventTreatmentNotAppliedData : EventTreatmentNotApplied, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		// Mapping table for all object attributes
		private static readonly Hashtable attrsInfo;

		// Object static constructor
		static EventTreatmentNotAppliedData()
		{
			// This table is built once per type, when the type is first used, and is shared by
			// every instance through AttrsInfo. Its keys must match the keys used in the
			// properties dictionary, the typed properties and the indexer's cases exactly,
			// including case.
			attrsInfo = new Hashtable();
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
			// Capabilities, the ConnectionId attributes and the KeyValueCollection attributes are
			// described with a codec type. Those are the same attributes the getters below send
			// through the lazy parser.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(  typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false); 
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false); 
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false); 
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false); 
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(  typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false); 
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false); 
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false); 
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false); 
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false); 
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(  typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false); 
			attrsInfo["FileHandle"] = new AttributeInfo(typeof(int), "AttributeFileHandle", "34", false, false, true, false); 
			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(  typeof(ConnectionId), "AttributeFirstTransferConnID", "106", false, false, true, false); 
			attrsInfo["ForwardMode"] = new AttributeInfo(typeof(ForwardMode), "AttributeForwardMode", "67", false, false, true, false); 
			attrsInfo["HomeLocation"] = new AttributeInfo(typeof(string), "AttributeHomeLocation", "75", false, false, true, false); 
			attrsInfo["LastCollectedDigit"] = new AttributeInfo(typeof(int), "AttributeLastCollectedDigit", "44", false, false, true, false); 
			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(  typeof(ConnectionId), "AttributeLastTransferConnID", "107", false, false, true, false); 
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
			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(  typeof(ConnectionId), "AttributePreviousConnID", "10", false, false, true, false); 
			attrsInfo["PrivateMsgID"] = new AttributeInfo(typeof(int), "AttributePrivateMsgID", "105", false, false, true, false); 
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(  typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false); 
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false); 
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
			attrsInfo["TransferConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(  typeof(ConnectionId), "AttributeTransferConnID", "11", false, false, true, false); 
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false); 
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false); 
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(  typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false); 
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false); 
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(  typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false); 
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
			// CallHistory and Time use the shorter AttributeInfo form with an empty third
			// argument, unlike the numbered attributes above. They are also the two names the
			// indexer setter does not handle.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true); 
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true); 
		}

		/// <summary>
		/// Every attribute value lives in this dictionary under its name. The presence of a key is
		/// what separates "set" from "absent". A key that is present holds whatever was stored,
		/// even null.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();


		/// <summary>
		/// The parser is created in the default constructor, which every other constructor chains
		/// to, so it is never null on a constructed instance.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		
		public string GetEnumDescription(Type enumType, int val)
		{
			// Enum values are described by TServerEnumDescription, so the text for a value comes
			// from there and not from the enum member name.
			return TServerEnumDescription.GetDescription(enumType, val);
		}


		public EventTreatmentNotAppliedData()
		{
			// Passing this lets the parser place decoded values into this instance.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Every attribute is stored, including nulls and zero values. After this constructor,
		/// Contains and RetrieveReference report every attribute as present, even those the caller
		/// left at a default.
		/// </summary>
		public EventTreatmentNotAppliedData(String accessNumber, Int32 addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, String agentID, AgentWorkMode agentWorkMode, String aNI, String applicationName, Int32 callID, CallInfoType callInfoType, Int32 callState, CallType callType, EventMask capabilities, Cause cause, Int32 clientID, String collectedDigits, ConnectionId connID, String customerID, String dNIS, Int32 errorCode, String errorMessage, KeyValueCollection extensions, Int32 fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, String homeLocation, Int32 lastCollectedDigit, ConnectionId lastTransferConnID, String location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, Int64 networkCallID, NetworkCallState networkCallState, String networkDestDN, NetworkDestState networkDestState, Int32 networkNodeID, String networkOrigDN, NetworkPartyRole networkPartyRole, String otherDN, DNRole otherDNRole, String otherQueue, Int32 otherTrunk, String place, ConnectionId previousConnID, Int32 privateMsgID, KeyValueCollection reasons, String remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, String serverVersion, String serverXCapabilities, Int32 sessionID, String thirdPartyDN, DNRole thirdPartyDNRole, String thirdPartyQueue, Int32 thirdPartyTrunk, String thisDN, DNRole thisDNRole, String thisQueue, Int32 thisTrunk, Int32 timeout, ConnectionId transferConnID, Int32 transferredNetworkCallID, Int32 transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, Int32 userEvent, Int32 xReferenceID, String callUuid, String newCallUuid, String originalCallUuid, String partyUuid, String refCallUuid, Reliability reliability, Int64 serverStartTime, Int64 eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, String subscriptionID, CallHistoryInfo callHistory, TimeStamp time) : this()
		{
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
		/// Only Time is stored. Every other attribute starts absent, and its getter returns the
		/// type default until it is set or parsed.
		/// </summary>
		public EventTreatmentNotAppliedData(TimeStamp time) : this()
		{
			properties["Time"] = time;
		}

		
        /// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: A 32-character string that specifies the destination telephone number entered by the caller.
        /// Optional
        /// </summary>
		public override String AccessNumber 
		{
			get 
			{
				if (properties.Contains("AccessNumber"))
				{
					return ((String)properties["AccessNumber"]);
				}
				// An absent attribute reads as the type default from NullValues, the same value a
				// getter returns for an unset attribute of that type. Use Contains to tell
				// "absent" from "set to the default".
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["AccessNumber"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: The current status of a monitored DN (see Table 72 on page 265).
        /// Note Although the numeric status 0 is assigned as Normal,
        /// there is no event in which the client receives this status.
        /// Optional
        /// </summary>
		public override Int32 AddressInfoStatus 
		{
			get 
			{
				if (properties.Contains("AddressInfoStatus"))
				{
					return ((Int32)properties["AddressInfoStatus"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["AddressInfoStatus"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the AddressInfoType attribute
        /// Description: The type of information reported by an EventInfo message (see Table 73 on page 265).
        /// Optional
        /// </summary>
		public override AddressInfoType AddressInfoType 
		{
			get 
			{
				if (properties.Contains("AddressInfoType"))
				{
					return ((AddressInfoType)properties["AddressInfoType"]);
				}
				return ((AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType)));
			}
			set 
			{
				properties["AddressInfoType"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the AddressType attribute
        /// Description: The type of telephony device that was monitored by the AddressInfo message (see Table 97 on page 297).
        /// Optional
        /// </summary>
		public override AddressType AddressType 
		{
			get 
			{
				if (properties.Contains("AddressType"))
				{
					return ((AddressType)properties["AddressType"]);
				}
				return ((AddressType)NullValues.GetDefault(typeof(AddressType)));
			}
			set 
			{
				properties["AddressType"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: A telephone number, or a login ID, that uniquely identifies an agent who is currently using the telephony device to which this message is sent.
        /// Note This parameter is passed in the “user_key” field of the TEvent structure of the T-Library event.
        /// Optional
        /// </summary>
		public override String AgentID 
		{
			get 
			{
				if (properties.Contains("AgentID"))
				{
					return ((String)properties["AgentID"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["AgentID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the AgentWorkMode attribute
        /// Description: The work mode requested by the client that invoked T-Server to find an agent (see Table 57 on page 231).
        /// Optional
        /// </summary>
		public override AgentWorkMode AgentWorkMode 
		{
			get 
			{
				if (properties.Contains("AgentWorkMode"))
				{
					return ((AgentWorkMode)properties["AgentWorkMode"]);
				}
				return ((AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode)));
			}
			set 
			{
				properties["AgentWorkMode"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: The call originator’s telephone number, also known as automatic number identification (ANI).
        /// Optional
        /// </summary>
		public override String ANI 
		{
			get 
			{
				if (properties.Contains("ANI"))
				{
					return ((String)properties["ANI"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["ANI"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: Application Name, from {application_name} section of the TServer configuration.
        /// Optional
        /// </summary>
		public override String ApplicationName 
		{
			get 
			{
				if (properties.Contains("ApplicationName"))
				{
					return ((String)properties["ApplicationName"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["ApplicationName"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: The numeric identifier of the call when the switch sends a report about a call on a monitored DN or agent.
        /// Optional
        /// </summary>
		public override Int32 CallID 
		{
			get 
			{
				if (properties.Contains("CallID"))
				{
					return ((Int32)properties["CallID"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["CallID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the CallInfoType attribute
        /// Description: The type of information reported in the InfoType field of EventInfo messages (see Table 82 on page 266).
        /// Optional
        /// </summary>
		public override CallInfoType CallInfoType 
		{
			get 
			{
				if (properties.Contains("CallInfoType"))
				{
					return ((CallInfoType)properties["CallInfoType"]);
				}
				return ((CallInfoType)NullValues.GetDefault(typeof(CallInfoType)));
			}
			set 
			{
				properties["CallInfoType"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: The type of call for this event (see Table 55 on page 231).
        /// Optional
        /// </summary>
		public override Int32 CallState 
		{
			get 
			{
				if (properties.Contains("CallState"))
				{
					return ((Int32)properties["CallState"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["CallState"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the CallType attribute
        /// Description: The categorization of a call.
        /// Tserver specifies the ype of call for each call that it reports (see Table 52 on page 230).
        /// Optional
        /// </summary>
		public override CallType CallType 
		{
			get 
			{
				if (properties.Contains("CallType"))
				{
					return ((CallType)properties["CallType"]);
				}
				return ((CallType)NullValues.GetDefault(typeof(CallType)));
			}
			set 
			{
				properties["CallType"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the EventMask attribute
        /// Description: Reserved for the future use.
        /// Optional
        /// </summary>
		public override EventMask Capabilities 
		{
			get 
			{
				// This decodes on first read only, and only when the raw form exists and no value
				// has been stored yet. A value set through the setter takes precedence over the
				// raw form, because the parser is then skipped.
				if (lazyParser.HasAttribute("Capabilities") && !(properties.Contains("Capabilities")))
				{
					lazyParser.Parse("Capabilities");
				}
				if (properties.Contains("Capabilities"))
				{
					return ((EventMask)properties["Capabilities"]);
				}
				return ((EventMask)NullValues.GetDefault(typeof(EventMask)));
			}
			set 
			{
				properties["Capabilities"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Cause attribute
        /// Description: See descriptions of individual call types for description of this parameter (see Table 91 on page 289).
        /// Optional
        /// </summary>
		public override Cause Cause 
		{
			get 
			{
				if (properties.Contains("Cause"))
				{
					return ((Cause)properties["Cause"]);
				}
				return ((Cause)NullValues.GetDefault(typeof(Cause)));
			}
			set 
			{
				properties["Cause"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: Optional
        /// </summary>
		public override Int32 ClientID 
		{
			get 
			{
				if (properties.Contains("ClientID"))
				{
					return ((Int32)properties["ClientID"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["ClientID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: All DTMF digits collected by GetDigits() function of the CPA(p) API.
        /// Optional, only where applicable.
        /// </summary>
		public override String CollectedDigits 
		{
			get 
			{
				if (properties.Contains("CollectedDigits"))
				{
					return ((String)properties["CollectedDigits"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the ConnectionId attribute
        /// Description: The switch-independent call identifier.
        /// Optional
        /// </summary>
		public override ConnectionId ConnID 
		{
			get 
			{
				// ConnID, like the other ConnectionId attributes, is decoded on demand by the lazy
				// parser. The check on the dictionary makes sure each attribute is parsed at most
				// once.
				if (lazyParser.HasAttribute("ConnID") && !(properties.Contains("ConnID")))
				{
					lazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
				{
					return ((ConnectionId)properties["ConnID"]);
				}
				return ((ConnectionId)NullValues.GetDefault(typeof(ConnectionId)));
			}
			set 
			{
				properties["ConnID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: A customer identifier, specifically the value of the Customer ID field in the call record.
        /// This ID is intended to correlate multiple call records that may be involved with servicing the same customer.
        /// Optional
        /// </summary>
		public override String CustomerID 
		{
			get 
			{
				if (properties.Contains("CustomerID"))
				{
					return ((String)properties["CustomerID"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["CustomerID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: The telephone number that was dialed by the call originator.
        /// Optional
        /// </summary>
		public override String DNIS 
		{
			get 
			{
				if (properties.Contains("DNIS"))
				{
					return ((String)properties["DNIS"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["DNIS"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: A numeric error code (see Chapter 11, “Error Messages,” on page 423).
        /// Optional
        /// </summary>
		public override Int32 ErrorCode 
		{
			get 
			{
				if (properties.Contains("ErrorCode"))
				{
					return ((Int32)properties["ErrorCode"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["ErrorCode"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: Human-readable text that may explain an error.
        /// Optional
        /// </summary>
		public override String ErrorMessage 
		{
			get 
			{
				if (properties.Contains("ErrorMessage"))
				{
					return ((String)properties["ErrorMessage"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the KeyValueCollection attribute
        /// Description: TK-25415:
        /// A list of key-value pairs containing data of application level events from
        /// Extension portion of a request. If Extension portion of a request
        /// contains no application level data, then the content of this field is null.
        /// Optional
        /// </summary>
		public override KeyValueCollection Extensions 
		{
			get 
			{
				// Extensions, Reasons, TreatmentParameters and UserData are decoded on demand in
				// the same way. An absent attribute returns the type default rather than an empty
				// collection.
				if (lazyParser.HasAttribute("Extensions") && !(properties.Contains("Extensions")))
				{
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
				{
					return ((KeyValueCollection)properties["Extensions"]);
				}
				return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));
			}
			set 
			{
				properties["Extensions"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: A value that correlates a response to a request.
        /// Optional
        /// </summary>
		public override Int32 FileHandle 
		{
			get 
			{
				if (properties.Contains("FileHandle"))
				{
					return ((Int32)properties["FileHandle"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["FileHandle"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the ConnectionId attribute
        /// Description: The original call identifier that was assigned by the switch before a Network Attended Transfer/Conference operation (see Transfer, Merge and Call Origin on page 60 for more information).
        /// Optional
        /// </summary>
		public override ConnectionId FirstTransferConnID 
		{
			get 
			{
				if (lazyParser.HasAttribute("FirstTransferConnID") && !(properties.Contains("FirstTransferConnID")))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				if (properties.Contains("FirstTransferConnID"))
				{
					return ((ConnectionId)properties["FirstTransferConnID"]);
				}
				return ((ConnectionId)NullValues.GetDefault(typeof(ConnectionId)));
			}
			set 
			{
				properties["FirstTransferConnID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the ForwardMode attribute
        /// Description: The mode in which a call has been forwarded to an agent (see Table 104 on page 304).
        /// Optional
        /// </summary>
		public override ForwardMode ForwardMode 
		{
			get 
			{
				if (properties.Contains("ForwardMode"))
				{
					return ((ForwardMode)properties["ForwardMode"]);
				}
				return ((ForwardMode)NullValues.GetDefault(typeof(ForwardMode)));
			}
			set 
			{
				properties["ForwardMode"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: A designation of the home location to which a call is routed.
        /// Returned as the "home" field by the T_GetQueryLocation() function (see CPA(p) documentation).
        /// Optional
        /// </summary>
		public override String HomeLocation 
		{
			get 
			{
				if (properties.Contains("HomeLocation"))
				{
					return ((String)properties["HomeLocation"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["HomeLocation"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: Equal to 0 if no digits have been entered.
        /// Optional, only where applicable.
        /// </summary>
		public override Int32 LastCollectedDigit 
		{
			get 
			{
				if (properties.Contains("LastCollectedDigit"))
				{
					return ((Int32)properties["LastCollectedDigit"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["LastCollectedDigit"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the ConnectionId attribute
        /// Description: The most recent call identifier that was assigned by the switch to the call.
        /// Optional, only where applicable
        /// </summary>
		public override ConnectionId LastTransferConnID 
		{
			get 
			{
				if (lazyParser.HasAttribute("LastTransferConnID") && !(properties.Contains("LastTransferConnID")))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if (properties.Contains("LastTransferConnID"))
				{
					return ((ConnectionId)properties["LastTransferConnID"]);
				}
				return ((ConnectionId)NullValues.GetDefault(typeof(ConnectionId)));
			}
			set 
			{
				properties["LastTransferConnID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: A name of the temporary location to which a call is routed.
        /// Returned as the "destination_label" field by the T_GetQueryLocation() function (see CPA(p) documentation).
        /// Optional
        /// </summary>
		public override String Location 
		{
			get 
			{
				if (properties.Contains("Location"))
				{
					return ((String)properties["Location"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["Location"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the LocationInfoType attribute
        /// Description: A numeric code that indicates the type of information provided in the Location or Place attribute (see Table 108 on page 310).
        /// </summary>
		public override LocationInfoType LocationInfoType 
		{
			get 
			{
				if (properties.Contains("LocationInfoType"))
				{
					return ((LocationInfoType)properties["LocationInfoType"]);
				}
				return ((LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType)));
			}
			set 
			{
				properties["LocationInfoType"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the MakeCallType attribute
        /// Description: This optional parameter defines the type of objects which the route point will look for at a particular destination.
        /// Optional
        /// </summary>
		public override MakeCallType MakeCallType 
		{
			get 
			{
				if (properties.Contains("MakeCallType"))
				{
					return ((MakeCallType)properties["MakeCallType"]);
				}
				return ((MakeCallType)NullValues.GetDefault(typeof(MakeCallType)));
			}
			set 
			{
				properties["MakeCallType"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the MonitorNextCallType attribute
        /// Description: The expected type of the next call to be made after the route point reports to CTI Link an event of DN Busy type. The route point can reroute this call as soon as the indicated condition is detected (if supported by the underlying PBX/ACD).
        /// Optional
        /// </summary>
		public override MonitorNextCallType MonitorNextCallType 
		{
			get 
			{
				if (properties.Contains("MonitorNextCallType"))
				{
					return ((MonitorNextCallType)properties["MonitorNextCallType"]);
				}
				return ((MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType)));
			}
			set 
			{
				properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int64 attribute
        /// Description: The network-wide connection ID of the call that is involved in a network transfer/conference operation. This attribute has the same value as NetworkCallID.
        /// </summary>
		public override Int64 NetworkCallID 
		{
			get 
			{
				if (properties.Contains("NetworkCallID"))
				{
					return ((Int64)properties["NetworkCallID"]);
				}
				return ((Int64)NullValues.GetDefault(typeof(Int64)));
			}
			set 
			{
				properties["NetworkCallID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the NetworkCallState attribute
        /// Description: This optional parameter describes the network call state. Values include:
        /// Idle—A network call that is inactive.
        /// Ringing—Ringing is active on the network call.
        /// Dialing—The network call is dialing.
        /// Connected—The network call is connected.
        /// Optional
        /// </summary>
		public override NetworkCallState NetworkCallState 
		{
			get 
			{
				if (properties.Contains("NetworkCallState"))
				{
					return ((NetworkCallState)properties["NetworkCallState"]);
				}
				return ((NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState)));
			}
			set 
			{
				properties["NetworkCallState"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: This optional parameter contains the dialed number of the last network destination to which this network call has been originated.
        /// Optional
        /// </summary>
		public override String NetworkDestDN 
		{
			get 
			{
				if (properties.Contains("NetworkDestDN"))
				{
					return ((String)properties["NetworkDestDN"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["NetworkDestDN"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the NetworkDestState attribute
        /// Description: This optional parameter denotes the state of an outbound call on a network node. Values are:
        /// Busy—The line was busy.
        /// Error—A platform-specific error occurred.
        /// Idle—Idle.
        /// NoAnswer—There was no answer at the destination.
        /// Ringing—Lets the network route point report its internal info.
        /// Answered—The destination answered the call.
        /// Optional
        /// </summary>
		public override NetworkDestState NetworkDestState 
		{
			get 
			{
				if (properties.Contains("NetworkDestState"))
				{
					return ((NetworkDestState)properties["NetworkDestState"]);
				}
				return ((NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState)));
			}
			set 
			{
				properties["NetworkDestState"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: The unique identifier for a node in a network (typically a switch).
        /// Optional
        /// </summary>
		public override Int32 NetworkNodeID 
		{
			get 
			{
				if (properties.Contains("NetworkNodeID"))
				{
					return ((Int32)properties["NetworkNodeID"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["NetworkNodeID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: This optional parameter contains the number dialed by the caller that has been received by the network node that reports this network call.
        /// Optional
        /// </summary>
		public override String NetworkOrigDN 
		{
			get 
			{
				if (properties.Contains("NetworkOrigDN"))
				{
					return ((String)properties["NetworkOrigDN"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["NetworkOrigDN"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the NetworkPartyRole attribute
        /// Description: This optional parameter characterizes the party on a network node. Values are:
        /// Caller—The caller.
        /// Called—The called number.
        /// LastDestination—The last network destina-tion that party has been connected with.
        /// Thiscall—The network call itself.
        /// Optional
        /// </summary>
		public override NetworkPartyRole NetworkPartyRole 
		{
			get 
			{
				if (properties.Contains("NetworkPartyRole"))
				{
					return ((NetworkPartyRole)properties["NetworkPartyRole"]);
				}
				return ((NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole)));
			}
			set 
			{
				properties["NetworkPartyRole"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: Another telephone number of interest to this event.
        /// For further information, refer to the detailed descriptions of individual call types that T-Server reports.
        /// Optional, only where applicable
        /// </summary>
		public override String OtherDN 
		{
			get 
			{
				if (properties.Contains("OtherDN"))
				{
					return ((String)properties["OtherDN"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["OtherDN"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the DNRole attribute
        /// Description: Specific participant DN's role in a call. (see Table 79 on page 266) that T-Server generates, OtherDNRole is reported as Dialed.
        /// Optional
        /// </summary>
		public override DNRole OtherDNRole 
		{
			get 
			{
				if (properties.Contains("OtherDNRole"))
				{
					return ((DNRole)properties["OtherDNRole"]);
				}
				return ((DNRole)NullValues.GetDefault(typeof(DNRole)));
			}
			set 
			{
				properties["OtherDNRole"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: The queue of the other agent's DN, if specified.
        /// Optional
        /// </summary>
		public override String OtherQueue 
		{
			get 
			{
				if (properties.Contains("OtherQueue"))
				{
					return ((String)properties["OtherQueue"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["OtherQueue"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: The number of trunk of the other agent's DN.
        /// Optional
        /// </summary>
		public override Int32 OtherTrunk 
		{
			get 
			{
				if (properties.Contains("OtherTrunk"))
				{
					return ((Int32)properties["OtherTrunk"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["OtherTrunk"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: An alias of the destination to which a call is routed in this transfer instance.
        /// Reported as "label" by the T_GetQueryLocation() function (see CPA(p) documentation).
        /// Optional
        /// </summary>
		public override String Place 
		{
			get 
			{
				if (properties.Contains("Place"))
				{
					return ((String)properties["Place"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["Place"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the ConnectionId attribute
        /// Description: This parameter contains the connection ID of the call before the connection ID was updated for an event.
        /// For example, in EventDialing and EventRinging events, PreviousConnID has the temporary connection ID that was assigned by the switch after a routing client requested a route, and before the actual call
        /// was offered to its destination. In this case, the ConnID parameter contains the permanent connection ID.
        /// This parameter is typically present only if it differs from the value in the ConnID parameter.
        /// Optional
        /// </summary>
		public override ConnectionId PreviousConnID 
		{
			get 
			{
				if (lazyParser.HasAttribute("PreviousConnID") && !(properties.Contains("PreviousConnID")))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if (properties.Contains("PreviousConnID"))
				{
					return ((ConnectionId)properties["PreviousConnID"]);
				}
				return ((ConnectionId)NullValues.GetDefault(typeof(ConnectionId)));
			}
			set 
			{
				properties["PreviousConnID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: The value that correlates a server log message to a response. This
        /// parameter is zero for unrequested events.
        /// Optional
        /// </summary>
		public override Int32 PrivateMsgID 
		{
			get 
			{
				if (properties.Contains("PrivateMsgID"))
				{
					return ((Int32)properties["PrivateMsgID"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the KeyValueCollection attribute
        /// Description: TK-8330:
        /// A list of pairs of key-value strings that further characterize the agent work
        /// mode. Format of the string is defined in Universal Routing 6.0 specification.
        /// Optional
        /// </summary>
		public override KeyValueCollection Reasons 
		{
			get 
			{
				if (lazyParser.HasAttribute("Reasons") && !(properties.Contains("Reasons")))
				{
					lazyParser.Parse("Reasons");
				}
				if (properties.Contains("Reasons"))
				{
					return ((KeyValueCollection)properties["Reasons"]);
				}
				return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));
			}
			set 
			{
				properties["Reasons"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: The opposite party to a call, identified by the telephony device or switch.
        /// The RemoteDN attribute has a length of up to 32 characters.
        /// Optional
        /// </summary>
		public override String RemoteDN 
		{
			get 
			{
				if (properties.Contains("RemoteDN"))
				{
					return ((String)properties["RemoteDN"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["RemoteDN"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: A value that correlates a response to a request. May be used by T-Server extensions. This parameter is zero for unrequested events.
        /// Mandatory
        /// </summary>
		public override Int32 ReferenceID 
		{
			// ReferenceID is the value RetrieveReference and UpdateReference work through.
			get 
			{
				if (properties.Contains("ReferenceID"))
				{
					return ((Int32)properties["ReferenceID"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["ReferenceID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the ServerRole attribute
        /// Description: Reserved for future use.
        /// Optional
        /// </summary>
		public override ServerRole RegistrationCode 
		{
			get 
			{
				if (properties.Contains("RegistrationCode"))
				{
					return ((ServerRole)properties["RegistrationCode"]);
				}
				return ((ServerRole)NullValues.GetDefault(typeof(ServerRole)));
			}
			set 
			{
				properties["RegistrationCode"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the RouteType attribute
        /// Description: The selection criterion that was applied by a routing server to select or distribute a DN from a list of DNs.
        /// If T-Server sends this parameter, its value is set to RouteTypeNone (see Table 105 on page 304).
        /// Optional
        /// </summary>
		public override RouteType RouteType 
		{
			get 
			{
				if (properties.Contains("RouteType"))
				{
					return ((RouteType)properties["RouteType"]);
				}
				return ((RouteType)NullValues.GetDefault(typeof(RouteType)));
			}
			set 
			{
				properties["RouteType"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the ServerRole attribute
        /// Description: The role of a client or server as it is reported in the Role field of an OpenServer()response message.
        /// This message is sent by a server to a client that requests a connection, and contains information about the server.
        /// The values are described in Table 109 on page 311.
        /// Optional
        /// </summary>
		public override ServerRole ServerRole 
		{
			get 
			{
				if (properties.Contains("ServerRole"))
				{
					return ((ServerRole)properties["ServerRole"]);
				}
				return ((ServerRole)NullValues.GetDefault(typeof(ServerRole)));
			}
			set 
			{
				properties["ServerRole"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: The software version of the server.
        /// This is a free-format string that can contain any number of decimal points.
        /// Optional
        /// </summary>
		public override String ServerVersion 
		{
			get 
			{
				if (properties.Contains("ServerVersion"))
				{
					return ((String)properties["ServerVersion"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["ServerVersion"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: This parameter contains a comma-separated list of the characteristics
        /// of the server that are represented as pairs of “characteristic=value”.
        /// Optional
        /// </summary>
		public override String ServerXCapabilities 
		{
			get 
			{
				if (properties.Contains("ServerXCapabilities"))
				{
					return ((String)properties["ServerXCapabilities"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["ServerXCapabilities"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: An identifier of the current session between T-Server and its client (assigned by the client), which was used in the Open Link dialog with T-Server.
        /// Optional
        /// </summary>
		public override Int32 SessionID 
		{
			get 
			{
				if (properties.Contains("SessionID"))
				{
					return ((Int32)properties["SessionID"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["SessionID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: Reserved for future use.
        /// Optional
        /// </summary>
		public override String ThirdPartyDN 
		{
			get 
			{
				if (properties.Contains("ThirdPartyDN"))
				{
					return ((String)properties["ThirdPartyDN"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["ThirdPartyDN"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the DNRole attribute
        /// Description: Reserved for future use.
        /// Optional
        /// </summary>
		public override DNRole ThirdPartyDNRole 
		{
			get 
			{
				if (properties.Contains("ThirdPartyDNRole"))
				{
					return ((DNRole)properties["ThirdPartyDNRole"]);
				}
				return ((DNRole)NullValues.GetDefault(typeof(DNRole)));
			}
			set 
			{
				properties["ThirdPartyDNRole"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: Reserved for future use.
        /// Optional
        /// </summary>
		public override String ThirdPartyQueue 
		{
			get 
			{
				if (properties.Contains("ThirdPartyQueue"))
				{
					return ((String)properties["ThirdPartyQueue"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["ThirdPartyQueue"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: Reserved for future use.
        /// Optional
        /// </summary>
		public override Int32 ThirdPartyTrunk 
		{
			get 
			{
				if (properties.Contains("ThirdPartyTrunk"))
				{
					return ((Int32)properties["ThirdPartyTrunk"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["ThirdPartyTrunk"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: The telephone number of the agent associated with this event.
        /// For further information, refer to the detailed descriptions of individual call types reported by
        /// T-Server.
        /// Optional, only where applicable
        /// </summary>
		public override String ThisDN 
		{
			get 
			{
				if (properties.Contains("ThisDN"))
				{
					return ((String)properties["ThisDN"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["ThisDN"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the DNRole attribute
        /// Description: This parameter indicates the specific participant DN in a call, or device, that is reporting this event . For example, for a call that T-Server
        /// generates, OtherDNRole is reported as Dialed. For further information about possible values for
        /// this parameter, see Table 79 on page 266.
        /// Optional, only where applicable
        /// </summary>
		public override DNRole ThisDNRole 
		{
			get 
			{
				if (properties.Contains("ThisDNRole"))
				{
					return ((DNRole)properties["ThisDNRole"]);
				}
				return ((DNRole)NullValues.GetDefault(typeof(DNRole)));
			}
			set 
			{
				properties["ThisDNRole"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: A queue that handles the agent's DN. This parameter is available only with call events and not agent state events.
        /// Optional, only where applicable
        /// </summary>
		public override String ThisQueue 
		{
			get 
			{
				if (properties.Contains("ThisQueue"))
				{
					return ((String)properties["ThisQueue"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["ThisQueue"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: The number of the trunk that a routing server used to process a call.
        /// Optional
        /// </summary>
		public override Int32 ThisTrunk 
		{
			get 
			{
				if (properties.Contains("ThisTrunk"))
				{
					return ((Int32)properties["ThisTrunk"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["ThisTrunk"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: Specifies the maximum waiting time before accepting another off-hook event.
        /// Optional
        /// </summary>
		public override Int32 Timeout 
		{
			get 
			{
				if (properties.Contains("Timeout"))
				{
					return ((Int32)properties["Timeout"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["Timeout"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the ConnectionId attribute
        /// Description: The connection ID of the call that is either a consult call before a transfer, or a consult call before a conference was set up; the ID of the new call if a transfer/conference was not the result.
        /// Optional, only where applicable
        /// </summary>
		public override ConnectionId TransferConnID 
		{
			get 
			{
				if (lazyParser.HasAttribute("TransferConnID") && !(properties.Contains("TransferConnID")))
				{
					lazyParser.Parse("TransferConnID");
				}
				if (properties.Contains("TransferConnID"))
				{
					return ((ConnectionId)properties["TransferConnID"]);
				}
				return ((ConnectionId)NullValues.GetDefault(typeof(ConnectionId)));
			}
			set 
			{
				properties["TransferConnID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: This optional parameter bears the same number as the original NetworkCallID parameter reported in this T-Server's previous EventRouteUsed event.
        /// Optional
        /// </summary>
		public override Int32 TransferredNetworkCallID 
		{
			get 
			{
				if (properties.Contains("TransferredNetworkCallID"))
				{
					return ((Int32)properties["TransferredNetworkCallID"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["TransferredNetworkCallID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: This optional parameter bears the same number as the original NetworkNodeID parameter reported in this T-Server's previous EventRouteUsed event.
        /// Optional
        /// </summary>
		public override Int32 TransferredNetworkNodeID 
		{
			get 
			{
				if (properties.Contains("TransferredNetworkNodeID"))
				{
					return ((Int32)properties["TransferredNetworkNodeID"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["TransferredNetworkNodeID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the KeyValueCollection attribute
        /// Description: TK-25610:
        /// This parameter provides listed list of caller information. It is specified as common characteristics
        /// of the treatment for all treatment targets.
        /// Optional
        /// </summary>
		public override KeyValueCollection TreatmentParameters 
		{
			get 
			{
				if (lazyParser.HasAttribute("TreatmentParameters") && !(properties.Contains("TreatmentParameters")))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				if (properties.Contains("TreatmentParameters"))
				{
					return ((KeyValueCollection)properties["TreatmentParameters"]);
				}
				return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));
			}
			set 
			{
				properties["TreatmentParameters"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the TreatmentType attribute
        /// Description: TK-25611:
        /// Text corresponding to the treatment name.
        /// Mandatory
        /// </summary>
		public override TreatmentType TreatmentType 
		{
			get 
			{
				if (properties.Contains("TreatmentType"))
				{
					return ((TreatmentType)properties["TreatmentType"]);
				}
				return ((TreatmentType)NullValues.GetDefault(typeof(TreatmentType)));
			}
			set 
			{
				properties["TreatmentType"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the KeyValueCollection attribute
        /// Description: Call-related data attached to a call that T-Server can access.
        /// Call data in T-Server includes attached data and call participant-related information.
        /// Optional
        /// </summary>
		public override KeyValueCollection UserData 
		{
			get 
			{
				if (lazyParser.HasAttribute("UserData") && !(properties.Contains("UserData")))
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
				{
					return ((KeyValueCollection)properties["UserData"]);
				}
				return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));
			}
			set 
			{
				properties["UserData"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: An index of the event, assigned by T-Library for T-Server events, and by TAPI Service Provider for TSPI messages. All T-Server-generated messages have 0 in this field.
        /// Optional
        /// </summary>
		public override Int32 UserEvent 
		{
			get 
			{
				if (properties.Contains("UserEvent"))
				{
					return ((Int32)properties["UserEvent"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["UserEvent"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int32 attribute
        /// Description: The switch-specific unique call identifier that T-Server uses to build its connection ID.
        /// Optional
        /// </summary>
		public override Int32 XReferenceID 
		{
			get 
			{
				if (properties.Contains("XReferenceID"))
				{
					return ((Int32)properties["XReferenceID"]);
				}
				return ((Int32)NullValues.GetDefault(typeof(Int32)));
			}
			set 
			{
				properties["XReferenceID"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: The UUID of the call.
        /// Optional
        /// </summary>
		public override String CallUuid 
		{
			get 
			{
				if (properties.Contains("CallUuid"))
				{
					return ((String)properties["CallUuid"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["CallUuid"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: New call UUID assigned by the media server after the merge operation is completed.
        /// Optional
        /// </summary>
		public override String NewCallUuid 
		{
			get 
			{
				if (properties.Contains("NewCallUuid"))
				{
					return ((String)properties["NewCallUuid"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["NewCallUuid"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: Call UUID assigned before a Network Attended Transfer/Conference operation.
        /// Optional
        /// </summary>
		public override String OriginalCallUuid 
		{
			get 
			{
				if (properties.Contains("OriginalCallUuid"))
				{
					return ((String)properties["OriginalCallUuid"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["OriginalCallUuid"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: Call UUID of the party that is not a carrier’s party.
        /// Optional
        /// </summary>
		public override String PartyUuid 
		{
			get 
			{
				if (properties.Contains("PartyUuid"))
				{
					return ((String)properties["PartyUuid"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["PartyUuid"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: Call UUID of the call, which was transferred to UUIDCall to setup a conference.
        /// Optional
        /// </summary>
		public override String RefCallUuid 
		{
			get 
			{
				if (properties.Contains("RefCallUuid"))
				{
					return ((String)properties["RefCallUuid"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["RefCallUuid"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Reliability attribute
        /// Description: The call reliability state.
        /// Optional
        /// </summary>
		public override Reliability Reliability 
		{
			get 
			{
				if (properties.Contains("Reliability"))
				{
					return ((Reliability)properties["Reliability"]);
				}
				return ((Reliability)NullValues.GetDefault(typeof(Reliability)));
			}
			set 
			{
				properties["Reliability"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int64 attribute
        /// Description: Server’s start time.
        /// Optional
        /// </summary>
		public override Int64 ServerStartTime 
		{
			get 
			{
				if (properties.Contains("ServerStartTime"))
				{
					return ((Int64)properties["ServerStartTime"]);
				}
				return ((Int64)NullValues.GetDefault(typeof(Int64)));
			}
			set 
			{
				properties["ServerStartTime"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the Int64 attribute
        /// Description: This parameter contains the sequence number of the event and increases by one after each event. Can overflow.
        /// Optional
        /// </summary>
		public override Int64 EventSequenceNumber 
		{
			get 
			{
				if (properties.Contains("EventSequenceNumber"))
				{
					return ((Int64)properties["EventSequenceNumber"]);
				}
				return ((Int64)NullValues.GetDefault(typeof(Int64)));
			}
			set 
			{
				properties["EventSequenceNumber"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the MediaType attribute
        /// Description: The media type of the call.
        /// Optional
        /// </summary>
		public override MediaType MediaType 
		{
			get 
			{
				if (properties.Contains("MediaType"))
				{
					return ((MediaType)properties["MediaType"]);
				}
				return ((MediaType)NullValues.GetDefault(typeof(MediaType)));
			}
			set 
			{
				properties["MediaType"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the CallType attribute
        /// Description: Local Call Classification.
        /// Optional
        /// </summary>
		public override CallType LocalCallType 
		{
			get 
			{
				if (properties.Contains("LocalCallType"))
				{
					return ((CallType)properties["LocalCallType"]);
				}
				return ((CallType)NullValues.GetDefault(typeof(CallType)));
			}
			set 
			{
				properties["LocalCallType"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the CallType attribute
        /// Description: Propagated Call Classification.
        /// Optional
        /// </summary>
		public override CallType PropagatedCallType 
		{
			get 
			{
				if (properties.Contains("PropagatedCallType"))
				{
					return ((CallType)properties["PropagatedCallType"]);
				}
				return ((CallType)NullValues.GetDefault(typeof(CallType)));
			}
			set 
			{
				properties["PropagatedCallType"] = value;
			}
		}

		/// <summary>
        /// Gets or sets the value of the String attribute
        /// Description: Subscription identifier provided by the client during the session opening.
        /// Mandatory
        /// </summary>
		public override String SubscriptionID 
		{
			get 
			{
				if (properties.Contains("SubscriptionID"))
				{
					return ((String)properties["SubscriptionID"]);
				}
				return ((String)NullValues.GetDefault(typeof(String)));
			}
			set 
			{
				properties["SubscriptionID"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value of the CallHistoryInfo attribute
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get 
			{
				if (properties.Contains("CallHistory"))
				{
					return ((CallHistoryInfo)properties["CallHistory"]);
				}
				return ((CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo)));
			}
			set 
			{
				properties["CallHistory"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value of the TimeStamp attribute
		/// </summary>
		public override TimeStamp Time
		{
			get 
			{
				// Time is stored like any other attribute. It is the only one the single-argument
				// constructor sets.
				if (properties.Contains("Time"))
				{
					return ((TimeStamp)properties["Time"]);
				}
				return ((TimeStamp)NullValues.GetDefault(typeof(TimeStamp)));
			}
			set 
			{
				properties["Time"] = value;
			}
		}



		/// <summary>
		/// This returns the live dictionary, not a copy. Writes through it bypass the indexer's
		/// type casts. Attributes not yet parsed lazily are missing from it.
		/// </summary>
		public IDictionary Properties 
		{
			get { return properties; }
		}

		/// <summary>
		/// This returns the static table shared by every instance, so changes made through it
		/// affect every instance of this class.
		/// </summary>
		public IDictionary AttrsInfo 
		{
			get { return attrsInfo; }
		}

		#region --- And this code is generated for custom packagers

		Endpoint IEndpointSupport.Endpoint
		{
			set { end_point = value; }
			// The setter writes the inherited end_point field, but the getter reads base.Endpoint.
			// A value set here becomes visible only through the base property.
			get { return base.Endpoint; }
		}
		
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		/// <summary>
		/// This holds the packagers exposed through CustomPackagers.
		/// </summary>
		private ArrayList packagers;
		public IList CustomPackagers
		{
			// This is never assigned in the shown code, so callers must be ready for null.
			get { return packagers; }
		}

		#endregion --- end of generated code

		#region IReferenceable Members

		public object RetrieveReference()
		{
			// The reference is null when ReferenceID was never set. ReferenceID itself would
			// return the Int32 default in that case, so the two states could not be told apart
			// without this check.
			if(!properties.Contains("ReferenceID"))
			{
				return null;
			}
			return this.ReferenceID;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves ReferenceID as it is. Any other value must be a boxed Int32,
			// or the cast throws.
			if(reference == null)
			{
				return;
			}
			// This goes through the typed setter, so the reference is stored under the same
			// "ReferenceID" key that RetrieveReference checks.
			this.ReferenceID = (Int32)reference;
		}

		#endregion

		#region ---------- Indexer members ----------

		// Indexer for get and set attributes values by string keys
		// It is very inconvenient to use because you must have
		// correct data type.
		public override object this[String name] 
		{
			get 
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				// Only a name that is not already stored is handed to the lazy parser. Once
				// parsing has put a value into the dictionary, later reads skip the parser, and a
				// value set from code is never overwritten by the raw form.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// This reads the dictionary again after a possible parse. A name that is neither
				// stored nor known to the parser gives whatever the dictionary returns for a
				// missing key, not a type default as the typed properties give.
				return properties[name];
			}
			
			set 
			{
				// Each case casts to the attribute's declared type before storing, so a value of
				// the wrong type fails here with an invalid cast and the dictionary is left
				// unchanged. A name that matches no case is dropped without error. CallHistory and
				// Time have no case, so they can be set only through their typed properties or the
				// constructors.
				switch (name) 
				{
					case "AccessNumber":
						properties[name] = (String)value;
						break;
					case "AddressInfoStatus":
						properties[name] = (Int32)value;
						break;
					case "AddressInfoType":
						properties[name] = (AddressInfoType)value;
						break;
					case "AddressType":
						properties[name] = (AddressType)value;
						break;
					case "AgentID":
						properties[name] = (String)value;
						break;
					case "AgentWorkMode":
						properties[name] = (AgentWorkMode)value;
						break;
					case "ANI":
						properties[name] = (String)value;
						break;
					case "ApplicationName":
						properties[name] = (String)value;
						break;
					case "CallID":
						properties[name] = (Int32)value;
						break;
					case "CallInfoType":
						properties[name] = (CallInfoType)value;
						break;
					case "CallState":
						properties[name] = (Int32)value;
						break;
					case "CallType":
						properties[name] = (CallType)value;
						break;
					case "Capabilities":
						properties[name] = (EventMask)value;
						break;
					case "Cause":
						properties[name] = (Cause)value;
						break;
					case "ClientID":
						properties[name] = (Int32)value;
						break;
					case "CollectedDigits":
						properties[name] = (String)value;
						break;
					case "ConnID":
						properties[name] = (ConnectionId)value;
						break;
					case "CustomerID":
						properties[name] = (String)value;
						break;
					case "DNIS":
						properties[name] = (String)value;
						break;
					case "ErrorCode":
						properties[name] = (Int32)value;
						break;
					case "ErrorMessage":
						properties[name] = (String)value;
						break;
					case "Extensions":
						properties[name] = (KeyValueCollection)value;
						break;
					case "FileHandle":
						properties[name] = (Int32)value;
						break;
					case "FirstTransferConnID":
						properties[name] = (ConnectionId)value;
						break;
					case "ForwardMode":
						properties[name] = (ForwardMode)value;
						break;
					case "HomeLocation":
						properties[name] = (String)value;
						break;
					case "LastCollectedDigit":
						properties[name] = (Int32)value;
						break;
					case "LastTransferConnID":
						properties[name] = (ConnectionId)value;
						break;
					case "Location":
						properties[name] = (String)value;
						break;
					case "LocationInfoType":
						properties[name] = (LocationInfoType)value;
						break;
					case "MakeCallType":
						properties[name] = (MakeCallType)value;
						break;
					case "MonitorNextCallType":
						properties[name] = (MonitorNextCallType)value;
						break;
					case "NetworkCallID":
						properties[name] = (Int64)value;
						break;
					case "NetworkCallState":
						properties[name] = (NetworkCallState)value;
						break;
					case "NetworkDestDN":
						properties[name] = (String)value;
						break;
					case "NetworkDestState":
						properties[name] = (NetworkDestState)value;
						break;
					case "NetworkNodeID":
						properties[name] = (Int32)value;
						break;
					case "NetworkOrigDN":
						properties[name] = (String)value;
						break;
					case "NetworkPartyRole":
						properties[name] = (NetworkPartyRole)value;
						break;
					case "OtherDN":
						properties[name] = (String)value;
						break;
					case "OtherDNRole":
						properties[name] = (DNRole)value;
						break;
					case "OtherQueue":
						properties[name] = (String)value;
						break;
					case "OtherTrunk":
						properties[name] = (Int32)value;
						break;
					case "Place":
						properties[name] = (String)value;
						break;
					case "PreviousConnID":
						properties[name] = (ConnectionId)value;
						break;
					case "PrivateMsgID":
						properties[name] = (Int32)value;
						break;
					case "Reasons":
						properties[name] = (KeyValueCollection)value;
						break;
					case "RemoteDN":
						properties[name] = (String)value;
						break;
					case "ReferenceID":
						properties[name] = (Int32)value;
						break;
					case "RegistrationCode":
						properties[name] = (ServerRole)value;
						break;
					case "RouteType":
						properties[name] = (RouteType)value;
						break;
					case "ServerRole":
						properties[name] = (ServerRole)value;
						break;
					case "ServerVersion":
						properties[name] = (String)value;
						break;
					case "ServerXCapabilities":
						properties[name] = (String)value;
						break;
					case "SessionID":
						properties[name] = (Int32)value;
						break;
					case "ThirdPartyDN":
						properties[name] = (String)value;
						break;
					case "ThirdPartyDNRole":
						properties[name] = (DNRole)value;
						break;
					case "ThirdPartyQueue":
						properties[name] = (String)value;
						break;
					case "ThirdPartyTrunk":
						properties[name] = (Int32)value;
						break;
					case "ThisDN":
						properties[name] = (String)value;
						break;
					case "ThisDNRole":
						properties[name] = (DNRole)value;
						break;
					case "ThisQueue":
						properties[name] = (String)value;
						break;
					case "ThisTrunk":
						properties[name] = (Int32)value;
						break;
					case "Timeout":
						properties[name] = (Int32)value;
						break;
					case "TransferConnID":
						properties[name] = (ConnectionId)value;
						break;
					case "TransferredNetworkCallID":
						properties[name] = (Int32)value;
						break;
					case "TransferredNetworkNodeID":
						properties[name] = (Int32)value;
						break;
					case "TreatmentParameters":
						properties[name] = (KeyValueCollection)value;
						break;
					case "TreatmentType":
						properties[name] = (TreatmentType)value;
						break;
					case "UserData":
						properties[name] = (KeyValueCollection)value;
						break;
					case "UserEvent":
						properties[name] = (Int32)value;
						break;
					case "XReferenceID":
						properties[name] = (Int32)value;
						break;
					case "CallUuid":
						properties[name] = (String)value;
						break;
					case "NewCallUuid":
						properties[name] = (String)value;
						break;
					case "OriginalCallUuid":
						properties[name] = (String)value;
						break;
					case "PartyUuid":
						properties[name] = (String)value;
						break;
					case "RefCallUuid":
						properties[name] = (String)value;
						break;
					case "Reliability":
						properties[name] = (Reliability)value;
						break;
					case "ServerStartTime":
						properties[name] = (Int64)value;
						break;
					case "EventSequenceNumber":
						properties[name] = (Int64)value;
						break;
					case "MediaType":
						properties[name] = (MediaType)value;
						break;
					case "LocalCallType":
						properties[name] = (CallType)value;
						break;
					case "PropagatedCallType":
						properties[name] = (CallType)value;
						break;
					case "SubscriptionID":
						properties[name] = (String)value;
						break;
				}
			}
		}
		

		public override bool Contains(String name)
		{
			// This is true for an attribute still held only in raw form by the lazy parser, so
			// Contains can answer yes before the value is in Properties. Reading it through the
			// indexer or its typed property moves it into the dictionary.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override String ToString(bool hide, bool truncate)
		{
			// Formatting is handed to ToStringHelper. The hide and truncate flags are passed
			// through unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}	

		#endregion
	}
}
