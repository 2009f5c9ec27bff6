using System;
using System.Collections;
using System.Collections.Specialized;
#if NET_2_0
using System.Collections.Generic;
#endif
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// <para>This event contains outbound transaction information. For more information,
	/// see RouteRequest.</para>
	/// </summary>
	[Serializable]
	internal sealed class EventRouteRequestData: EventRouteRequest, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Data, lazy parser
		/// <summary>See <see cref="Torravan.Platform.Commons.Protocols.Internal.IDataSupport#LazyParser"></see></summary>
		public CodecLazyParser LazyParser { get { return lazyParser; } }
        
		/// <summary>See <see cref="Torravan.Platform.Commons.Protocols.Internal.IDataSupport#GetEnumDescription"></see></summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
        }
        
		/// <summary>Container for all message's parameters.</summary>
		private readonly IDictionary properties = new HybridDictionary();
        
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
        #endregion
		
		#region Constructors
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public EventRouteRequestData() 
		{
						lazyParser = new CodecLazyParser(this);
}

		/// <summary>
		/// Complete constructor
		/// </summary>
		public EventRouteRequestData(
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
		TimeStamp time) : this()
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
        
		static EventRouteRequestData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["AccessNumber"] = new AttributeInfo(
				typeof(String), 
				"AttributeAccessNumber", 
				"90",
				false, 
				false, 
				true, 
				false);

			attrsInfo["AddressInfoStatus"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeAddressInfoStatus", 
				"57",
				false, 
				false, 
				true, 
				false);

			attrsInfo["AddressInfoType"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.AddressInfoType), 
				"AttributeAddressInfoType", 
				"56",
				false, 
				false, 
				true, 
				false);

			attrsInfo["AddressType"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.AddressType), 
				"AttributeAddressType", 
				"47",
				false, 
				false, 
				true, 
				false);

			attrsInfo["AgentID"] = new AttributeInfo(
				typeof(String), 
				"AttributeAgentID", 
				"14",
				false, 
				false, 
				true, 
				false);

			attrsInfo["AgentWorkMode"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode), 
				"AttributeAgentWorkMode", 
				"16",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ANI"] = new AttributeInfo(
				typeof(String), 
				"AttributeANI", 
				"19",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ApplicationName"] = new AttributeInfo(
				typeof(String), 
				"AttributeApplicationName", 
				"64",
				false, 
				false, 
				true, 
				false);

			attrsInfo["CallID"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeCallID", 
				"3",
				false, 
				false, 
				true, 
				false);

			attrsInfo["CallInfoType"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.CallInfoType), 
				"AttributeCallInfoType", 
				"74",
				false, 
				false, 
				true, 
				false);

			attrsInfo["CallState"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeCallState", 
				"13",
				false, 
				false, 
				true, 
				false);

			attrsInfo["CallType"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), 
				"AttributeCallType", 
				"54",
				false, 
				false, 
				true, 
				false);

			attrsInfo["Capabilities"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(
				typeof(Torravan.Platform.Voice.Protocols.TServer.EventMask), 
				"AttributeCapabilities", 
				"63",
				false, 
				false, 
				true, 
				false);

			attrsInfo["Cause"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.Cause), 
				"AttributeCause", 
				"114",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ClientID"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeClientID", 
				"102",
				false, 
				false, 
				true, 
				false);

			attrsInfo["CollectedDigits"] = new AttributeInfo(
				typeof(String), 
				"AttributeCollectedDigits", 
				"43",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
				typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), 
				"AttributeConnID", 
				"9",
				false, 
				false, 
				true, 
				false);

			attrsInfo["CustomerID"] = new AttributeInfo(
				typeof(String), 
				"AttributeCustomerID", 
				"76",
				false, 
				false, 
				true, 
				false);

			attrsInfo["DNIS"] = new AttributeInfo(
				typeof(String), 
				"AttributeDNIS", 
				"18",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ErrorCode"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeErrorCode", 
				"46",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ErrorMessage"] = new AttributeInfo(
				typeof(String), 
				"AttributeErrorMessage", 
				"1",
				false, 
				false, 
				true, 
				false);

			attrsInfo["Extensions"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(
				typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), 
				"AttributeExtensions", 
				"53",
				false, 
				false, 
				true, 
				false);

			attrsInfo["FileHandle"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeFileHandle", 
				"34",
				false, 
				false, 
				true, 
				false);

			attrsInfo["FirstTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
				typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), 
				"AttributeFirstTransferConnID", 
				"106",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ForwardMode"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.ForwardMode), 
				"AttributeForwardMode", 
				"67",
				false, 
				false, 
				true, 
				false);

			attrsInfo["HomeLocation"] = new AttributeInfo(
				typeof(String), 
				"AttributeHomeLocation", 
				"75",
				false, 
				false, 
				true, 
				false);

			attrsInfo["LastCollectedDigit"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeLastCollectedDigit", 
				"44",
				false, 
				false, 
				true, 
				false);

			attrsInfo["LastTransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
				typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), 
				"AttributeLastTransferConnID", 
				"107",
				false, 
				false, 
				true, 
				false);

			attrsInfo["Location"] = new AttributeInfo(
				typeof(String), 
				"AttributeLocation", 
				"69",
				false, 
				false, 
				true, 
				false);

			attrsInfo["LocationInfoType"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.LocationInfoType), 
				"AttributeLocationInfoType", 
				"98",
				false, 
				false, 
				true, 
				false);

			attrsInfo["MakeCallType"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.MakeCallType), 
				"AttributeMakeCallType", 
				"73",
				false, 
				false, 
				true, 
				false);

			attrsInfo["MonitorNextCallType"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.MonitorNextCallType), 
				"AttributeMonitorNextCallType", 
				"101",
				false, 
				false, 
				true, 
				false);

			attrsInfo["NetworkCallID"] = new AttributeInfo(
				typeof(Int64), 
				"AttributeNetworkCallID", 
				"5",
				false, 
				false, 
				true, 
				false);

			attrsInfo["NetworkCallState"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkCallState), 
				"AttributeNetworkCallState", 
				"136",
				false, 
				false, 
				true, 
				false);

			attrsInfo["NetworkDestDN"] = new AttributeInfo(
				typeof(String), 
				"AttributeNetworkDestDN", 
				"140",
				false, 
				false, 
				true, 
				false);

			attrsInfo["NetworkDestState"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkDestState), 
				"AttributeNetworkDestState", 
				"137",
				false, 
				false, 
				true, 
				false);

			attrsInfo["NetworkNodeID"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeNetworkNodeID", 
				"6",
				false, 
				false, 
				true, 
				false);

			attrsInfo["NetworkOrigDN"] = new AttributeInfo(
				typeof(String), 
				"AttributeNetworkOrigDN", 
				"139",
				false, 
				false, 
				true, 
				false);

			attrsInfo["NetworkPartyRole"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole), 
				"AttributeNetworkPartyRole", 
				"138",
				false, 
				false, 
				true, 
				false);

			attrsInfo["OtherDN"] = new AttributeInfo(
				typeof(String), 
				"AttributeOtherDN", 
				"24",
				false, 
				false, 
				true, 
				false);

			attrsInfo["OtherDNRole"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), 
				"AttributeOtherDNRole", 
				"27",
				false, 
				false, 
				true, 
				false);

			attrsInfo["OtherQueue"] = new AttributeInfo(
				typeof(String), 
				"AttributeOtherQueue", 
				"25",
				false, 
				false, 
				true, 
				false);

			attrsInfo["OtherTrunk"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeOtherTrunk", 
				"26",
				false, 
				false, 
				true, 
				false);

			attrsInfo["Place"] = new AttributeInfo(
				typeof(String), 
				"AttributePlace", 
				"92",
				false, 
				false, 
				true, 
				false);

			attrsInfo["PreviousConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
				typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), 
				"AttributePreviousConnID", 
				"10",
				false, 
				false, 
				true, 
				false);

			attrsInfo["PrivateMsgID"] = new AttributeInfo(
				typeof(Int32), 
				"AttributePrivateMsgID", 
				"105",
				false, 
				false, 
				true, 
				false);

			attrsInfo["Reasons"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(
				typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), 
				"AttributeReasons", 
				"17",
				false, 
				false, 
				true, 
				false);

			attrsInfo["RemoteDN"] = new AttributeInfo(
				typeof(String), 
				"AttributeRemoteDN", 
				"72",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ReferenceID"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeReferenceID", 
				"2",
				false, 
				false, 
				true, 
				false);

			attrsInfo["RegistrationCode"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole), 
				"AttributeRegistrationCode", 
				"95",
				false, 
				false, 
				true, 
				false);

			attrsInfo["RouteType"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.RouteType), 
				"AttributeRouteType", 
				"60",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ServerRole"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.ServerRole), 
				"AttributeServerRole", 
				"62",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ServerVersion"] = new AttributeInfo(
				typeof(String), 
				"AttributeServerVersion", 
				"61",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ServerXCapabilities"] = new AttributeInfo(
				typeof(String), 
				"AttributeServerXCapabilities", 
				"135",
				false, 
				false, 
				true, 
				false);

			attrsInfo["SessionID"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeSessionID", 
				"108",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ThirdPartyDN"] = new AttributeInfo(
				typeof(String), 
				"AttributeThirdPartyDN", 
				"28",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ThirdPartyDNRole"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), 
				"AttributeThirdPartyDNRole", 
				"31",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ThirdPartyQueue"] = new AttributeInfo(
				typeof(String), 
				"AttributeThirdPartyQueue", 
				"29",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ThirdPartyTrunk"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeThirdPartyTrunk", 
				"30",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ThisDN"] = new AttributeInfo(
				typeof(String), 
				"AttributeThisDN", 
				"20",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ThisDNRole"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.DNRole), 
				"AttributeThisDNRole", 
				"23",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ThisQueue"] = new AttributeInfo(
				typeof(String), 
				"AttributeThisQueue", 
				"21",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ThisTrunk"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeThisTrunk", 
				"22",
				false, 
				false, 
				true, 
				false);

			attrsInfo["Timeout"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeTimeout", 
				"42",
				false, 
				false, 
				true, 
				false);

			attrsInfo["TransferConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(
				typeof(Torravan.Platform.Voice.Protocols.TServer.ConnectionId), 
				"AttributeTransferConnID", 
				"11",
				false, 
				false, 
				true, 
				false);

			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeTransferredNetworkCallID", 
				"7",
				false, 
				false, 
				true, 
				false);

			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeTransferredNetworkNodeID", 
				"8",
				false, 
				false, 
				true, 
				false);

			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(
				typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), 
				"AttributeTreatmentParameters", 
				"84",
				false, 
				false, 
				true, 
				false);

			attrsInfo["TreatmentType"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType), 
				"AttributeTreatmentType", 
				"83",
				false, 
				false, 
				true, 
				false);

			attrsInfo["UserData"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(
				typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), 
				"AttributeUserData", 
				"51",
				false, 
				false, 
				true, 
				false);

			attrsInfo["UserEvent"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeUserEvent", 
				"58",
				false, 
				false, 
				true, 
				false);

			attrsInfo["XReferenceID"] = new AttributeInfo(
				typeof(Int32), 
				"AttributeXReferenceID", 
				"91",
				false, 
				false, 
				true, 
				false);

			attrsInfo["CallUuid"] = new AttributeInfo(
				typeof(String), 
				"AttributeCallUuid", 
				"141",
				false, 
				false, 
				true, 
				false);

			attrsInfo["NewCallUuid"] = new AttributeInfo(
				typeof(String), 
				"AttributeNewCallUuid", 
				"142",
				false, 
				false, 
				true, 
				false);

			attrsInfo["OriginalCallUuid"] = new AttributeInfo(
				typeof(String), 
				"AttributeOriginalCallUuid", 
				"143",
				false, 
				false, 
				true, 
				false);

			attrsInfo["PartyUuid"] = new AttributeInfo(
				typeof(String), 
				"AttributePartyUuid", 
				"145",
				false, 
				false, 
				true, 
				false);

			attrsInfo["RefCallUuid"] = new AttributeInfo(
				typeof(String), 
				"AttributeRefCallUuid", 
				"144",
				false, 
				false, 
				true, 
				false);

			attrsInfo["Reliability"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.Reliability), 
				"AttributeReliability", 
				"119",
				false, 
				false, 
				true, 
				false);

			attrsInfo["ServerStartTime"] = new AttributeInfo(
				typeof(Int64), 
				"AttributeServerStartTime", 
				"147",
				false, 
				false, 
				true, 
				false);

			attrsInfo["EventSequenceNumber"] = new AttributeInfo(
				typeof(Int64), 
				"AttributeEventSequenceNumber", 
				"148",
				false, 
				false, 
				true, 
				false);

			attrsInfo["MediaType"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.MediaType), 
				"AttributeMediaType", 
				"97",
				false, 
				false, 
				true, 
				false);

			attrsInfo["LocalCallType"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), 
				"AttributeLocalCallType", 
				"151",
				false, 
				false, 
				true, 
				false);

			attrsInfo["PropagatedCallType"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.CallType), 
				"AttributePropagatedCallType", 
				"152",
				false, 
				false, 
				true, 
				false);

			attrsInfo["SubscriptionID"] = new AttributeInfo(
				typeof(String), 
				"AttributeSubscriptionID", 
				"150",
				false, 
				false, 
				true, 
				false);

			attrsInfo["CallHistory"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.CallHistoryInfo), 
				"CallHistory", 
				"",
				false, 
				true);

			attrsInfo["Time"] = new AttributeInfo(
				typeof(Torravan.Platform.Voice.Protocols.TServer.TimeStamp), 
				"Time", 
				"",
				false, 
				true);

		}
        
		/// <summary>
		///  Constructs the object with common attributes.
		/// </summary>
		/// <param name="time"><para>
		/// [Mandatory] </para></param>
		public EventRouteRequestData(TimeStamp time)
			: this()
		{
			properties["Time"] = time;
		}

		#endregion
		
        #region Properties
		
		/// <summary>
		/// <para>[Optional] Access number used to target a call to a remote site. Corresponds
		/// to the Tserver/access-number configuration option..</para>
		///  <para>Corresponding TAttribute value: <c>AttributeAccessNumber = 90</c>.</para>
		/// </summary>
		public override string AccessNumber
		{
			get
			{
				if (properties.Contains("AccessNumber"))
				{
					return (string)properties["AccessNumber"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["AccessNumber"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional]  Flags to show that the corresponding information is available
		/// in the next portion of the message.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeAddressInfoStatus = 57</c>.</para>
		/// </summary>
		public override int AddressInfoStatus
		{
			get
			{
				if (properties.Contains("AddressInfoStatus"))
				{
					return (int)properties["AddressInfoStatus"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["AddressInfoStatus"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional]  Flags to show that the corresponding information is available
		/// in the next portion of the message.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeAddressInfoType = 56</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] Defines the type of call information to retrieve. If you specify
		/// a CallUUID in the own_UCID field, Address is assumed. If you specify an AgentUUID
		/// in the own_UCID field, Agent is assumed. The default is all.(Optional)</para>
		///  <para>Corresponding TAttribute value: <c>AttributeAddressType = 47</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional]  Agent's ID.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeAgentID = 14</c>.</para>
		/// </summary>
		public override string AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
				{
					return (string)properties["AgentID"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["AgentID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional]  Work mode of the extension associated with this request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeAgentWorkMode = 16</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional]  Automatic number identification (ANI) or caller line identification
		/// (CLID) associated with this request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeANI = 19</c>.</para>
		/// </summary>
		public override string ANI
		{
			get
			{
				if (properties.Contains("ANI"))
				{
					return (string)properties["ANI"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["ANI"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional]  Name of the requesting application, if known.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeApplicationName = 64</c>.</para>
		/// </summary>
		public override string ApplicationName
		{
			get
			{
				if (properties.Contains("ApplicationName"))
				{
					return (string)properties["ApplicationName"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["ApplicationName"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional]  Identifier of the call associated with this request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCallID = 3</c>.</para>
		/// </summary>
		public override int CallID
		{
			get
			{
				if (properties.Contains("CallID"))
				{
					return (int)properties["CallID"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["CallID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional]  Specifies what type of call information should be returned to
		/// main extension. Available only if an SCS software is installed. For details,
		/// refer to the Interaction Concentrator 7.2 Deployment Guide.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCallInfoType = 74</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] Defines the current state of the call, ringing inbound, established,
		/// held, and so on.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCallState = 13</c>.</para>
		/// </summary>
		public override int CallState
		{
			get
			{
				if (properties.Contains("CallState"))
				{
					return (int)properties["CallState"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["CallState"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional]  Unique identifier of the call associated with this request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCallType = 54</c>.</para>
		/// </summary>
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
		/// <para>[Optional]  Sets the events for this request that the client is internally
		/// ready to receive.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCapabilities = 63</c>.</para>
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
		/// <para>[Optional]  Channel state before the current call was routed.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCause = 114</c>.</para>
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

		/// <summary>
		/// <para>[Optional] Identifier of the gateway client that originated this request.(Optional)</para>
		///  <para>Corresponding TAttribute value: <c>AttributeClientID = 102</c>.</para>
		/// </summary>
		public override int ClientID
		{
			get
			{
				if (properties.Contains("ClientID"))
				{
					return (int)properties["ClientID"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["ClientID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Collected information, which must be kept as a data set with the
		/// call to support enhanced routing capability (such as DN-based or Call-Type RouterIPAddressTableInfo).
		/// This attribute supersedes Dialed Number Information Service (DNIS).</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCollectedDigits = 43</c>.</para>
		/// </summary>
		public override string CollectedDigits
		{
			get
			{
				if (properties.Contains("CollectedDigits"))
				{
					return (string)properties["CollectedDigits"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Connection ID of either the current call, or if created, to the
		/// first party on this call. The initial call target selected by routing is the
		/// first party on the call. The connection ID should be used to uniquely identify
		/// a particular call that can be established between two endpoints.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeConnID = 9</c>.</para>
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

		/// <summary>
		/// <para>[Optional]  Customer identifier assigned by the external routing strategy
		/// or database. Designed to delineate complex call data within data blocks to multi-value
		/// and multi-key, IP-to-caller identification.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCustomerID = 76</c>.</para>
		/// </summary>
		public override string CustomerID
		{
			get
			{
				if (properties.Contains("CustomerID"))
				{
					return (string)properties["CustomerID"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["CustomerID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Dialed Number Information Service (DNIS). To be used for routing,
		/// this attribute has been superseded by Collected Digits.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeDNIS = 18</c>.</para>
		/// </summary>
		public override string DNIS
		{
			get
			{
				if (properties.Contains("DNIS"))
				{
					return (string)properties["DNIS"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["DNIS"] = value;
			}
		}

		/// <summary>
		/// <para>If there is a failure of any kind related to event parsing or handling
		/// of the event code, ErrorCode is set to a non-zero value. Corresponding error
		/// message is sent with the field ErrorMessage. Error codes and error messages
		/// are defined in the header file Cerrors.h, which is included with the header
		/// files associated with each Client API.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeErrorCode = 46</c>.</para>
		/// </summary>
		public override int ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
				{
					return (int)properties["ErrorCode"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["ErrorCode"] = value;
			}
		}

		/// <summary>
		/// <para>If there is a failure of any kind related to event parsing or handling
		/// of the event, ErrorMessage is sent and ErrorCode is set to a non-zero value.
		/// ErrorMessage contains more specific information on the error itself and is
		/// designed as a helper feature for debugging. Character encoding of a message
		/// depends on the value of Message Format of the corresponding TServer. Error
		/// codes and error messages are defined in the header file Cerrors.h, which is
		/// included with the header files associated with each clientAPI.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeErrorMessage = 1</c>.</para>
		/// </summary>
		public override string ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
				{
					return (string)properties["ErrorMessage"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] The collection of key-value pairs that is used as an additional
		/// parameter in cast events. The set of valid keys is defined by T-Server to transmit
		/// its own custom data inside the event' body. Must be null for requests.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeExtensions = 53</c>.</para>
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

		/// <summary>
		/// <para>[Optional] Handle to the file opened by the extension. For example, to open
		/// a file for recording.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeFileHandle = 34</c>.</para>
		/// </summary>
		public override int FileHandle
		{
			get
			{
				if (properties.Contains("FileHandle"))
				{
					return (int)properties["FileHandle"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["FileHandle"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Connection ID of the first party on the current call that was
		/// initiated by the extension associated with this request for a third-party call
		/// control.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeFirstTransferConnID = 106</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] Forwarding status.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeForwardMode = 67</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional]  CPU slot no, chan no & stream no (nn_mm_tt).</para>
		///  <para>Corresponding TAttribute value: <c>AttributeHomeLocation = 75</c>.</para>
		/// </summary>
		public override string HomeLocation
		{
			get
			{
				if (properties.Contains("HomeLocation"))
				{
					return (string)properties["HomeLocation"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["HomeLocation"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Last digit dialed by the user.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeLastCollectedDigit = 44</c>.</para>
		/// </summary>
		public override int LastCollectedDigit
		{
			get
			{
				if (properties.Contains("LastCollectedDigit"))
				{
					return (int)properties["LastCollectedDigit"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["LastCollectedDigit"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Connection ID used in the last successful third-party call control
		/// request (a single-step transfer, conference, or route).</para>
		///  <para>Corresponding TAttribute value: <c>AttributeLastTransferConnID = 107</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional]  Contains information about the physical location of the device.
		/// For details, refer to the Interaction Concentrator 7.2 Deployment Guide.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeLocation = 69</c>.</para>
		/// </summary>
		public override string Location
		{
			get
			{
				if (properties.Contains("Location"))
				{
					return (string)properties["Location"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["Location"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Defines the type of Location (Calling, Called, or Other endpoint
		/// involved in this call). Available only if an SCS software is installed. If not
		/// available, 2 is assumed</para>
		///  <para>Corresponding TAttribute value: <c>AttributeLocationInfoType = 98</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional]  Type of outbound call requested by the extension associated with
		/// this request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeMakeCallType = 73</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional]  Type of the next call.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeMonitorNextCallType = 101</c>.</para>
		/// </summary>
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
		/// <para>[Optional] Represents the common ID of the network call chain. Appears only
		/// when available. Allows for support of multiple network Routing Points in a private
		/// or packaged network.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkCallID = 5</c>.</para>
		/// </summary>
		public override long NetworkCallID
		{
			get
			{
				if (properties.Contains("NetworkCallID"))
				{
					return (long)properties["NetworkCallID"];
				}
				return (long)NullValues.GetDefault(typeof(Int64));  
			}
			set
			{
            		properties["NetworkCallID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] State within a telephony network.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkCallState = 136</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] Contains the destination number that the call is directed to in
		/// a multi-site environment, for example.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkDestDN = 140</c>.</para>
		/// </summary>
		public override string NetworkDestDN
		{
			get
			{
				if (properties.Contains("NetworkDestDN"))
				{
					return (string)properties["NetworkDestDN"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["NetworkDestDN"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] State or status of destination within a telephony network. Caller
		/// analysis completion (CAC) - T-server destination has finished its analysis of
		/// calling number and call data.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkDestState = 137</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] The node ID in a telephony network. The network node is handling
		/// the call on behalf of the destination, where a host can be a local ISCC server</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkNodeID = 6</c>.</para>
		/// </summary>
		public override int NetworkNodeID
		{
			get
			{
				if (properties.Contains("NetworkNodeID"))
				{
					return (int)properties["NetworkNodeID"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["NetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Contains the destination number that the call is directed to in
		/// a multi-site environment, for example.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkOrigDN = 139</c>.</para>
		/// </summary>
		public override string NetworkOrigDN
		{
			get
			{
				if (properties.Contains("NetworkOrigDN"))
				{
					return (string)properties["NetworkOrigDN"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["NetworkOrigDN"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] The role of the host in the routing function. A party can be both
		/// origination and destination at the same time.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkPartyRole = 138</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] Other party's directory number. For inbound calls, DN represents
		/// the Calling Line.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeOtherDN = 24</c>.</para>
		/// </summary>
		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
				{
					return (string)properties["OtherDN"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["OtherDN"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Role of the other party's directory number.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeOtherDNRole = 27</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] Queue DN where the call being reported on either is currently
		/// waiting, or has most recently waited. For inbound calls, DN represents the Calling
		/// Line.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeOtherQueue = 25</c>.</para>
		/// </summary>
		public override string OtherQueue
		{
			get
			{
				if (properties.Contains("OtherQueue"))
				{
					return (string)properties["OtherQueue"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["OtherQueue"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Trunk number on the switch the call arrived on originally to the
		/// other party.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeOtherTrunk = 26</c>.</para>
		/// </summary>
		public override int OtherTrunk
		{
			get
			{
				if (properties.Contains("OtherTrunk"))
				{
					return (int)properties["OtherTrunk"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["OtherTrunk"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] The account associated with this call.</para>
		///  <para>Corresponding TAttribute value: <c>AttributePlace = 92</c>.</para>
		/// </summary>
		public override string Place
		{
			get
			{
				if (properties.Contains("Place"))
				{
					return (string)properties["Place"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["Place"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Connection ID of a call that has been put on hold. Corresponds
		/// to this party. The previous connection ID should be used to uniquely identify
		/// a particular call that has been established between two endpoints.</para>
		///  <para>Corresponding TAttribute value: <c>AttributePreviousConnID = 10</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] Identifier of the private message </para>
		///  <para>Corresponding TAttribute value: <c>AttributePrivateMsgID = 105</c>.</para>
		/// </summary>
		public override int PrivateMsgID
		{
			get
			{
				if (properties.Contains("PrivateMsgID"))
				{
					return (int)properties["PrivateMsgID"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Reason the call was routed to be the way it is () and link to
		/// the source code that provided the reason.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeReasons = 17</c>.</para>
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

		/// <summary>
		/// <para>[Optional] DN associated with device at the switch, if available and if different
		/// from the Other DN, on an inbound (New Call) request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeRemoteDN = 72</c>.</para>
		/// </summary>
		public override string RemoteDN
		{
			get
			{
				if (properties.Contains("RemoteDN"))
				{
					return (string)properties["RemoteDN"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Identifier of the corresponding event, made unique within the
		/// session, for control purposes. This identifier must be included in monitored-object
		/// events that result from processing the request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeReferenceID = 2</c>.</para>
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
					return (int)properties["ReferenceID"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Server's registration code.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeRegistrationCode = 95</c>.</para>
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

		/// <summary>
		/// <para>[Optional] Defines whether a call consult is to take place during a conference,
		/// attended transfer, or alternate routing.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeRouteType = 60</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] Role of the server that generated the message.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeServerRole = 62</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] Server version</para>
		///  <para>Corresponding TAttribute value: <c>AttributeServerVersion = 61</c>.</para>
		/// </summary>
		public override string ServerVersion
		{
			get
			{
				if (properties.Contains("ServerVersion"))
				{
					return (string)properties["ServerVersion"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["ServerVersion"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] The server's eXtended capabilities.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeServerXCapabilities = 135</c>.</para>
		/// </summary>
		public override string ServerXCapabilities
		{
			get
			{
				if (properties.Contains("ServerXCapabilities"))
				{
					return (string)properties["ServerXCapabilities"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["ServerXCapabilities"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Unique session identifier for the client connected to the DSS</para>
		///  <para>Corresponding TAttribute value: <c>AttributeSessionID = 108</c>.</para>
		/// </summary>
		public override int SessionID
		{
			get
			{
				if (properties.Contains("SessionID"))
				{
					return (int)properties["SessionID"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["SessionID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Third party directory number.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThirdPartyDN = 28</c>.</para>
		/// </summary>
		public override string ThirdPartyDN
		{
			get
			{
				if (properties.Contains("ThirdPartyDN"))
				{
					return (string)properties["ThirdPartyDN"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["ThirdPartyDN"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Role of the third party directory number.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThirdPartyDNRole = 31</c>.</para>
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

		/// <summary>
		/// <para>[Optional] Queue DN where the call being reported on either is currently
		/// waiting, or has most recently waited.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThirdPartyQueue = 29</c>.</para>
		/// </summary>
		public override string ThirdPartyQueue
		{
			get
			{
				if (properties.Contains("ThirdPartyQueue"))
				{
					return (string)properties["ThirdPartyQueue"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["ThirdPartyQueue"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Trunk number on the switch the call arrived on originally to the
		/// third party.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThirdPartyTrunk = 30</c>.</para>
		/// </summary>
		public override int ThirdPartyTrunk
		{
			get
			{
				if (properties.Contains("ThirdPartyTrunk"))
				{
					return (int)properties["ThirdPartyTrunk"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["ThirdPartyTrunk"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Directory number of the requesting device, or a virtual routing
		/// point, or a routing point.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThisDN = 20</c>.</para>
		/// </summary>
		public override string ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
				{
					return (string)properties["ThisDN"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["ThisDN"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Role of this number.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThisDNRole = 23</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] Queue DN where the call being reported on either is currently
		/// waiting, or has most recently waited.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThisQueue = 21</c>.</para>
		/// </summary>
		public override string ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue"))
				{
					return (string)properties["ThisQueue"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["ThisQueue"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] This field is used with different meanings for different call
		/// types:</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThisTrunk = 22</c>.</para>
		/// </summary>
		public override int ThisTrunk
		{
			get
			{
				if (properties.Contains("ThisTrunk"))
				{
					return (int)properties["ThisTrunk"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["ThisTrunk"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] This attribute is used to specify options for automatic call
		/// deflection when alternate routing or network attended transfer/conference is
		/// requested.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeTimeout = 42</c>.</para>
		/// </summary>
		public override int Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
				{
					return (int)properties["Timeout"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["Timeout"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Connection ID used in a third-party call control request (a single-step
		/// transfer, conference, or route). This attribute supersedes the Consult call
		/// ID attribute, which is maintained for backward compatibility.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeTransferConnID = 11</c>.</para>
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

		/// <summary>
		/// <para>[Optional] Identifier of the call, on the remote site, that is associated
		/// with this request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeTransferredNetworkCallID = 7</c>.</para>
		/// </summary>
		public override int TransferredNetworkCallID
		{
			get
			{
				if (properties.Contains("TransferredNetworkCallID"))
				{
					return (int)properties["TransferredNetworkCallID"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["TransferredNetworkCallID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Combination of switch ID and node ID of where a call has been
		/// transferred, if available.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeTransferredNetworkNodeID = 8</c>.</para>
		/// </summary>
		public override int TransferredNetworkNodeID
		{
			get
			{
				if (properties.Contains("TransferredNetworkNodeID"))
				{
					return (int)properties["TransferredNetworkNodeID"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["TransferredNetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] List of parameters associated with a route by a treatment.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeTreatmentParameters = 84</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] Treatment associated with a route request for the call: Default,
		/// Allow, Deny, Unchanged.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeTreatmentType = 83</c>.</para>
		/// </summary>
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
		/// <para>[Optional] Call-related data attachment provided by the requesting client
		/// in the form of a collection of key-value pairs. Must be null for events.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeUserData = 51</c>.</para>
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

		/// <summary>
		/// <para>[Optional] Additional information on server's status.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeUserEvent = 58</c>.</para>
		/// </summary>
		public override int UserEvent
		{
			get
			{
				if (properties.Contains("UserEvent"))
				{
					return (int)properties["UserEvent"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["UserEvent"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] A private copy of the reference ID for extension purposes.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeXReferenceID = 91</c>.</para>
		/// </summary>
		public override int XReferenceID
		{
			get
			{
				if (properties.Contains("XReferenceID"))
				{
					return (int)properties["XReferenceID"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));  
			}
			set
			{
            		properties["XReferenceID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Identifies a set of interactions that journey across multiple switches.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCallUuid = 141</c>.</para>
		/// </summary>
		public override string CallUuid
		{
			get
			{
				if (properties.Contains("CallUuid"))
				{
					return (string)properties["CallUuid"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["CallUuid"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Specifies a new CallUUID assigned by T-Server to the original
		/// interaction, to distinguish the newly created one, when one interaction splits
		/// into two separate Routing Sessions (therefore, new interactions).</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNewCallUuid = 142</c>.</para>
		/// </summary>
		public override string NewCallUuid
		{
			get
			{
				if (properties.Contains("NewCallUuid"))
				{
					return (string)properties["NewCallUuid"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["NewCallUuid"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Specifies an old CallUUID that was assigned by T-Server to the
		/// interaction, before T-Server assigned a new CallUUID to the same interaction.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeOriginalCallUuid = 143</c>.</para>
		/// </summary>
		public override string OriginalCallUuid
		{
			get
			{
				if (properties.Contains("OriginalCallUuid"))
				{
					return (string)properties["OriginalCallUuid"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["OriginalCallUuid"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Identifies the group of calls that has involved an agent leg on
		/// one of the Call's UUIDs.</para>
		///  <para>Corresponding TAttribute value: <c>AttributePartyUuid = 145</c>.</para>
		/// </summary>
		public override string PartyUuid
		{
			get
			{
				if (properties.Contains("PartyUuid"))
				{
					return (string)properties["PartyUuid"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["PartyUuid"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] When there are multiple UUIDs in the Call, RefCallUUID refers
		/// to the original CallUUID that was sent to Outbound tserver in OnCallReferenced
		/// message.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeRefCallUuid = 144</c>.</para>
		/// </summary>
		public override string RefCallUuid
		{
			get
			{
				if (properties.Contains("RefCallUuid"))
				{
					return (string)properties["RefCallUuid"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["RefCallUuid"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Specifies the reliability level of the event recipient.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeReliability = 119</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] Specifies the time T-server was started, in seconds since epoch.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeServerStartTime = 147</c>.</para>
		/// </summary>
		public override long ServerStartTime
		{
			get
			{
				if (properties.Contains("ServerStartTime"))
				{
					return (long)properties["ServerStartTime"];
				}
				return (long)NullValues.GetDefault(typeof(Int64));  
			}
			set
			{
            		properties["ServerStartTime"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Specifies the event's sequence number as a sent by T-server.
		/// </para>
		///  <para>Corresponding TAttribute value: <c>AttributeEventSequenceNumber = 148</c>.</para>
		/// </summary>
		public override long EventSequenceNumber
		{
			get
			{
				if (properties.Contains("EventSequenceNumber"))
				{
					return (long)properties["EventSequenceNumber"];
				}
				return (long)NullValues.GetDefault(typeof(Int64));  
			}
			set
			{
            		properties["EventSequenceNumber"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Defines the media type of the interaction.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeMediaType = 97</c>.</para>
		/// </summary>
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
		/// <para>[Optional] This attribute represents the type of the call as it has to
		/// be treated by the current server, corresponding to the declared class of the
		/// call, not depending on the network T-Server protocol. Used by all the components
		/// for call-processing where the nature of the call as perceived by the components,
		/// for example, report generation. This can be referred to as "Local" call type.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeLocalCallType = 151</c>.</para>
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

		/// <summary>
		/// <para>[Optional] This attribute represents the type of the call as it has to be
		/// propagated across the network, corresponding to the declaration of the semantic
		/// call type over the network according to the selected T-Server protocol, which
		/// can be different from the call type treated by the local switch. This can be
		/// referred to as "Network" call type.</para>
		///  <para>Corresponding TAttribute value: <c>AttributePropagatedCallType = 152</c>.</para>
		/// </summary>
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

		/// <summary>
		/// <para>[Optional] This attribute identifies explicitly a subscription to some of
		/// the T-Server services. As it has to be present in control messages, this attribute
		/// increments the current RequestControlParameters version from 0 to 1.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeSubscriptionID = 150</c>.</para>
		/// </summary>
		public override string SubscriptionID
		{
			get
			{
				if (properties.Contains("SubscriptionID"))
				{
					return (string)properties["SubscriptionID"];
				}
				return (string)NullValues.GetDefault(typeof(String));  
			}
			set
			{
            		properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// <para>[Optional] Identifies information about previous interactions.</para>
		///  <para>Corresponding TAttribute value: <c>CallHistory = </c>.</para>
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
		/// <para>[Optional] Identifies the time when the Event is generated.</para>
		///  <para>Corresponding TAttribute value: <c>Time = </c>.</para>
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

        /// <summary>See <see cref="IMessage#Properties"></see></summary>
        public IDictionary Properties
        {
            get { return properties; }
        }
        
		/// <summary>See <see cref="IMessage#AttributesInfo"></see></summary>
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
		#endregion
		
		#region Additional logic

		/// <summary>See <see cref="Torravan.Platform.Commons.Protocols.IEndpointSupport#Endpoint"></see></summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
		}

		/// <summary>See <see cref="Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport#SetProtocolDescription"></see></summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		/// <summary>See <see cref="Torravan.Platform.Commons.Protocols.IUpdatableProtocolId#SetProtocolId"></see></summary>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		/// <summary>See <see cref="Torravan.Platform.Commons.Protocols.IDataSupport#CustomPackagers"></see></summary>
		public IList CustomPackagers { get { return packagers; } } 
		private ArrayList packagers;

		/// <summary>See <see cref="Torravan.Platform.Commons.Protocols.IReferenceable#RetrieveReference"></see></summary>
		public object RetrieveReference()
		{
        	if (!properties.Contains("ReferenceID"))
        		return null;
        	return ReferenceID;
		}

		/// <summary>See <see cref="Torravan.Platform.Commons.Protocols.IReferenceable#UpdateReference"></see></summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			ReferenceID = (int)reference;
		}

		/// <summary>See <see cref="EventRouteRequest#this[string]"></see></summary>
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
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set 
			{
				if (String.Compare(name, "AccessNumber") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "AddressInfoStatus") == 0)
				{
					properties[name] = (System.Int32)value;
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
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "AgentWorkMode") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode)value;
					return;
				}
				if (String.Compare(name, "ANI") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "ApplicationName") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "CallID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "CallInfoType") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallInfoType)value;
					return;
				}
				if (String.Compare(name, "CallState") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "CallType") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType)value;
					return;
				}
				if (String.Compare(name, "Capabilities") == 0)
				{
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
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "CollectedDigits") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "ConnID") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
					return;
				}
				if (String.Compare(name, "CustomerID") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "DNIS") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "ErrorMessage") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "Extensions") == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (String.Compare(name, "FileHandle") == 0)
				{
					properties[name] = (System.Int32)value;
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
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "LastCollectedDigit") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "LastTransferConnID") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
					return;
				}
				if (String.Compare(name, "Location") == 0)
				{
					properties[name] = (System.String)value;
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
					properties[name] = (System.Int64)value;
					return;
				}
				if (String.Compare(name, "NetworkCallState") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkCallState)value;
					return;
				}
				if (String.Compare(name, "NetworkDestDN") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "NetworkDestState") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkDestState)value;
					return;
				}
				if (String.Compare(name, "NetworkNodeID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "NetworkOrigDN") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "NetworkPartyRole") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.NetworkPartyRole)value;
					return;
				}
				if (String.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "OtherDNRole") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole)value;
					return;
				}
				if (String.Compare(name, "OtherQueue") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "OtherTrunk") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "Place") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "PreviousConnID") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
					return;
				}
				if (String.Compare(name, "PrivateMsgID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "Reasons") == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (String.Compare(name, "RemoteDN") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "RegistrationCode") == 0)
				{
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
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "ServerXCapabilities") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "SessionID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "ThirdPartyDN") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "ThirdPartyDNRole") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole)value;
					return;
				}
				if (String.Compare(name, "ThirdPartyQueue") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "ThirdPartyTrunk") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "ThisDNRole") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.DNRole)value;
					return;
				}
				if (String.Compare(name, "ThisQueue") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "ThisTrunk") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "Timeout") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "TransferConnID") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.ConnectionId)value;
					return;
				}
				if (String.Compare(name, "TransferredNetworkCallID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					properties[name] = (System.Int32)value;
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
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "XReferenceID") == 0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (String.Compare(name, "CallUuid") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "NewCallUuid") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "OriginalCallUuid") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "PartyUuid") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "RefCallUuid") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (String.Compare(name, "Reliability") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.Reliability)value;
					return;
				}
				if (String.Compare(name, "ServerStartTime") == 0)
				{
					properties[name] = (System.Int64)value;
					return;
				}
				if (String.Compare(name, "EventSequenceNumber") == 0)
				{
					properties[name] = (System.Int64)value;
					return;
				}
				if (String.Compare(name, "MediaType") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.MediaType)value;
					return;
				}
				if (String.Compare(name, "LocalCallType") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType)value;
					return;
				}
				if (String.Compare(name, "PropagatedCallType") == 0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.CallType)value;
					return;
				}
				if (String.Compare(name, "SubscriptionID") == 0)
				{
					properties[name] = (System.String)value;
					return;
				}
			}
		}
                
		/// <summary>See <see cref="EventRouteRequest#Contains"></see></summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
        
		/// <summary>See <see cref="EventRouteRequest#ToString(bool, bool)"></see></summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
        }
        
		#endregion

	}
}
