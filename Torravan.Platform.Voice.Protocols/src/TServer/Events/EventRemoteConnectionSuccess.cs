using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	///<summary>
	/// Sent by one T-Server to notify another, where a place-related strategy is applied by the first
	/// T-Server, where the call was successfully established.
	///</summary>

	[Serializable]
	public abstract class EventRemoteConnectionSuccess : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// Stays at its default (null) unless a derived class assigns it, because nothing in this
		/// class writes it; the Endpoint property returns it unchanged.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// An int field defaults to 0, so ProtocolId reports 0 until a derived class stores a value
		/// here.
		/// </summary>
		protected int protId;
		///<summary>
		/// Indicates the access number
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 7.1.000.00.
		///</remarks>
		public abstract string AccessNumber
		{ get; set; }

		///<summary>
		/// Presents the detailed status of the AddressInfo
		/// <b> Type </b> bitmask of <see cref="AddressInfoStatus"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.100.07, 8.0.102.17, 7.6.204.17, and 7.6.300.23.
		///</remarks>
		public abstract int AddressInfoStatus
		{ get; set; }

		///<summary>
		/// Type of the AddressInfo
		/// <b> Type </b> <see cref="AddressInfoType"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.100.07, 8.0.102.17, 7.6.204.17, and 7.6.300.23.
		///</remarks>
		public abstract AddressInfoType AddressInfoType
		{ get; set; }

		///<summary>
		/// Type of the ANI
		/// <b> Type </b> <see cref="AddressType"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.100.11, 8.0.102.19, 7.6.204.19, and 7.6.300.25.
		///</remarks>
		public abstract AddressType AddressType
		{ get; set; }

		///<summary>
		/// Identifies an agent associated with the agent's physical extension according to the switch configuration
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string AgentID
		{ get; set; }

		///<summary>
		/// Work mode associated with an agent
		/// <b> Type </b> <see cref="AgentWorkMode"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract AgentWorkMode AgentWorkMode
		{ get; set; }

		///<summary>
		/// The string supplied as the ANI, or returned by the T-Server as the ANI Attribute
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional (can be present when CallType is Inbound)
		///</summary>
		public abstract string ANI
		{ get; set; }

		///<summary>
		/// Name of the T-Server application that has sent the message
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Provided as an informational attribute if Cause = Interflow.
		///</remarks>
		public abstract string ApplicationName
		{ get; set; }

		///<summary>
		/// A hexadecimal number that identifies a call in a specific T-Server
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract int CallID
		{ get; set; }

		///<summary>
		/// Type of call information
		/// <b> Type </b> <see cref="CallInfoType"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.100.07, 8.0.102.17, 7.6.204.17, and 7.6.300.23.
		///</remarks>
		public abstract CallInfoType CallInfoType
		{ get; set; }

		///<summary>
		/// The state of the call in T-Server
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional (can be present in events distributed as part of Universal Routing core set)
		///</summary>
		///<remarks>
		/// If present, indicates one of the following CallStateState States :
		/// 1&nbsp;= Idle;<br />2&nbsp;= Ringing;<br />3&nbsp;= Busy;<br />4&nbsp;= On Hold;<br />5&nbsp;= Initiated.<br />
		/// Note: This attribute can also include additional values if the Call_State is modified
		/// by user switch-specific events that are not involved in Universal Routing.
		///</remarks>
		public abstract int CallState
		{ get; set; }

		///<summary>
		/// The type of call, from the network's perspective
		/// <b> Type </b> <see cref="CallType"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract CallType CallType
		{ get; set; }

		///<summary>
		/// 
		/// <b> Type </b> bitmask of <see cref="EventMask"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		///
		/// <remarks>
		/// Current Capabilities:<br />
		/// - Added in 2.0.77.<br />
		/// - Explicit call deletion is supported.
		/// EventDestroy is always sent by T-Server in response to TDeleteCall. It also can be sent in the case of unexpected call termination.
		/// 
		/// - Added in 3.5.0. (from 8.1.201.45)<br />
		/// - In response to TGetAccessNumbers, T-Server sends EventAccessNumber, which includes the UserData attribute if this correspondent
		/// information is present in the configuration of the requested access number.
		/// - In response to a request to create a call, T-Server sends EventInitiated, which includes the UserData attribute if this correspondent
		/// information is present in the configuration of the Access Number previously obtained using TGetAccessNumbers.
		/// 
		/// - Added in 3.5.0. (from 8.1.201.45)<br />
		/// - Failover in Provider Edition:  T-Server initiates channel checks with delayShutdown in OUT signal. 
		/// 
		/// - Added in 4.0.0. (from 8.1.301.52)<br />
		/// - Glare Avoidance/Serialization of Compatible Requests in Feature request messages.
		/// In response to the TGetAccessNumbers, T-Server sends the EventAccessNumber, which includes the UserData attribute if this correspondent
		/// information is present in the configuration of the requested access number.
		/// In response to a request to create a call, T-Server delivers the EventInitiated, which includes the UserData attribute if this correspondent
		/// information is present in the configuration of the Access Number previously obtained using the TGetAccessNumbers request.
		/// T-Server responds with the EventDNBack if necessary to the TQueueCall request.
		/// 
		/// - Added in 4.0.0. (from 8.1.301.72)<br />
		/// - The support of MoveToMainApplication for SIP OtherDN.
		/// After call completion, T-Server sends RequestPlayApplication to move a call from ImmediateApplication (SIP OtherDN) to MainApplication, if configured. 
		/// - Early Media Handling Capabilities when using SIP.
		/// sends the RequestPlayApplication (Tone: "askdigits://2") to SIP OtherDN to collect two digits. 
		/// - Supported of digits collection fro Third Party DN.
		/// 
		/// - Added in 5.0.0. (from 8.1.301.71)<br />
		/// - In response to the TGetAccessNumbers, T-Server sends the EventAccessNumber, which includes the UserData attribute if this correspondent
		/// information is present in the configuration of the requested access number.
		/// In response to a request to create a call, T-Server delivers the EventInitiated, which includes the UserData attribute if this correspondent
		/// information is present in the configuration of the Access Number previously obtained using the TGetAccessNumbers request.
		/// 
		/// - Added in 7.1.201.05<br />
		/// - T-Server translates ANI and DNIS combination to the location and customer ID.
		/// 
		/// - Added in 8.1.002.00<br />
		/// - T-Server sets the AbnormalEnd and OrDone bits in the RetrieveMask Information Element of the GDRU message in the presence of
		/// a history-log record for the requested call.
		///
		/// - Added in 8.1.100.08<br />
		/// - Added a hold-state indicator for calls on a Extension hold.
		/// 
		/// - Added in 8.5.000.01<br />
		/// - Added NetworkRedirectReady to notify clients of the changes made in the REFER Preparation state.
		/// - Added Interflow to provide additional details on the event that triggered the final destination selection.
		/// </remarks>
		public abstract EventMask Capabilities
		{ get; set; }

		///<summary>
		/// Specifies the cause for generation of the event
		/// <b> Type </b> <see cref="Cause"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.000.09.
		///</remarks>
		public abstract Cause Cause
		{ get; set; }

		///<summary>
		/// Associates client technical association with events
		/// <b> Type </b> int <br />
		/// <b> Present </b> Always
		///</summary>
		public abstract int ClientID
		{ get; set; }

		///<summary>
		/// Collected digits on a call
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 9.0.000.00.
		///</remarks>
		public abstract string CollectedDigits
		{ get; set; }

		///<summary>
		/// 
		/// <b> Type </b> <see cref="ConnectionId"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract ConnectionId ConnID
		{ get; set; }

		///<summary>
		/// The string value of the CustomerID associated with a call (for call-delivery scenarios only)
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string CustomerID
		{ get; set; }

		///<summary>
		/// The string supplied as the DNIS, or returned by T-Server as the DNIS Attribute
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string DNIS
		{ get; set; }

		///<summary>
		/// A code that indicates the severity of an error that occurred, or is about to occur, or the state of a
		/// device/service in T-Server
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract int ErrorCode
		{ get; set; }

		///<summary>
		/// A supplementary message explaining the reason for the error, or the state of a device/service in T-Server
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string ErrorMessage
		{ get; set; }

		///<summary>
		/// Extensions
		/// <b> Type </b> <see cref="Torravan.Platform.Commons.Collections.KeyValueCollection"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.5.103.29.
		///</remarks>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Extensions
		{ get; set; }

		///<summary>
		/// File handle of the recorded voice segment
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.400.13.
		///</remarks>
		public abstract int FileHandle
		{ get; set; }

		///<summary>
		/// The first transfer ConnID of a call that has a transfer connection ID
		/// <b> Type </b> <see cref="ConnectionId"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract ConnectionId FirstTransferConnID
		{ get; set; }

		///<summary>
		/// Specifies the forward_to mode
		/// <b> Type </b> <see cref="ForwardMode"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract ForwardMode ForwardMode
		{ get; set; }

		///<summary>
		/// The original location of a call to which translation rules are applied
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string HomeLocation
		{ get; set; }

		///<summary>
		/// Collected digit on a call - number between 0x00 to 0xFF or 0xFFFFFFFF
		/// <b> Type </b> int <br />
		/// <b> Present </b> When LocalCallType is Overflow-Inbound
		///</summary>
		/// <remarks>
		///  0xFFFFFFFF may be reported, for instance, in case of Dial Timeout
		/// 0xFE character = digit '#' in ASCII
		/// 0xFF character = digit '*' in ASCII
		/// </remarks>
		public abstract int LastCollectedDigit
		{ get; set; }

		///<summary>
		/// The last transfer ConnID of a call that has a transfer connection ID
		/// <b> Type </b> <see cref="ConnectionId"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract ConnectionId LastTransferConnID
		{ get; set; }

		///<summary>
		/// The string value of the RouteDN destination where an ISCC call is deflected
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string Location
		{ get; set; }

		///<summary>
		/// Type of the LocationInfo
		/// <b> Type </b> <see cref="LocationInfoType"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.000.09.
		///</remarks>
		public abstract LocationInfoType LocationInfoType
		{ get; set; }

		///<summary>
		/// Specifies the mode used to initiate a call
		/// <b> Type </b> <see cref="MakeCallType"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract MakeCallType MakeCallType
		{ get; set; }

		///<summary>
		/// Specifies the monitoring mode for next call
		/// <b> Type </b> <see cref="MonitorNextCallType"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 9.0.001.02.
		///</remarks>
		public abstract MonitorNextCallType MonitorNextCallType
		{ get; set; }

		///<summary>
		/// A number associated with a call at an ISCC/COF network node
		/// <b> Type </b> long <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract long NetworkCallID
		{ get; set; }

		///<summary>
		/// The state of the call on the network node at which this event is being sent
		/// <b> Type </b> <see cref="NetworkCallState"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract NetworkCallState NetworkCallState
		{ get; set; }

		///<summary>
		/// A destination DN as viewed by a network node at which this event is being sent
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional (can only be present if this event is being sent by the origination node)
		///</summary>
		public abstract string NetworkDestDN
		{ get; set; }

		///<summary>
		/// The state of the destination DN of a call, as viewed on the network node at which this event is being sent
		/// <b> Type </b> <see cref="NetworkDestState"/> <br />
		/// <b> Present </b> Optional (can only be present if this event is being sent by the origination node)
		///</summary>
		public abstract NetworkDestState NetworkDestState
		{ get; set; }

		///<summary>
		/// T-Server nodes involved in tracking the network call, per the ISCC/COF network topology
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract int NetworkNodeID
		{ get; set; }

		///<summary>
		/// An origination DN as viewed by a network node at which this event is being sent
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional (can only be present if this event is being sent by the origination node)
		///</summary>
		public abstract string NetworkOrigDN
		{ get; set; }

		///<summary>
		/// The role of remote T-Server in call processing, per the ISCC/COF network topology
		/// <b> Type </b> <see cref="NetworkPartyRole"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract NetworkPartyRole NetworkPartyRole
		{ get; set; }

		///<summary>
		/// Other DN
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional (can be present in events distributed as part of Universal Routing core set)
		///</summary>
		public abstract string OtherDN
		{ get; set; }

		///<summary>
		/// 
		/// <b> Type </b> <see cref="DNRole"/> <br />
		/// <b> Present </b> see comment!
		///</summary>
		///<remarks>
		/// Indicates the second party's role in the device. Always present if OtherDN is present.
		/// </remarks>
		public abstract DNRole OtherDNRole
		{ get; set; }

		///<summary>
		/// The other queue that is involved in this event
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string OtherQueue
		{ get; set; }

		///<summary>
		/// The other trunk associated with this event
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract int OtherTrunk
		{ get; set; }

		///<summary>
		/// The name of a place
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string Place
		{ get; set; }

		///<summary>
		/// Indicates the previous call_leg within a call and is unique at a given switch
		/// <b> Type </b> <see cref="ConnectionId"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Together with Time and SequenceNumber of the Status attribute, it provides a hint for application
		/// events sorting.
		///</remarks>
		public abstract ConnectionId PreviousConnID
		{ get; set; }

		///<summary>
		/// Identifies EventUserEvent or EventPartyChanged messages
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract int PrivateMsgID
		{ get; set; }

		///<summary>
		/// 
		/// <b> Type </b><see cref="Torravan.Platform.Commons.Collections.KeyValueCollection"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection Reasons
		{ get; set; }

		///<summary>
		/// The other end of a call (which is not DNIS or ANI)
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string RemoteDN
		{ get; set; }

		///<summary>
		/// Indicates the reason for the last call_leg made at the switch at which this event is being sent.
		/// A single call may involve multiple interactions with multiple switches
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract int ReferenceID
		{ get; set; }

		///<summary>
		/// The switch name of T-Server
		/// <b> Type </b> <see cref="ServerRole"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract ServerRole RegistrationCode
		{ get; set; }

		///<summary>
		/// The style of a route
		/// <b> Type </b> <see cref="RouteType"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract RouteType RouteType
		{ get; set; }

		///<summary>
		/// Role of server
		/// <b> Type </b> <see cref="ServerRole"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract ServerRole ServerRole
		{ get; set; }

		///<summary>
		/// The version of a server
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string ServerVersion
		{ get; set; }

		///<summary>
		/// The extended capabilities of the server that have been assigned by T-Server management
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string ServerXCapabilities
		{ get; set; }

		///<summary>
		/// The Session ID of a TCP/IP-based connection
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract int SessionID
		{ get; set; }

		///<summary>
		/// The DN, address, or name of the third party involved in a call
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional (can be present in events distributed as part of Universal Routing core set)
		///</summary>
		public abstract string ThirdPartyDN
		{ get; set; }

		///<summary>
		/// 
		/// <b> Type </b> <see cref="DNRole"/> <br />
		/// <b> Present </b> see comment!
		///</summary>
		///<remarks>
		/// Indicates the third party's role in the device. Always present if ThirdPartyDN is present. User
		/// data (UserData) can be provided along with this attribute in the T-Server configuration.
		/// </remarks>
		public abstract DNRole ThirdPartyDNRole
		{ get; set; }

		///<summary>
		/// The third party queue involved in this event
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string ThirdPartyQueue
		{ get; set; }

		///<summary>
		/// The third party trunk associated with this event
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract int ThirdPartyTrunk
		{ get; set; }

		///<summary>
		/// The DN where the event occurred
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional (can be present in events distributed as part of Universal Routing core set)
		///</summary>
		public abstract string ThisDN
		{ get; set; }

		///<summary>
		/// 
		/// <b> Type </b> <see cref="DNRole"/> <br />
		/// <b> Present </b> see comment!
		///</summary>
		///<remarks>
		/// Indicates the device's role in the call. Always present if ThisDN is present. If present, indicates one of the following values:<br />
		/// 1 = TrunkCaller;<br />2 = Agent;<br />3 = Place.
		/// <br />User data can be provided along with this attribute in the T-Server configuration.
		/// </remarks>
		public abstract DNRole ThisDNRole
		{ get; set; }

		///<summary>
		/// The queue where this event occurred
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract string ThisQueue
		{ get; set; }

		///<summary>
		/// The resource associated with the event relative to T-Server
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract int ThisTrunk
		{ get; set; }

		///<summary>
		/// Timeout value
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract int Timeout
		{ get; set; }

		///<summary>
		/// The current transfer ConnID of a call that has a transfer connection ID
		/// <b> Type </b> <see cref="ConnectionId"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract ConnectionId TransferConnID
		{ get; set; }

		///<summary>
		/// Call number assigned by the network node at which T-Server processes a transfer
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in version 8.0.001.01.
		///</remarks>
		public abstract int TransferredNetworkCallID
		{ get; set; }

		///<summary>
		/// Network Node where T-Server processes a transfer
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in version 8.0.001.01.
		///</remarks>
		public abstract int TransferredNetworkNodeID
		{ get; set; }

		///<summary>
		/// Extension, otherwise known as Treatment Collection
		/// <b> Type </b> <see cref="Torravan.Platform.Commons.Collections.KeyValueCollection"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection TreatmentParameters
		{ get; set; }

		///<summary>
		/// Specifies the type of treatment being applied
		/// <b> Type </b> <see cref="TreatmentType"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract TreatmentType TreatmentType
		{ get; set; }

		///<summary>
		/// Information sent by the application in a call-related event
		/// <b> Type </b> <see cref="Torravan.Platform.Commons.Collections.KeyValueCollection"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract Torravan.Platform.Commons.Collections.KeyValueCollection UserData
		{ get; set; }

		///<summary>
		/// Contains the type of event
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract int UserEvent
		{ get; set; }

		///<summary>
		/// Indicates the initial reason for the last call_leg made at the switch at which this event is being
		/// sent. A single call may involve multiple interactions with multiple switches.
		/// <b> Type </b> int <br />
		/// <b> Present </b> Optional
		///</summary>
		public abstract int XReferenceID
		{ get; set; }

		///<summary>
		/// Is used to uniquely identify a call in distributed environment. Generated by T-Server
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.100.06.
		///</remarks>
		public abstract string CallUuid
		{ get; set; }

		///<summary>
		/// Target Call UUID
		/// is used to uniquely identify a call in distributed environment. An existing call can be moved from one peer T-Server to another
		/// with the help of feature in that distributed environment. NewCallUuid is T-Server generated Uuid of the call at destination
		/// Telephone Switch.
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.100.07.
		///</remarks>
		public abstract string NewCallUuid
		{ get; set; }

		///<summary>
		/// Original Call UUID
		/// is used to uniquely identify a call in distributed environment. Original call uuid is the call uuid which is the source of current
		/// call instance (T-Server generated Uuid of the call which is associated with the source switch).
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.100.07.
		///</remarks>
		public abstract string OriginalCallUuid
		{ get; set; }

		///<summary>
		/// used to identify each leg of a call in the distributed environment. T-Server generated UUID of the transfer connection.
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.100.07.
		///</remarks>
		public abstract string PartyUuid
		{ get; set; }

		///<summary>
		/// This is to be used in case of SIP Server only. A reference call identifier used by T-Server to share SIP Calls information
		/// across multiple SIP Servers in a ContactCenter. The reference call identifier is generated at the time an ICM makes a
		/// routing request. The identifier is passed on by a SIP endpoint to a SIP Server and then by a SIP Server cluster to copies
		/// of the routed SIP call in a ContactCenter. T-Server extract this identifier and uses as a key for distributing the Uui, Ani,
		/// Dnis, Location, CustomerId, etc across to all the copies of the call. Later all the copies of the call are reported in
		/// one of the call-reporting with this identified so that ICM/IWS can combine information.
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.100.16.
		///</remarks>
		public abstract string RefCallUuid
		{ get; set; }

		///<summary>
		/// Guaranteed event delivery
		/// <b> Type </b> <see cref="Reliability"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.100.20.
		///</remarks>
		public abstract Reliability Reliability
		{ get; set; }

		///<summary>
		/// Start time (Unix epoch time format, ms) for the current server instance process
		/// <b> Type </b> long <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.2.000.15
		/// Sent by the servers to identify a restart of the server or the client.
		///</remarks>
		public abstract long ServerStartTime
		{ get; set; }

		///<summary>
		/// The event-unique ID
		/// <b> Type </b> long <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.100.20.
		/// Sequence number, stamped by message sender on the message,
		/// stamped by Message Ordering Layer (this can be considered
		/// higher level label, over what is transport layer set). This allows messages to be ordered, and statuses to be restored
		/// for certain applications (i.e. Voice Gateway).
		///</remarks>
		public abstract long EventSequenceNumber
		{ get; set; }

		///<summary>
		/// The medial type of the interaction
		/// <b> Type </b> <see cref="MediaType"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 8.1.102.01.
		///</remarks>
		public abstract MediaType MediaType
		{ get; set; }

		///<summary>
		/// Common type of all connected calls
		/// <b> Type </b> <see cref="CallType"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 9.0.000.0.
		///
		/// Only a limited set of call types is applicable:
		/// <list type="bullet">
		///	<item>CallType.Consult covers all local consult types.
		///	Applicable in EventCallMonitoring::CallType, EventQueued::LocalCallType and EventDiverted::LocalCallType and
		///	EventNetworkCallStatus::LocalCallType.
		///	</item>
		///	<item>
		///	CallType.Inbound covers all inbound types
		///	Applicable in EventQueued::PropagatedCallType and EventDiverted::PropagatedCallType.
		///	</item>
		///	</list>
		///
		/// PropagatedCallType is provided in events related to operations over the call's remote leg (it's applicable
		/// on the остальные типы of calls). The values of the field belong to the set of inbound type values provided by CallType field.
		/// If the network or remote calls are established to the currently initiated call by RequestPropagateCall operation,
		/// PropagatedCallType inherits CallType of the initial call for the established calls.
		/// Otherwise, CallType::Internal type is provided in the PropagatedCallType field.
		///
		/// LocalCallType covers the values from the set of internal consultation types (CallType.Consult value)
		/// and indicates the type of the local call (currently initiated to the remote call identified by call by the PropagatedCallTypeType field).
		/// The local call creation is controlled by the RequestPropagateCall operation.
		/// </remarks>
		public abstract CallType LocalCallType
		{ get; set; }

		///<summary>
		/// Common type of all connected calls
		/// <b> Type </b> <see cref="CallType"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 9.0.000.0
		///</remarks>
		public abstract CallType PropagatedCallType
		{ get; set; }

		///<summary>
		/// a unique state transition ID within a server/call. The value is concatenated with CallUUID and is
		/// used to associate call events with the corresponding call history events for certain applications
		/// (e.g. Voice Gateway) that need this simple linkage
		/// <b> Type </b> string <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 9.0.000.01.
		///</remarks>
		public abstract string SubscriptionID
		{ get; set; }

		///<summary>
		/// Contains the call history information
		/// <b> Type </b> <see cref="CallHistoryInfo"/> <br />
		/// <b> Present </b> Optional
		///</summary>
		/// <remarks>
		/// Added in 9.0.000.01.
		///</remarks>
		public abstract CallHistoryInfo CallHistory
		{ get; set; }

		///<summary>
		/// 
		/// <b> Type </b> <see cref="TimeStamp"/> <br />
		/// <b> Present </b> Always
		///</summary>
		public abstract TimeStamp Time
		{ get; set; }

		/// <summary>
		/// Reads or writes an attribute by its name rather than through a typed property; Contains
		/// tells whether a named attribute is there.
		/// </summary>
		public abstract object this[string name]
		{ get; set; }

		public abstract bool Contains(string name);
		public abstract string ToString(bool hide, bool truncate);
		/// <summary>
		/// Returns a data instance with no attributes supplied, so ClientID and Time, both marked
		/// Present Always, still need to be set.
		/// </summary>
		public static EventRemoteConnectionSuccess Create()
		{
			return new EventRemoteConnectionSuccessData();
		}
