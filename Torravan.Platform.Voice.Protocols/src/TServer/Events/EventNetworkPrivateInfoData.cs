using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// The implementation of the '<see cref="Torravan.Platform.Voice.Protocols.TServer.Events.EventNetworkPrivateInfo" />' event.
	///
    /// An event broadcast by  Network T-Server to  distribute information on its current environment to connected DMs.
	/// </summary>
	[Serializable]
	internal sealed class EventNetworkPrivateInfoData : EventNetworkPrivateInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// The static collection of the supported attributes.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// The internal properties collection.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// The parser that implements the lazy parsing of attributes.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// The package collection that supports the custom enum values.
		/// </summary>
		private System.Collections.ArrayList packagers;

		/// <summary>
		/// The parser that implements the lazy parsing of attributes.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		/// <summary>
		/// Descriptions come from the shared TServer enum table, not from this record's values.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}
		
		/// <summary>
		/// Initializes a new instance of the '<see cref="Torravan.Platform.Voice.Protocols.TServer.Events.EventNetworkPrivateInfo" />' class.
		/// </summary>
		public EventNetworkPrivateInfoData()
		{
			// Every other constructor chains here, so the parser exists before any property can be
			// read or written.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Initializes a new instance of the '<see cref="Torravan.Platform.Voice.Protocols.TServer.Events.EventNetworkPrivateInfo" />' class.
		/// <param name='AccessNumber'>String based attribute 'AccessNumber'.</param> 
		/// <param name='AddressInfoStatus'>Int based attribute 'AddressInfoStatus'.</param> 
		/// <param name='AddressInfoType'>Int based attribute 'AddressInfoType'.</param> 
		/// <param name='AddressType'>Int based attribute 'AddressType'.</param> 
		/// <param name='AgentID'>String based attribute 'AgentID'.</param> 
		/// <param name='AgentWorkMode'>Int based attribute 'AgentWorkMode'.</param> 
		/// <param name='ANI'>String based attribute 'ANI'.</param> 
		/// <param name='ApplicationName'>String based attribute 'ApplicationName'.</param> 
		/// <param name='CallID'>Int based attribute 'CallID'.</param> 
		/// <param name='CallInfoType'>Int based attribute 'CallInfoType'.</param> 
		/// <param name='CallState'>Int based attribute 'CallState'.</param> 
		/// <param name='CallType'>Int based attribute 'CallType'.</param> 
		/// <param name='Capabilities'>KeyValue attribute 'Capabilities'.</param> 
		/// <param name='Cause'>Int based attribute 'Cause'.</param> 
		/// <param name='ClientID'>Int based attribute 'ClientID'.</param> 
		/// <param name='CollectedDigits'>String based attribute 'CollectedDigits'.</param> 
		/// <param name='ConnID'>KeyValue attribute 'ConnID'.</param> 
		/// <param name='CustomerID'>String based attribute 'CustomerID'.</param> 
		/// <param name='DNIS'>String based attribute 'DNIS'.</param> 
		/// <param name='ErrorCode'>Int based attribute 'ErrorCode'.</param> 
		/// <param name='ErrorMessage'>String based attribute 'ErrorMessage'.</param> 
		/// <param name='Extensions'>KeyValue attribute 'Extensions'.</param> 
		/// <param name='FileHandle'>Int based attribute 'FileHandle'.</param> 
		/// <param name='FirstTransferConnID'>KeyValue attribute 'FirstTransferConnID'.</param> 
		/// <param name='ForwardMode'>Int based attribute 'ForwardMode'.</param> 
		/// <param name='HomeLocation'>String based attribute 'HomeLocation'.</param> 
		/// <param name='LastCollectedDigit'>Int based attribute 'LastCollectedDigit'.</param> 
		/// <param name='LastTransferConnID'>KeyValue attribute 'LastTransferConnID'.</param> 
		/// <param name='Location'>String based attribute 'Location'.</param> 
		/// <param name='LocationInfoType'>Int based attribute 'LocationInfoType'.</param> 
		/// <param name='MakeCallType'>Int based attribute 'MakeCallType'.</param> 
		/// <param name='MonitorNextCallType'>Int based attribute 'MonitorNextCallType'.</param> 
		/// <param name='NetworkCallID'>Long based attribute 'NetworkCallID'.</param> 
		/// <param name='NetworkCallState'>Int based attribute 'NetworkCallState'.</param> 
		/// <param name='NetworkDestDN'>String based attribute 'NetworkDestDN'.</param> 
		/// <param name='NetworkDestState'>Int based attribute 'NetworkDestState'.</param> 
		/// <param name='NetworkNodeID'>Int based attribute 'NetworkNodeID'.</param> 
		/// <param name='NetworkOrigDN'>String based attribute 'NetworkOrigDN'.</param> 
		/// <param name='NetworkPartyRole'>Int based attribute 'NetworkPartyRole'.</param> 
		/// <param name='OtherDN'>String based attribute 'OtherDN'.</param> 
		/// <param name='OtherDNRole'>Int based attribute 'OtherDNRole'.</param> 
		/// <param name='OtherQueue'>String based attribute 'OtherQueue'.</param> 
		/// <param name='OtherTrunk'>Int based attribute 'OtherTrunk'.</param> 
		/// <param name='Place'>String based attribute 'Place'.</param> 
		/// <param name='PreviousConnID'>KeyValue attribute 'PreviousConnID'.</param> 
		/// <param name='PrivateMsgID'>Int based attribute 'PrivateMsgID'.</param> 
		/// <param name='Reasons'>KeyValue attribute 'Reasons'.</param> 
		/// <param name='RemoteDN'>String based attribute 'RemoteDN'.</param> 
		/// <param name='RegistrationCode'>Int based attribute 'RegistrationCode'.</param> 
		/// <param name='RouteType'>Int based attribute 'RouteType'.</param> 
		/// <param name='ServerRole'>Int based attribute 'ServerRole'.</param> 
		/// <param name='ServerVersion'>String based attribute 'ServerVersion'.</param> 
		/// <param name='ServerXCapabilities'>String based attribute 'ServerXCapabilities'.</param> 
		/// <param name='SessionID'>Int based attribute 'SessionID'.</param> 
		/// <param name='ThirdPartyDN'>String based attribute 'ThirdPartyDN'.</param> 
		/// <param name='ThirdPartyDNRole'>Int based attribute 'ThirdPartyDNRole'.</param> 
		/// <param name='ThirdPartyQueue'>String based attribute 'ThirdPartyQueue'.</param> 
		/// <param name='ThirdPartyTrunk'>Int based attribute 'ThirdPartyTrunk'.</param> 
		/// <param name='ThisDN'>String based attribute 'ThisDN'.</param> 
		/// <param name='ThisDNRole'>Int based attribute 'ThisDNRole'.</param> 
		/// <param name='ThisQueue'>String based attribute 'ThisQueue'.</param> 
		/// <param name='ThisTrunk'>Int based attribute 'ThisTrunk'.</param> 
		/// <param name='Timeout'>Int based attribute 'Timeout'.</param> 
		/// <param name='TransferConnID'>KeyValue attribute 'TransferConnID'.</param> 
		/// <param name='TransferredNetworkCallID'>Int based attribute 'TransferredNetworkCallID'.</param> 
		/// <param name='TransferredNetworkNodeID'>Int based attribute 'TransferredNetworkNodeID'.</param> 
		/// <param name='TreatmentParameters'>KeyValue attribute 'TreatmentParameters'.</param> 
		/// <param name='TreatmentType'>Int based attribute 'TreatmentType'.</param> 
		/// <param name='UserData'>KeyValue attribute 'UserData'.</param> 
		/// <param name='UserEvent'>Int based attribute 'UserEvent'.</param> 
		/// <param name='XReferenceID'>Int based attribute 'XReferenceID'.</param> 
		/// <param name='CallUuid'>String based attribute 'CallUuid'.</param> 
		/// <param name='NewCallUuid'>String based attribute 'NewCallUuid'.</param> 
		/// <param name='OriginalCallUuid'>String based attribute 'OriginalCallUuid'.</param> 
		/// <param name='PartyUuid'>String based attribute 'PartyUuid'.</param> 
		/// <param name='RefCallUuid'>String based attribute 'RefCallUuid'.</param> 
		/// <param name='Reliability'>Int based attribute 'Reliability'.</param> 
		/// <param name='ServerStartTime'>Long based attribute 'ServerStartTime'.</param> 
		/// <param name='EventSequenceNumber'>Long based attribute 'EventSequenceNumber'.</param> 
		/// <param name='MediaType'>Int based attribute 'MediaType'.</param> 
		/// <param name='LocalCallType'>Int based attribute 'LocalCallType'.</param> 
		/// <param name='PropagatedCallType'>Int based attribute 'PropagatedCallType'.</param> 
		/// <param name='SubscriptionID'>String based attribute 'SubscriptionID'.</param> 
		/// <param name='CallHistory'>None base attribute 'CallHistory'.</param>
		/// <param name='Time'>None base attribute 'Time'.</param>
		/// </summary>
		public EventNetworkPrivateInfoData(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType,
			string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName,
			int callID, CallInfoType callInfoType, int callState, CallType callType,
			EventMask capabilities, Cause cause, int clientID, string collectedDigits,
			ConnectionId connID, string customerID, string dNIS, int errorCode,
			string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID,
			ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID,
			string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType,
			long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState,
			int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN,
			DNRole otherDNRole, string otherQueue, int otherTrunk, string place,
			ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN,
			ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion,
			string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole,
			string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole,
			string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID,
			int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType,
			KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid,
			string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid,
			Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType,
			CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory,
			TimeStamp time)
			: this()
		{
			// Every argument is stored, including nulls and zeros, so all of these attributes
			// count as present afterwards. ReferenceID is not among them; it stays absent until it
			// is set by property, by indexer or by UpdateReference.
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
		/// Static initializer for 'AttrsInfo' collection.
		/// </summary>
		static EventNetworkPrivateInfoData()
		{
			// Each entry gives the value type, the wire attribute name and the wire identifier as
			// a string. The four trailing flags are passed the same way for every wire attribute
			// here.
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
			// Attributes built with CodecAttributeInfo are decoded by the named codec. They are
			// the ones whose getters go through the lazy parser.
			attrsInfo["Capabilities"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeCapabilities", "63", false, false, true, false);
			attrsInfo["Cause"] = new AttributeInfo(typeof(Cause), "AttributeCause", "114", false, false, true, false);
			attrsInfo["ClientID"] = new AttributeInfo(typeof(int), "AttributeClientID", "102", false, false, true, false);
			attrsInfo["CollectedDigits"] = new AttributeInfo(typeof(string), "AttributeCollectedDigits", "43", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["CustomerID"] = new AttributeInfo(typeof(string), "AttributeCustomerID", "76", false, false, true, false);
			attrsInfo["DNIS"] = new AttributeInfo(typeof(string), "AttributeDNIS", "18", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "AttributeErrorCode", "46", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "AttributeErrorMessage", "1", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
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
			attrsInfo["Reasons"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["RemoteDN"] = new AttributeInfo(typeof(string), "AttributeRemoteDN", "72", false, false, true, false);
			// ReferenceID is described here even though the full constructor takes no argument for
			// it.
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
			attrsInfo["TransferredNetworkCallID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkCallID", "7", false, false, true, false);
			attrsInfo["TransferredNetworkNodeID"] = new AttributeInfo(typeof(int), "AttributeTransferredNetworkNodeID", "8", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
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
			// CallHistory and Time use the shorter overload with an empty identifier and a
			// different flag set. The by-name setter also has no branch for them, so only their
			// typed properties and the constructors can set them.
			attrsInfo["CallHistory"] = new AttributeInfo(typeof(CallHistoryInfo), "CallHistory", "", false, true);
			attrsInfo["Time"] = new AttributeInfo(typeof(TimeStamp), "Time", "", false, true);
		}

		/// <summary>
		/// Sets only Time. Every other attribute stays absent, and its getter returns the
		/// NullValues default until it is set.
		/// </summary>
		public EventNetworkPrivateInfoData(TimeStamp time)
			: this()
		{
			properties["Time"] = time;
		}

		/// <summary>
		/// Gets or sets the value of 'AccessNumber' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string AccessNumber
		{
			get
			{
				if (properties.Contains("AccessNumber"))
				{
					return (string)(properties["AccessNumber"]);
				}
				// When the key is absent the getter returns the NullValues default for the type. A
				// missing attribute and one explicitly set to that default read the same, so
				// callers that need the difference must use Contains.
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["AccessNumber"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'AddressInfoStatus' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int AddressInfoStatus
		{
			get
			{
				if (properties.Contains("AddressInfoStatus"))
				{
					// The stored object is unboxed as int. A value put in under another boxed
					// type, for example a long through Properties, makes this cast throw
					// InvalidCastException.
					return (int)(properties["AddressInfoStatus"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["AddressInfoStatus"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'AddressInfoType' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override AddressInfoType AddressInfoType
		{
			get
			{
				if (properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType)(properties["AddressInfoType"]);
				}
				return (AddressInfoType)(NullValues.GetDefault(typeof(AddressInfoType)));
			}
			set
			{
				properties["AddressInfoType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'AddressType' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override AddressType AddressType
		{
			get
			{
				if (properties.Contains("AddressType"))
				{
					return (AddressType)(properties["AddressType"]);
				}
				return (AddressType)(NullValues.GetDefault(typeof(AddressType)));
			}
			set
			{
				properties["AddressType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'AgentID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
				{
					return (string)(properties["AgentID"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["AgentID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'AgentWorkMode' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override AgentWorkMode AgentWorkMode
		{
			get
			{
				if (properties.Contains("AgentWorkMode"))
				{
					return (AgentWorkMode)(properties["AgentWorkMode"]);
				}
				return (AgentWorkMode)(NullValues.GetDefault(typeof(AgentWorkMode)));
			}
			set
			{
				properties["AgentWorkMode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ANI' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string ANI
		{
			get
			{
				if (properties.Contains("ANI"))
				{
					return (string)(properties["ANI"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["ANI"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ApplicationName' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string ApplicationName
		{
			get
			{
				if (properties.Contains("ApplicationName"))
				{
					return (string)(properties["ApplicationName"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["ApplicationName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'CallID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int CallID
		{
			get
			{
				if (properties.Contains("CallID"))
				{
					return (int)(properties["CallID"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["CallID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'CallInfoType' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override CallInfoType CallInfoType
		{
			get
			{
				if (properties.Contains("CallInfoType"))
				{
					return (CallInfoType)(properties["CallInfoType"]);
				}
				return (CallInfoType)(NullValues.GetDefault(typeof(CallInfoType)));
			}
			set
			{
				properties["CallInfoType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'CallState' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int CallState
		{
			get
			{
				if (properties.Contains("CallState"))
				{
					return (int)(properties["CallState"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["CallState"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'CallType' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override CallType CallType
		{
			get
			{
				if (properties.Contains("CallType"))
				{
					return (CallType)(properties["CallType"]);
				}
				return (CallType)(NullValues.GetDefault(typeof(CallType)));
			}
			set
			{
				properties["CallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'Capabilities' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// KeyValue value attribute
		/// </para>
		/// <para>
		/// ListAttributes Key = Value:
		/// </para>
		/// </value>
		public override EventMask Capabilities
		{
			get
			{
				// Decode only when the parser still holds this attribute and nothing was stored
				// under the key. A value set earlier through the setter therefore wins over the
				// undecoded wire value, and a second read does not parse again.
				if (lazyParser.HasAttribute("Capabilities") && !properties.Contains("Capabilities"))
				{
					lazyParser.Parse("Capabilities");
				}
				// Checked again after parsing, because the parse may not leave a value under this
				// key. In that case the default is returned.
				if (properties.Contains("Capabilities"))
				{
					return (EventMask)(properties["Capabilities"]);
				}
				return (EventMask)(NullValues.GetDefault(typeof(EventMask)));
			}
			set
			{
				// Writing before the first read means the lazy wire value is never decoded into
				// properties. The parser may still report the attribute through HasAttribute.
				properties["Capabilities"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'Cause' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override Cause Cause
		{
			get
			{
				if (properties.Contains("Cause"))
				{
					return (Cause)(properties["Cause"]);
				}
				return (Cause)(NullValues.GetDefault(typeof(Cause)));
			}
			set
			{
				properties["Cause"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ClientID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int ClientID
		{
			get
			{
				if (properties.Contains("ClientID"))
				{
					return (int)(properties["ClientID"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["ClientID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'CollectedDigits' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string CollectedDigits
		{
			get
			{
				if (properties.Contains("CollectedDigits"))
				{
					return (string)(properties["CollectedDigits"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["CollectedDigits"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ConnID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// KeyValue value attribute
		/// </para>
		/// <para>
		/// ListAttributes Key = Value:
		/// </para>
		/// <para>
		/// id = ConnectionID
		/// </para>
		/// </value>
		public override ConnectionId ConnID
		{
			get
			{
				// Same lazy rule as Capabilities: parse once on first read unless a value was
				// already stored.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}
				if (properties.Contains("ConnID"))
				{
					return (ConnectionId)(properties["ConnID"]);
				}
				return (ConnectionId)(NullValues.GetDefault(typeof(ConnectionId)));
			}
			set
			{
				properties["ConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'CustomerID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string CustomerID
		{
			get
			{
				if (properties.Contains("CustomerID"))
				{
					return (string)(properties["CustomerID"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["CustomerID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'DNIS' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string DNIS
		{
			get
			{
				if (properties.Contains("DNIS"))
				{
					return (string)(properties["DNIS"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["DNIS"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ErrorCode' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
				{
					return (int)(properties["ErrorCode"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["ErrorCode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ErrorMessage' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string ErrorMessage
		{
			get
			{
				if (properties.Contains("ErrorMessage"))
				{
					return (string)(properties["ErrorMessage"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["ErrorMessage"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'Extensions' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// KeyValue value attribute
		/// </para>
		/// <para>
		/// ListAttributes Key = Value:
		/// </para>
		/// </value>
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
					return (KeyValueCollection)(properties["Extensions"]);
				}
				return (KeyValueCollection)(NullValues.GetDefault(typeof(KeyValueCollection)));
			}
			set
			{
				properties["Extensions"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'FileHandle' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int FileHandle
		{
			get
			{
				if (properties.Contains("FileHandle"))
				{
					return (int)(properties["FileHandle"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["FileHandle"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'FirstTransferConnID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// KeyValue value attribute
		/// </para>
		/// <para>
		/// ListAttributes Key = Value:
		/// </para>
		/// <para>
		/// id = ConnectionID
		/// </para>
		/// </value>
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
					return (ConnectionId)(properties["FirstTransferConnID"]);
				}
				return (ConnectionId)(NullValues.GetDefault(typeof(ConnectionId)));
			}
			set
			{
				properties["FirstTransferConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ForwardMode' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override ForwardMode ForwardMode
		{
			get
			{
				if (properties.Contains("ForwardMode"))
				{
					return (ForwardMode)(properties["ForwardMode"]);
				}
				return (ForwardMode)(NullValues.GetDefault(typeof(ForwardMode)));
			}
			set
			{
				properties["ForwardMode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'HomeLocation' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string HomeLocation
		{
			get
			{
				if (properties.Contains("HomeLocation"))
				{
					return (string)(properties["HomeLocation"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["HomeLocation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'LastCollectedDigit' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int LastCollectedDigit
		{
			get
			{
				if (properties.Contains("LastCollectedDigit"))
				{
					return (int)(properties["LastCollectedDigit"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["LastCollectedDigit"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'LastTransferConnID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// KeyValue value attribute
		/// </para>
		/// <para>
		/// ListAttributes Key = Value:
		/// </para>
		/// <para>
		/// id = ConnectionID
		/// </para>
		/// </value>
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
					return (ConnectionId)(properties["LastTransferConnID"]);
				}
				return (ConnectionId)(NullValues.GetDefault(typeof(ConnectionId)));
			}
			set
			{
				properties["LastTransferConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'Location' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string Location
		{
			get
			{
				if (properties.Contains("Location"))
				{
					return (string)(properties["Location"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["Location"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'LocationInfoType' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override LocationInfoType LocationInfoType
		{
			get
			{
				if (properties.Contains("LocationInfoType"))
				{
					return (LocationInfoType)(properties["LocationInfoType"]);
				}
				return (LocationInfoType)(NullValues.GetDefault(typeof(LocationInfoType)));
			}
			set
			{
				properties["LocationInfoType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'MakeCallType' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override MakeCallType MakeCallType
		{
			get
			{
				if (properties.Contains("MakeCallType"))
				{
					return (MakeCallType)(properties["MakeCallType"]);
				}
				return (MakeCallType)(NullValues.GetDefault(typeof(MakeCallType)));
			}
			set
			{
				properties["MakeCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'MonitorNextCallType' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override MonitorNextCallType MonitorNextCallType
		{
			get
			{
				if (properties.Contains("MonitorNextCallType"))
				{
					return (MonitorNextCallType)(properties["MonitorNextCallType"]);
				}
				return (MonitorNextCallType)(NullValues.GetDefault(typeof(MonitorNextCallType)));
			}
			set
			{
				properties["MonitorNextCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'NetworkCallID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Long value attribute
		/// </para>
		/// </value>
		public override long NetworkCallID
		{
			get
			{
				if (properties.Contains("NetworkCallID"))
				{
					// Stored and cast as long. The by-name setter casts NetworkCallID to long as
					// well, so a boxed int passed there throws instead of widening.
					return (long)(properties["NetworkCallID"]);
				}
				return (long)(NullValues.GetDefault(typeof(long)));
			}
			set
			{
				properties["NetworkCallID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'NetworkCallState' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override NetworkCallState NetworkCallState
		{
			get
			{
				if (properties.Contains("NetworkCallState"))
				{
					return (NetworkCallState)(properties["NetworkCallState"]);
				}
				return (NetworkCallState)(NullValues.GetDefault(typeof(NetworkCallState)));
			}
			set
			{
				properties["NetworkCallState"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'NetworkDestDN' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string NetworkDestDN
		{
			get
			{
				if (properties.Contains("NetworkDestDN"))
				{
					return (string)(properties["NetworkDestDN"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["NetworkDestDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'NetworkDestState' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override NetworkDestState NetworkDestState
		{
			get
			{
				if (properties.Contains("NetworkDestState"))
				{
					return (NetworkDestState)(properties["NetworkDestState"]);
				}
				return (NetworkDestState)(NullValues.GetDefault(typeof(NetworkDestState)));
			}
			set
			{
				properties["NetworkDestState"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'NetworkNodeID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int NetworkNodeID
		{
			get
			{
				if (properties.Contains("NetworkNodeID"))
				{
					return (int)(properties["NetworkNodeID"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["NetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'NetworkOrigDN' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string NetworkOrigDN
		{
			get
			{
				if (properties.Contains("NetworkOrigDN"))
				{
					return (string)(properties["NetworkOrigDN"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["NetworkOrigDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'NetworkPartyRole' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override NetworkPartyRole NetworkPartyRole
		{
			get
			{
				if (properties.Contains("NetworkPartyRole"))
				{
					return (NetworkPartyRole)(properties["NetworkPartyRole"]);
				}
				return (NetworkPartyRole)(NullValues.GetDefault(typeof(NetworkPartyRole)));
			}
			set
			{
				properties["NetworkPartyRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'OtherDN' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
				{
					return (string)(properties["OtherDN"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["OtherDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'OtherDNRole' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override DNRole OtherDNRole
		{
			get
			{
				if (properties.Contains("OtherDNRole"))
				{
					return (DNRole)(properties["OtherDNRole"]);
				}
				return (DNRole)(NullValues.GetDefault(typeof(DNRole)));
			}
			set
			{
				properties["OtherDNRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'OtherQueue' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string OtherQueue
		{
			get
			{
				if (properties.Contains("OtherQueue"))
				{
					return (string)(properties["OtherQueue"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["OtherQueue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'OtherTrunk' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int OtherTrunk
		{
			get
			{
				if (properties.Contains("OtherTrunk"))
				{
					return (int)(properties["OtherTrunk"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["OtherTrunk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'Place' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string Place
		{
			get
			{
				if (properties.Contains("Place"))
				{
					return (string)(properties["Place"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["Place"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'PreviousConnID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// KeyValue value attribute
		/// </para>
		/// <para>
		/// ListAttributes Key = Value:
		/// </para>
		/// <para>
		/// id = ConnectionID
		/// </para>
		/// </value>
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
					return (ConnectionId)(properties["PreviousConnID"]);
				}
				return (ConnectionId)(NullValues.GetDefault(typeof(ConnectionId)));
			}
			set
			{
				properties["PreviousConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'PrivateMsgID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int PrivateMsgID
		{
			get
			{
				if (properties.Contains("PrivateMsgID"))
				{
					return (int)(properties["PrivateMsgID"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["PrivateMsgID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'Reasons' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// KeyValue value attribute
		/// </para>
		/// <para>
		/// ListAttributes Key = Value:
		/// </para>
		/// </value>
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
					return (KeyValueCollection)(properties["Reasons"]);
				}
				return (KeyValueCollection)(NullValues.GetDefault(typeof(KeyValueCollection)));
			}
			set
			{
				properties["Reasons"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'RemoteDN' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string RemoteDN
		{
			get
			{
				if (properties.Contains("RemoteDN"))
				{
					return (string)(properties["RemoteDN"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["RemoteDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ReferenceID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int ReferenceID
		{
			get
			{
				if (properties.Contains("ReferenceID"))
				{
					// ReferenceID has no constructor argument. It is set only here, by the indexer
					// or by UpdateReference, and RetrieveReference depends on whether its key
					// exists.
					return (int)(properties["ReferenceID"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'RegistrationCode' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override ServerRole RegistrationCode
		{
			get
			{
				if (properties.Contains("RegistrationCode"))
				{
					return (ServerRole)(properties["RegistrationCode"]);
				}
				return (ServerRole)(NullValues.GetDefault(typeof(ServerRole)));
			}
			set
			{
				properties["RegistrationCode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'RouteType' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override RouteType RouteType
		{
			get
			{
				if (properties.Contains("RouteType"))
				{
					return (RouteType)(properties["RouteType"]);
				}
				return (RouteType)(NullValues.GetDefault(typeof(RouteType)));
			}
			set
			{
				properties["RouteType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ServerRole' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override ServerRole ServerRole
		{
			get
			{
				if (properties.Contains("ServerRole"))
				{
					return (ServerRole)(properties["ServerRole"]);
				}
				return (ServerRole)(NullValues.GetDefault(typeof(ServerRole)));
			}
			set
			{
				properties["ServerRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ServerVersion' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string ServerVersion
		{
			get
			{
				if (properties.Contains("ServerVersion"))
				{
					return (string)(properties["ServerVersion"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["ServerVersion"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ServerXCapabilities' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string ServerXCapabilities
		{
			get
			{
				if (properties.Contains("ServerXCapabilities"))
				{
					return (string)(properties["ServerXCapabilities"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["ServerXCapabilities"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'SessionID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int SessionID
		{
			get
			{
				if (properties.Contains("SessionID"))
				{
					return (int)(properties["SessionID"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["SessionID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ThirdPartyDN' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string ThirdPartyDN
		{
			get
			{
				if (properties.Contains("ThirdPartyDN"))
				{
					return (string)(properties["ThirdPartyDN"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["ThirdPartyDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ThirdPartyDNRole' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override DNRole ThirdPartyDNRole
		{
			get
			{
				if (properties.Contains("ThirdPartyDNRole"))
				{
					return (DNRole)(properties["ThirdPartyDNRole"]);
				}
				return (DNRole)(NullValues.GetDefault(typeof(DNRole)));
			}
			set
			{
				properties["ThirdPartyDNRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ThirdPartyQueue' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string ThirdPartyQueue
		{
			get
			{
				if (properties.Contains("ThirdPartyQueue"))
				{
					return (string)(properties["ThirdPartyQueue"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["ThirdPartyQueue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ThirdPartyTrunk' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int ThirdPartyTrunk
		{
			get
			{
				if (properties.Contains("ThirdPartyTrunk"))
				{
					return (int)(properties["ThirdPartyTrunk"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["ThirdPartyTrunk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ThisDN' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
				{
					return (string)(properties["ThisDN"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ThisDNRole' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override DNRole ThisDNRole
		{
			get
			{
				if (properties.Contains("ThisDNRole"))
				{
					return (DNRole)(properties["ThisDNRole"]);
				}
				return (DNRole)(NullValues.GetDefault(typeof(DNRole)));
			}
			set
			{
				properties["ThisDNRole"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ThisQueue' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string ThisQueue
		{
			get
			{
				if (properties.Contains("ThisQueue"))
				{
					return (string)(properties["ThisQueue"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["ThisQueue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ThisTrunk' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int ThisTrunk
		{
			get
			{
				if (properties.Contains("ThisTrunk"))
				{
					return (int)(properties["ThisTrunk"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["ThisTrunk"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'Timeout' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
				{
					return (int)(properties["Timeout"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["Timeout"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'TransferConnID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// KeyValue value attribute
		/// </para>
		/// <para>
		/// ListAttributes Key = Value:
		/// </para>
		/// <para>
		/// id = ConnectionID
		/// </para>
		/// </value>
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
					return (ConnectionId)(properties["TransferConnID"]);
				}
				return (ConnectionId)(NullValues.GetDefault(typeof(ConnectionId)));
			}
			set
			{
				properties["TransferConnID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'TransferredNetworkCallID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int TransferredNetworkCallID
		{
			get
			{
				if (properties.Contains("TransferredNetworkCallID"))
				{
					return (int)(properties["TransferredNetworkCallID"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["TransferredNetworkCallID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'TransferredNetworkNodeID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int TransferredNetworkNodeID
		{
			get
			{
				if (properties.Contains("TransferredNetworkNodeID"))
				{
					return (int)(properties["TransferredNetworkNodeID"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["TransferredNetworkNodeID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'TreatmentParameters' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// KeyValue value attribute
		/// </para>
		/// <para>
		/// ListAttributes Key = Value:
		/// </para>
		/// </value>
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
					return (KeyValueCollection)(properties["TreatmentParameters"]);
				}
				return (KeyValueCollection)(NullValues.GetDefault(typeof(KeyValueCollection)));
			}
			set
			{
				properties["TreatmentParameters"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'TreatmentType' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override TreatmentType TreatmentType
		{
			get
			{
				if (properties.Contains("TreatmentType"))
				{
					return (TreatmentType)(properties["TreatmentType"]);
				}
				return (TreatmentType)(NullValues.GetDefault(typeof(TreatmentType)));
			}
			set
			{
				properties["TreatmentType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'UserData' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// KeyValue value attribute
		/// </para>
		/// <para>
		/// ListAttributes Key = Value:
		/// </para>
		/// </value>
		public override KeyValueCollection UserData
		{
			get
			{
				// UserData is decoded lazily like the other key-value attributes, so its first
				// read may be the point where a decode failure shows up.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
				{
					return (KeyValueCollection)(properties["UserData"]);
				}
				return (KeyValueCollection)(NullValues.GetDefault(typeof(KeyValueCollection)));
			}
			set
			{
				properties["UserData"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'UserEvent' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int UserEvent
		{
			get
			{
				if (properties.Contains("UserEvent"))
				{
					return (int)(properties["UserEvent"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["UserEvent"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'XReferenceID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override int XReferenceID
		{
			get
			{
				if (properties.Contains("XReferenceID"))
				{
					return (int)(properties["XReferenceID"]);
				}
				return (int)(NullValues.GetDefault(typeof(int)));
			}
			set
			{
				properties["XReferenceID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'CallUuid' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string CallUuid
		{
			get
			{
				if (properties.Contains("CallUuid"))
				{
					return (string)(properties["CallUuid"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["CallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'NewCallUuid' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string NewCallUuid
		{
			get
			{
				if (properties.Contains("NewCallUuid"))
				{
					return (string)(properties["NewCallUuid"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["NewCallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'OriginalCallUuid' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string OriginalCallUuid
		{
			get
			{
				if (properties.Contains("OriginalCallUuid"))
				{
					return (string)(properties["OriginalCallUuid"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["OriginalCallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'PartyUuid' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string PartyUuid
		{
			get
			{
				if (properties.Contains("PartyUuid"))
				{
					return (string)(properties["PartyUuid"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["PartyUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'RefCallUuid' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string RefCallUuid
		{
			get
			{
				if (properties.Contains("RefCallUuid"))
				{
					return (string)(properties["RefCallUuid"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["RefCallUuid"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'Reliability' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override Reliability Reliability
		{
			get
			{
				if (properties.Contains("Reliability"))
				{
					return (Reliability)(properties["Reliability"]);
				}
				return (Reliability)(NullValues.GetDefault(typeof(Reliability)));
			}
			set
			{
				properties["Reliability"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'ServerStartTime' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Long value attribute
		/// </para>
		/// </value>
		public override long ServerStartTime
		{
			get
			{
				if (properties.Contains("ServerStartTime"))
				{
					return (long)(properties["ServerStartTime"]);
				}
				return (long)(NullValues.GetDefault(typeof(long)));
			}
			set
			{
				properties["ServerStartTime"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'EventSequenceNumber' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Long value attribute
		/// </para>
		/// </value>
		public override long EventSequenceNumber
		{
			get
			{
				if (properties.Contains("EventSequenceNumber"))
				{
					return (long)(properties["EventSequenceNumber"]);
				}
				return (long)(NullValues.GetDefault(typeof(long)));
			}
			set
			{
				properties["EventSequenceNumber"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'MediaType' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override MediaType MediaType
		{
			get
			{
				if (properties.Contains("MediaType"))
				{
					return (MediaType)(properties["MediaType"]);
				}
				return (MediaType)(NullValues.GetDefault(typeof(MediaType)));
			}
			set
			{
				properties["MediaType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'LocalCallType' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override CallType LocalCallType
		{
			get
			{
				if (properties.Contains("LocalCallType"))
				{
					return (CallType)(properties["LocalCallType"]);
				}
				return (CallType)(NullValues.GetDefault(typeof(CallType)));
			}
			set
			{
				properties["LocalCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'PropagatedCallType' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// Int value attribute
		/// </para>
		/// </value>
		public override CallType PropagatedCallType
		{
			get
			{
				if (properties.Contains("PropagatedCallType"))
				{
					return (CallType)(properties["PropagatedCallType"]);
				}
				return (CallType)(NullValues.GetDefault(typeof(CallType)));
			}
			set
			{
				properties["PropagatedCallType"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'SubscriptionID' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// String value attribute
		/// </para>
		/// </value>
		public override string SubscriptionID
		{
			get
			{
				if (properties.Contains("SubscriptionID"))
				{
					return (string)(properties["SubscriptionID"]);
				}
				return (string)(NullValues.GetDefault(typeof(string)));
			}
			set
			{
				properties["SubscriptionID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'CallHistory' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// None value attribute
		/// </para>
		/// </value>
		public override CallHistoryInfo CallHistory
		{
			get
			{
				if (properties.Contains("CallHistory"))
				{
					return (CallHistoryInfo)(properties["CallHistory"]);
				}
				return (CallHistoryInfo)(NullValues.GetDefault(typeof(CallHistoryInfo)));
			}
			set
			{
				properties["CallHistory"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of 'Time' attribute.
		/// </summary>
		/// <value>
		/// <para>
		/// None value attribute
		/// </para>
		/// </value>
		public override TimeStamp Time
		{
			get
			{
				if (properties.Contains("Time"))
				{
					return (TimeStamp)(properties["Time"]);
				}
				return (TimeStamp)(NullValues.GetDefault(typeof(TimeStamp)));
			}
			set
			{
				properties["Time"] = value;
			}
		}

		#region ISupportDAP

		/// <summary>
		///  The internal properties collection.
		///  It is used by DAP providers only.
		/// </summary>
		/// <value>The properties.</value>
		public IDictionary Properties
		{
			// Returns the live dictionary, not a copy. Writes through it bypass the typed casts in
			// the setters, so a wrongly typed value only fails later, when the typed getter
			// unboxes it.
			get
			{
				return properties;
			}
		}

		/// <summary>
		///  Gets the packages that support type-safe attributes.
		///  It is used by DAP providers only.
		/// </summary>
		/// <value>The attrs info.</value>
		public IDictionary AttrsInfo
		{
			get
			{
				// The same static table for every instance. Changing it affects all records of
				// this type.
				return attrsInfo;
			}
		}

        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                // The getter reads the base Endpoint property, while the setter writes the
                // end_point field directly.
                return Endpoint;
            }
            set
            {
                this.end_point = value;
            }
        }
        
        public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		public IList CustomPackagers
		{
			get { return packagers; }
		}

		#endregion

		#region IReferenceable

		public object RetrieveReference()
		{
			// Only an explicitly stored ReferenceID counts. Without it the method returns null
			// rather than the default 0, so a caller can tell "no reference" from reference 0.
			if (!properties.Contains("ReferenceID"))
			{
				return null;
			}

			return this.ReferenceID;
		}

		public void UpdateReference(object reference)
		{
			// A null reference is ignored, which leaves any existing ReferenceID unchanged.
			if (reference == null)
			{
				return;
			}

			// The reference must be a boxed int. Any other boxed type throws InvalidCastException
			// here.
			this.ReferenceID = (int)reference;
		}

		#endregion

		/// <summary>
		/// The default indexing operation.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				// A stored value is returned without consulting the parser, even if the parser
				// still holds an undecoded copy of the same attribute.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					// Decodes an attribute that is still pending. Only attributes the parser
					// reports are parsed, so plain attributes are never parsed here.
					lazyParser.Parse(name);
				}
				// HybridDictionary returns null for a missing key. An unknown or absent name
				// therefore reads as null here, not the typed default the properties return.
				return properties[name];
			}
			set
			{

				// String.Compare without options is case-sensitive and culture-aware. Names must
				// match exactly as written, for example "ANI" and not "Ani".
				if (String.Compare(name, "AccessNumber") == 0)
				{
					// Each branch casts to the attribute's declared type before storing. A value
					// of the wrong type throws here instead of reaching the dictionary. A null
					// object passes the string and reference-type casts but throws for value types
					// and enums.
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "AddressInfoStatus") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "AddressInfoType") == 0)
				{
					properties[name] = (AddressInfoType)(value);
					return;
				}

				if (String.Compare(name, "AddressType") == 0)
				{
					properties[name] = (AddressType)(value);
					return;
				}

				if (String.Compare(name, "AgentID") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "AgentWorkMode") == 0)
				{
					properties[name] = (AgentWorkMode)(value);
					return;
				}

				if (String.Compare(name, "ANI") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "ApplicationName") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "CallID") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "CallInfoType") == 0)
				{
					properties[name] = (CallInfoType)(value);
					return;
				}

				if (String.Compare(name, "CallState") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "CallType") == 0)
				{
					properties[name] = (CallType)(value);
					return;
				}

				if (String.Compare(name, "Capabilities") == 0)
				{
					properties[name] = (EventMask)(value);
					return;
				}

				if (String.Compare(name, "Cause") == 0)
				{
					properties[name] = (Cause)(value);
					return;
				}

				if (String.Compare(name, "ClientID") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "CollectedDigits") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "ConnID") == 0)
				{
					properties[name] = (ConnectionId)(value);
					return;
				}

				if (String.Compare(name, "CustomerID") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "DNIS") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "ErrorCode") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "ErrorMessage") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "Extensions") == 0)
				{
					properties[name] = (KeyValueCollection)(value);
					return;
				}

				if (String.Compare(name, "FileHandle") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "FirstTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)(value);
					return;
				}

				if (String.Compare(name, "ForwardMode") == 0)
				{
					properties[name] = (ForwardMode)(value);
					return;
				}

				if (String.Compare(name, "HomeLocation") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "LastCollectedDigit") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "LastTransferConnID") == 0)
				{
					properties[name] = (ConnectionId)(value);
					return;
				}

				if (String.Compare(name, "Location") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "LocationInfoType") == 0)
				{
					properties[name] = (LocationInfoType)(value);
					return;
				}

				if (String.Compare(name, "MakeCallType") == 0)
				{
					properties[name] = (MakeCallType)(value);
					return;
				}

				if (String.Compare(name, "MonitorNextCallType") == 0)
				{
					properties[name] = (MonitorNextCallType)(value);
					return;
				}

				if (String.Compare(name, "NetworkCallID") == 0)
				{
					// The long attributes (NetworkCallID, ServerStartTime, EventSequenceNumber)
					// need a boxed long. An int argument is not widened.
					properties[name] = (long)(value);
					return;
				}

				if (String.Compare(name, "NetworkCallState") == 0)
				{
					properties[name] = (NetworkCallState)(value);
					return;
				}

				if (String.Compare(name, "NetworkDestDN") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "NetworkDestState") == 0)
				{
					properties[name] = (NetworkDestState)(value);
					return;
				}

				if (String.Compare(name, "NetworkNodeID") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "NetworkOrigDN") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "NetworkPartyRole") == 0)
				{
					properties[name] = (NetworkPartyRole)(value);
					return;
				}

				if (String.Compare(name, "OtherDN") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "OtherDNRole") == 0)
				{
					properties[name] = (DNRole)(value);
					return;
				}

				if (String.Compare(name, "OtherQueue") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "OtherTrunk") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "Place") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "PreviousConnID") == 0)
				{
					properties[name] = (ConnectionId)(value);
					return;
				}

				if (String.Compare(name, "PrivateMsgID") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "Reasons") == 0)
				{
					properties[name] = (KeyValueCollection)(value);
					return;
				}

				if (String.Compare(name, "RemoteDN") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "ReferenceID") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "RegistrationCode") == 0)
				{
					properties[name] = (ServerRole)(value);
					return;
				}

				if (String.Compare(name, "RouteType") == 0)
				{
					properties[name] = (RouteType)(value);
					return;
				}

				if (String.Compare(name, "ServerRole") == 0)
				{
					properties[name] = (ServerRole)(value);
					return;
				}

				if (String.Compare(name, "ServerVersion") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "ServerXCapabilities") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "SessionID") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "ThirdPartyDN") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "ThirdPartyDNRole") == 0)
				{
					properties[name] = (DNRole)(value);
					return;
				}

				if (String.Compare(name, "ThirdPartyQueue") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "ThirdPartyTrunk") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "ThisDN") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "ThisDNRole") == 0)
				{
					properties[name] = (DNRole)(value);
					return;
				}

				if (String.Compare(name, "ThisQueue") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "ThisTrunk") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "Timeout") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "TransferConnID") == 0)
				{
					properties[name] = (ConnectionId)(value);
					return;
				}

				if (String.Compare(name, "TransferredNetworkCallID") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "TransferredNetworkNodeID") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "TreatmentParameters") == 0)
				{
					properties[name] = (KeyValueCollection)(value);
					return;
				}

				if (String.Compare(name, "TreatmentType") == 0)
				{
					properties[name] = (TreatmentType)(value);
					return;
				}

				if (String.Compare(name, "UserData") == 0)
				{
					properties[name] = (KeyValueCollection)(value);
					return;
				}

				if (String.Compare(name, "UserEvent") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "XReferenceID") == 0)
				{
					properties[name] = (int)(value);
					return;
				}

				if (String.Compare(name, "CallUuid") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "NewCallUuid") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "OriginalCallUuid") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "PartyUuid") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "RefCallUuid") == 0)
				{
					properties[name] = (string)(value);
					return;
				}

				if (String.Compare(name, "Reliability") == 0)
				{
					properties[name] = (Reliability)(value);
					return;
				}

				if (String.Compare(name, "ServerStartTime") == 0)
				{
					properties[name] = (long)(value);
					return;
				}

				if (String.Compare(name, "EventSequenceNumber") == 0)
				{
					properties[name] = (long)(value);
					return;
				}

				if (String.Compare(name, "MediaType") == 0)
				{
					properties[name] = (MediaType)(value);
					return;
				}

				if (String.Compare(name, "LocalCallType") == 0)
				{
					properties[name] = (CallType)(value);
					return;
				}

				if (String.Compare(name, "PropagatedCallType") == 0)
				{
					properties[name] = (CallType)(value);
					return;
				}

				// A name that matches no branch, including CallHistory, Time and any misspelling,
				// falls through without storing anything and without an error.
				if (String.Compare(name, "SubscriptionID") == 0)
				{
					properties[name] = (string)(value);
					return;
				}
			}
		}

		/// <summary>
		/// Checks if attribute with a specified name is in the attribute collection.
		/// </summary>
		/// <param name="name">Name of an attribute.</param>
		/// <returns><b>true</b> if attribute is present in the attribute collection,
		/// <b>false</b> otherwise.</returns>
		public override bool Contains(string name)
		{
			// Also true for attributes that are received but not yet decoded, so Contains can be
			// true before the first read fills properties. For absent attributes it is false, even
			// though the typed getters still return a default.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Gets the string representation of a messages.
		/// </summary>
		/// <param name="hide">if set to <c>true</c>, the string value will not include hidden attributes.</param>
		/// <param name="truncate">if set to <c>true</c>, the string value will be truncated.</param>
		public override string ToString(bool hide, bool truncate)
		{
			// Formatting, hiding and truncation are all done by ToStringHelper. Reading attributes
			// there may trigger lazy parsing.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
