namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
using System;
using System.Collections;
using System.Collections.Specialized;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using System.Collections.Generic;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Voice.Protocols.Internal;

	#if !SILVERLIGHT
	[Serializable()]
	#endif
	internal sealed class EventAttachedDataChangedData : EventAttachedDataChanged, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Constructors

        public string GetEnumDescription(Type enumType, int val)
        {
            return TServerEnumDescription.GetDescription(enumType, val);
        }




		#pragma warning disable 1591
		public EventAttachedDataChangedData()
		{
            lazyParser = new CodecLazyParser(this);
		}
		
		public EventAttachedDataChangedData(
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
		:this ()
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

		
		public EventAttachedDataChangedData(
			TimeStamp time) : this()
		{
			properties["Time"] = time;
		}

		
		#pragma warning restore 1591
		
		#endregion
		
		#region Static Constructor, runs only ones before class is used first time.

		static EventAttachedDataChangedData()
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
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}
		#endregion
		
		#region Public Properties

		/// <summary>
		/// Gets or sets the AccessNumber.
		/// </summary>
		public override string AccessNumber
		{
			get
			{
                if (properties.Contains("AccessNumber"))
				    return (string)properties["AccessNumber"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["AccessNumber"] = value; }
		}


		/// <summary>
		/// Gets or sets the AddressInfoStatus.
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
                if (properties.Contains("AddressInfoStatus"))
				    return (int)properties["AddressInfoStatus"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["AddressInfoStatus"] = value; }
		}


		/// <summary>
		/// Gets or sets the AddressInfoType.
		/// </summary>
		public override AddressInfoType AddressInfoType
		{
			get
			{
                if (properties.Contains("AddressInfoType"))
				    return (AddressInfoType)properties["AddressInfoType"];
				else
					return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			}
			set { properties["AddressInfoType"] = value; }
		}


		/// <summary>
		/// Gets or sets the AddressType.
		/// </summary>
		public override AddressType AddressType
		{
			get
			{
                if (properties.Contains("AddressType"))
				    return (AddressType)properties["AddressType"];
				else
					return (AddressType)NullValues.GetDefault(typeof(AddressType));
			}
			set { properties["AddressType"] = value; }
		}


		/// <summary>
		/// Gets or sets the AgentID.
		/// </summary>
		public override string AgentID
		{
			get
			{
                if (properties.Contains("AgentID"))
				    return (string)properties["AgentID"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["AgentID"] = value; }
		}


		/// <summary>
		/// Gets or sets the AgentWorkMode.
		/// </summary>
		public override AgentWorkMode AgentWorkMode
		{
			get
			{
                if (properties.Contains("AgentWorkMode"))
				    return (AgentWorkMode)properties["AgentWorkMode"];
				else
					return (AgentWorkMode)NullValues.GetDefault(typeof(AgentWorkMode));
			}
			set { properties["AgentWorkMode"] = value; }
		}


		/// <summary>
		/// Gets or sets the ANI.
		/// </summary>
		public override string ANI
		{
			get
			{
                if (properties.Contains("ANI"))
				    return (string)properties["ANI"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ANI"] = value; }
		}


		/// <summary>
		/// Gets or sets the ApplicationName.
		/// </summary>
		public override string ApplicationName
		{
			get
			{
                if (properties.Contains("ApplicationName"))
				    return (string)properties["ApplicationName"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ApplicationName"] = value; }
		}


		/// <summary>
		/// Gets or sets the CallID.
		/// </summary>
		public override int CallID
		{
			get
			{
                if (properties.Contains("CallID"))
				    return (int)properties["CallID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["CallID"] = value; }
		}


		/// <summary>
		/// Gets or sets the CallInfoType.
		/// </summary>
		public override CallInfoType CallInfoType
		{
			get
			{
                if (properties.Contains("CallInfoType"))
				    return (CallInfoType)properties["CallInfoType"];
				else
					return (CallInfoType)NullValues.GetDefault(typeof(CallInfoType));
			}
			set { properties["CallInfoType"] = value; }
		}


		/// <summary>
		/// Gets or sets the CallState.
		/// </summary>
		public override int CallState
		{
			get
			{
                if (properties.Contains("CallState"))
				    return (int)properties["CallState"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["CallState"] = value; }
		}


		/// <summary>
		/// Gets or sets the CallType.
		/// </summary>
		public override CallType CallType
		{
			get
			{
                if (properties.Contains("CallType"))
				    return (CallType)properties["CallType"];
				else
					return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set { properties["CallType"] = value; }
		}


		/// <summary>
		/// Gets or sets the Capabilities.
		/// </summary>
		public override EventMask Capabilities
		{
			get
			{
                if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
                    lazyParser.Parse("Capabilities");
                if (properties.Contains("Capabilities"))
				    return (EventMask)(properties["Capabilities"]);
				else
					return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			set{ properties["Capabilities"] = value; }
		}


		/// <summary>
		/// Gets or sets the Cause.
		/// </summary>
		public override Cause Cause
		{
			get
			{
                if (properties.Contains("Cause"))
				    return (Cause)properties["Cause"];
				else
					return (Cause)NullValues.GetDefault(typeof(Cause));
			}
			set { properties["Cause"] = value; }
		}


		/// <summary>
		/// Gets or sets the ClientID.
		/// </summary>
		public override int ClientID
		{
			get
			{
                if (properties.Contains("ClientID"))
				    return (int)properties["ClientID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ClientID"] = value; }
		}


		/// <summary>
		/// Gets or sets the CollectedDigits.
		/// </summary>
		public override string CollectedDigits
		{
			get
			{
                if (properties.Contains("CollectedDigits"))
				    return (string)properties["CollectedDigits"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["CollectedDigits"] = value; }
		}


		/// <summary>
		/// Gets or sets the ConnID.
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
                if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
                    lazyParser.Parse("ConnID");
                if (properties.Contains("ConnID"))
				    return (ConnectionId)(properties["ConnID"]);
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set{ properties["ConnID"] = value; }
		}


		/// <summary>
		/// Gets or sets the CustomerID.
		/// </summary>
		public override string CustomerID
		{
			get
			{
                if (properties.Contains("CustomerID"))
				    return (string)properties["CustomerID"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["CustomerID"] = value; }
		}


		/// <summary>
		/// Gets or sets the DNIS.
		/// </summary>
		public override string DNIS
		{
			get
			{
                if (properties.Contains("DNIS"))
				    return (string)properties["DNIS"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["DNIS"] = value; }
		}


		/// <summary>
		/// Gets or sets the ErrorCode.
		/// </summary>
		public override int ErrorCode
		{
			get
			{
                if (properties.Contains("ErrorCode"))
				    return (int)properties["ErrorCode"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ErrorCode"] = value; }
		}


		/// <summary>
		/// Gets or sets the ErrorMessage.
		/// </summary>
		public override string ErrorMessage
		{
			get
			{
                if (properties.Contains("ErrorMessage"))
				    return (string)properties["ErrorMessage"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ErrorMessage"] = value; }
		}


		/// <summary>
		/// Gets or sets the Extensions.
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
                if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
                    lazyParser.Parse("Extensions");
                if (properties.Contains("Extensions"))
				    return (KeyValueCollection) (properties["Extensions"]);
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set{ properties["Extensions"] = value; }
		}


		/// <summary>
		/// Gets or sets the FileHandle.
		/// </summary>
		public override int FileHandle
		{
			get
			{
                if (properties.Contains("FileHandle"))
				    return (int)properties["FileHandle"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["FileHandle"] = value; }
		}


		/// <summary>
		/// Gets or sets the FirstTransferConnID.
		/// </summary>
		public override ConnectionId FirstTransferConnID
		{
			get
			{
                if (lazyParser.HasAttribute("FirstTransferConnID") && !properties.Contains("FirstTransferConnID"))
                    lazyParser.Parse("FirstTransferConnID");
                if (properties.Contains("FirstTransferConnID"))
				    return (ConnectionId)(properties["FirstTransferConnID"]);
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set{ properties["FirstTransferConnID"] = value; }
		}


		/// <summary>
		/// Gets or sets the ForwardMode.
		/// </summary>
		public override ForwardMode ForwardMode
		{
			get
			{
                if (properties.Contains("ForwardMode"))
				    return (ForwardMode)properties["ForwardMode"];
				else
					return (ForwardMode)NullValues.GetDefault(typeof(ForwardMode));
			}
			set { properties["ForwardMode"] = value; }
		}


		/// <summary>
		/// Gets or sets the HomeLocation.
		/// </summary>
		public override string HomeLocation
		{
			get
			{
                if (properties.Contains("HomeLocation"))
				    return (string)properties["HomeLocation"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["HomeLocation"] = value; }
		}


		/// <summary>
		/// Gets or sets the LastCollectedDigit.
		/// </summary>
		public override int LastCollectedDigit
		{
			get
			{
                if (properties.Contains("LastCollectedDigit"))
				    return (int)properties["LastCollectedDigit"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["LastCollectedDigit"] = value; }
		}


		/// <summary>
		/// Gets or sets the LastTransferConnID.
		/// </summary>
		public override ConnectionId LastTransferConnID
		{
			get
			{
                if (lazyParser.HasAttribute("LastTransferConnID") && !properties.Contains("LastTransferConnID"))
                    lazyParser.Parse("LastTransferConnID");
                if (properties.Contains("LastTransferConnID"))
				    return (ConnectionId)(properties["LastTransferConnID"]);
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set{ properties["LastTransferConnID"] = value; }
		}


		/// <summary>
		/// Gets or sets the Location.
		/// </summary>
		public override string Location
		{
			get
			{
                if (properties.Contains("Location"))
				    return (string)properties["Location"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["Location"] = value; }
		}


		/// <summary>
		/// Gets or sets the LocationInfoType.
		/// </summary>
		public override LocationInfoType LocationInfoType
		{
			get
			{
                if (properties.Contains("LocationInfoType"))
				    return (LocationInfoType)properties["LocationInfoType"];
				else
					return (LocationInfoType)NullValues.GetDefault(typeof(LocationInfoType));
			}
			set { properties["LocationInfoType"] = value; }
		}


		/// <summary>
		/// Gets or sets the MakeCallType.
		/// </summary>
		public override MakeCallType MakeCallType
		{
			get
			{
                if (properties.Contains("MakeCallType"))
				    return (MakeCallType)properties["MakeCallType"];
				else
					return (MakeCallType)NullValues.GetDefault(typeof(MakeCallType));
			}
			set { properties["MakeCallType"] = value; }
		}


		/// <summary>
		/// Gets or sets the MonitorNextCallType.
		/// </summary>
		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
                if (properties.Contains("MonitorNextCallType"))
				    return (MonitorNextCallType)properties["MonitorNextCallType"];
				else
					return (MonitorNextCallType)NullValues.GetDefault(typeof(MonitorNextCallType));
			}
			set { properties["MonitorNextCallType"] = value; }
		}


		/// <summary>
		/// Gets or sets the NetworkCallID.
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
                if (properties.Contains("NetworkCallID"))
				    return (long)properties["NetworkCallID"];
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set { properties["NetworkCallID"] = value; }
		}


		/// <summary>
		/// Gets or sets the NetworkCallState.
		/// </summary>
		public override NetworkCallState NetworkCallState
		{
			get
			{
                if (properties.Contains("NetworkCallState"))
				    return (NetworkCallState)properties["NetworkCallState"];
				else
					return (NetworkCallState)NullValues.GetDefault(typeof(NetworkCallState));
			}
			set { properties["NetworkCallState"] = value; }
		}


		/// <summary>
		/// Gets or sets the NetworkDestDN.
		/// </summary>
		public override string NetworkDestDN
		{
			get
			{
                if (properties.Contains("NetworkDestDN"))
				    return (string)properties["NetworkDestDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["NetworkDestDN"] = value; }
		}


		/// <summary>
		/// Gets or sets the NetworkDestState.
		/// </summary>
		public override NetworkDestState NetworkDestState
		{
			get
			{
                if (properties.Contains("NetworkDestState"))
				    return (NetworkDestState)properties["NetworkDestState"];
				else
					return (NetworkDestState)NullValues.GetDefault(typeof(NetworkDestState));
			}
			set { properties["NetworkDestState"] = value; }
		}


		/// <summary>
		/// Gets or sets the NetworkNodeID.
		/// </summary>
		public override int NetworkNodeID
		{
			get
			{
                if (properties.Contains("NetworkNodeID"))
				    return (int)properties["NetworkNodeID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["NetworkNodeID"] = value; }
		}


		/// <summary>
		/// Gets or sets the NetworkOrigDN.
		/// </summary>
		public override string NetworkOrigDN
		{
			get
			{
                if (properties.Contains("NetworkOrigDN"))
				    return (string)properties["NetworkOrigDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["NetworkOrigDN"] = value; }
		}


		/// <summary>
		/// Gets or sets the NetworkPartyRole.
		/// </summary>
		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
                if (properties.Contains("NetworkPartyRole"))
				    return (NetworkPartyRole)properties["NetworkPartyRole"];
				else
					return (NetworkPartyRole)NullValues.GetDefault(typeof(NetworkPartyRole));
			}
			set { properties["NetworkPartyRole"] = value; }
		}


		/// <summary>
		/// Gets or sets the OtherDN.
		/// </summary>
		public override string OtherDN
		{
			get
			{
                if (properties.Contains("OtherDN"))
				    return (string)properties["OtherDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["OtherDN"] = value; }
		}


		/// <summary>
		/// Gets or sets the OtherDNRole.
		/// </summary>
		public override DNRole OtherDNRole
		{
			get
			{
                if (properties.Contains("OtherDNRole"))
				    return (DNRole)properties["OtherDNRole"];
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set { properties["OtherDNRole"] = value; }
		}


		/// <summary>
		/// Gets or sets the OtherQueue.
		/// </summary>
		public override string OtherQueue
		{
			get
			{
                if (properties.Contains("OtherQueue"))
				    return (string)properties["OtherQueue"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["OtherQueue"] = value; }
		}


		/// <summary>
		/// Gets or sets the OtherTrunk.
		/// </summary>
		public override int OtherTrunk
		{
			get
			{
                if (properties.Contains("OtherTrunk"))
				    return (int)properties["OtherTrunk"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["OtherTrunk"] = value; }
		}


		/// <summary>
		/// Gets or sets the Place.
		/// </summary>
		public override string Place
		{
			get
			{
                if (properties.Contains("Place"))
				    return (string)properties["Place"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["Place"] = value; }
		}


		/// <summary>
		/// Gets or sets the PreviousConnID.
		/// </summary>
		public override ConnectionId PreviousConnID
		{
			get
			{
                if (lazyParser.HasAttribute("PreviousConnID") && !properties.Contains("PreviousConnID"))
                    lazyParser.Parse("PreviousConnID");
                if (properties.Contains("PreviousConnID"))
				    return (ConnectionId)(properties["PreviousConnID"]);
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set{ properties["PreviousConnID"] = value; }
		}


		/// <summary>
		/// Gets or sets the PrivateMsgID.
		/// </summary>
		public override int PrivateMsgID
		{
			get
			{
                if (properties.Contains("PrivateMsgID"))
				    return (int)properties["PrivateMsgID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["PrivateMsgID"] = value; }
		}


		/// <summary>
		/// Gets or sets the Reasons.
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
                if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
                    lazyParser.Parse("Reasons");
                if (properties.Contains("Reasons"))
				    return (KeyValueCollection) (properties["Reasons"]);
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set{ properties["Reasons"] = value; }
		}


		/// <summary>
		/// Gets or sets the RemoteDN.
		/// </summary>
		public override string RemoteDN
		{
			get
			{
                if (properties.Contains("RemoteDN"))
				    return (string)properties["RemoteDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["RemoteDN"] = value; }
		}


		/// <summary>
		/// Gets or sets the ReferenceID.
		/// </summary>
		public override int ReferenceID
		{
			get
			{
                if (properties.Contains("ReferenceID"))
				    return (int)properties["ReferenceID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ReferenceID"] = value; }
		}


		/// <summary>
		/// Gets or sets the RegistrationCode.
		/// </summary>
		public override ServerRole RegistrationCode
		{
			get
			{
                if (properties.Contains("RegistrationCode"))
				    return (ServerRole)properties["RegistrationCode"];
				else
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set { properties["RegistrationCode"] = value; }
		}


		/// <summary>
		/// Gets or sets the RouteType.
		/// </summary>
		public override RouteType RouteType
		{
			get
			{
                if (properties.Contains("RouteType"))
				    return (RouteType)properties["RouteType"];
				else
					return (RouteType)NullValues.GetDefault(typeof(RouteType));
			}
			set { properties["RouteType"] = value; }
		}


		/// <summary>
		/// Gets or sets the ServerRole.
		/// </summary>
		public override ServerRole ServerRole
		{
			get
			{
                if (properties.Contains("ServerRole"))
				    return (ServerRole)properties["ServerRole"];
				else
					return (ServerRole)NullValues.GetDefault(typeof(ServerRole));
			}
			set { properties["ServerRole"] = value; }
		}


		/// <summary>
		/// Gets or sets the ServerVersion.
		/// </summary>
		public override string ServerVersion
		{
			get
			{
                if (properties.Contains("ServerVersion"))
				    return (string)properties["ServerVersion"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ServerVersion"] = value; }
		}


		/// <summary>
		/// Gets or sets the ServerXCapabilities.
		/// </summary>
		public override string ServerXCapabilities
		{
			get
			{
                if (properties.Contains("ServerXCapabilities"))
				    return (string)properties["ServerXCapabilities"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ServerXCapabilities"] = value; }
		}


		/// <summary>
		/// Gets or sets the SessionID.
		/// </summary>
		public override int SessionID
		{
			get
			{
                if (properties.Contains("SessionID"))
				    return (int)properties["SessionID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["SessionID"] = value; }
		}


		/// <summary>
		/// Gets or sets the ThirdPartyDN.
		/// </summary>
		public override string ThirdPartyDN
		{
			get
			{
                if (properties.Contains("ThirdPartyDN"))
				    return (string)properties["ThirdPartyDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThirdPartyDN"] = value; }
		}


		/// <summary>
		/// Gets or sets the ThirdPartyDNRole.
		/// </summary>
		public override DNRole ThirdPartyDNRole
		{
			get
			{
                if (properties.Contains("ThirdPartyDNRole"))
				    return (DNRole)properties["ThirdPartyDNRole"];
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set { properties["ThirdPartyDNRole"] = value; }
		}


		/// <summary>
		/// Gets or sets the ThirdPartyQueue.
		/// </summary>
		public override string ThirdPartyQueue
		{
			get
			{
                if (properties.Contains("ThirdPartyQueue"))
				    return (string)properties["ThirdPartyQueue"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThirdPartyQueue"] = value; }
		}


		/// <summary>
		/// Gets or sets the ThirdPartyTrunk.
		/// </summary>
		public override int ThirdPartyTrunk
		{
			get
			{
                if (properties.Contains("ThirdPartyTrunk"))
				    return (int)properties["ThirdPartyTrunk"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ThirdPartyTrunk"] = value; }
		}


		/// <summary>
		/// Gets or sets the ThisDN.
		/// </summary>
		public override string ThisDN
		{
			get
			{
                if (properties.Contains("ThisDN"))
				    return (string)properties["ThisDN"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThisDN"] = value; }
		}


		/// <summary>
		/// Gets or sets the ThisDNRole.
		/// </summary>
		public override DNRole ThisDNRole
		{
			get
			{
                if (properties.Contains("ThisDNRole"))
				    return (DNRole)properties["ThisDNRole"];
				else
					return (DNRole)NullValues.GetDefault(typeof(DNRole));
			}
			set { properties["ThisDNRole"] = value; }
		}


		/// <summary>
		/// Gets or sets the ThisQueue.
		/// </summary>
		public override string ThisQueue
		{
			get
			{
                if (properties.Contains("ThisQueue"))
				    return (string)properties["ThisQueue"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["ThisQueue"] = value; }
		}


		/// <summary>
		/// Gets or sets the ThisTrunk.
		/// </summary>
		public override int ThisTrunk
		{
			get
			{
                if (properties.Contains("ThisTrunk"))
				    return (int)properties["ThisTrunk"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["ThisTrunk"] = value; }
		}


		/// <summary>
		/// Gets or sets the Timeout.
		/// </summary>
		public override int Timeout
		{
			get
			{
                if (properties.Contains("Timeout"))
				    return (int)properties["Timeout"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["Timeout"] = value; }
		}


		/// <summary>
		/// Gets or sets the TransferConnID.
		/// </summary>
		public override ConnectionId TransferConnID
		{
			get
			{
                if (lazyParser.HasAttribute("TransferConnID") && !properties.Contains("TransferConnID"))
                    lazyParser.Parse("TransferConnID");
                if (properties.Contains("TransferConnID"))
				    return (ConnectionId)(properties["TransferConnID"]);
				else
					return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));
			}
			set{ properties["TransferConnID"] = value; }
		}


		/// <summary>
		/// Gets or sets the TransferredNetworkCallID.
		/// </summary>
		public override int TransferredNetworkCallID
		{
			get
			{
                if (properties.Contains("TransferredNetworkCallID"))
				    return (int)properties["TransferredNetworkCallID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["TransferredNetworkCallID"] = value; }
		}


		/// <summary>
		/// Gets or sets the TransferredNetworkNodeID.
		/// </summary>
		public override int TransferredNetworkNodeID
		{
			get
			{
                if (properties.Contains("TransferredNetworkNodeID"))
				    return (int)properties["TransferredNetworkNodeID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["TransferredNetworkNodeID"] = value; }
		}


		/// <summary>
		/// Gets or sets the TreatmentParameters.
		/// </summary>
		public override KeyValueCollection TreatmentParameters
		{
			get
			{
                if (lazyParser.HasAttribute("TreatmentParameters") && !properties.Contains("TreatmentParameters"))
                    lazyParser.Parse("TreatmentParameters");
                if (properties.Contains("TreatmentParameters"))
				    return (KeyValueCollection) (properties["TreatmentParameters"]);
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set{ properties["TreatmentParameters"] = value; }
		}


		/// <summary>
		/// Gets or sets the TreatmentType.
		/// </summary>
		public override TreatmentType TreatmentType
		{
			get
			{
                if (properties.Contains("TreatmentType"))
				    return (TreatmentType)properties["TreatmentType"];
				else
					return (TreatmentType)NullValues.GetDefault(typeof(TreatmentType));
			}
			set { properties["TreatmentType"] = value; }
		}


		/// <summary>
		/// Gets or sets the UserData.
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
                    lazyParser.Parse("UserData");
                if (properties.Contains("UserData"))
				    return (KeyValueCollection) (properties["UserData"]);
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set{ properties["UserData"] = value; }
		}


		/// <summary>
		/// Gets or sets the UserEvent.
		/// </summary>
		public override int UserEvent
		{
			get
			{
                if (properties.Contains("UserEvent"))
				    return (int)properties["UserEvent"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["UserEvent"] = value; }
		}


		/// <summary>
		/// Gets or sets the XReferenceID.
		/// </summary>
		public override int XReferenceID
		{
			get
			{
                if (properties.Contains("XReferenceID"))
				    return (int)properties["XReferenceID"];
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set { properties["XReferenceID"] = value; }
		}


		/// <summary>
		/// Gets or sets the CallUuid.
		/// </summary>
		public override string CallUuid
		{
			get
			{
                if (properties.Contains("CallUuid"))
				    return (string)properties["CallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["CallUuid"] = value; }
		}


		/// <summary>
		/// Gets or sets the NewCallUuid.
		/// </summary>
		public override string NewCallUuid
		{
			get
			{
                if (properties.Contains("NewCallUuid"))
				    return (string)properties["NewCallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["NewCallUuid"] = value; }
		}


		/// <summary>
		/// Gets or sets the OriginalCallUuid.
		/// </summary>
		public override string OriginalCallUuid
		{
			get
			{
                if (properties.Contains("OriginalCallUuid"))
				    return (string)properties["OriginalCallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["OriginalCallUuid"] = value; }
		}


		/// <summary>
		/// Gets or sets the PartyUuid.
		/// </summary>
		public override string PartyUuid
		{
			get
			{
                if (properties.Contains("PartyUuid"))
				    return (string)properties["PartyUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["PartyUuid"] = value; }
		}


		/// <summary>
		/// Gets or sets the RefCallUuid.
		/// </summary>
		public override string RefCallUuid
		{
			get
			{
                if (properties.Contains("RefCallUuid"))
				    return (string)properties["RefCallUuid"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["RefCallUuid"] = value; }
		}


		/// <summary>
		/// Gets or sets the Reliability.
		/// </summary>
		public override Reliability Reliability
		{
			get
			{
                if (properties.Contains("Reliability"))
				    return (Reliability)properties["Reliability"];
				else
					return (Reliability)NullValues.GetDefault(typeof(Reliability));
			}
			set { properties["Reliability"] = value; }
		}


		/// <summary>
		/// Gets or sets the ServerStartTime.
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
                if (properties.Contains("ServerStartTime"))
				    return (long)properties["ServerStartTime"];
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set { properties["ServerStartTime"] = value; }
		}


		/// <summary>
		/// Gets or sets the EventSequenceNumber.
		/// </summary>
		public override long EventSequenceNumber
		{
			get
			{
                if (properties.Contains("EventSequenceNumber"))
				    return (long)properties["EventSequenceNumber"];
				else
					return (long)NullValues.GetDefault(typeof(long));
			}
			set { properties["EventSequenceNumber"] = value; }
		}


		/// <summary>
		/// Gets or sets the MediaType.
		/// </summary>
		public override MediaType MediaType
		{
			get
			{
                if (properties.Contains("MediaType"))
				    return (MediaType)properties["MediaType"];
				else
					return (MediaType)NullValues.GetDefault(typeof(MediaType));
			}
			set { properties["MediaType"] = value; }
		}


		/// <summary>
		/// Gets or sets the LocalCallType.
		/// </summary>
		public override CallType LocalCallType
		{
			get
			{
                if (properties.Contains("LocalCallType"))
				    return (CallType)properties["LocalCallType"];
				else
					return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set { properties["LocalCallType"] = value; }
		}


		/// <summary>
		/// Gets or sets the PropagatedCallType.
		/// </summary>
		public override CallType PropagatedCallType
		{
			get
			{
                if (properties.Contains("PropagatedCallType"))
				    return (CallType)properties["PropagatedCallType"];
				else
					return (CallType)NullValues.GetDefault(typeof(CallType));
			}
			set { properties["PropagatedCallType"] = value; }
		}


		/// <summary>
		/// Gets or sets the SubscriptionID.
		/// </summary>
		public override string SubscriptionID
		{
			get
			{
                if (properties.Contains("SubscriptionID"))
				    return (string)properties["SubscriptionID"];
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set { properties["SubscriptionID"] = value; }
		}


		/// <summary>
		/// Gets or sets the CallHistory.
		/// </summary>
		public override CallHistoryInfo CallHistory
		{
			get
			{
                if (properties.Contains("CallHistory"))
				    return (CallHistoryInfo)properties["CallHistory"];
				else
					return (CallHistoryInfo)NullValues.GetDefault(typeof(CallHistoryInfo));
			}
			set { properties["CallHistory"] = value; }
		}


		/// <summary>
		/// Gets or sets the Time.
		/// </summary>
		public override TimeStamp Time
		{
			get
			{
                if (properties.Contains("Time"))
				    return (TimeStamp)properties["Time"];
				else
					return (TimeStamp)NullValues.GetDefault(typeof(TimeStamp));
			}
			set { properties["Time"] = value; }
		}



		#endregion

		#region Public Methods
		
		/// <summary>
		/// Gets the field collection.
		/// </summary>
		public IDictionary Properties
		{
			get { return properties; }
		}


		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#endregion

		#region <<< IMPLEMENTATION PART >>>

        private static readonly Hashtable attrsInfo;

        private readonly IDictionary properties = new HybridDictionary();

        private readonly CodecLazyParser lazyParser;

        private ArrayList packagers;

        #region IDataSupport

        /// <summary>
        /// Gets the lazy parser.
        /// </summary>
        /// <value>The lazy parser.</value>
        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        #endregion


        #region IEndpointSupport Members

        Endpoint IEndpointSupport.Endpoint
		{
			get { return Endpoint; }
			set { end_point = value; }
		}

		#endregion

		#region IProtocolDescriptionSupport Members

        public void SetProtocolDescription(ProtocolDescription pd)
        {
			protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId Members

        public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#endregion

		#region Custom Packagers

        public IList CustomPackagers
        {
            get { return packagers; }
        }

		#endregion

		#region IReferenceable Members

        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceID")) { return null; }
            return ReferenceID;
        }

        public void UpdateReference(object reference)
        {
            if (reference == null) { return; }
            ReferenceID = (int)reference;
        }
		#endregion

		#region  Indexer

		/// <summary>
		/// This indexer allows to set or get the attribute values by the attribute name.
		///
		/// See Protocol Description for more information about attributes.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
					return properties[name];

                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);

				return properties[name];
			}
			set
			{
				switch(name)
				{
					case "AccessNumber":
						properties[name] = (string)value;
						break;
					case "AddressInfoStatus":
						properties[name] = (int)value;
						break;
					case "AddressInfoType":
						properties[name] = (AddressInfoType)value;
						break;
					case "AddressType":
						properties[name] = (AddressType)value;
						break;
					case "AgentID":
						properties[name] = (string)value;
						break;
					case "AgentWorkMode":
						properties[name] = (AgentWorkMode)value;
						break;
					case "ANI":
						properties[name] = (string)value;
						break;
					case "ApplicationName":
						properties[name] = (string)value;
						break;
					case "CallID":
						properties[name] = (int)value;
						break;
					case "CallInfoType":
						properties[name] = (CallInfoType)value;
						break;
					case "CallState":
						properties[name] = (int)value;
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
						properties[name] = (int)value;
						break;
					case "CollectedDigits":
						properties[name] = (string)value;
						break;
					case "ConnID":
						properties[name] = (ConnectionId)value;
						break;
					case "CustomerID":
						properties[name] = (string)value;
						break;
					case "DNIS":
						properties[name] = (string)value;
						break;
					case "ErrorCode":
						properties[name] = (int)value;
						break;
					case "ErrorMessage":
						properties[name] = (string)value;
						break;
					case "Extensions":
						properties[name] = (KeyValueCollection) value;
						break;
					case "FileHandle":
						properties[name] = (int)value;
						break;
					case "FirstTransferConnID":
						properties[name] = (ConnectionId)value;
						break;
					case "ForwardMode":
						properties[name] = (ForwardMode)value;
						break;
					case "HomeLocation":
						properties[name] = (string)value;
						break;
					case "LastCollectedDigit":
						properties[name] = (int)value;
						break;
					case "LastTransferConnID":
						properties[name] = (ConnectionId)value;
						break;
					case "Location":
						properties[name] = (string)value;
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
						properties[name] = (long)value;
						break;
					case "NetworkCallState":
						properties[name] = (NetworkCallState)value;
						break;
					case "NetworkDestDN":
						properties[name] = (string)value;
						break;
					case "NetworkDestState":
						properties[name] = (NetworkDestState)value;
						break;
					case "NetworkNodeID":
						properties[name] = (int)value;
						break;
					case "NetworkOrigDN":
						properties[name] = (string)value;
						break;
					case "NetworkPartyRole":
						properties[name] = (NetworkPartyRole)value;
						break;
					case "OtherDN":
						properties[name] = (string)value;
						break;
					case "OtherDNRole":
						properties[name] = (DNRole)value;
						break;
					case "OtherQueue":
						properties[name] = (string)value;
						break;
					case "OtherTrunk":
						properties[name] = (int)value;
						break;
					case "Place":
						properties[name] = (string)value;
						break;
					case "PreviousConnID":
						properties[name] = (ConnectionId)value;
						break;
					case "PrivateMsgID":
						properties[name] = (int)value;
						break;
					case "Reasons":
						properties[name] = (KeyValueCollection) value;
						break;
					case "RemoteDN":
						properties[name] = (string)value;
						break;
					case "ReferenceID":
						properties[name] = (int)value;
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
						properties[name] = (string)value;
						break;
					case "ServerXCapabilities":
						properties[name] = (string)value;
						break;
					case "SessionID":
						properties[name] = (int)value;
						break;
					case "ThirdPartyDN":
						properties[name] = (string)value;
						break;
					case "ThirdPartyDNRole":
						properties[name] = (DNRole)value;
						break;
					case "ThirdPartyQueue":
						properties[name] = (string)value;
						break;
					case "ThirdPartyTrunk":
						properties[name] = (int)value;
						break;
					case "ThisDN":
						properties[name] = (string)value;
						break;
					case "ThisDNRole":
						properties[name] = (DNRole)value;
						break;
					case "ThisQueue":
						properties[name] = (string)value;
						break;
					case "ThisTrunk":
						properties[name] = (int)value;
						break;
					case "Timeout":
						properties[name] = (int)value;
						break;
					case "TransferConnID":
						properties[name] = (ConnectionId)value;
						break;
					case "TransferredNetworkCallID":
						properties[name] = (int)value;
						break;
					case "TransferredNetworkNodeID":
						properties[name] = (int)value;
						break;
					case "TreatmentParameters":
						properties[name] = (KeyValueCollection) value;
						break;
					case "TreatmentType":
						properties[name] = (TreatmentType)value;
						break;
					case "UserData":
						properties[name] = (KeyValueCollection) value;
						break;
					case "UserEvent":
						properties[name] = (int)value;
						break;
					case "XReferenceID":
						properties[name] = (int)value;
						break;
					case "CallUuid":
						properties[name] = (string)value;
						break;
					case "NewCallUuid":
						properties[name] = (string)value;
						break;
					case "OriginalCallUuid":
						properties[name] = (string)value;
						break;
					case "PartyUuid":
						properties[name] = (string)value;
						break;
					case "RefCallUuid":
						properties[name] = (string)value;
						break;
					case "Reliability":
						properties[name] = (Reliability)value;
						break;
					case "ServerStartTime":
						properties[name] = (long)value;
						break;
					case "EventSequenceNumber":
						properties[name] = (long)value;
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
						properties[name] = (string)value;
						break;
				}
			}
		}

		#endregion

		#region <<<Methods>>>

		/// <summary>
		/// Verifies if the attribute or user data item is present in the message.
		/// </summary>
		/// <param name="name">The name of an attribute.</param>
		/// <returns></returns>
		public override bool Contains(string name)
		{
            return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

        public override string ToString(bool hide, bool truncate)
        {
           return ToStringHelper.ToString(this, hide, truncate);
        }
        #endregion
        #endregion
    }
}
