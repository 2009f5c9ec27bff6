using Torravan.Platform.Commons.Protocols;
using System;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;



namespace Torravan.Platform.Voice.Protocols.TServer
{
 

/// <summary>
/// Represents a time stamp value.
/// </summary>
/// <threadsafety static="true" instance="true" />
[Serializable]
public abstract class TimeStamp : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IComplexClass
        {
        /// <summary>
        /// The constructor is internal, so code outside this assembly cannot derive from TimeStamp;
        /// instances come only from the Create factories, which return the concrete TimeStampData.
        /// </summary>
        internal TimeStamp() {}
        /// <summary>
        /// The public constructor.
        /// </summary>
        public static TimeStamp Create()
        {
        // This returns a TimeStamp whose fields are not set from any argument. What TimeinSecs and
        // TimeinuSecs hold afterwards depends on TimeStampData.
        return new TimeStampData();
        }
        /// <summary>
        /// The time is split into two ints, passed in this order: whole seconds, then the
        /// sub-second part named TimeinuSecs. Swapping the two arguments compiles without error,
        /// because both are int.
        /// </summary>
        public static TimeStamp Create(int timeinSecs, int timeinuSecs)
        {
        // The result is typed as the abstract TimeStamp, so callers never depend on TimeStampData
        // directly.
        return new TimeStampData(timeinSecs, timeinuSecs);
        }

        /// <summary>
        /// Gets or sets the TimeinSecs field.
        /// </summary>
        public abstract int TimeinSecs { get; set; }

        /// <summary>
        /// Gets or sets the TimeinuSecs field.
        /// </summary>
        public abstract int TimeinuSecs { get; set; }

        /// <summary>
        /// Universal fields accessor by index.
        /// </summary>
        /// <param name="name">Field name</param>
        public abstract object this[string name]          { get; set;}

        /// <summary>
        /// Check if the field is present in message.
        /// </summary>
        /// <param name="name">Field name</param>
        public abstract bool Contains(string name);
 
        /// <summary>
        /// Convert fields as a string.
        /// </summary>
        /// <returns>String representation of the all fields.</returns>
        public abstract string ToString(bool hide, bool truncate); 

        /// <summary>
        /// This constant is the name the Name property reports for every TimeStamp instance.
        /// Changing it changes what any name-based lookup sees.
        /// </summary>
        public const string MessageName = "TimeStamp";        
        /// <summary>
        /// Name is not virtual, so a subclass cannot report a different name.
        /// </summary>
        public string Name { get { return MessageName; } }  

        /// <summary>
        /// The parameterless ToString always passes true for both hide and truncate. Callers who
        /// want the other behaviour must call ToString(bool, bool) explicitly.
        /// </summary>
        public override string ToString () { return ToString(true, true); }
        }



/// <summary>
/// Deliver attribute values for this call, as part of a call monitoring session.
/// </summary>
/// <threadsafety static="true" instance="true" />
[Serializable]
public abstract class CallMonitoringProperties : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IComplexClass 
    {
        
        /// <summary>
        /// The internal constructor keeps subclassing inside this assembly; public callers must go
        /// through Create.
        /// </summary>
        internal CallMonitoringProperties() {}
        /// <summary>
        /// The public constructor.
        /// </summary>
        public static CallMonitoringProperties Create()
        {
        // This returns a CallMonitoringProperties with no field taken from an argument. Whether
        // each field then counts as present through Contains is decided by
        // CallMonitoringPropertiesData.
        return new CallMonitoringPropertiesData();
        }
        /// <summary>
        /// The arguments are positional and several neighbours share a type: four strings
        /// (refParty, ctrlParty, dialedNumber, and dN first), three ints, and two ConnectionId
        /// values at the end. Reordering any same-typed pair still compiles but fills the wrong
        /// fields.
        /// </summary>
        public static CallMonitoringProperties Create(string dN, long cMTimeStamp, int partyType, int partyState, int dbid, byte[] iSLinkList, string refParty, string ctrlParty, string dialedNumber, ConnectionId originConnID, ConnectionId refConnID)
        {
        // The arguments are forwarded in exactly the declared order. Adding or reordering a
        // parameter here must be mirrored in the CallMonitoringPropertiesData constructor.
        return new CallMonitoringPropertiesData(dN, cMTimeStamp, partyType, partyState, dbid, iSLinkList, refParty, ctrlParty, dialedNumber, originConnID, refConnID);
        }

