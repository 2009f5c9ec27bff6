using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Provides information about a registration of all DNs.
	/// </summary>
    /// <remarks>
    /// The <c>T-Server</c> sends the message <c>EventRegisteredAll</c> to the client
    /// immediately after opening a connection and after the client
    /// requests a registration of all DNs.
    /// 
    /// This message contains information about all DNs being managed by the <c>T-Server</c>,
    /// excluding DNs with types <c>ACD-queue</c> (2), <c>External Routing Point</c> (7),
    /// <c>Voice Treatment Port</c> (8), and <c>Voice Announcement Port</c> (16).
    /// 
    /// This message has the value "55"</remarks>
    /// <seealso cref="Torravan.Platform.Voice.Protocols.TServer.RequestRegisterAll"/>
    /// <seealso cref="Torravan.Platform.Voice.Protocols.TServer.Events.EventUnregisteredAll"/>
    /// <example>
    /// This example demonstrates how to properly process all possible Event Types, provided
    /// by TMessage.Type.
    /// <code>
    /// private static void Main(string[] args)
    /// {
    ///     try
    ///     {
    ///     // endpoint is a Torravan.Platform.Commons.Protocols.Endpoint based object
    ///     // Open connection here
    ///
    ///     // add Delegate handler OnMessage
    ///     endpoint.MessageReceived += OnMessage;
    ///     
    ///     // All classes for processing of T-Server events is defined under
    ///     //Torravan.Platform.Voice.Protocols.TServer.Events namespace.
    ///     }
    ///     catch (ProtocolException protocolException)
    ///     {
    ///     }
    ///     catch (Exception generalException)
    ///     {
    ///     }
    /// }
    /// 
    /// //delegate handler for OnMessage
    /// private static void OnMessage(object sender, MessageEventArgs rea)
    /// {
    ///     try
    ///     {
    ///         var tMessage = rea.Message as TMessage;
    ///         
    ///         switch (tMessage.Type)
    ///         {
    ///             case EventAttachedDataChanged.MessageId:
    ///                 {
    ///                     //process<EventAttachedDataChanged>(rea);
    ///                     break;
    ///                 }
    ///             case EventRegistered.MessageId:
    ///                 {
    ///                     //process<EventRegistered>(rea);
    ///                     break;
    ///                 }
    ///             case EventRegisteredAll.MessageId:
    ///                 {
    ///                     //process<EventRegisteredAll>(rea);
    ///                     break;
    ///                 }
    ///             ... continiue process here all possible message id.
    ///         }
    ///     }
    ///     catch (ProtocolException protocolException)
    ///     {
    ///     }
    ///     catch (Exception generalException)
    ///     {
    ///     }
    /// }
    /// 
    /// //another messages are not applicable for T-Server
    /// private static void processing&lt;T&gt;(MessageEventArgs rea) where T : IMessage
    /// {
    ///     var typedMessage = rea.Message as T;
    ///     // continiue process message
    ///     // ...
    /// }
    /// </code>
    /// </example>
    [System.Obsolete("This message has been deprecated.")]
    [Serializable]
    public abstract class EventRegisteredAll: AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// Message name.
		/// </summary>
		public const string MessageName = "EventRegisteredAll";

		/// <summary>
		/// Message ID.
		/// </summary>
		public const int MessageId = 55;

		/// <summary>
		/// Current property value for <see cref="Endpoint"/>.
		/// </summary>
		protected Endpoint end_point;

		/// <summary>
		/// Current property value for <see cref="ProtocolId"/>.
		/// </summary>
		protected int protId;

		/// <summary>
		/// Access Number (optional). Present if the client used the Request Event option to register an access number.
		/// </summary>
		public abstract string AccessNumber
		{
			// This is abstract with no storage here, so the concrete data subclass decides how the
			// value is held and what an unset value reads back as.
			get;
			set;
		}

		/// <summary>
		/// Specifies the status of the additional party address.
		/// </summary>
		public abstract int AddressInfoStatus
		{
			get;
			set;
		}

		/// <summary>
		/// Specifies the type of additional party address information.
		/// </summary>
		public abstract AddressInfoType AddressInfoType
		{
			get;
			set;
		}

		/// <summary>
		/// Specifies the type of the requested target DN. Valid on value is <c>[DestNumber]</c>.
		/// </summary>
		public abstract AddressType AddressType
		{
			get;
			set;
		}

		/// <summary>
		/// Agent ID (optional). Present if an agent is logged in on this DN. The login ID of the agent. This key may be empty if unknown by the switch.
		/// </summary>
		public abstract string AgentID
		{
			get;
			set;
		}

		/// <summary>
		/// Reason Codes (MakeCall only, optional): <c>AgLogin</c><br/><c>Forward</c><br/><c>Direct</c>.
		/// </summary>
		public abstract AgentWorkMode AgentWorkMode
		{
			get;
			set;
		}

		/// <summary>
		/// Automatic Number Identification (optional).
		/// </summary>
		public abstract string ANI
		{
			get;
			set;
		}

		/// <summary>
		/// Application name (optional).
		/// </summary>
		public abstract string ApplicationName
		{
			get;
			set;
		}

		/// <summary>
		/// Call ID (optional).
		/// </summary>
		public abstract int CallID
		{
			// CallID is an int, so 0 is indistinguishable from "not set" unless the subclass
			// tracks presence separately. Contains(name) is the way to check presence.
			get;
			set;
		}

		/// <summary>
		/// The value of 1 indicates that Silent Monitoring will require a start confirmation tone.
		/// </summary>
		public abstract CallInfoType CallInfoType
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates that the current state of the call. Sent in response to the <c>ReqCallState</c> request.
		/// </summary>
		public abstract int CallState
		{
			get;
			set;
		}

		/// <summary>
		/// The value of 1 indicates internal call. The value of 0 indicates external call.
		/// </summary>
		public abstract CallType CallType
		{
			get;
			set;
		}

		/// <summary>
		/// Represents capabilities of T-Server.
		/// </summary>
		public abstract EventMask Capabilities
		{
			get;
			set;
		}

		/// <summary>
		/// Specifies the reason, including disconnect, for a call state or a change in a call's state. The decimal and hexadecimal equivalents are provided.
		/// </summary>
		public abstract Cause Cause
		{
			get;
			set;
		}

		/// <summary>
		/// Used for the reliable exchange of a CTI link client's name or application role name.
		/// </summary>
		public abstract int ClientID
		{
			get;
			set;
		}

		/// <summary>
		/// Any digits collected by the switch or T-Server.
		/// </summary>
		public abstract string CollectedDigits
		{
			get;
			set;
		}

		/// <summary>
		/// Uniquely identifies the call in the T-Server/switch domain. There are no specific logical boundaries within the switch or network, so the scope of this key is local in nature.<br/>This key is by no means globally unique.
		/// </summary>
		public abstract ConnectionId ConnID
		{
			// ConnID is a reference to a ConnectionId object and may be null when the attribute is
			// absent from the message.
			get;
			set;
		}

		/// <summary>
		/// Extended Attribute.
		/// </summary>
		public abstract string CustomerID
		{
			get;
			set;
		}

		/// <summary>
		/// Dialed Number Identification Service (optional).
		/// </summary>
		public abstract string DNIS
		{
			get;
			set;
		}

		/// <summary>
		/// Provides more information about an error related to a particular message.
		/// </summary>
		public abstract int ErrorCode
		{
			get;
			set;
		}

		/// <summary>
		/// Provides explanatory information about an error related to a particular message.
		/// </summary>
		public abstract string ErrorMessage
		{
			get;
			set;
		}

		/// <summary>
		/// List of other key-value pairs (optional).
		/// </summary>
		public abstract KeyValueCollection Extensions
		{
			// The KeyValueCollection properties (Extensions, Reasons, TreatmentParameters,
			// UserData) are reference-typed and may be null when absent. Check before enumerating.
			get;
			set;
		}

		/// <summary>
		/// Indicates the actual record handle as registered with the switch. Record handles are 16-bit numbers that simplify reading from the database. File handles are 32-bit numbers used for the same purpose. Typically, a given filename has a unique file handle assigned when the file is registered with the switch.
		/// </summary>
		public abstract int FileHandle
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the ConnID of a call.
		/// </summary>
		public abstract ConnectionId FirstTransferConnID
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the current status of unconditional forwarding.<br/>The value <c>[BUSY]</c> indicates that unconditional forwarding is active and forwarding is on.<br/>The value <c>[NA]</c> indicates that the status of the setting is not available.
		/// </summary>
		public abstract ForwardMode ForwardMode
		{
			get;
			set;
		}

		/// <summary>
		/// For contact center solutions, the geographic location to which the call has been routed (typically used with predictive and proactive routing).
		/// </summary>
		public abstract string HomeLocation
		{
			get;
			set;
		}

		/// <summary>
		/// This key identifies the last digit collected of those present in <c>CollectedDigits</c> if <c>PlayTreatment</c> is <c>[CollectDigits]</c> or if the attribute <c>CollectDigit</c> is present.
		/// </summary>
		public abstract int LastCollectedDigit
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the ConnID of a call.
		/// </summary>
		public abstract ConnectionId LastTransferConnID
		{
			get;
			set;
		}

		/// <summary>
		/// Media or service location used to notify a party.
		/// </summary>
		public abstract string Location
		{
			get;
			set;
		}

		/// <summary>
		/// Type of the location. Typical location types are: <c>Callback route point</c>, <c>Virtual Queue route point</c>, <c>Virtual Queue-Callback route point</c>, <c>Virtual Queue position for call</c>, <c>Virtual Queue position for callback</c>, <c>IndividuaI Agent</c>, and <c>Agent Group</c>.
		/// </summary>
		public abstract LocationInfoType LocationInfoType
		{
			get;
			set;
		}

		/// <summary>
		/// Makecall Options.
		/// </summary>
		public abstract MakeCallType MakeCallType
		{
			get;
			set;
		}

		/// <summary>
		/// The value of 1 indicates that Silent Monitoring will require a start confirmation tone.
		/// </summary>
		public abstract MonitorNextCallType MonitorNextCallType
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates a connection identifier given to a call at a network node and returned only to the T-Server at that network node.
		/// </summary>
		public abstract long NetworkCallID
		{
			// This is a long, unlike TransferredNetworkCallID, which is an int. Copying one into
			// the other narrows the value.
			get;
			set;
		}

		/// <summary>
		/// State of the call at the site of the network. Valid values are <c>[Offered]</c> and <c>[None]</c>.
		/// </summary>
		public abstract NetworkCallState NetworkCallState
		{
			get;
			set;
		}

		/// <summary>
		/// Target DN at a network site.<br/>This key is equal to false (0) if the event was not received through a network connection.
		/// </summary>
		public abstract string NetworkDestDN
		{
			get;
			set;
		}

		/// <summary>
		/// State of the destination number at the site of the local T-Server.
		/// </summary>
		public abstract NetworkDestState NetworkDestState
		{
			get;
			set;
		}

		/// <summary>
		/// Identifies a T-Server located on a network node.
		/// </summary>
		public abstract int NetworkNodeID
		{
			get;
			set;
		}

		/// <summary>
		/// Origin DN at a network site.<br/>This key is equal to false (0) if the event was not received through a network connection.
		/// </summary>
		public abstract string NetworkOrigDN
		{
			get;
			set;
		}

		/// <summary>
		/// Role at a network site.
		/// </summary>
		public abstract NetworkPartyRole NetworkPartyRole
		{
			get;
			set;
		}

		/// <summary>
		/// For forwarded calls, <c>OtherDN</c> represents the last forwarding target. For queued calls, <c>OtherDN</c> represents the previous target queue.
		/// </summary>
		public abstract string OtherDN
		{
			get;
			set;
		}

		/// <summary>
		/// Empty or zero values indicate certain special cases. This key is filled with the type for the <c>OtherDN</c> device.
		/// </summary>
		public abstract DNRole OtherDNRole
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the queue previously occupied by the call. Could be the same as <c>ThisQueue</c>.
		/// </summary>
		public abstract string OtherQueue
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the trunk of the call's previous device.
		/// </summary>
		public abstract int OtherTrunk
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the desired treatment for the call.
		/// </summary>
		public abstract string Place
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the ConnID of a call.
		/// </summary>
		public abstract ConnectionId PreviousConnID
		{
			get;
			set;
		}

		/// <summary>
		/// This key can be optionally used to distribute server's messages among different T-Servers.
		/// </summary>
		public abstract int PrivateMsgID
		{
			get;
			set;
		}

		/// <summary>
		/// List of keys that encode the possible reasons for a call-related event.
		/// </summary>
		public abstract KeyValueCollection Reasons
		{
			get;
			set;
		}

		/// <summary>
		/// Target number to which the call is being routed.
		/// </summary>
		public abstract string RemoteDN
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the client's ID in its initial request.
		/// </summary>
		public abstract int ReferenceID
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates whether the client-server connection is with a primary or a backup server.<br/>The primary <c>T-Server</c> is registered by the client with the initial <c>RequestRegisterAll</c> message.
		/// </summary>
		public abstract ServerRole RegistrationCode
		{
			// This shares the ServerRole type with ServerRole below. Keep the two apart when
			// mapping wire attributes.
			get;
			set;
		}

		/// <summary>
		/// Represents the call-routing algorithm used.<br/>Valid only with the value 18, for direct-ani.
		/// </summary>
		public abstract RouteType RouteType
		{
			get;
			set;
		}

		/// <summary>
		/// Specifies whether T-Server is Primary or Backup (optional).
		/// </summary>
		public abstract ServerRole ServerRole
		{
			get;
			set;
		}

		/// <summary>
		/// Specifies an alphanumeric string that indicates the T-Server software revision (optional).
		/// </summary>
		public abstract string ServerVersion
		{
			get;
			set;
		}

		/// <summary>
		/// Encoded string defining T-Server X-Capabilities (optional).
		/// </summary>
		public abstract string ServerXCapabilities
		{
			get;
			set;
		}

		/// <summary>
		/// Session ID, which increments for every new session. A session ID of zero indicates that the client does not support multiple client sessions.
		/// </summary>
		public abstract int SessionID
		{
			get;
			set;
		}

		/// <summary>
		/// Third party DN involved in the call (for example, the consulting DN). This key is present only if its value contains actual data.
		/// <br/>For <c>EventPartyChanged</c>, this key contains the DN that is leaving the call.
		/// </summary>
		public abstract string ThirdPartyDN
		{
			get;
			set;
		}

		/// <summary>
		/// Empty or zero values indicate certain special cases. This key is filled with the type for the <c>ThirdPartyDN</c> device.
		/// </summary>
		public abstract DNRole ThirdPartyDNRole
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the queue of the call's third device.
		/// </summary>
		public abstract string ThirdPartyQueue
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the trunk of the call's third device.
		/// </summary>
		public abstract int ThirdPartyTrunk
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the DN to which the client has successfully registered.
		/// </summary>
		public abstract string ThisDN
		{
			get;
			set;
		}

		/// <summary>
		/// Empty or zero values indicate certain special cases. This key is filled with the type for the <c>ThisDN</c> device.
		/// </summary>
		public abstract DNRole ThisDNRole
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the queue the call currently occupies.
		/// </summary>
		public abstract string ThisQueue
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the trunk the call is currently using.
		/// </summary>
		public abstract int ThisTrunk
		{
			get;
			set;
		}

		/// <summary>
		/// Maximum possible ringing time (optional).
		/// </summary>
		public abstract int Timeout
		{
			get;
			set;
		}

		/// <summary>
		/// Represents the ConnID of a call.
		/// </summary>
		public abstract ConnectionId TransferConnID
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates a replacement connection identifier given to a call at the alternate routing network node and returned only to the T-Server at that network node.<br/>This attribute is generated if the call was transferred or conferenced from an intermediate T-Server (such as an IVR T-Server or U-M) along the routing path. The value of the attribute is that of <c>ICON</c> on the alternate routing network node.
		/// </summary>
		public abstract int TransferredNetworkCallID
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates a replacement network node identifier sent in the <c>AttributeNetworkNodeID</c> attribute. This attribute is attached to any messages sent after the connection has been replaced on the intermediate T-Server. The value of the attribute is that of <c>DNIS</c> on the alternate routing network node.
		/// </summary>
		public abstract int TransferredNetworkNodeID
		{
			get;
			set;
		}

		/// <summary>
		/// Contains treatment specific information.<br/>If the value of the <c>TreatmentType</c> key is <c>[PlayApplication]</c> or <c>[PlayApplicationAndGetDigits]</c>, this key contains invocation parameters sent out by the switch to initiate processing an application associated with the AnnId.<br/>If the value of <c>TreatmentType</c> is <c>[PlayApplication]</c>, the value of <c>TreatmentParameters</c> is the data that the switch sent out (the "token").
		/// </summary>
		public abstract KeyValueCollection TreatmentParameters
		{
			get;
			set;
		}

		/// <summary>
		/// Specifies whether the call is continually sent to treatment or just once.
		/// </summary>
		public abstract TreatmentType TreatmentType
		{
			get;
			set;
		}

		/// <summary>
		/// List of key-value pairs based on a shared agreement between a client and T-Server extensions.
		/// </summary>
		public abstract KeyValueCollection UserData
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates the type of User Event and the primary object associated with the event, if applicable.
		/// </summary>
		public abstract int UserEvent
		{
			get;
			set;
		}

		/// <summary>
		/// This key can be optionally used to correlate events generated by Selrebex Framework components within a business process.
		/// </summary>
		public abstract int XReferenceID
		{
			get;
			set;
		}

		/// <summary>
		/// Unique identification of a call at a specific T-Server.
		/// </summary>
		public abstract string CallUuid
		{
			get;
			set;
		}

		/// <summary>
		/// Not Used in T-library events. Optional. The new call UUID, if present, is assigned to the original call by a microengine.
		/// </summary>
		public abstract string NewCallUuid
		{
			get;
			set;
		}

		/// <summary>
		/// Not Used in T-library events. Optional. The original call UUID, if present, has been assigned to a different call by the microengine.
		/// </summary>
		public abstract string OriginalCallUuid
		{
			get;
			set;
		}

		/// <summary>
		/// Unique ID of the party in the call.
		/// </summary>
		public abstract string PartyUuid
		{
			get;
			set;
		}

		/// <summary>
		/// Not Used in T-library events. Optional. The reference UUID, if present, can be used by the microengine to tie the call to a different call.
		/// </summary>
		public abstract string RefCallUuid
		{
			get;
			set;
		}

		/// <summary>
		/// Specifies whether the event is recovered by a backup T-Server (optional). The value <c>[Recovered]</c> denotes a yes answer; <c>[NotRecovered]</c> denotes a no answer.
		/// </summary>
		public abstract Reliability Reliability
		{
			get;
			set;
		}

		/// <summary>
		/// Indicate the time when the T-Server application was started. See <see cref="Cause"/> for details about Epoch time format. Optional.
		/// </summary>
		public abstract long ServerStartTime
		{
			get;
			set;
		}

		/// <summary>
		/// A positive integer indicating the sequence number of the event for the registered DN (optional).
		/// </summary>
		public abstract long EventSequenceNumber
		{
			// This is held as a long, so sequence numbers above int.MaxValue (2,147,483,647) fit
			// without overflow.
			get;
			set;
		}

		/// <summary>
		/// Indicates the media type of the interaction.
		/// </summary>
		public abstract MediaType MediaType
		{
			get;
			set;
		}

		/// <summary>
		/// Type of a call from the local viewpoint.
		/// </summary>
		public abstract CallType LocalCallType
		{
			get;
			set;
		}

		/// <summary>
		/// Propagated Call Type of a call from the local viewpoint that is to be propagated if the call is routed to another site.
		/// </summary>
		public abstract CallType PropagatedCallType
		{
			get;
			set;
		}

		/// <summary>
		/// Used by SIP Server to inform DN monitor about subscription ID.
		/// </summary>
		/// <remarks> Added in version 8.1.1 release of SIP Server.
		/// </remarks>
		public abstract string SubscriptionID
		{
			get;
			set;
		}

		/// <summary>
		/// Provides a history of all N, NW and NN of a call.
		/// </summary>
		public abstract CallHistoryInfo CallHistory
		{
			get;
			set;
		}

		/// <summary>
		/// Timestamp of a message in internal format of local server transport. Not used with Common Part 3.5 or higher releases. Can be set by message sender, but will be ignored by receiver.
		/// </summary>
		public abstract TimeStamp Time
		{
			get;
			set;
		}

		/// <summary>
		/// Direct access to message property.
		/// </summary>
		/// <param name="name">The key of message property.</param>
		/// <returns>Property value.</returns>
		public abstract object this[string name]
		{
			// This is an untyped indexer over the same attributes; the caller must cast the
			// returned object to the property's type. Which names are accepted is decided by the
			// concrete subclass.
			get;
			set;
		}

		/// <summary>
		/// Checks whether property exists or no.
		/// </summary>
		/// <param name="name">The key of property.</param>
		/// <returns>The fact of property presence.</returns>
		public abstract bool Contains(string name);

		/// <summary>
		/// Returns string representation of object. Will return verbose results if 
		/// debug mode is on.
		/// </summary>
		/// <param name="hide">Indicate whether tags that have default values must be hide.</param>
		/// <param name="truncate">Indicate whether lst tag must be truncated if the message size exceeds 1024 bytes</param>
		/// <returns>String representation of message.</returns>
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// Reference to object that describes this message.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Initializes a new instance of the <see cref="EventRegisteredAll"/> class.
		/// </summary>
		internal EventRegisteredAll()
			: base()
		{
		}

		/// <summary>
		/// Factory method: creates a new empty instance of <see cref="EventRegisteredAll"/> message.
		/// </summary>
		/// <returns>Created message instance.</returns>
		public static EventRegisteredAll Create()
		{
			// Always returns the concrete EventRegisteredAllData subclass. The constructor of this
			// class is internal, so callers outside the assembly can only get instances through
			// these factory methods or from the protocol layer.
			return new EventRegisteredAllData();
		}

		/// <summary>
		/// Factory method: creates a new instance of <see cref="EventRegisteredAll"/> message.
		/// </summary>
		/// <param name="accessNumber">Access Number (optional). Present if the client used the Request Event option to register an access number</param>
		/// <param name="addressInfoStatus">Specifies the status of the additional party address.</param>
		/// <param name="addressInfoType">Specifies the type of additional party address information.</param>
		/// <param name="addressType">Specifies the type of the requested target DN. Valid on value is <c>[DestNumber]</c></param>
		/// <param name="agentID">Agent ID (optional). Present if an agent is logged in on this DN. The login ID of the agent. This key may be empty if unknown by the switch.</param>
		/// <param name="agentWorkMode">Reason Codes (MakeCall only, optional): <c>AgLogin</c><br/><c>Forward</c><br/><c>Direct</c></param>
		/// <param name="aNI">Automatic Number Identification (optional)</param>
		/// <param name="applicationName">Application name (optional)</param>
		/// <param name="callID">Call ID (optional)</param>
		/// <param name="callInfoType">The value of 1 indicates that Silent Monitoring will require a start confirmation tone.</param>
		/// <param name="callState">Indicates that the current state of the call. Sent in response to the <c>ReqCallState</c> request</param>
		/// <param name="callType">The value of 1 indicates internal call. The value of 0 indicates external call</param>
		/// <param name="capabilities">Represents capabilities of T-Server</param>
		/// <param name="cause">Specifies the reason, including disconnect, for a call state or a change in a call's state. The decimal and hexadecimal equivalents are provided.</param>
		/// <param name="clientID">Used for the reliable exchange of a CTI link client's name or application role name</param>
		/// <param name="collectedDigits">Any digits collected by the switch or T-Server</param>
		/// <param name="connID">Uniquely identifies the call in the T-Server/switch domain. There are no specific logical boundaries within the switch or network, so the scope of this key is local in nature.<br/>This key is by no means globally unique.</param>
		/// <param name="customerID">Extended Attribute</param>
		/// <param name="dNIS">Dialed Number Identification Service (optional)</param>
		/// <param name="errorCode">Provides more information about an error related to a particular message</param>
		/// <param name="errorMessage">Provides explanatory information about an error related to a particular message</param>
		/// <param name="extensions">List of other key-value pairs (optional)</param>
		/// <param name="fileHandle">Indicates the actual record handle as registered with the switch. Record handles are 16-bit numbers that simplify reading from the database. File handles are 32-bit numbers used for the same purpose. Typically, a given filename has a unique file handle assigned when the file is registered with the switch.</param>
		/// <param name="firstTransferConnID">Represents the ConnID of a call</param>
		/// <param name="forwardMode">Represents the current status of unconditional forwarding.<br/>The value <c>[BUSY]</c> indicates that unconditional forwarding is active and forwarding is on.<br/>The value <c>[NA]</c> indicates that the status of the setting is not available.</param>
		/// <param name="homeLocation">For contact center solutions, the geographic location to which the call has been routed (typically used with predictive and proactive routing)</param>
		/// <param name="lastCollectedDigit">This key identifies the last digit collected of those present in <c>CollectedDigits</c> if <c>PlayTreatment</c> is <c>[CollectDigits]</c> or if the attribute <c>CollectDigit</c> is present</param>
		/// <param name="lastTransferConnID">Represents the ConnID of a call</param>
		/// <param name="location">Media or service location used to notify a party</param>
		/// <param name="locationInfoType">Type of the location. Typical location types are: <c>Callback route point</c>, <c>Virtual Queue route point</c>, <c>Virtual Queue-Callback route point</c>, <c>Virtual Queue position for call</c>, <c>Virtual Queue position for callback</c>, <c>IndividuaI Agent</c>, and <c>Agent Group</c></param>
		/// <param name="makeCallType">Makecall Options</param>
		/// <param name="monitorNextCallType">The value of 1 indicates that Silent Monitoring will require a start confirmation tone.</param>
		/// <param name="networkCallID">Indicates a connection identifier given to a call at a network node and returned only to the T-Server at that network node</param>
		/// <param name="networkCallState">State of the call at the site of the network. Valid values are <c>[Offered]</c> and <c>[None]</c></param>
		/// <param name="networkDestDN">Target DN at a network site.<br/>This key is equal to false (0) if the event was not received through a network connection.</param>
		/// <param name="networkDestState">State of the destination number at the site of the local T-Server</param>
		/// <param name="networkNodeID">Identifies a T-Server located on a network node</param>
		/// <param name="networkOrigDN">Origin DN at a network site.<br/>This key is equal to false (0) if the event was not received through a network connection.</param>
		/// <param name="networkPartyRole">Role at a network site</param>
		/// <param name="otherDN">For forwarded calls, <c>OtherDN</c> represents the last forwarding target. For queued calls, <c>OtherDN</c> represents the previous target queue.</param>
		/// <param name="otherDNRole">Empty or zero values indicate certain special cases. This key is filled with the type for the <c>OtherDN</c> device.</param>
		/// <param name="otherQueue">Represents the queue previously occupied by the call. Could be the same as <c>ThisQueue</c>.</param>
		/// <param name="otherTrunk">Represents the trunk of the call's previous device.</param>
		/// <param name="place">Represents the desired treatment for the call</param>
		/// <param name="previousConnID">Represents the ConnID of a call</param>
		/// <param name="privateMsgID">This key can be optionally used to distribute server's messages among different T-Servers</param>
		/// <param name="reasons">List of keys that encode the possible reasons for a call-related event</param>
		/// <param name="remoteDN">Target number to which the call is being routed</param>
		/// <param name="registrationCode">Indicates whether the client-server connection is with a primary or a backup server.<br/>The primary <c>T-Server</c> is registered by the client with the initial <c>RequestRegisterAll</c> message.</param>
		/// <param name="routeType">Represents the call-routing algorithm used.<br/>Valid only with the value 18, for direct-ani</param>
		/// <param name="serverRole">Specifies whether T-Server is Primary or Backup (optional)</param>
		/// <param name="serverVersion">Specifies an alphanumeric string that indicates the T-Server software revision (optional)</param>
		/// <param name="serverXCapabilities">Encoded string defining T-Server X-Capabilities (optional)</param>
		/// <param name="sessionID">Session ID, which increments for every new session. A session ID of zero indicates that the client does not support multiple client sessions.</param>
		/// <param name="thirdPartyDN">Third party DN involved in the call (for example, the consulting DN). This key is present only if its value contains actual data.
		/// <br/>For <c>EventPartyChanged</c>, this key contains the DN that is leaving the call.</param>
		/// <param name="thirdPartyDNRole">Empty or zero values indicate certain special cases. This key is filled with the type for the <c>ThirdPartyDN</c> device.</param>
		/// <param name="thirdPartyQueue">Represents the queue of the call's third device.</param>
		/// <param name="thirdPartyTrunk">Represents the trunk of the call's third device.</param>
		/// <param name="thisDN">Represents the DN to which the client has successfully registered.</param>
		/// <param name="thisDNRole">Empty or zero values indicate certain special cases. This key is filled with the type for the <c>ThisDN</c> device.</param>
		/// <param name="thisQueue">Represents the queue the call currently occupies.</param>
		/// <param name="thisTrunk">Represents the trunk the call is currently using.</param>
		/// <param name="timeout">Maximum possible ringing time (optional).</param>
		/// <param name="transferConnID">Represents the ConnID of a call</param>
		/// <param name="transferredNetworkCallID">Indicates a replacement connection identifier given to a call at the alternate routing network node and returned only to the T-Server at that network node.<br/>This attribute is generated if the call was transferred or conferenced from an intermediate T-Server (such as an IVR T-Server or U-M) along the routing path. The value of the attribute is that of <c>ICON</c> on the alternate routing network node.</param>
		/// <param name="transferredNetworkNodeID">Indicates a replacement network node identifier sent in the <c>AttributeNetworkNodeID</c> attribute. This attribute is attached to any messages sent after the connection has been replaced on the intermediate T-Server. The value of the attribute is that of <c>DNIS</c> on the alternate routing network node.</param>
		/// <param name="treatmentParameters">Contains treatment specific information.<br/>If the value of the <c>TreatmentType</c> key is <c>[PlayApplication]</c> or <c>[PlayApplicationAndGetDigits]</c>, this key contains invocation parameters sent out by the switch to initiate processing an application associated with the AnnId.<br/>If the value of <c>TreatmentType</c> is <c>[PlayApplication]</c>, the value of <c>TreatmentParameters</c> is the data that the switch sent out (the "token").</param>
		/// <param name="treatmentType">Specifies whether the call is continually sent to treatment or just once.</param>
		/// <param name="userData">List of key-value pairs based on a shared agreement between a client and T-Server extensions</param>
		/// <param name="userEvent">Indicates the type of User Event and the primary object associated with the event, if applicable</param>
		/// <param name="xReferenceID">This key can be optionally used to correlate events generated by Selrebex Framework components within a business process</param>
		/// <param name="callUuid">Unique identification of a call at a specific T-Server</param>
		/// <param name="newCallUuid">Not Used in T-library events. Optional. The new call UUID, if present, is assigned to the original call by a microengine</param>
		/// <param name="originalCallUuid">Not Used in T-library events. Optional. The original call UUID, if present, has been assigned to a different call by the microengine</param>
		/// <param name="partyUuid">Unique ID of the party in the call</param>
		/// <param name="refCallUuid">Not Used in T-library events. Optional. The reference UUID, if present, can be used by the microengine to tie the call to a different call</param>
		/// <param name="reliability">Specifies whether the event is recovered by a backup T-Server (optional). The value <c>[Recovered]</c> denotes a yes answer; <c>[NotRecovered]</c> denotes a no answer.</param>
		/// <param name="serverStartTime">Indicate the time when the T-Server application was started. See <see cref='Cause'/> for details about Epoch time format. Optional</param>
		/// <param name="eventSequenceNumber">A positive integer indicating the sequence number of the event for the registered DN (optional)</param>
		/// <param name="mediaType">Indicates the media type of the interaction</param>
		/// <param name="localCallType">Type of a call from the local viewpoint</param>
		/// <param name="propagatedCallType">Propagated Call Type of a call from the local viewpoint that is to be propagated if the call is routed to another site</param>
		/// <param name="subscriptionID">Used by SIP Server to inform DN monitor about subscription ID.
		/// Added in version 8.1.1 release of SIP Server.</param>
		/// <param name="callHistory">Provides a history of all N, NW and NN of a call.</param>
		/// <param name="time">Timestamp of a message in internal format of local
		/// server transport. Not used with Common Part 3.5 or higher releases. Can be
		/// set by message sender, but will be ignored by receiver.</param>
		/// <returns>Created message instance.</returns>
		public static EventRegisteredAll Create( string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
        {
            // The arguments are passed on positionally in the same order as the parameter list.
            // Many neighbouring parameters share a type (int, string, ConnectionId, CallType,
            // ServerRole, DNRole), so a reordering here would still compile while silently
            // swapping values. For example, serverRole and registrationCode are both ServerRole.
            return new EventRegisteredAllData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
        }

        /// <summary>
        /// Factory method: creates a new instance of <see cref="EventRegisteredAll"/> message.
        /// </summary>
        /// <param name="time">Timestamp of a message in internal format of local
        /// server transport. Not used with Common Part 3.5 or higher releases. Can be
        /// set by message sender, but will be ignored by receiver.</param>
        /// <returns>Created message instance.</returns>
        public static EventRegisteredAll Create(TimeStamp time)
        {
            // Only the timestamp is supplied; every other attribute keeps whatever default
            // EventRegisteredAllData gives it.
            return new EventRegisteredAllData(time);
        }


		/// <summary>
		/// Gets message name.
		/// </summary>
		public string Name
		{
			// Name and Id come from the constants, not from instance state, so every instance
			// reports "EventRegisteredAll" and 55. Handlers switch on MessageId, so changing the
			// constant changes how received messages are dispatched.
			get { return MessageName; }
		}

		/// <summary>
		/// Gets message ID.
		/// </summary>
		public int Id
		{
			get { return MessageId; }
		}

		/// <summary>
		/// Returns string representation of object. Will return verbose results if
		/// debug mode is on.
		/// </summary>
		/// <returns>String representation of message.</returns>
		public override string ToString()
		{
			// The parameterless overload always hides default-valued tags and truncates. Call
			// ToString(false, false) to get the full dump.
			return ToString(true, true);
		}

		/// <summary>
		/// Gets message routing endpoint.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// This is null until a subclass or the protocol layer assigns end_point; nothing in
			// this class sets it.
			get { return end_point; }
		}

		/// <summary>
		/// Gets protocol description of a message.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			// The description comes from the field initializer that reads
			// TServerProtocolFactory.protocolDescription when the instance is built. Every
			// instance therefore shares the factory's description object unless a subclass
			// reassigns the field.
			get { return protocolDescr; }
		}

		/// <summary>
		/// Gets protocol type of a message.
		/// </summary>
		public int ProtocolId
		{
			// protId is never set in this class, so the value stays at int's default of 0 unless a
			// subclass or the protocol layer writes it.
			get { return protId; }
		}
	}
}
