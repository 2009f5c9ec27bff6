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
	/// The EventHeldData message.
	/// </summary>
	[Serializable]
	internal sealed class EventHeldData : EventHeld, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Static table, shared by every instance, that describes each attribute by property name:
		/// its CLR type, its protocol attribute name and a numeric tag kept as a string.
		/// CallHistory and Time have an empty tag and use the shorter constructor.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Decodes attributes held in raw form on demand. It is bound to this instance so that a
		/// decoded value lands in this object's properties.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;
		/// <summary>
		/// Holds every value that has been set or decoded, keyed by property name. A missing key
		/// means "not set", which is not the same as a stored default value.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		#region Constructors and Destructor

		/// <summary>
		/// Initializes a new empty instance of the <see cref="EventHeldData"/> class.
		/// </summary>
		public EventHeldData() 
		{
			// Every other constructor chains here through this(), so the parser always exists
			// before any getter, Contains or the indexer can use it.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EventHeldData"/> class.
		/// </summary>
		public EventHeldData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time) : this()
		{
			// Every argument is stored, including nulls and zeros, so after this constructor
			// Contains is true for each of these keys and getters never fall back to NullValues
			// defaults. ReferenceID is not among the arguments, so it stays unset until it is
			// assigned.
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
		/// Builds the shared attribute table once per AppDomain, before the first instance or
		/// static member is used.
		/// </summary>
		static EventHeldData()
		{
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
			// Attributes registered with a codec (EventMask, ConnectionId, KeyValueCollection) are
			// exactly the ones whose getters ask the lazy parser first.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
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
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID is described here even though the full constructor never sets it. It is
			// filled through the property, the indexer or UpdateReference.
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
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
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
			// CallHistory and Time carry no protocol tag. The indexer setter has no branch for
			// them, so they can be set only through their properties or the constructors.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="EventHeldData"/> class with the given time stamp.
		/// </summary>
		/// <param name="time">The time stamp of the message.</param>
		public EventHeldData(TimeStamp time) : this()
		{
			// Only Time is stored. Every other property reads as its NullValues default until it
			// is set.
			properties["Time"] = time;
		}

		/// <summary>
		/// The lazy header parser used by the message.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get { return this.lazyParser;}
		}

		/// <summary>
		/// Helps to get description of enumeration.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val) 
		{
			// Turns a raw enum value into text. It is used when the message formats itself.
			return TServerEnumDescription.GetDescription(enumType, val);
		}



		/// <summary>
		/// Gets or sets the EventHeldData.AccessNumber property. This property contains the destination (DN number) of a transferred or originated call.
		/// </summary>
		public override string AccessNumber 
		{    
			get
			{
				if(this.properties.Contains("AccessNumber"))
				{
					return (string)this.properties["AccessNumber"];
				}
				else
				{
					// An unset key yields the NullValues default for the type instead of throwing.
					// The cast from object is needed because GetDefault returns object.
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["AccessNumber"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.AddressInfoStatus property. This property specifies the value of the device_info or location_info parameter.
		/// </summary>
		public override int AddressInfoStatus 
		{    
			get
			{
				if(this.properties.Contains("AddressInfoStatus"))
				{
					return (int)this.properties["AddressInfoStatus"];
				}
				else
				{
					// For value types this is an unbox. It succeeds only if GetDefault returns a
					// boxed int, and the same rule applies to every other value-type getter.
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["AddressInfoStatus"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.AddressInfoType property. This property identifies the DN whose device_info or location_info was requested.
		/// </summary>
		public override AddressInfoType AddressInfoType 
		{    
			get
			{
				if(this.properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType)this.properties["AddressInfoType"];
				}
				else
				{
					return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
				}
			}
			set
			{
				this.properties["AddressInfoType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.AddressType property. This property identifies the DN with the given DNRole specified.
		/// </summary>
		public override AddressType AddressType 
		{    
			get
			{
				if(this.properties.Contains("AddressType"))
				{
					return (AddressType)this.properties["AddressType"];
				}
				else
				{
					return (AddressType)NullValues.GetDefault(typeof(AddressType));
				}
			}
			set
			{
				this.properties["AddressType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.AgentID property. This property contains an agent identifier for an Agent associated with the object.
		/// </summary>
		public override string AgentID 
		{    
			get
			{
				if(this.properties.Contains("AgentID"))
				{
					return (string)this.properties["AgentID"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["AgentID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.AgentWorkMode property. This property identifies the agent's work mode.
		/// </summary>
		public override AgentWorkMode AgentWorkMode 
		{    
			get
			{
				if(this.properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode)this.properties["AgentWorkMode"];
				}
				else
				{
					return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
				}
			}
			set
			{
				this.properties["AgentWorkMode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ANI property. This property identifies the caller's number (Calling Line Identification, or CLID).
		/// </summary>
		public override string ANI 
		{    
			get
			{
				if(this.properties.Contains("ANI"))
				{
					return (string)this.properties["ANI"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ANI"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ApplicationName property. This property contains the name of a particular application.
		/// </summary>
		public override string ApplicationName 
		{    
			get
			{
				if(this.properties.Contains("ApplicationName"))
				{
					return (string)this.properties["ApplicationName"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ApplicationName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.CallID property. This property is a T-Server-generated value that uniquely identifies the call.
		/// </summary>
		public override int CallID 
		{    
			get
			{
				if(this.properties.Contains("CallID"))
				{
					return (int)this.properties["CallID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["CallID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.CallInfoType property. This property specifies the value of the call_info parameter.
		/// </summary>
		public override CallInfoType CallInfoType 
		{    
			get
			{
				if(this.properties.Contains("CallInfoType"))
				{
					return (CallInfoType)this.properties["CallInfoType"];
				}
				else
				{
					return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
				}
			}
			set
			{
				this.properties["CallInfoType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.CallState property. This property indicates the current state of the call, and can be one of the following values: 1 = Set Up, 2 = Ringing, 3 = Dialing, 4 = Engaged, 5 = Hold, 6 = Unknown.
		/// </summary>
		public override int CallState 
		{    
			get
			{
				if(this.properties.Contains("CallState"))
				{
					return (int)this.properties["CallState"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["CallState"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.CallType property. This property contains the method used to make an outbound call.
		/// </summary>
		public override CallType CallType 
		{    
			get
			{
				if(this.properties.Contains("CallType"))
				{
					return (CallType)this.properties["CallType"];
				}
				else
				{
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				this.properties["CallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.Capabilities property. This property identifies which events the client will be notified of.
		/// </summary>
		public override EventMask Capabilities 
		{    
			get
			{
				// Decode from the raw message only when nothing is stored yet, so a value assigned
				// through the setter always wins over the received one. If parsing stores nothing,
				// the getter falls through to the default.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					lazyParser.Parse("Capabilities");
				}
				if(this.properties.Contains("Capabilities"))
				{
					return (EventMask)this.properties["Capabilities"];
				}
				else
				{
					return (EventMask)NullValues.GetDefault(typeof(EventMask));
				}
			}
			set
			{
				this.properties["Capabilities"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.Cause property. This property contains the reason why an event occurred.
		/// </summary>
		public override Cause Cause 
		{    
			get
			{
				if(this.properties.Contains("Cause"))
				{
					return (Cause)this.properties["Cause"];
				}
				else
				{
					return (Cause)NullValues.GetDefault(typeof(Cause));
				}
			}
			set
			{
				this.properties["Cause"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ClientID property. This property contains the TCP/IP port number that the application making the request uses to communicate with TS.
		/// </summary>
		public override int ClientID 
		{    
			get
			{
				if(this.properties.Contains("ClientID"))
				{
					return (int)this.properties["ClientID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["ClientID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.CollectedDigits property. This property provides the DTMF key presses that were input during last call.
		/// </summary>
		public override string CollectedDigits 
		{    
			get
			{
				if(this.properties.Contains("CollectedDigits"))
				{
					return (string)this.properties["CollectedDigits"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ConnID property. This property is a T-Server-generated value that uniquely identifies a connection (leg).
		/// </summary>
		public override ConnectionId ConnID 
		{    
			get
			{
				// Same lazy rule as Capabilities: a value that is already stored is never
				// overwritten by decoding.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				if(this.properties.Contains("ConnID"))
				{
					return (ConnectionId)this.properties["ConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				this.properties["ConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.CustomerID property. This property contains an identifier that was set by the routing application.
		/// </summary>
		public override string CustomerID 
		{    
			get
			{
				if(this.properties.Contains("CustomerID"))
				{
					return (string)this.properties["CustomerID"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["CustomerID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.DNIS property. This property identifies the original called number (for example 800 numbers).
		/// </summary>
		public override string DNIS 
		{    
			get
			{
				if(this.properties.Contains("DNIS"))
				{
					return (string)this.properties["DNIS"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["DNIS"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ErrorCode property. This property contains an error code that resulted in this message.
		/// </summary>
		public override int ErrorCode 
		{    
			get
			{
				if(this.properties.Contains("ErrorCode"))
				{
					return (int)this.properties["ErrorCode"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["ErrorCode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ErrorMessage property. This property describes the error returned by the ErrorCode. If no error occurred, ErrorMessage will equal "Success."
		/// </summary>
		public override string ErrorMessage 
		{    
			get
			{
				if(this.properties.Contains("ErrorMessage"))
				{
					return (string)this.properties["ErrorMessage"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.Extensions property. This property contains key-value pairs that are extensions to the event.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extensions 
		{    
			get
			{
				// A decoded collection is cached in properties, so later reads return the same
				// instance and any change made to it is kept.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if(this.properties.Contains("Extensions"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["Extensions"];
				}
				else
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}
			}
			set
			{
				this.properties["Extensions"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.FileHandle property. This property specifies the memory address of the memory block that contains the message to be sent. It is available to debuggers only.
		/// </summary>
		public override int FileHandle 
		{    
			get
			{
				if(this.properties.Contains("FileHandle"))
				{
					return (int)this.properties["FileHandle"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["FileHandle"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.FirstTransferConnID property. This property is a T-server-generated value that uniquely identifies the connection that originally held the  call that was transferred or conferenced. The name FirstTransferConnID reflects its initial use, but it is retained when the call is subsequently transferred or conferenced.
		/// </summary>
		public override ConnectionId FirstTransferConnID 
		{    
			get
			{
				if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
				{
					lazyParser.Parse("FirstTransferConnID");
				}
				if(this.properties.Contains("FirstTransferConnID"))
				{
					return (ConnectionId)this.properties["FirstTransferConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				this.properties["FirstTransferConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ForwardMode property. This property identifies how the routing point is to forward routed interactions.
		/// </summary>
		public override ForwardMode ForwardMode 
		{    
			get
			{
				if(this.properties.Contains("ForwardMode"))
				{
					return (ForwardMode)this.properties["ForwardMode"];
				}
				else
				{
					return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
				}
			}
			set
			{
				this.properties["ForwardMode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.HomeLocation property. This property identifies the origination site of the call, so that treatments can be executed specific to the home site.
		/// </summary>
		public override string HomeLocation 
		{    
			get
			{
				if(this.properties.Contains("HomeLocation"))
				{
					return (string)this.properties["HomeLocation"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["HomeLocation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.LastCollectedDigit property. This property provides the Dual-Tone Modulated Frequency (DTMF) key presses of the last collected digit.
		/// </summary>
		public override int LastCollectedDigit 
		{    
			get
			{
				if(this.properties.Contains("LastCollectedDigit"))
				{
					return (int)this.properties["LastCollectedDigit"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["LastCollectedDigit"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.LastTransferConnID property. This property is a T-Server-generated value that uniquely identifies the connection that last held the call that was transferred.
		/// </summary>
		public override ConnectionId LastTransferConnID 
		{    
			get
			{
				if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
				{
					lazyParser.Parse("LastTransferConnID");
				}
				if(this.properties.Contains("LastTransferConnID"))
				{
					return (ConnectionId)this.properties["LastTransferConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				this.properties["LastTransferConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.Location property. This property specifies the location of the DN for which the status is requested.
		/// </summary>
		public override string Location 
		{    
			get
			{
				if(this.properties.Contains("Location"))
				{
					return (string)this.properties["Location"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["Location"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.LocationInfoType property. This property specifies the type of information that is queried.
		/// </summary>
		public override LocationInfoType LocationInfoType 
		{    
			get
			{
				if(this.properties.Contains("LocationInfoType"))
				{
					return (LocationInfoType)this.properties["LocationInfoType"];
				}
				else
				{
					return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
				}
			}
			set
			{
				this.properties["LocationInfoType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.MakeCallType property. This property specifies the kind of target that made the call.
		/// </summary>
		public override MakeCallType MakeCallType 
		{    
			get
			{
				if(this.properties.Contains("MakeCallType"))
				{
					return (MakeCallType)this.properties["MakeCallType"];
				}
				else
				{
					return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
				}
			}
			set
			{
				this.properties["MakeCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.MonitorNextCallType property. This property specifies which new calls the client requests to monitor.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType 
		{    
			get
			{
				if(this.properties.Contains("MonitorNextCallType"))
				{
					return (MonitorNextCallType)this.properties["MonitorNextCallType"];
				}
				else
				{
					return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
				}
			}
			set
			{
				this.properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.NetworkCallID property. This property is a T-Server-generated value that identifies a call uniquely across all T-Servers in a network.
		/// </summary>
		public override long NetworkCallID 
		{    
			get
			{
				if(this.properties.Contains("NetworkCallID"))
				{
					return (long)this.properties["NetworkCallID"];
				}
				else
				{
					return (long)NullValues.GetDefault(typeof(long));
				}
			}
			set
			{
				this.properties["NetworkCallID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.NetworkCallState property. This property identifies the state of the call at a check point associated with the network destination.
		/// </summary>
		public override NetworkCallState NetworkCallState 
		{    
			get
			{
				if(this.properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState)this.properties["NetworkCallState"];
				}
				else
				{
					return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
				}
			}
			set
			{
				this.properties["NetworkCallState"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.NetworkDestDN property. This property identifies a directory number (DN) associated with a network destination.
		/// </summary>
		public override string NetworkDestDN 
		{    
			get
			{
				if(this.properties.Contains("NetworkDestDN"))
				{
					return (string)this.properties["NetworkDestDN"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["NetworkDestDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.NetworkDestState property. This property identifies the accessibility of the network T-Server's destination of origination.
		/// </summary>
		public override NetworkDestState NetworkDestState 
		{    
			get
			{
				if(this.properties.Contains("NetworkDestState"))
				{
					return (NetworkDestState)this.properties["NetworkDestState"];
				}
				else
				{
					return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
				}
			}
			set
			{
				this.properties["NetworkDestState"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.NetworkNodeID property. This property is a message-unique value that identifies the T-Server reporting on the call.
		/// </summary>
		public override int NetworkNodeID 
		{    
			get
			{
				if(this.properties.Contains("NetworkNodeID"))
				{
					return (int)this.properties["NetworkNodeID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["NetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.NetworkOrigDN property. This property identifies a directory number (DN) associated with network origination.
		/// </summary>
		public override string NetworkOrigDN 
		{    
			get
			{
				if(this.properties.Contains("NetworkOrigDN"))
				{
					return (string)this.properties["NetworkOrigDN"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["NetworkOrigDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.NetworkPartyRole property. This property identifies network role of the call's party from the perspective of a T-Server.
		/// </summary>
		public override NetworkPartyRole NetworkPartyRole 
		{    
			get
			{
				if(this.properties.Contains("NetworkPartyRole"))
				{
					return (NetworkPartyRole)this.properties["NetworkPartyRole"];
				}
				else
				{
					return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
				}
			}
			set
			{
				this.properties["NetworkPartyRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.OtherDN property. This property contains the DN number of the other party in the call.
		/// </summary>
		public override string OtherDN 
		{    
			get
			{
				if(this.properties.Contains("OtherDN"))
				{
					return (string)this.properties["OtherDN"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["OtherDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.OtherDNRole property. This property identifies the role the DN played in the call when the other party is a DN with a known DNR.
		/// </summary>
		public override DNRole OtherDNRole 
		{    
			get
			{
				if(this.properties.Contains("OtherDNRole"))
				{
					return (DNRole)this.properties["OtherDNRole"];
				}
				else
				{
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				this.properties["OtherDNRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.OtherQueue property. This property contains the queue on which the call was enqueued.
		/// </summary>
		public override string OtherQueue 
		{    
			get
			{
				if(this.properties.Contains("OtherQueue"))
				{
					return (string)this.properties["OtherQueue"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["OtherQueue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.OtherTrunk property. This property identifies the number of the network trunk on which the call entered the peer switch.
		/// </summary>
		public override int OtherTrunk 
		{    
			get
			{
				if(this.properties.Contains("OtherTrunk"))
				{
					return (int)this.properties["OtherTrunk"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["OtherTrunk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.Place property. This property identifies a network location that consists of a selected DN and (optionally) a person associated with it.
		/// </summary>
		public override string Place 
		{    
			get
			{
				if(this.properties.Contains("Place"))
				{
					return (string)this.properties["Place"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["Place"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.PreviousConnID property. This property is a T-Server-generated value. For initiated calls, it is the unique identifier that identifies the previous connection ID associated with the call. For in-progress calls, it indicates the unique identifier of the connection ID that was originally associated with the call.
		/// </summary>
		public override ConnectionId PreviousConnID 
		{    
			get
			{
				if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
				{
					lazyParser.Parse("PreviousConnID");
				}
				if(this.properties.Contains("PreviousConnID"))
				{
					return (ConnectionId)this.properties["PreviousConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				this.properties["PreviousConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.PrivateMsgID property. This property describes the event.
		/// </summary>
		public override int PrivateMsgID 
		{    
			get
			{
				if(this.properties.Contains("PrivateMsgID"))
				{
					return (int)this.properties["PrivateMsgID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.Reasons property. This property contains information that describes the reason for an event.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Reasons 
		{    
			get
			{
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}
				if(this.properties.Contains("Reasons"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["Reasons"];
				}
				else
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}
			}
			set
			{
				this.properties["Reasons"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.RemoteDN property. This property identifies the DN where the last call came from.
		/// </summary>
		public override string RemoteDN 
		{    
			get
			{
				if(this.properties.Contains("RemoteDN"))
				{
					return (string)this.properties["RemoteDN"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ReferenceID property. This property contains the unique ID given to a message sent to T-Server. T-Server replies with this ID.
		/// </summary>
		public override int ReferenceID 
		{    
			// No lazy parse here, so a ReferenceID that is only in the raw message is not visible
			// through this property.
			get
			{
				if(this.properties.Contains("ReferenceID"))
				{
					return (int)this.properties["ReferenceID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.RegistrationCode property. This property is used for the internal implementation of T-Server redundancy.
		/// </summary>
		public override ServerRole RegistrationCode 
		{    
			get
			{
				if(this.properties.Contains("RegistrationCode"))
				{
					return (ServerRole)this.properties["RegistrationCode"];
				}
				else
				{
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
				}
			}
			set
			{
				this.properties["RegistrationCode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.RouteType property. This property specifies the full routing strategy to be used for a chosen route destination and DN needed for special routing cases.
		/// </summary>
		public override RouteType RouteType 
		{    
			get
			{
				if(this.properties.Contains("RouteType"))
				{
					return (RouteType)this.properties["RouteType"];
				}
				else
				{
					return (RouteType)NullValues.GetDefault(typeof(RouteType));
				}
			}
			set
			{
				this.properties["RouteType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ServerRole property. This property defines the intended role that an outbound server is to play for the client application. If specified, the outbound server temporarily plays this role until it determines its actual role.
		/// </summary>
		public override ServerRole ServerRole 
		{    
			get
			{
				if(this.properties.Contains("ServerRole"))
				{
					return (ServerRole)this.properties["ServerRole"];
				}
				else
				{
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
				}
			}
			set
			{
				this.properties["ServerRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ServerVersion property. This property provides the version number of the responding T-Server.
		/// </summary>
		public override string ServerVersion 
		{    
			get
			{
				if(this.properties.Contains("ServerVersion"))
				{
					return (string)this.properties["ServerVersion"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ServerVersion"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ServerXCapabilities property. This property provides an extension to the list of T-Server capabilities. Each tag corresponds to a capability.
		/// </summary>
		public override string ServerXCapabilities 
		{    
			get
			{
				if(this.properties.Contains("ServerXCapabilities"))
				{
					return (string)this.properties["ServerXCapabilities"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ServerXCapabilities"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.SessionID property. This property is a session identifier that is required to register a 3.x client with T-Server.
		/// </summary>
		public override int SessionID 
		{    
			get
			{
				if(this.properties.Contains("SessionID"))
				{
					return (int)this.properties["SessionID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["SessionID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ThirdPartyDN property. This property is the DN of a third party with which the agent can make a call.
		/// </summary>
		public override string ThirdPartyDN 
		{    
			get
			{
				if(this.properties.Contains("ThirdPartyDN"))
				{
					return (string)this.properties["ThirdPartyDN"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ThirdPartyDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ThirdPartyDNRole property. This property defines the role of the ThirdPartyDN.
		/// </summary>
		public override DNRole ThirdPartyDNRole 
		{    
			get
			{
				if(this.properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole)this.properties["ThirdPartyDNRole"];
				}
				else
				{
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				this.properties["ThirdPartyDNRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ThirdPartyQueue property. This property contains the queue on which a call is queued.
		/// </summary>
		public override string ThirdPartyQueue 
		{    
			get
			{
				if(this.properties.Contains("ThirdPartyQueue"))
				{
					return (string)this.properties["ThirdPartyQueue"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ThirdPartyQueue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ThirdPartyTrunk property. This property identifies the number of the network trunk through which the call passed to another party.
		/// </summary>
		public override int ThirdPartyTrunk 
		{    
			get
			{
				if(this.properties.Contains("ThirdPartyTrunk"))
				{
					return (int)this.properties["ThirdPartyTrunk"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["ThirdPartyTrunk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ThisDN property. This property identifies the current Directory Number (DN) know to T-Server.
		/// </summary>
		public override string ThisDN 
		{    
			get
			{
				if(this.properties.Contains("ThisDN"))
				{
					return (string)this.properties["ThisDN"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ThisDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ThisDNRole property. This property identifies the role that the initiator or client plays in a conference being formed. Note: This is always one of the values defined for the InitiateConferenceReqInvite DNRole parameter.
		/// </summary>
		public override DNRole ThisDNRole 
		{    
			get
			{
				if(this.properties.Contains("ThisDNRole"))
				{
					return (DNRole)this.properties["ThisDNRole"];
				}
				else
				{
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
				}
			}
			set
			{
				this.properties["ThisDNRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ThisQueue property. This property identifies the current queue known to T-Server.
		/// </summary>
		public override string ThisQueue 
		{    
			get
			{
				if(this.properties.Contains("ThisQueue"))
				{
					return (string)this.properties["ThisQueue"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["ThisQueue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ThisTrunk property. This property specifies the trunk on which the call entered.
		/// </summary>
		public override int ThisTrunk 
		{    
			get
			{
				if(this.properties.Contains("ThisTrunk"))
				{
					return (int)this.properties["ThisTrunk"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["ThisTrunk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.Timeout property. This property specifies a maximum time allowed for a call to be placed on a destination.
		/// </summary>
		public override int Timeout 
		{    
			get
			{
				if(this.properties.Contains("Timeout"))
				{
					return (int)this.properties["Timeout"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["Timeout"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.TransferConnID property. This property is a T-Server-generated value that uniquely identifies the connection that last held the call that was transferred.
		/// </summary>
		public override ConnectionId TransferConnID 
		{    
			get
			{
				if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
				{
					lazyParser.Parse("TransferConnID");
				}
				if(this.properties.Contains("TransferConnID"))
				{
					return (ConnectionId)this.properties["TransferConnID"];
				}
				else
				{
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
				}
			}
			set
			{
				this.properties["TransferConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.TransferredNetworkCallID property. This property is a T-Server-generated value that identifies a call uniquely across all T-Servers in a network. Use of TransferredNetworkCallID and TransferredNetworkNodeID are always preceded by NetworkCallID and NetworkNodeID.
		/// </summary>
		public override int TransferredNetworkCallID 
		{    
			get
			{
				if(this.properties.Contains("TransferredNetworkCallID"))
				{
					return (int)this.properties["TransferredNetworkCallID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["TransferredNetworkCallID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.TransferredNetworkNodeID property. This property is a message-unique value that identifies the T-Server reporting on the call. Use of TransferredNetworkCallID and TransferredNetworkNodeID are always preceded by NetworkCallID and NetworkNodeID.
		/// </summary>
		public override int TransferredNetworkNodeID 
		{    
			get
			{
				if(this.properties.Contains("TransferredNetworkNodeID"))
				{
					return (int)this.properties["TransferredNetworkNodeID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["TransferredNetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.TreatmentParameters property. This property contanis the key/value collection of treatment parameters.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters 
		{    
			get
			{
				if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				if(this.properties.Contains("TreatmentParameters"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["TreatmentParameters"];
				}
				else
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}
			}
			set
			{
				this.properties["TreatmentParameters"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.TreatmentType property. This property defines the type of treatment parameters.
		/// </summary>
		public override TreatmentType TreatmentType 
		{    
			get
			{
				if(this.properties.Contains("TreatmentType"))
				{
					return (TreatmentType)this.properties["TreatmentType"];
				}
				else
				{
					return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
				}
			}
			set
			{
				this.properties["TreatmentType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.UserData property. This property contains application-related parameters provided by the call initiator. This collection appears in events such as EventRouteRequest and ContactStart. These parameters are not used by TServer.
		/// </summary>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection UserData 
		{    
			get
			{
				// Decoded once, then cached. Assigning null afterwards stores null, and the parser
				// is not consulted again because the key is now present.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if(this.properties.Contains("UserData"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)this.properties["UserData"];
				}
				else
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
				}
			}
			set
			{
				this.properties["UserData"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.UserEvent property. This property contains information enabling client applications to associate similar events. The allowed range of possible values is 10000-32767 for non-standard events.
		/// </summary>
		public override int UserEvent 
		{    
			get
			{
				if(this.properties.Contains("UserEvent"))
				{
					return (int)this.properties["UserEvent"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["UserEvent"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.XReferenceID property. This property contains the unique ID given to a message sent to the Stat Server by GetStatistic. Stat Server replies with this ID.
		/// </summary>
		public override int XReferenceID 
		{    
			get
			{
				if(this.properties.Contains("XReferenceID"))
				{
					return (int)this.properties["XReferenceID"];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				this.properties["XReferenceID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.CallUuid property. This property contains the unique identifier of a call.
		/// </summary>
		public override string CallUuid 
		{    
			get
			{
				if(this.properties.Contains("CallUuid"))
				{
					return (string)this.properties["CallUuid"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["CallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.NewCallUuid property. A unique identifier of a new call.
		/// </summary>
		public override string NewCallUuid 
		{    
			get
			{
				if(this.properties.Contains("NewCallUuid"))
				{
					return (string)this.properties["NewCallUuid"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["NewCallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.OriginalCallUuid property. A unique identifier of a previous-existing call.
		/// </summary>
		public override string OriginalCallUuid 
		{    
			get
			{
				if(this.properties.Contains("OriginalCallUuid"))
				{
					return (string)this.properties["OriginalCallUuid"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["OriginalCallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.PartyUuid property. A unique identifier associated with a party in a call.
		/// </summary>
		public override string PartyUuid 
		{    
			get
			{
				if(this.properties.Contains("PartyUuid"))
				{
					return (string)this.properties["PartyUuid"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["PartyUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.RefCallUuid property. A unique identifier of a call related to this one.
		/// </summary>
		public override string RefCallUuid 
		{    
			get
			{
				if(this.properties.Contains("RefCallUuid"))
				{
					return (string)this.properties["RefCallUuid"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["RefCallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.Reliability property. This property contains the level of guaranteed delivery for the event.
		/// </summary>
		public override Reliability Reliability 
		{    
			get
			{
				if(this.properties.Contains("Reliability"))
				{
					return (Reliability)this.properties["Reliability"];
				}
				else
				{
					return (Reliability)NullValues.GetDefault(typeof(Reliability));
				}
			}
			set
			{
				this.properties["Reliability"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.ServerStartTime property. This property contains the time of the server startup in UNIX format.
		/// </summary>
		public override long ServerStartTime 
		{    
			get
			{
				if(this.properties.Contains("ServerStartTime"))
				{
					return (long)this.properties["ServerStartTime"];
				}
				else
				{
					return (long)NullValues.GetDefault(typeof(long));
				}
			}
			set
			{
				this.properties["ServerStartTime"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.EventSequenceNumber property. This property contains the sequence number of the event.
		/// </summary>
		public override long EventSequenceNumber 
		{    
			get
			{
				if(this.properties.Contains("EventSequenceNumber"))
				{
					return (long)this.properties["EventSequenceNumber"];
				}
				else
				{
					return (long)NullValues.GetDefault(typeof(long));
				}
			}
			set
			{
				this.properties["EventSequenceNumber"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.MediaType property. This property contains the media type of the interaction.
		/// </summary>
		public override MediaType MediaType 
		{    
			get
			{
				if(this.properties.Contains("MediaType"))
				{
					return (MediaType)this.properties["MediaType"];
				}
				else
				{
					return (MediaType)NullValues.GetDefault(typeof(MediaType));
				}
			}
			set
			{
				this.properties["MediaType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.LocalCallType property. This property contains the internal media-compatibility CallType in TEvent. Used by Interaction Server into TEvent so that this message can be understood by T-Library.
		/// </summary>
		public override CallType LocalCallType 
		{    
			get
			{
				if(this.properties.Contains("LocalCallType"))
				{
					return (CallType)this.properties["LocalCallType"];
				}
				else
				{
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				this.properties["LocalCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.PropagatedCallType property. This property contains the remote media-compatibility CallType, transmitted over a network, in TEvent. Used by Interaction Server into TEvent so that this message can be understood by T-Library.
		/// </summary>
		public override CallType PropagatedCallType 
		{    
			get
			{
				if(this.properties.Contains("PropagatedCallType"))
				{
					return (CallType)this.properties["PropagatedCallType"];
				}
				else
				{
					return (CallType)NullValues.GetDefault(typeof(CallType));
				}
			}
			set
			{
				this.properties["PropagatedCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the EventHeldData.SubscriptionID property. This property contains the identifier of the inbound server subscription, and is used by Interaction Server to route inbound T-Events. Not used by TServer.
		/// </summary>
		public override string SubscriptionID 
		{    
			get
			{
				if(this.properties.Contains("SubscriptionID"))
				{
					return (string)this.properties["SubscriptionID"];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				this.properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the call history of the message.
		/// </summary>
		public override CallHistoryInfo CallHistory 
		{    
			get
			{
				if(this.properties.Contains("CallHistory"))
				{
					return (CallHistoryInfo)this.properties["CallHistory"];
				}
				else
				{
					return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
				}
			}
			set
			{
				this.properties["CallHistory"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the time stamp of the message.
		/// </summary>
		public override TimeStamp Time 
		{    
			get
			{
				if(this.properties.Contains("Time"))
				{
					return (TimeStamp)this.properties["Time"];
				}
				else
				{
					return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
				}
			}
			set
			{
				this.properties["Time"] = value;
			}
		}

		/// <summary>
		/// Gets the attribute values of the message.
		/// </summary>
		public IDictionary Properties { get { return properties;} }
		/// <summary>
		/// Gets the attribute descriptions of the message.
		/// </summary>
		public IDictionary AttrsInfo { get { return attrsInfo;} }
		/// <summary>
		/// Reads the endpoint through the base class but writes the field directly. Setting it
		/// through this interface therefore bypasses any logic in a base setter.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { end_point = value; } }
		/// <summary>
		/// Sets the protocol description of the message.
		/// </summary>
		/// <param name="pd">The protocol description.</param>
		public void SetProtocolDescription(ProtocolDescription pd) 
		{
			// Stores the description in the inherited field. Nothing here validates it, and null
			// is accepted.
			protocolDescr = pd;
		}

		/// <summary>
		/// Sets the protocol id of the message.
		/// </summary>
		/// <param name="prot_id">The protocol id.</param>
		public void SetProtocolId(int prot_id) 
		{
			// Overwrites the inherited protocol id as given.
			protId = prot_id;
		}



		/// <summary>
		/// Gets the EventHeldData.CustomPackagers property. 
		/// </summary>
		public IList CustomPackagers { get{ return (IList)packagers;} }

		

		/// <summary>
		/// Retrieves the reference ID of the message.
		/// </summary>
		/// <returns></returns>
		public object RetrieveReference() 
		{
			// Returns null rather than 0 when ReferenceID was never set, so callers can tell
			// "unset" apart from a real zero.
			if (!properties.Contains("ReferenceID")) return null;
			return this.ReferenceID;
		}

		/// <summary>
		/// Updates the reference ID of a message.
		/// </summary>
		/// <param name="reference">Gets a new reference ID assigned to the message.</param>
		public void UpdateReference(object reference) 
		{
			// A null reference is ignored and leaves any existing ReferenceID in place.
			if (reference == null)
			{
				return;
			}
			// Anything other than a boxed int throws InvalidCastException, for example a boxed
			// long.
			this.ReferenceID = (int) reference;
		}

		/// <summary>
		///  Gets or sets the value of the given attribute.
		/// </summary>
		override public object this[string name] 
		{    
			get
			{
				// Decodes on first access by name. The condition order checks the dictionary
				// first, which avoids asking the parser for values that are already stored.
				if (!properties.Contains(name) && (lazyParser.HasAttribute(name)))
				{
					lazyParser.Parse(name);
				}
				// Returns null both for unknown names and for names that neither the dictionary
				// nor the parser holds, so null alone does not show whether a key exists.
				return properties[name];
			}
			set
			{
				// Names are matched with a case-sensitive, culture-aware comparison, and any name
				// not listed, such as CallHistory or Time, is silently ignored. A value of the
				// wrong type throws InvalidCastException, and null for a value-type attribute
				// throws NullReferenceException on unboxing.
				if (string.Compare(name, "AccessNumber") == 0)
				{
					// Casting the value before storing it keeps the stored type equal to what the
					// typed getter unboxes.
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "AddressInfoStatus") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "AddressInfoType") == 0)
				{
					this.properties[name] = (AddressInfoType)value;
				}
				else if (string.Compare(name, "AddressType") == 0)
				{
					this.properties[name] = (AddressType)value;
				}
				else if (string.Compare(name, "AgentID") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "AgentWorkMode") == 0)
				{
					this.properties[name] = (AgentWorkMode)value;
				}
				else if (string.Compare(name, "ANI") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "ApplicationName") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "CallID") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "CallInfoType") == 0)
				{
					this.properties[name] = (CallInfoType)value;
				}
				else if (string.Compare(name, "CallState") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "CallType") == 0)
				{
					this.properties[name] = (CallType)value;
				}
				else if (string.Compare(name, "Capabilities") == 0)
				{
					this.properties[name] = (EventMask)value;
				}
				else if (string.Compare(name, "Cause") == 0)
				{
					this.properties[name] = (Cause)value;
				}
				else if (string.Compare(name, "ClientID") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "CollectedDigits") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "ConnID") == 0)
				{
					this.properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "CustomerID") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "DNIS") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "ErrorCode") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "ErrorMessage") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "Extensions") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				}
				else if (string.Compare(name, "FileHandle") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "FirstTransferConnID") == 0)
				{
					this.properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "ForwardMode") == 0)
				{
					this.properties[name] = (ForwardMode)value;
				}
				else if (string.Compare(name, "HomeLocation") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "LastCollectedDigit") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "LastTransferConnID") == 0)
				{
					this.properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "Location") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "LocationInfoType") == 0)
				{
					this.properties[name] = (LocationInfoType)value;
				}
				else if (string.Compare(name, "MakeCallType") == 0)
				{
					this.properties[name] = (MakeCallType)value;
				}
				else if (string.Compare(name, "MonitorNextCallType") == 0)
				{
					this.properties[name] = (MonitorNextCallType)value;
				}
				else if (string.Compare(name, "NetworkCallID") == 0)
				{
					this.properties[name] = (long)value;
				}
				else if (string.Compare(name, "NetworkCallState") == 0)
				{
					this.properties[name] = (NetworkCallState)value;
				}
				else if (string.Compare(name, "NetworkDestDN") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "NetworkDestState") == 0)
				{
					this.properties[name] = (NetworkDestState)value;
				}
				else if (string.Compare(name, "NetworkNodeID") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "NetworkOrigDN") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "NetworkPartyRole") == 0)
				{
					this.properties[name] = (NetworkPartyRole)value;
				}
				else if (string.Compare(name, "OtherDN") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "OtherDNRole") == 0)
				{
					this.properties[name] = (DNRole)value;
				}
				else if (string.Compare(name, "OtherQueue") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "OtherTrunk") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "Place") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "PreviousConnID") == 0)
				{
					this.properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "PrivateMsgID") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "Reasons") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				}
				else if (string.Compare(name, "RemoteDN") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "ReferenceID") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "RegistrationCode") == 0)
				{
					this.properties[name] = (ServerRole)value;
				}
				else if (string.Compare(name, "RouteType") == 0)
				{
					this.properties[name] = (RouteType)value;
				}
				else if (string.Compare(name, "ServerRole") == 0)
				{
					this.properties[name] = (ServerRole)value;
				}
				else if (string.Compare(name, "ServerVersion") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "ServerXCapabilities") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "SessionID") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "ThirdPartyDN") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "ThirdPartyDNRole") == 0)
				{
					this.properties[name] = (DNRole)value;
				}
				else if (string.Compare(name, "ThirdPartyQueue") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "ThirdPartyTrunk") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "ThisDN") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "ThisDNRole") == 0)
				{
					this.properties[name] = (DNRole)value;
				}
				else if (string.Compare(name, "ThisQueue") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "ThisTrunk") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "Timeout") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "TransferConnID") == 0)
				{
					this.properties[name] = (ConnectionId)value;
				}
				else if (string.Compare(name, "TransferredNetworkCallID") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "TreatmentParameters") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				}
				else if (string.Compare(name, "TreatmentType") == 0)
				{
					this.properties[name] = (TreatmentType)value;
				}
				else if (string.Compare(name, "UserData") == 0)
				{
					this.properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				}
				else if (string.Compare(name, "UserEvent") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "XReferenceID") == 0)
				{
					this.properties[name] = (int)value;
				}
				else if (string.Compare(name, "CallUuid") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "NewCallUuid") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "OriginalCallUuid") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "PartyUuid") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "RefCallUuid") == 0)
				{
					this.properties[name] = (string)value;
				}
				else if (string.Compare(name, "Reliability") == 0)
				{
					this.properties[name] = (Reliability)value;
				}
				else if (string.Compare(name, "ServerStartTime") == 0)
				{
					this.properties[name] = (long)value;
				}
				else if (string.Compare(name, "EventSequenceNumber") == 0)
				{
					this.properties[name] = (long)value;
				}
				else if (string.Compare(name, "MediaType") == 0)
				{
					this.properties[name] = (MediaType)value;
				}
				else if (string.Compare(name, "LocalCallType") == 0)
				{
					this.properties[name] = (CallType)value;
				}
				else if (string.Compare(name, "PropagatedCallType") == 0)
				{
					this.properties[name] = (CallType)value;
				}
				else if (string.Compare(name, "SubscriptionID") == 0)
				{
					this.properties[name] = (string)value;
				}
			}
		}

		/// <summary>
		/// Checks if the given attribute exists in the collection.
		/// </summary>
		/// <returns><code>true</code> if the attribute exists in the collection.</returns>
		override public bool Contains(string name) 
		{
			// True also for attributes that are present only in the raw message and not yet
			// decoded, so Contains can be true while properties lacks the key.
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		/// <summary>
		/// Reads the message data and formats it as a string.
		/// </summary>
		/// <param name="hide">If true (default = false), hide sensitive information.</param>
		/// <param name="truncate">If true (default = true), truncate the message data displayed.</param>
		public override string ToString(bool hide, bool truncate) 
		{
			// Formatting goes through the indexer and getters, so it can trigger lazy decoding.
			// Whether sensitive values are masked is decided by hide.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