        /// <summary>
        /// Specifies the DN to monitor.
        /// </summary>
        public abstract string DN {  get; set; }

        /// <summary>
        /// The monitored time.
        /// </summary>
        public abstract long CMTimeStamp {  get; set; }

        /// <summary>
        /// Type of party which can have one of the following values.See Enumeration CallMonitoringEventPartyType
        /// </summary>
        public abstract int PartyType {  get; set; }

        /// <summary>
        /// The party state which can have one of the following values. See Enumeration CallMonitoringEventPartyState
        /// </summary>
        public abstract int PartyState {  get; set; }

        /// <summary>
        /// DBID of the call party
        /// </summary>
        public abstract int Dbid {  get; set; }

        /// <summary>
        /// Information attached to call by external resources.
        /// </summary>
        public abstract byte[] ISLinkList {  get; set; }

        /// <summary>
        /// DN of a counterpart, if associated.
        /// </summary>
        public abstract string RefParty {  get; set; }

        /// <summary>
        /// The ControlParty filed is assigned (by T-Server on this call) to the originating party of the consult call (initiated from RefParty).
        /// </summary>
        public abstract string CtrlParty {  get; set; }

        /// <summary>
        /// The destination DN dialed by this monitored DN.
        /// </summary>
        public abstract string DialedNumber {  get; set; }

        /// <summary>
        /// The CallID of the call to the originating client.
        /// </summary>
        public abstract ConnectionId OriginConnID {  get; set; }

        /// <summary>
        /// The CallID of the consult call.
        /// </summary>
        public abstract ConnectionId RefConnID {  get; set; }

        /// <summary>
        /// Universal fields accessor by index.
        /// </summary>
        /// <param name="name">Field name</param>
        public abstract object this[string name]          { get; set;}

        /// <summary>
        /// Check if the field is present in message.
        /// </summary>
        /// <param name="name">Field name</param>
        public abstract bool Contains(string name);
 
        /// <summary>
        /// Convert fields as a string.
        /// </summary>
        /// <returns>String representation of the all fields.</returns>
        public abstract string ToString(bool hide, bool truncate); 

        /// <summary>
        /// This constant is the name reported through Name for every CallMonitoringProperties
        /// instance.
        /// </summary>
        public const string MessageName = "CallMonitoringProperties";        
        /// <summary>
        /// Name is non-virtual and always returns MessageName, whatever the runtime subclass.
        /// </summary>
        public string Name { get { return MessageName; } }  

        /// <summary>
        /// The default string form always uses hide and truncate set to true.
        /// </summary>
        public override string ToString () { return ToString(true, true); }
        }



/// <summary>
/// This object contains fields that may be included in any message arriving from T-Server.
/// </summary>
/// <threadsafety static="true" instance="true" />
[Serializable]
public abstract class CommonProperties : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IComplexClass, TServerEvent 
    {
        
        /// <summary>
        /// The internal constructor restricts derivation to this assembly, so CommonPropertiesData
        /// is built only through the Create factories.
        /// </summary>
        internal CommonProperties() {}
        /// <summary>
        /// The public constructor.
        /// </summary>
        public static CommonProperties Create()
        {
        // This overload sets no field from arguments, not even Time.
        return new CommonPropertiesData();
        }
        /// <summary>
        /// This overload takes every common field positionally, and many neighbours share a type:
        /// runs of strings, ints, ConnectionId, DNRole, CallType, ServerRole and
        /// KeyValueCollection. A misordered pair still compiles. For example, registrationCode and
        /// serverRole are both ServerRole, and localCallType and propagatedCallType are both
        /// CallType. Named arguments are the only compile-time guard.
        /// </summary>
        public static CommonProperties Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
        {
        // The argument order here must match the CommonPropertiesData constructor exactly. Note
        // that ReferenceID is a property of this class but is not among the arguments, so it can
        // only be set afterwards.
        return new CommonPropertiesData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
        }
        /// <summary>
        /// This overload sets only Time and leaves every other field to CommonPropertiesData.
        /// </summary>
        public static CommonProperties Create(TimeStamp time)
        {
        // The TimeStamp is passed through as given. A null time is not rejected in this class.
        return new CommonPropertiesData(time);
        }

