using System;
using System.Collections;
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
	/// <para>Provides information on outbound call routing. For more information, see
	/// RouteRequest.</para>
	/// </summary>
	[Serializable]
	abstract public class EventRouteRequest : Event
	{
		#region Properties
		/// <summary>
		/// <para>[Optional] Access number used to target a call to a remote site. Corresponds
		/// to the Tserver/access-number configuration option..</para>
		///  <para>Corresponding TAttribute value: <c>AttributeAccessNumber = 90</c>.</para>
		/// </summary>
		public abstract string AccessNumber { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Flags to show that the corresponding information is available
		/// in the next portion of the message.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeAddressInfoStatus = 57</c>.</para>
		/// </summary>
		public abstract int AddressInfoStatus { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Flags to show that the corresponding information is available
		/// in the next portion of the message.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeAddressInfoType = 56</c>.</para>
		/// </summary>
		public abstract AddressInfoType AddressInfoType { get; set; }
		
		/// <summary>
		/// <para>[Optional] Defines the type of call information to retrieve. If you specify
		/// a CallUUID in the own_UCID field, Address is assumed. If you specify an AgentUUID
		/// in the own_UCID field, Agent is assumed. The default is all.(Optional)</para>
		///  <para>Corresponding TAttribute value: <c>AttributeAddressType = 47</c>.</para>
		/// </summary>
		public abstract AddressType AddressType { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Agent's ID.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeAgentID = 14</c>.</para>
		/// </summary>
		public abstract string AgentID { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Work mode of the extension associated with this request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeAgentWorkMode = 16</c>.</para>
		/// </summary>
		public abstract AgentWorkMode AgentWorkMode { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Automatic number identification (ANI) or caller line identification
		/// (CLID) associated with this request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeANI = 19</c>.</para>
		/// </summary>
		public abstract string ANI { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Name of the requesting application, if known.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeApplicationName = 64</c>.</para>
		/// </summary>
		public abstract string ApplicationName { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Identifier of the call associated with this request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCallID = 3</c>.</para>
		/// </summary>
		public abstract int CallID { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Specifies what type of call information should be returned to
		/// main extension. Available only if an SCS software is installed. For details,
		/// refer to the Interaction Concentrator 7.2 Deployment Guide.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCallInfoType = 74</c>.</para>
		/// </summary>
		public abstract CallInfoType CallInfoType { get; set; }
		
		/// <summary>
		/// <para>[Optional] Defines the current state of the call, ringing inbound, established,
		/// held, and so on.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCallState = 13</c>.</para>
		/// </summary>
		public abstract int CallState { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Unique identifier of the call associated with this request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCallType = 54</c>.</para>
		/// </summary>
		public abstract CallType CallType { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Sets the events for this request that the client is internally
		/// ready to receive.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCapabilities = 63</c>.</para>
		/// </summary>
		public abstract EventMask Capabilities { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Channel state before the current call was routed.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCause = 114</c>.</para>
		/// </summary>
		public abstract Cause Cause { get; set; }
		
		/// <summary>
		/// <para>[Optional] Identifier of the gateway client that originated this request.(Optional)</para>
		///  <para>Corresponding TAttribute value: <c>AttributeClientID = 102</c>.</para>
		/// </summary>
		public abstract int ClientID { get; set; }
		
		/// <summary>
		/// <para>[Optional] Collected information, which must be kept as a data set with the
		/// call to support enhanced routing capability (such as DN-based or Call-Type RouterIPAddressTableInfo).
		/// This attribute supersedes Dialed Number Information Service (DNIS).</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCollectedDigits = 43</c>.</para>
		/// </summary>
		public abstract string CollectedDigits { get; set; }
		
		/// <summary>
		/// <para>[Optional] Connection ID of either the current call, or if created, to the
		/// first party on this call. The initial call target selected by routing is the
		/// first party on the call. The connection ID should be used to uniquely identify
		/// a particular call that can be established between two endpoints.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeConnID = 9</c>.</para>
		/// </summary>
		public abstract ConnectionId ConnID { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Customer identifier assigned by the external routing strategy
		/// or database. Designed to delineate complex call data within data blocks to multi-value
		/// and multi-key, IP-to-caller identification.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCustomerID = 76</c>.</para>
		/// </summary>
		public abstract string CustomerID { get; set; }
		
		/// <summary>
		/// <para>[Optional] Dialed Number Information Service (DNIS). To be used for routing,
		/// this attribute has been superseded by Collected Digits.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeDNIS = 18</c>.</para>
		/// </summary>
		public abstract string DNIS { get; set; }
		
		/// <summary>
		/// <para>If there is a failure of any kind related to event parsing or handling
		/// of the event code, ErrorCode is set to a non-zero value. Corresponding error
		/// message is sent with the field ErrorMessage. Error codes and error messages
		/// are defined in the header file Cerrors.h, which is included with the header
		/// files associated with each Client API.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeErrorCode = 46</c>.</para>
		/// </summary>
		public abstract int ErrorCode { get; set; }
		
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
		public abstract string ErrorMessage { get; set; }
		
		/// <summary>
		/// <para>[Optional] The collection of key-value pairs that is used as an additional
		/// parameter in cast events. The set of valid keys is defined by T-Server to transmit
		/// its own custom data inside the event' body. Must be null for requests.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeExtensions = 53</c>.</para>
		/// </summary>
		public abstract KeyValueCollection Extensions { get; set; }
		
		/// <summary>
		/// <para>[Optional] Handle to the file opened by the extension. For example, to open
		/// a file for recording.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeFileHandle = 34</c>.</para>
		/// </summary>
		public abstract int FileHandle { get; set; }
		
		/// <summary>
		/// <para>[Optional] Connection ID of the first party on the current call that was
		/// initiated by the extension associated with this request for a third-party call
		/// control.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeFirstTransferConnID = 106</c>.</para>
		/// </summary>
		public abstract ConnectionId FirstTransferConnID { get; set; }
		
		/// <summary>
		/// <para>[Optional] Forwarding status.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeForwardMode = 67</c>.</para>
		/// </summary>
		public abstract ForwardMode ForwardMode { get; set; }
		
		/// <summary>
		/// <para>[Optional]  CPU slot no, chan no & stream no (nn_mm_tt).</para>
		///  <para>Corresponding TAttribute value: <c>AttributeHomeLocation = 75</c>.</para>
		/// </summary>
		public abstract string HomeLocation { get; set; }
		
		/// <summary>
		/// <para>[Optional] Last digit dialed by the user.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeLastCollectedDigit = 44</c>.</para>
		/// </summary>
		public abstract int LastCollectedDigit { get; set; }
		
		/// <summary>
		/// <para>[Optional] Connection ID used in the last successful third-party call control
		/// request (a single-step transfer, conference, or route).</para>
		///  <para>Corresponding TAttribute value: <c>AttributeLastTransferConnID = 107</c>.</para>
		/// </summary>
		public abstract ConnectionId LastTransferConnID { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Contains information about the physical location of the device.
		/// For details, refer to the Interaction Concentrator 7.2 Deployment Guide.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeLocation = 69</c>.</para>
		/// </summary>
		public abstract string Location { get; set; }
		
		/// <summary>
		/// <para>[Optional] Defines the type of Location (Calling, Called, or Other endpoint
		/// involved in this call). Available only if an SCS software is installed. If not
		/// available, 2 is assumed</para>
		///  <para>Corresponding TAttribute value: <c>AttributeLocationInfoType = 98</c>.</para>
		/// </summary>
		public abstract LocationInfoType LocationInfoType { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Type of outbound call requested by the extension associated with
		/// this request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeMakeCallType = 73</c>.</para>
		/// </summary>
		public abstract MakeCallType MakeCallType { get; set; }
		
		/// <summary>
		/// <para>[Optional]  Type of the next call.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeMonitorNextCallType = 101</c>.</para>
		/// </summary>
		public abstract MonitorNextCallType MonitorNextCallType { get; set; }
		
		/// <summary>
		/// <para>[Optional] Represents the common ID of the network call chain. Appears only
		/// when available. Allows for support of multiple network Routing Points in a private
		/// or packaged network.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkCallID = 5</c>.</para>
		/// </summary>
		public abstract long NetworkCallID { get; set; }
		
		/// <summary>
		/// <para>[Optional] State within a telephony network.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkCallState = 136</c>.</para>
		/// </summary>
		public abstract NetworkCallState NetworkCallState { get; set; }
		
		/// <summary>
		/// <para>[Optional] Contains the destination number that the call is directed to in
		/// a multi-site environment, for example.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkDestDN = 140</c>.</para>
		/// </summary>
		public abstract string NetworkDestDN { get; set; }
		
		/// <summary>
		/// <para>[Optional] State or status of destination within a telephony network. Caller
		/// analysis completion (CAC) - T-server destination has finished its analysis of
		/// calling number and call data.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkDestState = 137</c>.</para>
		/// </summary>
		public abstract NetworkDestState NetworkDestState { get; set; }
		
		/// <summary>
		/// <para>[Optional] The node ID in a telephony network. The network node is handling
		/// the call on behalf of the destination, where a host can be a local ISCC server</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkNodeID = 6</c>.</para>
		/// </summary>
		public abstract int NetworkNodeID { get; set; }
		
		/// <summary>
		/// <para>[Optional] Contains the destination number that the call is directed to in
		/// a multi-site environment, for example.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkOrigDN = 139</c>.</para>
		/// </summary>
		public abstract string NetworkOrigDN { get; set; }
		
		/// <summary>
		/// <para>[Optional] The role of the host in the routing function. A party can be both
		/// origination and destination at the same time.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNetworkPartyRole = 138</c>.</para>
		/// </summary>
		public abstract NetworkPartyRole NetworkPartyRole { get; set; }
		
		/// <summary>
		/// <para>[Optional] Other party's directory number. For inbound calls, DN represents
		/// the Calling Line.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeOtherDN = 24</c>.</para>
		/// </summary>
		public abstract string OtherDN { get; set; }
		
		/// <summary>
		/// <para>[Optional] Role of the other party's directory number.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeOtherDNRole = 27</c>.</para>
		/// </summary>
		public abstract DNRole OtherDNRole { get; set; }
		
		/// <summary>
		/// <para>[Optional] Queue DN where the call being reported on either is currently
		/// waiting, or has most recently waited. For inbound calls, DN represents the Calling
		/// Line.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeOtherQueue = 25</c>.</para>
		/// </summary>
		public abstract string OtherQueue { get; set; }
		
		/// <summary>
		/// <para>[Optional] Trunk number on the switch the call arrived on originally to the
		/// other party.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeOtherTrunk = 26</c>.</para>
		/// </summary>
		public abstract int OtherTrunk { get; set; }
		
		/// <summary>
		/// <para>[Optional] The account associated with this call.</para>
		///  <para>Corresponding TAttribute value: <c>AttributePlace = 92</c>.</para>
		/// </summary>
		public abstract string Place { get; set; }
		
		/// <summary>
		/// <para>[Optional] Connection ID of a call that has been put on hold. Corresponds
		/// to this party. The previous connection ID should be used to uniquely identify
		/// a particular call that has been established between two endpoints.</para>
		///  <para>Corresponding TAttribute value: <c>AttributePreviousConnID = 10</c>.</para>
		/// </summary>
		public abstract ConnectionId PreviousConnID { get; set; }
		
		/// <summary>
		/// <para>[Optional] Identifier of the private message </para>
		///  <para>Corresponding TAttribute value: <c>AttributePrivateMsgID = 105</c>.</para>
		/// </summary>
		public abstract int PrivateMsgID { get; set; }
		
		/// <summary>
		/// <para>[Optional] Reason the call was routed to be the way it is () and link to
		/// the source code that provided the reason.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeReasons = 17</c>.</para>
		/// </summary>
		public abstract KeyValueCollection Reasons { get; set; }
		
		/// <summary>
		/// <para>[Optional] DN associated with device at the switch, if available and if different
		/// from the Other DN, on an inbound (New Call) request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeRemoteDN = 72</c>.</para>
		/// </summary>
		public abstract string RemoteDN { get; set; }
		
		/// <summary>
		/// <para>[Optional] Identifier of the corresponding event, made unique within the
		/// session, for control purposes. This identifier must be included in monitored-object
		/// events that result from processing the request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeReferenceID = 2</c>.</para>
		/// </summary>
		public abstract int ReferenceID { get; set; }
		
		/// <summary>
		/// <para>[Optional] Server's registration code.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeRegistrationCode = 95</c>.</para>
		/// </summary>
		public abstract ServerRole RegistrationCode { get; set; }
		
		/// <summary>
		/// <para>[Optional] Defines whether a call consult is to take place during a conference,
		/// attended transfer, or alternate routing.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeRouteType = 60</c>.</para>
		/// </summary>
		public abstract RouteType RouteType { get; set; }
		
		/// <summary>
		/// <para>[Optional] Role of the server that generated the message.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeServerRole = 62</c>.</para>
		/// </summary>
		public abstract ServerRole ServerRole { get; set; }
		
		/// <summary>
		/// <para>[Optional] Server version</para>
		///  <para>Corresponding TAttribute value: <c>AttributeServerVersion = 61</c>.</para>
		/// </summary>
		public abstract string ServerVersion { get; set; }
		
		/// <summary>
		/// <para>[Optional] The server's eXtended capabilities.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeServerXCapabilities = 135</c>.</para>
		/// </summary>
		public abstract string ServerXCapabilities { get; set; }
		
		/// <summary>
		/// <para>[Optional] Unique session identifier for the client connected to the DSS</para>
		///  <para>Corresponding TAttribute value: <c>AttributeSessionID = 108</c>.</para>
		/// </summary>
		public abstract int SessionID { get; set; }
		
		/// <summary>
		/// <para>[Optional] Third party directory number.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThirdPartyDN = 28</c>.</para>
		/// </summary>
		public abstract string ThirdPartyDN { get; set; }
		
		/// <summary>
		/// <para>[Optional] Role of the third party directory number.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThirdPartyDNRole = 31</c>.</para>
		/// </summary>
		public abstract DNRole ThirdPartyDNRole { get; set; }
		
		/// <summary>
		/// <para>[Optional] Queue DN where the call being reported on either is currently
		/// waiting, or has most recently waited.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThirdPartyQueue = 29</c>.</para>
		/// </summary>
		public abstract string ThirdPartyQueue { get; set; }
		
		/// <summary>
		/// <para>[Optional] Trunk number on the switch the call arrived on originally to the
		/// third party.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThirdPartyTrunk = 30</c>.</para>
		/// </summary>
		public abstract int ThirdPartyTrunk { get; set; }
		
		/// <summary>
		/// <para>[Optional] Directory number of the requesting device, or a virtual routing
		/// point, or a routing point.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThisDN = 20</c>.</para>
		/// </summary>
		public abstract string ThisDN { get; set; }
		
		/// <summary>
		/// <para>[Optional] Role of this number.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThisDNRole = 23</c>.</para>
		/// </summary>
		public abstract DNRole ThisDNRole { get; set; }
		
		/// <summary>
		/// <para>[Optional] Queue DN where the call being reported on either is currently
		/// waiting, or has most recently waited.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThisQueue = 21</c>.</para>
		/// </summary>
		public abstract string ThisQueue { get; set; }
		
		/// <summary>
		/// <para>[Optional] This field is used with different meanings for different call
		/// types:</para>
		///  <para>Corresponding TAttribute value: <c>AttributeThisTrunk = 22</c>.</para>
		/// </summary>
		public abstract int ThisTrunk { get; set; }
		
		/// <summary>
		/// <para>[Optional] This attribute is used to specify options for automatic call
		/// deflection when alternate routing or network attended transfer/conference is
		/// requested.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeTimeout = 42</c>.</para>
		/// </summary>
		public abstract int Timeout { get; set; }
		
		/// <summary>
		/// <para>[Optional] Connection ID used in a third-party call control request (a single-step
		/// transfer, conference, or route). This attribute supersedes the Consult call
		/// ID attribute, which is maintained for backward compatibility.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeTransferConnID = 11</c>.</para>
		/// </summary>
		public abstract ConnectionId TransferConnID { get; set; }
		
		/// <summary>
		/// <para>[Optional] Identifier of the call, on the remote site, that is associated
		/// with this request.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeTransferredNetworkCallID = 7</c>.</para>
		/// </summary>
		public abstract int TransferredNetworkCallID { get; set; }
		
		/// <summary>
		/// <para>[Optional] Combination of switch ID and node ID of where a call has been
		/// transferred, if available.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeTransferredNetworkNodeID = 8</c>.</para>
		/// </summary>
		public abstract int TransferredNetworkNodeID { get; set; }
		
		/// <summary>
		/// <para>[Optional] List of parameters associated with a route by a treatment.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeTreatmentParameters = 84</c>.</para>
		/// </summary>
		public abstract KeyValueCollection TreatmentParameters { get; set; }
		
		/// <summary>
		/// <para>[Optional] Treatment associated with a route request for the call: Default,
		/// Allow, Deny, Unchanged.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeTreatmentType = 83</c>.</para>
		/// </summary>
		public abstract TreatmentType TreatmentType { get; set; }
		
		/// <summary>
		/// <para>[Optional] Call-related data attachment provided by the requesting client
		/// in the form of a collection of key-value pairs. Must be null for events.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeUserData = 51</c>.</para>
		/// </summary>
		public abstract KeyValueCollection UserData { get; set; }
		
		/// <summary>
		/// <para>[Optional] Additional information on server's status.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeUserEvent = 58</c>.</para>
		/// </summary>
		public abstract int UserEvent { get; set; }
		
		/// <summary>
		/// <para>[Optional] A private copy of the reference ID for extension purposes.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeXReferenceID = 91</c>.</para>
		/// </summary>
		public abstract int XReferenceID { get; set; }
		
		/// <summary>
		/// <para>[Optional] Identifies a set of interactions that journey across multiple switches.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeCallUuid = 141</c>.</para>
		/// </summary>
		public abstract string CallUuid { get; set; }
		
		/// <summary>
		/// <para>[Optional] Specifies a new CallUUID assigned by T-Server to the original
		/// interaction, to distinguish the newly created one, when one interaction splits
		/// into two separate Routing Sessions (therefore, new interactions).</para>
		///  <para>Corresponding TAttribute value: <c>AttributeNewCallUuid = 142</c>.</para>
		/// </summary>
		public abstract string NewCallUuid { get; set; }
		
		/// <summary>
		/// <para>[Optional] Specifies an old CallUUID that was assigned by T-Server to the
		/// interaction, before T-Server assigned a new CallUUID to the same interaction.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeOriginalCallUuid = 143</c>.</para>
		/// </summary>
		public abstract string OriginalCallUuid { get; set; }
		
		/// <summary>
		/// <para>[Optional] Identifies the group of calls that has involved an agent leg on
		/// one of the Call's UUIDs.</para>
		///  <para>Corresponding TAttribute value: <c>AttributePartyUuid = 145</c>.</para>
		/// </summary>
		public abstract string PartyUuid { get; set; }
		
		/// <summary>
		/// <para>[Optional] When there are multiple UUIDs in the Call, RefCallUUID refers
		/// to the original CallUUID that was sent to Outbound tserver in OnCallReferenced
		/// message.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeRefCallUuid = 144</c>.</para>
		/// </summary>
		public abstract string RefCallUuid { get; set; }
		
		/// <summary>
		/// <para>[Optional] Specifies the reliability level of the event recipient.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeReliability = 119</c>.</para>
		/// </summary>
		public abstract Reliability Reliability { get; set; }
		
		/// <summary>
		/// <para>[Optional] Specifies the time T-server was started, in seconds since epoch.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeServerStartTime = 147</c>.</para>
		/// </summary>
		public abstract long ServerStartTime { get; set; }
		
		/// <summary>
		/// <para>[Optional] Specifies the event's sequence number as a sent by T-server.
		/// </para>
		///  <para>Corresponding TAttribute value: <c>AttributeEventSequenceNumber = 148</c>.</para>
		/// </summary>
		public abstract long EventSequenceNumber { get; set; }
		
		/// <summary>
		/// <para>[Optional] Defines the media type of the interaction.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeMediaType = 97</c>.</para>
		/// </summary>
		public abstract MediaType MediaType { get; set; }
		
		/// <summary>
		/// <para>[Optional] This attribute represents the type of the call as it has to
		/// be treated by the current server, corresponding to the declared class of the
		/// call, not depending on the network T-Server protocol. Used by all the components
		/// for call-processing where the nature of the call as perceived by the components,
		/// for example, report generation. This can be referred to as "Local" call type.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeLocalCallType = 151</c>.</para>
		/// </summary>
		public abstract CallType LocalCallType { get; set; }
		
		/// <summary>
		/// <para>[Optional] This attribute represents the type of the call as it has to be
		/// propagated across the network, corresponding to the declaration of the semantic
		/// call type over the network according to the selected T-Server protocol, which
		/// can be different from the call type treated by the local switch. This can be
		/// referred to as "Network" call type.</para>
		///  <para>Corresponding TAttribute value: <c>AttributePropagatedCallType = 152</c>.</para>
		/// </summary>
		public abstract CallType PropagatedCallType { get; set; }
		
		/// <summary>
		/// <para>[Optional] This attribute identifies explicitly a subscription to some of
		/// the T-Server services. As it has to be present in control messages, this attribute
		/// increments the current RequestControlParameters version from 0 to 1.</para>
		///  <para>Corresponding TAttribute value: <c>AttributeSubscriptionID = 150</c>.</para>
		/// </summary>
		public abstract string SubscriptionID { get; set; }
		
		/// <summary>
		/// <para>[Optional] Identifies information about previous interactions.</para>
		///  <para>Corresponding TAttribute value: <c>CallHistory = </c>.</para>
		/// </summary>
		public abstract CallHistoryInfo CallHistory { get; set; }
		
		/// <summary>
		/// <para>[Optional] Identifies the time when the Event is generated.</para>
		///  <para>Corresponding TAttribute value: <c>Time = </c>.</para>
		/// </summary>
		public abstract TimeStamp Time { get; set; }
		#endregion
		
		#region Additional logic
		
		/// <summary>See <see cref="IMessage#this[string]"></see></summary>
		abstract public object this[string name] { get; set; }

		/// <summary>See <see cref="IMessage#Contains"></see></summary>
		abstract public bool Contains(string name);
		
		/// <summary>See <see cref="IMessage#ToString(bool, bool)"></see></summary>
		abstract public string ToString(bool hide, bool truncate);
		
		#endregion
	}
}
