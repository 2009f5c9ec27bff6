using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System;
using Torravan.Platform.Commons.Collections;
using uint16 = System.UInt16;
using uint32 = System.UInt32;
namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	#pragma warning disable 1591

	/// <summary>
	/// Indicates that a request for notification of delivery of the next call to a destination has been canceled.
	///<ul>
	/// <li>Corresponding Model: N/A</li>
	/// <li>Direction: Server-side</li>
	///</ul>
	/// </summary>
	/// <remarks>
	///<p><b>Note:</b> Multi-Site migration: applicable to T-Servers and SIP Servers of GA version 8.1.2. See details in the section Migrating Multi-Site Support to T-Server 8.1.</p>
	/// </remarks>
	[Serializable]
	abstract public class EventMonitoringCancelled
		: AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// Name under which this event is identified; the Name property returns this constant for
		/// every instance. Code that matches events by name depends on this exact string, so
		/// changing it changes what callers see.
		/// </summary>
		public const string MessageName = "EventMonitoringCancelled";
		/// <summary>
		/// Numeric identifier of this event, returned by Id for every instance. It is distinct from
		/// the value used by EventMonitoringNextCall; if the two shared a number, they could no
		/// longer be told apart by Id alone.
		/// </summary>
		public const int MessageId = 142;

		/// <summary>
		/// Backing field for Endpoint. Nothing in this class assigns it, so it remains null unless
		/// a subclass sets it.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Backing field for ProtocolId. This class never writes it, so it holds zero until a
		/// subclass assigns it.
		/// </summary>
		protected int protId;

		/// <summary>
		/// Gets or sets the value of a 'AccessNumber' attribute. As defined in the protocol, 'AccessNumber' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string AccessNumber { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'AddressInfoStatus' attribute. As defined in the protocol, 'AddressInfoStatus' is an attribute of type 'int'. 
		/// </summary>
		abstract public int AddressInfoStatus { get; set; }

		/// <summary>
		/// Gets the value of a 'AddressInfoType' attribute. As defined in the protocol, 'AddressInfoType' is an attribute of type 'AddressInfoType' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public AddressInfoType AddressInfoType { get; set; }

		/// <summary>
		/// Gets the value of a 'AddressType' attribute. As defined in the protocol, 'AddressType' is an attribute of type 'AddressType' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public AddressType AddressType { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'AgentID' attribute. As defined in the protocol, 'AgentID' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string AgentID { get; set; }

		/// <summary>
		/// Gets the value of a 'AgentWorkMode' attribute. As defined in the protocol, 'AgentWorkMode' is an attribute of type 'AgentWorkMode' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public AgentWorkMode AgentWorkMode { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ANI' attribute. As defined in the protocol, 'ANI' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string ANI { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ApplicationName' attribute. As defined in the protocol, 'ApplicationName' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string ApplicationName { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'CallID' attribute. As defined in the protocol, 'CallID' is an attribute of type 'int'. 
		/// </summary>
		abstract public int CallID { get; set; }

		/// <summary>
		/// Gets the value of a 'CallInfoType' attribute. As defined in the protocol, 'CallInfoType' is an attribute of type 'CallInfoType' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public CallInfoType CallInfoType { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'CallState' attribute. As defined in the protocol, 'CallState' is an attribute of type 'int'. 
		/// </summary>
		abstract public int CallState { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'CallType' attribute. As defined in the protocol, 'CallType' is an attribute of type 'CallType' that is, in its turn, an enumeration, with 'CallTypeInbound' as default value.
		/// </summary>
		abstract public CallType CallType { get; set; }

		/// <summary>
		/// Gets the value of a 'Capabilities' attribute. As defined in the protocol, 'Capabilities' is an attribute of type 'EventMask' that is, in its turn, an enumeration.
		/// </summary>
		abstract public EventMask Capabilities { get; set; }

		/// <summary>
		/// Gets the value of a 'Cause' attribute. As defined in the protocol, 'Cause' is an attribute of type 'Cause' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public Cause Cause { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ClientID' attribute. As defined in the protocol, 'ClientID' is an attribute of type 'int'. 
		/// </summary>
		abstract public int ClientID { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'CollectedDigits' attribute. As defined in the protocol, 'CollectedDigits' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string CollectedDigits { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ConnID' attribute. As defined in the protocol, 'ConnID' is an attribute of type 'ConnectionId'.
		/// </summary>
		abstract public ConnectionId ConnID { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'CustomerID' attribute. As defined in the protocol, 'CustomerID' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string CustomerID { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'DNIS' attribute. As defined in the protocol, 'DNIS' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string DNIS { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ErrorCode' attribute. As defined in the protocol, 'ErrorCode' is an attribute of type 'int'. 
		/// </summary>
		abstract public int ErrorCode { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ErrorMessage' attribute. As defined in the protocol, 'ErrorMessage' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string ErrorMessage { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'Extensions' attribute. As defined in the protocol, 'Extensions' is an attribute of type 'KeyValueCollection'.
		/// </summary>
		abstract public KeyValueCollection Extensions { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'FileHandle' attribute. As defined in the protocol, 'FileHandle' is an attribute of type 'int'.
		/// </summary>
		abstract public int FileHandle { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'FirstTransferConnID' attribute. As defined in the protocol, 'FirstTransferConnID' is an attribute of type 'ConnectionId'.
		/// </summary>
		abstract public ConnectionId FirstTransferConnID { get; set; }

		/// <summary>
		/// Gets the value of a 'ForwardMode' attribute. As defined in the protocol, 'ForwardMode' is an attribute of type 'ForwardMode' that is, in its turn, an enumeration.
		/// </summary>
		abstract public ForwardMode ForwardMode { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'HomeLocation' attribute. As defined in the protocol, 'HomeLocation' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string HomeLocation { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'LastCollectedDigit' attribute. As defined in the protocol, 'LastCollectedDigit' is an attribute of type 'int'. 
		/// </summary>
		abstract public int LastCollectedDigit { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'LastTransferConnID' attribute. As defined in the protocol, 'LastTransferConnID' is an attribute of type 'ConnectionId'.
		/// </summary>
		abstract public ConnectionId LastTransferConnID { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'Location' attribute. As defined in the protocol, 'Location' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string Location { get; set; }

		/// <summary>
		/// Gets the value of a 'LocationInfoType' attribute. As defined in the protocol, 'LocationInfoType' is an attribute of type 'LocationInfoType' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public LocationInfoType LocationInfoType { get; set; }

		/// <summary>
		/// Gets the value of a 'MakeCallType' attribute. As defined in the protocol, 'MakeCallType' is an attribute of type 'MakeCallType' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public MakeCallType MakeCallType { get; set; }

		/// <summary>
		/// Gets the value of a 'MonitorNextCallType' attribute. As defined in the protocol, 'MonitorNextCallType' is an attribute of type 'MonitorNextCallType' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public MonitorNextCallType MonitorNextCallType { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'NetworkCallID' attribute. As defined in the protocol, 'NetworkCallID' is an attribute of type 'long'. 
		/// </summary>
		abstract public long NetworkCallID { get; set; }

		/// <summary>
		/// Gets the value of a 'NetworkCallState' attribute. As defined in the protocol, 'NetworkCallState' is an attribute of type 'NetworkCallState' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public NetworkCallState NetworkCallState { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'NetworkDestDN' attribute. As defined in the protocol, 'NetworkDestDN' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string NetworkDestDN { get; set; }

		/// <summary>
		/// Gets the value of a 'NetworkDestState' attribute. As defined in the protocol, 'NetworkDestState' is an attribute of type 'NetworkDestState' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public NetworkDestState NetworkDestState { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'NetworkNodeID' attribute. As defined in the protocol, 'NetworkNodeID' is an attribute of type 'int'. 
		/// </summary>
		abstract public int NetworkNodeID { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'NetworkOrigDN' attribute. As defined in the protocol, 'NetworkOrigDN' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string NetworkOrigDN { get; set; }

		/// <summary>
		/// Gets the value of a 'NetworkPartyRole' attribute. As defined in the protocol, 'NetworkPartyRole' is an attribute of type 'NetworkPartyRole' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public NetworkPartyRole NetworkPartyRole { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'OtherDN' attribute. As defined in the protocol, 'OtherDN' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string OtherDN { get; set; }

		/// <summary>
		/// Gets the value of a 'OtherDNRole' attribute. As defined in the protocol, 'OtherDNRole' is an attribute of type 'DNRole' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public DNRole OtherDNRole { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'OtherQueue' attribute. As defined in the protocol, 'OtherQueue' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string OtherQueue { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'OtherTrunk' attribute. As defined in the protocol, 'OtherTrunk' is an attribute of type 'int'. 
		/// </summary>
		abstract public int OtherTrunk { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'Place' attribute. As defined in the protocol, 'Place' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string Place { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'PreviousConnID' attribute. As defined in the protocol, 'PreviousConnID' is an attribute of type 'ConnectionId'.
		/// </summary>
		abstract public ConnectionId PreviousConnID { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'PrivateMsgID' attribute. As defined in the protocol, 'PrivateMsgID' is an attribute of type 'int'. 
		/// </summary>
		abstract public int PrivateMsgID { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'Reasons' attribute. As defined in the protocol, 'Reasons' is an attribute of type 'KeyValueCollection'.
		/// </summary>
		abstract public KeyValueCollection Reasons { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'RemoteDN' attribute. As defined in the protocol, 'RemoteDN' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string RemoteDN { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ReferenceID' attribute. As defined in the protocol, 'ReferenceID' is an attribute of type 'int'. 
		/// </summary>
		abstract public int ReferenceID { get; set; }

		/// <summary>
		/// Gets the value of a 'RegistrationCode' attribute. As defined in the protocol, 'RegistrationCode' is an attribute of type 'ServerRole' that is, in its turn, an enumeration.
		/// </summary>
		abstract public ServerRole RegistrationCode { get; set; }

		/// <summary>
		/// Gets the value of a 'RouteType' attribute. As defined in the protocol, 'RouteType' is an attribute of type 'RouteType' that is, in its turn, an enumeration.
		/// </summary>
		abstract public RouteType RouteType { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ServerRole' attribute. As defined in the protocol, 'ServerRole' is an attribute of type 'ServerRole' that is, in its turn, an enumeration.
		/// </summary>
		abstract public ServerRole ServerRole { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ServerVersion' attribute. As defined in the protocol, 'ServerVersion' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string ServerVersion { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ServerXCapabilities' attribute. As defined in the protocol, 'ServerXCapabilities' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string ServerXCapabilities { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'SessionID' attribute. As defined in the protocol, 'SessionID' is an attribute of type 'int'. 
		/// </summary>
		abstract public int SessionID { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ThirdPartyDN' attribute. As defined in the protocol, 'ThirdPartyDN' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string ThirdPartyDN { get; set; }

		/// <summary>
		/// Gets the value of a 'ThirdPartyDNRole' attribute. As defined in the protocol, 'ThirdPartyDNRole' is an attribute of type 'DNRole' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public DNRole ThirdPartyDNRole { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ThirdPartyQueue' attribute. As defined in the protocol, 'ThirdPartyQueue' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string ThirdPartyQueue { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ThirdPartyTrunk' attribute. As defined in the protocol, 'ThirdPartyTrunk' is an attribute of type 'int'. 
		/// </summary>
		abstract public int ThirdPartyTrunk { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ThisDN' attribute. As defined in the protocol, 'ThisDN' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string ThisDN { get; set; }

		/// <summary>
		/// Gets the value of a 'ThisDNRole' attribute. As defined in the protocol, 'ThisDNRole' is an attribute of type 'DNRole' that is, in its turn, an enumeration. 
		/// </summary>
		abstract public DNRole ThisDNRole { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ThisQueue' attribute. As defined in the protocol, 'ThisQueue' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string ThisQueue { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ThisTrunk' attribute. As defined in the protocol, 'ThisTrunk' is an attribute of type 'int'. 
		/// </summary>
		abstract public int ThisTrunk { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'Timeout' attribute. As defined in the protocol, 'Timeout' is an attribute of type 'int'. 
		/// </summary>
		abstract public int Timeout { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'TransferConnID' attribute. As defined in the protocol, 'TransferConnID' is an attribute of type 'ConnectionId'.
		/// </summary>
		abstract public ConnectionId TransferConnID { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'TransferredNetworkCallID' attribute. As defined in the protocol, 'TransferredNetworkCallID' is an attribute of type 'int'. 
		/// </summary>
		abstract public int TransferredNetworkCallID { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'TransferredNetworkNodeID' attribute. As defined in the protocol, 'TransferredNetworkNodeID' is an attribute of type 'int'. 
		/// </summary>
		abstract public int TransferredNetworkNodeID { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'TreatmentParameters' attribute. As defined in the protocol, 'TreatmentParameters' is an attribute of type 'KeyValueCollection'.
		/// </summary>
		abstract public KeyValueCollection TreatmentParameters { get; set; }

		/// <summary>
		/// Gets the value of a 'TreatmentType' attribute. As defined in the protocol, 'TreatmentType' is an attribute of type 'TreatmentType' that is, in its turn, an enumeration.
		/// </summary>
		abstract public TreatmentType TreatmentType { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'UserData' attribute. As defined in the protocol, 'UserData' is an attribute of type 'KeyValueCollection'.
		/// </summary>
		abstract public KeyValueCollection UserData { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'UserEvent' attribute. As defined in the protocol, 'UserEvent' is an attribute of type 'int'. 
		/// </summary>
		abstract public int UserEvent { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'XReferenceID' attribute. As defined in the protocol, 'XReferenceID' is an attribute of type 'int'. 
		/// </summary>
		abstract public int XReferenceID { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'CallUuid' attribute. As defined in the protocol, 'CallUuid' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string CallUuid { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'NewCallUuid' attribute. As defined in the protocol, 'NewCallUuid' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string NewCallUuid { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'OriginalCallUuid' attribute. As defined in the protocol, 'OriginalCallUuid' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string OriginalCallUuid { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'PartyUuid' attribute. As defined in the protocol, 'PartyUuid' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string PartyUuid { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'RefCallUuid' attribute. As defined in the protocol, 'RefCallUuid' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string RefCallUuid { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'Reliability' attribute. As defined in the protocol, 'Reliability' is an attribute of type 'Reliability' that is, in its turn, an enumeration.
		/// </summary>
		abstract public Reliability Reliability { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'ServerStartTime' attribute. As defined in the protocol, 'ServerStartTime' is an attribute of type 'long'. 
		/// </summary>
		abstract public long ServerStartTime { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'EventSequenceNumber' attribute. As defined in the protocol, 'EventSequenceNumber' is an attribute of type 'long'. 
		/// </summary>
		abstract public long EventSequenceNumber { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'MediaType' attribute. As defined in the protocol, 'MediaType' is an attribute of type 'MediaType' that is, in its turn, an enumeration.
		/// </summary>
		abstract public MediaType MediaType { get; set; }

		/// <summary>
		/// Gets the value of a 'LocalCallType' attribute. As defined in the protocol, 'LocalCallType' is an attribute of type 'CallType' that is, in its turn, an enumeration.
		/// </summary>
		abstract public CallType LocalCallType { get; set; }

		/// <summary>
		/// Gets the value of a 'PropagatedCallType' attribute. As defined in the protocol, 'PropagatedCallType' is an attribute of type 'CallType' that is, in its turn, an enumeration.
		/// </summary>
		abstract public CallType PropagatedCallType { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'SubscriptionID' attribute. As defined in the protocol, 'SubscriptionID' is an attribute of type 'string', with 'null' as default value.
		/// </summary>
		abstract public string SubscriptionID { get; set; }

		/// <summary>
		/// Gets the value of a 'CallHistory' attribute. As defined in the protocol, 'CallHistory' is an attribute of type 'CallHistoryInfo'. 
		/// </summary>
		abstract public CallHistoryInfo CallHistory { get; set; }

		/// <summary>
		/// Gets or sets the value of a 'Time' attribute. As defined in the protocol, 'Time' is an attribute of type 'TimeStamp'. 
		/// </summary>
		abstract public TimeStamp Time { get; set; }


		/// <summary>
		/// Name-based access to the attributes, implemented by the concrete subclass. It is an
		/// alternative to the typed properties when only the attribute name is known at run time.
		/// </summary>
		abstract public object this[string name]
		{
			// The subclass decides what a read returns, including the result for an attribute name
			// the message does not hold.
			get;
			// The subclass decides how a write behaves, including for unknown names or values of
			// the wrong type.
			set;
		}

		/// <summary>
		/// Tells whether the named attribute is present. Use it to tell an absent attribute from
		/// one that holds its default value.
		/// </summary>
		abstract public bool Contains(string name);

		/// <summary>
		/// Text form controlled by two switches whose meaning the subclass defines. The
		/// parameterless ToString always calls this with both set to true.
		/// </summary>
		abstract public string ToString(bool hide, bool truncate);

		/// <summary>
		/// Each instance begins with the shared protocol description from TServerProtocolFactory.
		/// It is set by the field initializer, before any subclass constructor body runs.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;


		/// <summary>
		/// The constructor is internal, so no type outside this assembly can derive from this
		/// class; callers get instances only through Create.
		/// </summary>
		internal EventMonitoringCancelled()
		{}

		/// <summary>
		/// Creates a message of 'EventMonitoringCancelled' with empty data. Use it for creation messages of 'EventMonitoringCancelled' for further sending them to a communication Endpoint.
		/// </summary>
		/// <returns>The new 'EventMonitoringCancelled' message without any data.</returns>
		/// <remarks>After the message is created the user shall assign data to the message's fields using the message's properties.</remarks>
		public static EventMonitoringCancelled Create()
		{
			// Returns the concrete data class with every attribute unset. The caller must fill in
			// the needed fields through the properties before the message is of use.
			return new EventMonitoringCancelledData();
		}

		/// <summary>
		/// Creates a message of 'EventMonitoringCancelled' with full data. Use it for creation messages of 'EventMonitoringCancelled' for further sending them to a communication Endpoint.
		/// </summary>
		/// <param name="accessNumber">The data for 'AccessNumber' field of the message.</param>
		/// <param name="addressInfoStatus">The data for 'AddressInfoStatus' field of the message.</param>
		/// <param name="addressInfoType">The data for 'AddressInfoType' field of the message.</param>
		/// <param name="addressType">The data for 'AddressType' field of the message.</param>
		/// <param name="agentID">The data for 'AgentID' field of the message.</param>
		/// <param name="agentWorkMode">The data for 'AgentWorkMode' field of the message.</param>
		/// <param name="aNI">The data for 'ANI' field of the message.</param>
		/// <param name="applicationName">The data for 'ApplicationName' field of the message.</param>
		/// <param name="callID">The data for 'CallID' field of the message.</param>
		/// <param name="callInfoType">The data for 'CallInfoType' field of the message.</param>
		/// <param name="callState">The data for 'CallState' field of the message.</param>
		/// <param name="callType">The data for 'CallType' field of the message.</param>
		/// <param name="capabilities">The data for 'Capabilities' field of the message.</param>
		/// <param name="cause">The data for 'Cause' field of the message.</param>
		/// <param name="clientID">The data for 'ClientID' field of the message.</param>
		/// <param name="collectedDigits">The data for 'CollectedDigits' field of the message.</param>
		/// <param name="connID">The data for 'ConnID' field of the message.</param>
		/// <param name="customerID">The data for 'CustomerID' field of the message.</param>
		/// <param name="dNIS">The data for 'DNIS' field of the message.</param>
		/// <param name="errorCode">The data for 'ErrorCode' field of the message.</param>
		/// <param name="errorMessage">The data for 'ErrorMessage' field of the message.</param>
		/// <param name="extensions">The data for 'Extensions' field of the message.</param>
		/// <param name="fileHandle">The data for 'FileHandle' field of the message.</param>
		/// <param name="firstTransferConnID">The data for 'FirstTransferConnID' field of the message.</param>
		/// <param name="forwardMode">The data for 'ForwardMode' field of the message.</param>
		/// <param name="homeLocation">The data for 'HomeLocation' field of the message.</param>
		/// <param name="lastCollectedDigit">The data for 'LastCollectedDigit' field of the message.</param>
		/// <param name="lastTransferConnID">The data for 'LastTransferConnID' field of the message.</param>
		/// <param name="location">The data for 'Location' field of the message.</param>
		/// <param name="locationInfoType">The data for 'LocationInfoType' field of the message.</param>
		/// <param name="makeCallType">The data for 'MakeCallType' field of the message.</param>
		/// <param name="monitorNextCallType">The data for 'MonitorNextCallType' field of the message.</param>
		/// <param name="networkCallID">The data for 'NetworkCallID' field of the message.</param>
		/// <param name="networkCallState">The data for 'NetworkCallState' field of the message.</param>
		/// <param name="networkDestDN">The data for 'NetworkDestDN' field of the message.</param>
		/// <param name="networkDestState">The data for 'NetworkDestState' field of the message.</param>
		/// <param name="networkNodeID">The data for 'NetworkNodeID' field of the message.</param>
		/// <param name="networkOrigDN">The data for 'NetworkOrigDN' field of the message.</param>
		/// <param name="networkPartyRole">The data for 'NetworkPartyRole' field of the message.</param>
		/// <param name="otherDN">The data for 'OtherDN' field of the message.</param>
		/// <param name="otherDNRole">The data for 'OtherDNRole' field of the message.</param>
		/// <param name="otherQueue">The data for 'OtherQueue' field of the message.</param>
		/// <param name="otherTrunk">The data for 'OtherTrunk' field of the message.</param>
		/// <param name="place">The data for 'Place' field of the message.</param>
		/// <param name="previousConnID">The data for 'PreviousConnID' field of the message.</param>
		/// <param name="privateMsgID">The data for 'PrivateMsgID' field of the message.</param>
		/// <param name="reasons">The data for 'Reasons' field of the message.</param>
		/// <param name="remoteDN">The data for 'RemoteDN' field of the message.</param>
		/// <param name="registrationCode">The data for 'RegistrationCode' field of the message.</param>
		/// <param name="routeType">The data for 'RouteType' field of the message.</param>
		/// <param name="serverRole">The data for 'ServerRole' field of the message.</param>
		/// <param name="serverVersion">The data for 'ServerVersion' field of the message.</param>
		/// <param name="serverXCapabilities">The data for 'ServerXCapabilities' field of the message.</param>
		/// <param name="sessionID">The data for 'SessionID' field of the message.</param>
		/// <param name="thirdPartyDN">The data for 'ThirdPartyDN' field of the message.</param>
		/// <param name="thirdPartyDNRole">The data for 'ThirdPartyDNRole' field of the message.</param>
		/// <param name="thirdPartyQueue">The data for 'ThirdPartyQueue' field of the message.</param>
		/// <param name="thirdPartyTrunk">The data for 'ThirdPartyTrunk' field of the message.</param>
		/// <param name="thisDN">The data for 'ThisDN' field of the message.</param>
		/// <param name="thisDNRole">The data for 'ThisDNRole' field of the message.</param>
		/// <param name="thisQueue">The data for 'ThisQueue' field of the message.</param>
		/// <param name="thisTrunk">The data for 'ThisTrunk' field of the message.</param>
		/// <param name="timeout">The data for 'Timeout' field of the message.</param>
		/// <param name="transferConnID">The data for 'TransferConnID' field of the message.</param>
		/// <param name="transferredNetworkCallID">The data for 'TransferredNetworkCallID' field of the message.</param>
		/// <param name="transferredNetworkNodeID">The data for 'TransferredNetworkNodeID' field of the message.</param>
		/// <param name="treatmentParameters">The data for 'TreatmentParameters' field of the message.</param>
		/// <param name="treatmentType">The data for 'TreatmentType' field of the message.</param>
		/// <param name="userData">The data for 'UserData' field of the message.</param>
		/// <param name="userEvent">The data for 'UserEvent' field of the message.</param>
		/// <param name="xReferenceID">The data for 'XReferenceID' field of the message.</param>
		/// <param name="callUuid">The data for 'CallUuid' field of the message.</param>
		/// <param name="newCallUuid">The data for 'NewCallUuid' field of the message.</param>
		/// <param name="originalCallUuid">The data for 'OriginalCallUuid' field of the message.</param>
		/// <param name="partyUuid">The data for 'PartyUuid' field of the message.</param>
		/// <param name="refCallUuid">The data for 'RefCallUuid' field of the message.</param>
		/// <param name="reliability">The data for 'Reliability' field of the message.</param>
		/// <param name="serverStartTime">The data for 'ServerStartTime' field of the message.</param>
		/// <param name="eventSequenceNumber">The data for 'EventSequenceNumber' field of the message.</param>
		/// <param name="mediaType">The data for 'MediaType' field of the message.</param>
		/// <param name="localCallType">The data for 'LocalCallType' field of the message.</param>
		/// <param name="propagatedCallType">The data for 'PropagatedCallType' field of the message.</param>
		/// <param name="subscriptionID">The data for 'SubscriptionID' field of the message.</param>
		/// <param name="callHistory">The data for 'CallHistory' field of the message.</param>
		/// <param name="time">The data for 'Time' field of the message.</param>
		/// <returns>The new 'EventMonitoringCancelled' message created with full data.</returns>
		public static EventMonitoringCancelled Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Forwards every argument in declaration order to the data class. Many parameters next
			// to each other share a type, so a reordering on either side would still compile yet
			// put values in the wrong attributes.
			return new EventMonitoringCancelledData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}

		/// <summary>
		/// Creates a message of 'EventMonitoringCancelled' with the necessary minimum data. Use it for creation messages of 'EventMonitoringCancelled' for further sending them to a communication Endpoint.
		/// </summary>
		/// <param name="time">The data for 'Time' field of the message.</param>
		/// <returns>The new 'EventMonitoringCancelled' message created with necessary minimum data.</returns>
		public static EventMonitoringCancelled Create(TimeStamp time)
		{
			// Sets only Time; all remaining attributes keep the defaults of the data class.
			return new EventMonitoringCancelledData(time);
		}

		/// <summary>
		/// Always reports the constant MessageName.
		/// </summary>
		public string Name
		{
			// A compile-time constant, identical for every instance.
			get { return MessageName; }
		}

		/// <summary>
		/// Always reports the constant MessageId.
		/// </summary>
		public int Id
		{
			// A compile-time constant, identical for every instance.
			get { return MessageId; }
		}

		/// <summary>
		/// The default text form always passes true for both switches, so any output produced
		/// through ToString() uses that fixed combination.
		/// </summary>
		override public string ToString()
		{
			// Both switches are fixed at true here; call ToString(bool, bool) directly to choose
			// other values.
			return ToString(true, true);
		}

		/// <summary>
		/// Virtual, so a subclass may supply the endpoint by other means. With the base behaviour
		/// it is null until end_point is assigned.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// Returns the field without building or checking it.
			get { return end_point; }
		}

		/// <summary>
		/// Exposes the description assigned by the field initializer, the shared factory instance
		/// unless a subclass changes protocolDescr.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get
			{
				// Returns the stored reference as it is; nothing here fetches it again.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Read-only view of protId, zero unless a subclass sets it.
		/// </summary>
		public int ProtocolId
		{
			get
			{
				// Returns the stored value, which is zero by default.
				return protId;
			}
		}

		#pragma warning restore 1591
	}
}