        /// <summary>
        /// Specifies the (virtual) DN in the form of a phone number that a caller dials to reach a VDN. T-Server specifies that this attribute contains a value for both inbound and outbound calls only if the switch reports this information in events related to dialing for inbound, outbound, consultation, or other call types. Thus, using Access Numbers is recommended in places where the information is currently delivered or for specific switches, where this value is not available, but the access number can be obtained from other keys
        /// </summary>
        public abstract string AccessNumber {  get; set; }

        /// <summary>
        /// The completion status provided by T-Server for both the EventInfo and EventError messages.
        /// </summary>
        public abstract int AddressInfoStatus {  get; set; }

        /// <summary>
        /// Type of address information. See also the AddressInfoType enumeration
        /// </summary>
        public abstract AddressInfoType AddressInfoType {  get; set; }

        /// <summary>
        /// Specifies the address type. See Enumeration AddressType
        /// </summary>
        public abstract AddressType AddressType {  get; set; }

        /// <summary>
        /// Specifies the unique identifier of the agent, or the agent's login ID.
        /// </summary>
        public abstract string AgentID {  get; set; }

        /// <summary>
        /// The new work mode requested by the agent. See Enumeration AgentWorkMode
        /// </summary>
        public abstract AgentWorkMode AgentWorkMode {  get; set; }

        /// <summary>
        /// ANI associated with the call.
        /// </summary>
        public abstract string ANI {  get; set; }

        /// <summary>
        /// Application name declared on Registration ("AppName" from CTA configuration)
        /// </summary>
        public abstract string ApplicationName {  get; set; }

        /// <summary>
        /// T-Server's unique identifier of a call.
        /// </summary>
        public abstract int CallID {  get; set; }

        /// <summary>
        /// Contains information about a call's duration or call state. See enumeration CallInfoType
        /// </summary>
        public abstract CallInfoType CallInfoType {  get; set; }

        /// <summary>
        /// Specifies the actual call's state. See Enumeration CallState
        /// </summary>
        public abstract int CallState {  get; set; }

        /// <summary>
        /// The call type. See Enumeration CallType
        /// </summary>
        public abstract CallType CallType {  get; set; }

        /// <summary>
        /// List of disabled events in T-Server. See EventMask enum
        /// </summary>
        public abstract EventMask Capabilities {  get; set; }

        /// <summary>
        /// Detailed reason for the event's generation, if applicable, that is provided by the switch. See Enumeration Cause
        /// </summary>
        public abstract Cause Cause {  get; set; }

        /// <summary>
        /// Specifies the application's unique identifier. If a specific T-Server client does not have a unique identifier, T-Server assigns this type of identifier.
        /// </summary>
        public abstract int ClientID {  get; set; }

        /// <summary>
        /// The collected digits, if any.
        /// </summary>
        public abstract string CollectedDigits {  get; set; }

        /// <summary>
        /// The ConnID of the connection being reported for an event.
        /// </summary>
        public abstract ConnectionId ConnID {  get; set; }

        /// <summary>
        /// Specifies the client's unique identifier. If a specific application does not have a unique identifier, T-Server assigns this type of identifier.
        /// </summary>
        public abstract string CustomerID {  get; set; }

        /// <summary>
        /// Specifies the called DN (number) as an incoming value in the call flow. See Enumeration DNIS
        /// </summary>
        public abstract string DNIS {  get; set; }

        /// <summary>
        /// If applicable, the error code that T-Server received from the switch on the request to perform the operation.
        /// </summary>
        public abstract int ErrorCode {  get; set; }

        /// <summary>
        /// Specifies the switches' error message that T-Server received, if applicable.
        /// </summary>
        public abstract string ErrorMessage {  get; set; }

        /// <summary>
        /// Specifies the event extensions that T-Server provides for every event. For example, attached user data flag. In the KeyValuecollection, an attribute's key denotes the extension's name, and an attribute's value similarly represents the value of a given extension.
        /// </summary>
        public abstract KeyValueCollection Extensions {  get; set; }