#pragma warning disable 472
		/// <summary>
		/// Same parameter list as EventDtmfSent.Create, just without dtmfDigits, so accessNumber
		/// comes first. Arguments pass by position, and neighbours of the same type (strings, ints,
		/// ConnectionIds, CallTypes) can be swapped without a compile error, so this list must stay
		/// aligned with the constructor call below.
		/// </summary>
		public static EventRemoteConnectionSuccess Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, Torravan.Platform.Commons.Collections.KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, Torravan.Platform.Commons.Collections.KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, Torravan.Platform.Commons.Collections.KeyValueCollection treatmentParameters, TreatmentType treatmentType, Torravan.Platform.Commons.Collections.KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
#pragma warning restore 472
		{
			// This order must match the EventRemoteConnectionSuccessData constructor exactly, with
			// Time as the last argument.
			return new EventRemoteConnectionSuccessData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}
		/// <summary>
		/// Sets only the timestamp; every other attribute keeps whatever the data class gives by
		/// default.
		/// </summary>
		public static EventRemoteConnectionSuccess Create(TimeStamp time)
		{
			return new EventRemoteConnectionSuccessData(time);
		}

		public string Name
		{
			get
			{ return MessageName; }
		}

		public const string MessageName = "EventRemoteConnectionSuccess";

		public int Id
		{
			get
			{ return  MessageId; }
		}

		/// <summary>
		/// The number reported by Id for every EventRemoteConnectionSuccess. It differs from
		/// EventDtmfSent's 98, and that difference is what tells the two types apart by Id.
		/// </summary>
		public const int MessageId = 101;

		/// <summary>
		/// Internal, so only this assembly can derive from the class; outside callers get instances
		/// through the Create overloads.
		/// </summary>
		internal EventRemoteConnectionSuccess()
		{
		}

		/// <summary>
		/// Always passes true for both hide and truncate, so the default text form is the hidden,
		/// shortened one.
		/// </summary>
		public override string ToString()
		{
			return this.ToString(true, true);
		}

		public virtual Endpoint Endpoint
		{
			get
			{ return  end_point; }
		}

		public ProtocolDescription ProtocolDescription
		{
			get
			{ return protocolDescr; }
		}
 
		/// <summary>
		/// A field initializer copies the shared factory description into each instance when it is
		/// built; the ProtocolDescription property only returns this reference.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		public int ProtocolId
		{
			get
			{ return  protId; }
		}
	}
}