        /// <summary>
        /// The file handle provided by T-Server when CTI link recording is on.
        /// </summary>
        public abstract int FileHandle {  get; set; }

        /// <summary>
        /// The connection ID of the first party in a call. See new ConnID description in chapter 2.
        /// </summary>
        public abstract ConnectionId FirstTransferConnID {  get; set; }

        /// <summary>
        /// Specifies the forwarding mode of a call. See Enumeration ForwardMode
        /// </summary>
        public abstract ForwardMode ForwardMode {  get; set; }

        /// <summary>
        /// The internally established location of the agent; used by MCR only
        /// </summary>
        public abstract string HomeLocation {  get; set; }

        /// <summary>
        /// Represents the last collected digit. It is obsolete and is maintained only for backward compatibility. For a new development always use CollectedDigits instead. See description of CollectedDigits attribute for more details.
        /// </summary>
        public abstract int LastCollectedDigit {  get; set; }

        /// <summary>
        /// The connection ID of the party that has left a conference. See new ConnID description in chapter 2
        /// </summary>
        public abstract ConnectionId LastTransferConnID {  get; set; }

        /// <summary>
        /// The internally established location of the third party. If specified, takes precedence over the ThirdPartyDN attribute. Used by MCR only. (The Third Party DN is another term for a destination DN.)
        /// </summary>
        public abstract string Location {  get; set; }

        /// <summary>
        /// Specifies the location information. See Enumeration LocationInfoType
        /// </summary>
        public abstract LocationInfoType LocationInfoType {  get; set; }

        /// <summary>
        /// Specifies how a call is made. See Enumeration MakeCallType
        /// </summary>
        public abstract MakeCallType MakeCallType {  get; set; }

        /// <summary>
        /// Specifies the type of a monitored call. See Enumeration MonitorNextCallType
        /// </summary>
        public abstract MonitorNextCallType MonitorNextCallType {  get; set; }

        /// <summary>
        /// Contains network-provided additional call data.
        /// </summary>
        public abstract long NetworkCallID {  get; set; }

        /// <summary>
        /// Specifies the network-provided status of a network call. See Enumeration NetworkCallState
        /// </summary>
        public abstract NetworkCallState NetworkCallState {  get; set; }

        /// <summary>
        /// Specifies the network-provided DN for the network target.
        /// </summary>
        public abstract string NetworkDestDN {  get; set; }

        /// <summary>
        /// Specifies the network information about the state of an endpoint. See Enumeration NetworkDestState
        /// </summary>
        public abstract NetworkDestState NetworkDestState {  get; set; }

        /// <summary>
        /// Network-provided additional call data.
        /// </summary>
        public abstract int NetworkNodeID {  get; set; }

        /// <summary>
        /// Specifies the network-provided DN for the origination point.
        /// </summary>
        public abstract string NetworkOrigDN {  get; set; }

        /// <summary>
        /// Indicates the role of the T-Server associated with the network resource, in a network call. See Enumeration NetworkPartyRole
        /// </summary>
        public abstract NetworkPartyRole NetworkPartyRole {  get; set; }

        /// <summary>
        /// Specifies the destination DN that is involved in an event associated with the second call.
        /// </summary>
        public abstract string OtherDN {  get; set; }

        /// <summary>
        /// Specifies the type of DN associated with the OtherDN field. See Enumeration DNRole
        /// </summary>
        public abstract DNRole OtherDNRole {  get; set; }

        /// <summary>
        /// Specifies the queue on the other side.
        /// </summary>
        public abstract string OtherQueue {  get; set; }

        /// <summary>
        /// Specifies the trunk on the other side.
        /// </summary>
        public abstract int OtherTrunk {  get; set; }

        /// <summary>
        /// Provides the location to which T-Server has sent a call. If DistributionType is DistrType_BlindXfer (12), the Place field in the distributed event (EventQueued) indicates the destination place of the call requested by the agent client, while the DestinationPlace field indicates the actually selected alias.
        /// </summary>
        public abstract string Place {  get; set; }

        /// <summary>
        /// The connection ID of the previously reported connection related to this event (if applicable).
        /// </summary>
        public abstract ConnectionId PreviousConnID {  get; set; }

        /// <summary>
        /// The internal T-Library ID of the private message. This attribute is obsolete and might be removed from future T-Server releases.
        /// </summary>
        public abstract int PrivateMsgID {  get; set; }

        /// <summary>
        /// The type and detailed reason for the event's generation (if available), that is provided by the switch.
        /// </summary>
        public abstract KeyValueCollection Reasons {  get; set; }

        /// <summary>
        /// Specifies the DN that is the ThisDN value of the Registration from the Endpoint of this monitor. (Master Control DN for a Freestanding Skill.)
        /// </summary>
        public abstract string RemoteDN {  get; set; }

        /// <summary>
        /// T-Library reference number of a request. This field must be sent to T-Server request attributes, and will appear in all corresponding messages and events from T-Server, including messages that refer to the request.
        /// </summary>
        public abstract int ReferenceID {  get; set; }

        /// <summary>
        /// An integer code that identifies the role of a server sending the Registration Status event.
        /// </summary>
        public abstract ServerRole RegistrationCode {  get; set; }

        /// <summary>
        /// Describes how T-Server operation will proceed during a hardware failure. See Enumeration RouteType
        /// </summary>
        public abstract RouteType RouteType {  get; set; }

        /// <summary>
        /// The server's role that sends the registration message. See EnumerationServerRole
        /// </summary>
        public abstract ServerRole ServerRole {  get; set; }

        /// <summary>
        /// The T-Server's software version.
        /// </summary>
        public abstract string ServerVersion {  get; set; }

        /// <summary>
        /// T-Server's capabilities
        /// </summary>
        public abstract string ServerXCapabilities {  get; set; }

        /// <summary>
        /// T-Library's session identifier. This attribute is obsolete and might be removed from future T-Server releases.
        /// </summary>
        public abstract int SessionID {  get; set; }

        /// <summary>
        /// Specifies the destination DN that was dialed.
        /// </summary>
        public abstract string ThirdPartyDN {  get; set; }

        /// <summary>
        /// Specifies the type of DN associated with the ThirdPartyDN field. See Enumeration DNRole
        /// </summary>
        public abstract DNRole ThirdPartyDNRole {  get; set; }

        /// <summary>
        /// Specifies the queue on the destination DN that was dialed.
        /// </summary>
        public abstract string ThirdPartyQueue {  get; set; }

        /// <summary>
        /// Specifies the trunk on the destination DN that was dialed.
        /// </summary>
        public abstract int ThirdPartyTrunk {  get; set; }

        /// <summary>
        /// Specifies the local agent's DN.
        /// </summary>
        public abstract string ThisDN {  get; set; }

        /// <summary>
        /// Specifies the type of DN to which this event applies. See Enumeration DNRole
        /// </summary>
        public abstract DNRole ThisDNRole {  get; set; }

        /// <summary>
        /// Specifies the queue on the local device.
        /// </summary>
        public abstract string ThisQueue {  get; set; }

        /// <summary>
        /// Specifies the trunk on the local device.
        /// </summary>
        public abstract int ThisTrunk {  get; set; }

        /// <summary>
        /// Specifies the time, in seconds, that the switch waits before aborting an operation, if the operation does not complete in that time period.
        /// </summary>
        public abstract int Timeout {  get; set; }

        /// <summary>
        /// The connection ID of the transferred connection. See the ConnID description in Chapter 2
        /// </summary>
        public abstract ConnectionId TransferConnID {  get; set; }

        /// <summary>
        /// Contains network-provided additional call data. This attribute is deprecated and is maintained only for backward compatibility. Always use NetworkCallID instead.
        /// </summary>
        public abstract int TransferredNetworkCallID {  get; set; }

        /// <summary>
        /// Network-provided additional call data. This attribute is deprecated and maintained only for backward compatibility. Always use NetworkNodeID instead.
        /// </summary>
        public abstract int TransferredNetworkNodeID {  get; set; }

        /// <summary>
        /// Specifies the parameters of the treatment applied to the call.
        /// </summary>
        public abstract KeyValueCollection TreatmentParameters {  get; set; }

        /// <summary>
        /// Specifies the treatment applied to the call in the All-Codes field. See Enumeration TreatmentType
        /// </summary>
        public abstract TreatmentType TreatmentType {  get; set; }

        /// <summary>
        /// Specifies any user data attached to the call.
        /// </summary>
        public abstract KeyValueCollection UserData {  get; set; }

        /// <summary>
        /// Numeric identifier assigned to send-, receive-, and notify-strings during configuration.
        /// </summary>
        public abstract int UserEvent {  get; set; }

        /// <summary>
        /// Random number applied to the call upon distribution.
        /// </summary>
        public abstract int XReferenceID {  get; set; }

        /// <summary>
        /// Application-generated Contact Attribute, representing interaction identifier. Formatted string, 32 characters.
        /// </summary>
        public abstract string CallUuid {  get; set; }

        /// <summary>
        /// Indicates that the call identifier is changed. If this value equals to the Call UUID value, the identifier is unchanged.
        /// </summary>
        public abstract string NewCallUuid {  get; set; }

        /// <summary>
        /// The "Original CallUUID", which is the CallUUID of the call before this dial event. Usually, used with "New CallUUID" field, it tells the CallUUID change.
        /// </summary>
        public abstract string OriginalCallUuid {  get; set; }

        /// <summary>
        /// Individual id of party in conference (eServices-specific).
        /// </summary>
        public abstract string PartyUuid {  get; set; }

        /// <summary>
        /// The "Ref CallUUID", which is the CallUUID of the other call to the dialed place in this split event. By this field, requesting Agent Desktop application can track Consult call relationship.
        /// </summary>
        public abstract string RefCallUuid {  get; set; }

        /// <summary>
        /// The reliability of the response
        /// </summary>
        public abstract Reliability Reliability {  get; set; }

        /// <summary>
        /// Specifies the time when the event was generated. Measured in the milliseconds since January 1, 1970, at midnight Coordinated Universal Time (UTC), according Server time.
        /// </summary>
        public abstract long ServerStartTime {  get; set; }

        /// <summary>
        /// Specifies a local number that is generated by T-Server for every event. The numbering sequence for events of each event type  starts with 1, and can be found in the GEED MessageId field. This mechanism is useful for tracking positions of externally stored events.
        /// </summary>
        public abstract long EventSequenceNumber {  get; set; }

        /// <summary>
        /// Type of media. See Enumeration MediaType
        /// </summary>
        public abstract MediaType MediaType {  get; set; }

        /// <summary>
        /// Local representation of the actual call type (not the initial type). Usually, the event generator is not aware of the initial call type. See Enumeration CallType.
        /// </summary>
        public abstract CallType LocalCallType {  get; set; }

        /// <summary>
        /// Propagated representation of the actual call type (not the initial type) that reports the initial call type of the actual call type.
        /// </summary>
        public abstract CallType PropagatedCallType {  get; set; }

        /// <summary>
        /// This attribute identifies the subscription ID being pushed out to client applications. It originates from Agent Group subscription ID from T-Server. For more information, refer to the User's guide.
        /// </summary>
        public abstract string SubscriptionID {  get; set; }

        /// <summary>
        /// List of distination and transfer type for events which Out-Bound case.
        /// </summary>
        public abstract CallHistoryInfo CallHistory {  get; set; }

        /// <summary>
        /// Specifies the time at which the switch reports the event.(Device time).
        /// </summary>
        public abstract TimeStamp Time {  get; set; }

        /// <summary>
        /// Universal fields accessor by index.
        /// </summary>
        /// <param name="name">Field name</param>
        public abstract object this[string name]          { get; set;}

        /// <summary>
        /// Check if the field is present in message.
        /// </summary>
        /// <param name="name">Field name</param>
        public abstract bool Contains(string name);
 
        /// <summary>
        /// Convert fields as a string.
        /// </summary>
        /// <returns>String representation of the all fields.</returns>
        public abstract string ToString(bool hide, bool truncate); 

        /// <summary>
        /// This constant is the name reported through Name for every CommonProperties instance,
        /// including when it is used as a TServerEvent.
        /// </summary>
        public const string MessageName = "CommonProperties";        
        /// <summary>
        /// Name is non-virtual, so every subclass reports "CommonProperties".
        /// </summary>
        public string Name { get { return MessageName; } }  

        /// <summary>
        /// The default string form always passes true for both hide and truncate.
        /// </summary>
        public override string ToString () { return ToString(true, true); }
        }


}
