using System;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <remarks>
	/// ATTRIBUTES
	/// BEHAVIOR
	/// CORRELATION
	/// ------------------------------------------------------------
	///  Field name           |  attributes     |  behavior | corr |
	/// ------------------------------------------------------------
	///  AccessNumber         |  optional       |
	///  AddressInfoStatus    |  optional       |
	///  AddressInfoType      |  optional       |
	///  AddressType          |  mandatory      |
	///  AgentID              |  optional       |
	///  AgentWorkMode        |  optional       |
	///  ANI                  |  optional       |
	///  ApplicationName      |  mandatory      |
	///  CallID               |  optional       |
	///  CallInfoType         |  optional       |
	///  CallState            |  optional       |
	///  CallType             |  mandatory      |
	///  Capabilities         |  mandatory      |
	///  Cause                |  optional       |
	///  ClientID             |  optional       |
	///  CollectedDigits      |  optional       |
	///  ConnID               |  mandatory      |
	///  CustomerID           |  optional       |
	///  DNIS                 |  optional       |
	///  ErrorCode            |  mandatory      |
	///  ErrorMessage         |  optional       |
	///  Extensions           |  optional       |
	///  FileHandle           |  optional       |
	///  FirstTransferConnID  |  optional       |
	///  ForwardMode          |  mandatory      |
	///  HomeLocation         |  optional       |
	///  LastCollectedDigit   |  optional       |
	///  LastTransferConnID   |  optional       |
	///  Location             |  optional       |
	///  LocationInfoType     |  optional       |
	///  MakeCallType         |  mandatory      |
	///  MonitorNextCallType  |  optional       |
	/// X NetworkCallID       |  optional       |  imd |
	/// X NetworkCallState    |  optional       |  imd |
	///  NetworkDestDN        |  optional       |
	///  NetworkDestState     |  optional       |
	///  NetworkNodeID        |  optional       |
	///  NetworkOrigDN        |  optional       |
	///  NetworkPartyRole     |  mandatory      |
	///  OtherDN              |  optional       |
	///  OtherDNRole          |  mandatory      |
	///  OtherQueue           |  optional       |
	///  OtherTrunk           |  optional       |
	///  Place                |  optional       |
	///  PreviousConnID       |  optional       |
	///  PrivateMsgID         |  optional       |
	///  Reasons              |  optional       |
	/// X RefCallUuid         |  optional       |  imd |
	/// X ReferenceID         |  mandatory      |
	///  RemoteDN             |  optional       |
	///  RegistrationCode     |  optional       |
	///  RouteType            |  mandatory      |
	///  Reliability          |  optional       |
	///  ServerRole           |  optional       |
	///  ServerVersion        |  optional       |
	///  ServerStartTime      |  optional       |
	///  ServerXCapabilities  |  optional       |
	///  SessionID            |  optional       |
	///  ThirdPartyDN         |  optional       |
	///  ThirdPartyDNRole     |  mandatory      |
	///  ThirdPartyQueue      |  optional       |
	///  ThirdPartyTrunk      |  optional       |
	///  ThisDN               |  optional       |
	///  ThisDNRole           |  mandatory      |
	///  ThisQueue            |  optional       |
	///  ThisTrunk            |  optional       |
	///  Timeout              |  optional       |
	///  TransferConnID       |  optional       |
	///  TransferredNetworkCallID |  optional       |
	///  TransferredNetworkNodeID |  optional       |
	///  TreatmentParameters  |  optional       |
	///  TreatmentType        |  optional       |
	///  UserData             |  optional       |
	///  UserEvent            |  optional       |
	///  XReferenceID         |  optional       |
	/// X CallUuid            |  optional       |  imd |
	/// X NewCallUuid         |  optional       |  imd |
	/// X OriginalCallUuid    |  optional       |  imd |
	/// X PartyUuid           |  optional       |  imd |
	///  MediaType            |  optional       |
	///  LocalCallType        |  optional       |
	///  PropagatedCallType   |  optional       |
	///  SubscriptionID       |  optional       |
	///  CallHistory          |  optional       |
	///  EventSequenceNumber  |  mandatory      |
	/// ------------------------------------------------------------
	/// DATA TYPES: short, int, long, short[], int[], long[], string, string[], KeyValueCollection, KeyValueList
	/// </remarks>
	[Serializable]
	abstract public class EventMuteOn : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// EventMuteOn and EventMuteOff differ only in MessageName, MessageId and the data class
		/// their factories return. A change to one should be repeated in the other so the two
		/// events stay in step. The class is abstract and its constructor is internal, so code
		/// outside this assembly gets instances only through the Create overloads.
		/// </summary>
		public const string MessageName = "EventMuteOn" ;
		/// <summary>
		/// Id always returns this constant, whatever the instance holds. EventMuteOff uses 146; if
		/// the two were made equal, Id could no longer tell a mute from an unmute.
		/// </summary>
		public const int    MessageId   = 145 ;
		/// <summary>
		/// Nothing in this class assigns end_point, so Endpoint returns null until a derived class
		/// sets it. It is an instance field of a [Serializable] type, so runtime serialization
		/// includes it unless a derived class marks otherwise.
		/// </summary>
		protected Endpoint  end_point;
		/// <summary>
		/// Only the constructor writes protId, and it writes 0. ProtocolId reports whatever a
		/// derived class leaves here.
		/// </summary>
		protected int protId;
		/// <summary>
		/// These declarations do not enforce the mandatory and optional split in the table above.
		/// Any checking or defaulting belongs to the concrete data class.
		/// </summary>
		public abstract string AccessNumber { get; set; }
		public abstract int AddressInfoStatus { get; set; }
		public abstract AddressInfoType AddressInfoType { get; set; }
		public abstract AddressType AddressType { get; set; }
		public abstract string AgentID { get; set; }
		public abstract AgentWorkMode AgentWorkMode { get; set; }
		public abstract string ANI { get; set; }
		public abstract string ApplicationName { get; set; }
		public abstract int CallID { get; set; }
		public abstract CallInfoType CallInfoType { get; set; }
		public abstract int CallState { get; set; }
		public abstract CallType CallType { get; set; }
		public abstract EventMask Capabilities { get; set; }
		public abstract Cause Cause { get; set; }
		public abstract int ClientID { get; set; }
		public abstract string CollectedDigits { get; set; }
		public abstract ConnectionId ConnID { get; set; }
		public abstract string CustomerID { get; set; }
		public abstract string DNIS { get; set; }
		public abstract int ErrorCode { get; set; }
		public abstract string ErrorMessage { get; set; }
		public abstract KeyValueCollection Extensions { get; set; }
		public abstract int FileHandle { get; set; }
		public abstract ConnectionId FirstTransferConnID { get; set; }
		public abstract ForwardMode ForwardMode { get; set; }
		public abstract string HomeLocation { get; set; }
		public abstract int LastCollectedDigit { get; set; }
		public abstract ConnectionId LastTransferConnID { get; set; }
		public abstract string Location { get; set; }
		public abstract LocationInfoType LocationInfoType { get; set; }
		public abstract MakeCallType MakeCallType { get; set; }
		public abstract MonitorNextCallType MonitorNextCallType { get; set; }
		/// <summary>
		/// NetworkCallID is a long, while TransferredNetworkCallID further down is an int. Copying
		/// a value from the first into the second needs an explicit narrowing cast.
		/// </summary>
		public abstract long NetworkCallID { get; set; }
		public abstract NetworkCallState NetworkCallState { get; set; }
		public abstract string NetworkDestDN { get; set; }
		public abstract NetworkDestState NetworkDestState { get; set; }
		public abstract int NetworkNodeID { get; set; }
		public abstract string NetworkOrigDN { get; set; }
		public abstract NetworkPartyRole NetworkPartyRole { get; set; }
		public abstract string OtherDN { get; set; }
		public abstract DNRole OtherDNRole { get; set; }
		public abstract string OtherQueue { get; set; }
		public abstract int OtherTrunk { get; set; }
		public abstract string Place { get; set; }
		public abstract ConnectionId PreviousConnID { get; set; }
		public abstract int PrivateMsgID { get; set; }
		public abstract KeyValueCollection Reasons { get; set; }
		public abstract string RemoteDN { get; set; }
		public abstract int ReferenceID { get; set; }
		public abstract ServerRole RegistrationCode { get; set; }
		public abstract RouteType RouteType { get; set; }
		public abstract ServerRole ServerRole { get; set; }
		public abstract string ServerVersion { get; set; }
		public abstract string ServerXCapabilities { get; set; }
		public abstract int SessionID { get; set; }
		public abstract string ThirdPartyDN { get; set; }
		public abstract DNRole ThirdPartyDNRole { get; set; }
		public abstract string ThirdPartyQueue { get; set; }
		public abstract int ThirdPartyTrunk { get; set; }
		public abstract string ThisDN { get; set; }
		public abstract DNRole ThisDNRole { get; set; }
		public abstract string ThisQueue { get; set; }
		public abstract int ThisTrunk { get; set; }
		public abstract int Timeout { get; set; }
		public abstract ConnectionId TransferConnID { get; set; }
		public abstract int TransferredNetworkCallID { get; set; }
		public abstract int TransferredNetworkNodeID { get; set; }
		public abstract KeyValueCollection TreatmentParameters { get; set; }
		public abstract TreatmentType TreatmentType { get; set; }
		public abstract KeyValueCollection UserData { get; set; }
		public abstract int UserEvent { get; set; }
		public abstract int XReferenceID { get; set; }
		public abstract string CallUuid { get; set; }
		public abstract string NewCallUuid { get; set; }
		public abstract string OriginalCallUuid { get; set; }
		public abstract string PartyUuid { get; set; }
		public abstract string RefCallUuid { get; set; }
		public abstract Reliability Reliability { get; set; }
		public abstract long ServerStartTime { get; set; }
		public abstract long EventSequenceNumber { get; set; }
		public abstract MediaType MediaType { get; set; }
		public abstract CallType LocalCallType { get; set; }
		public abstract CallType PropagatedCallType { get; set; }
		public abstract string SubscriptionID { get; set; }
		public abstract CallHistoryInfo CallHistory { get; set; }
		/// <summary>
		/// Time is not in the field table. It is filled from the time argument of the Create
		/// overloads that take one.
		/// </summary>
		public abstract TimeStamp Time { get; set; }
		/// <summary>
		/// Name always returns MessageName, so every instance reports the same name regardless of
		/// its field values.
		/// </summary>
		public string Name
		{
			get { return MessageName ; }
		} 
		public int Id
		{
			get { return MessageId ; }
		}
		/// <summary>
		/// Reads and writes a field by name. Which names are accepted, and what happens for an
		/// unknown one, is up to the concrete class. Contains lets a caller test a name first.
		/// </summary>
		public abstract object this [ string name] { get; set; }
		public abstract bool Contains( string name);
		public override string ToString()
		{
			// The parameterless form always passes true for both hide and truncate. A caller that
			// wants the other output must call the two-argument overload directly.
			return ToString(true, true);
		}
		public abstract string ToString(Boolean hide, Boolean truncate);

		/// <summary>
		/// Virtual, so a derived class may return something other than end_point.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get {
				return end_point;
			}
		}

		/// <summary>
		/// The field initializer runs for every new instance, before the constructor body. Each
		/// instance takes whatever TServerProtocolFactory.protocolDescription holds at that moment.
		/// Reassigning the factory's field later does not change instances already built, and if it
		/// is null at construction this property returns null.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		public ProtocolDescription ProtocolDescription
		{ 
			get { 
	    		    return protocolDescr; 
    		        } 		        
		}
		/// <summary>
		/// Reports protId, which this class sets to 0 at construction.
		/// </summary>
		public int ProtocolId
		{
			get {
			    return protId;
			}
		}

		/// <summary>
		/// Being internal, this constructor can only be reached by derived types that can see
		/// internal members, such as EventMuteOnData. Setting protId to 0 repeats the int default,
		/// so ProtocolId starts at 0.
		/// </summary>
		internal EventMuteOn()
		{protId = 0;}

		/// <summary>
		/// Creates a new instance of EventMuteOn class.
		/// </summary>
		/// <param name="accessNumber">Optional parameter</param>
		/// <param name="addressInfoStatus">Optional parameter</param>
		/// <param name="addressInfoType">Optional parameter</param>
		/// <param name="addressType">Mandatory parameter</param>
		/// <param name="agentID">Optional parameter</param>
		/// <param name="agentWorkMode">Optional parameter</param>
		/// <param name="aNI">Optional parameter</param>
		/// <param name="applicationName">Mandatory parameter</param>
		/// <param name="callID">Optional parameter</param>
		/// <param name="callInfoType">Optional parameter</param>
		/// <param name="callState">Optional parameter</param>
		/// <param name="callType">Mandatory parameter</param>
		/// <param name="capabilities">Mandatory parameter</param>
		/// <param name="cause">Optional parameter</param>
		/// <param name="clientID">Optional parameter</param>
		/// <param name="collectedDigits">Optional parameter</param>
		/// <param name="connID">Mandatory parameter</param>
		/// <param name="customerID">Optional parameter</param>
		/// <param name="dNIS">Optional parameter</param>
		/// <param name="errorCode">Mandatory parameter</param>
		/// <param name="errorMessage">Optional parameter</param>
		/// <param name="extensions">Optional parameter</param>
		/// <param name="fileHandle">Optional parameter</param>
		/// <param name="firstTransferConnID">Optional parameter</param>
		/// <param name="forwardMode">Mandatory parameter</param>
		/// <param name="homeLocation">Optional parameter</param>
		/// <param name="lastCollectedDigit">Optional parameter</param>
		/// <param name="lastTransferConnID">Optional parameter</param>
		/// <param name="location">Optional parameter</param>
		/// <param name="locationInfoType">Optional parameter</param>
		/// <param name="makeCallType">Mandatory parameter</param>
		/// <param name="monitorNextCallType">Optional parameter</param>
		/// <param name="networkCallID">Optional parameter</param>
		/// <param name="networkCallState">Optional parameter</param>
		/// <param name="networkDestDN">Optional parameter</param>
		/// <param name="networkDestState">Optional parameter</param>
		/// <param name="networkNodeID">Optional parameter</param>
		/// <param name="networkOrigDN">Optional parameter</param>
		/// <param name="networkPartyRole">Mandatory parameter</param>
		/// <param name="otherDN">Optional parameter</param>
		/// <param name="otherDNRole">Mandatory parameter</param>
		/// <param name="otherQueue">Optional parameter</param>
		/// <param name="otherTrunk">Optional parameter</param>
		/// <param name="place">Optional parameter</param>
		/// <param name="previousConnID">Optional parameter</param>
		/// <param name="privateMsgID">Optional parameter</param>
		/// <param name="reasons">Optional parameter</param>
		/// <param name="remoteDN">Optional parameter</param>
		/// <param name="registrationCode">Optional parameter</param>
		/// <param name="routeType">Mandatory parameter</param>
		/// <param name="serverRole">Optional parameter</param>
		/// <param name="serverVersion">Optional parameter</param>
		/// <param name="serverXCapabilities">Optional parameter</param>
		/// <param name="sessionID">Optional parameter</param>
		/// <param name="thirdPartyDN">Optional parameter</param>
		/// <param name="thirdPartyDNRole">Mandatory parameter</param>
		/// <param name="thirdPartyQueue">Optional parameter</param>
		/// <param name="thirdPartyTrunk">Optional parameter</param>
		/// <param name="thisDN">Optional parameter</param>
		/// <param name="thisDNRole">Mandatory parameter</param>
		/// <param name="thisQueue">Optional parameter</param>
		/// <param name="thisTrunk">Optional parameter</param>
		/// <param name="timeout">Optional parameter</param>
		/// <param name="transferConnID">Optional parameter</param>
		/// <param name="transferredNetworkCallID">Optional parameter</param>
		/// <param name="transferredNetworkNodeID">Optional parameter</param>
		/// <param name="treatmentParameters">Optional parameter</param>
		/// <param name="treatmentType">Optional parameter</param>
		/// <param name="userData">Optional parameter</param>
		/// <param name="userEvent">Optional parameter</param>
		/// <param name="xReferenceID">Optional parameter</param>
		/// <param name="callUuid">Optional parameter</param>
		/// <param name="newCallUuid">Optional parameter</param>
		/// <param name="originalCallUuid">Optional parameter</param>
		/// <param name="partyUuid">Optional parameter</param>
		/// <param name="refCallUuid">Optional parameter</param>
		/// <param name="reliability">Optional parameter</param>
		/// <param name="serverStartTime">Optional parameter</param>
		/// <param name="eventSequenceNumber">Mandatory parameter</param>
		/// <param name="mediaType">Optional parameter</param>
		/// <param name="localCallType">Optional parameter</param>
		/// <param name="propagatedCallType">Optional parameter</param>
		/// <param name="subscriptionID">Optional parameter</param>
		/// <param name="callHistory">Optional parameter</param>
		/// <param name="time">Timestamp when it is serialized in AbstractMessageBody. Optional parameter</param>
		/// <returns></returns>
		public static EventMuteOn Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// The arguments must line up position for position with the EventMuteOnData
			// constructor. Many neighbours share a type: callID and callState are ints,
			// registrationCode and serverRole are both ServerRole, callType, localCallType and
			// propagatedCallType are all CallType, and the uuid arguments are all strings. A swap
			// among them still compiles and silently moves values between fields. The return type
			// is the abstract class, so callers never depend on EventMuteOnData directly.
			return new EventMuteOnData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time) ;
		}

		/// <summary>
		/// Creates a new empty instance of EventMuteOn class
		/// </summary>
		/// <returns></returns>
		public static EventMuteOn Create()
		{
			// Returns a data instance with no arguments, so every field starts from whatever
			// EventMuteOnData chooses by default.
			return new EventMuteOnData() ;
		}

		/// <summary>
		/// Creates a new instance of EventMuteOn class. All mandatory parameters
		/// are initialized. Optional parameters are set to null or empty values.
		/// </summary>
		/// <param name="time">Timestamp when message serialized</param>
		/// <returns></returns>
		public static EventMuteOn Create( TimeStamp time)
		{
			// Only the timestamp is supplied here. Every other field comes from the
			// EventMuteOnData constructor that takes a TimeStamp.
			return new EventMuteOnData(time) ;
		}
	} // class EventMuteOn

	/// <remarks>
	/// ATTRIBUTES
	/// BEHAVIOR
	/// CORRELATION
	/// ------------------------------------------------------------
	///  Field name           |  attributes     |  behavior | corr |
	/// ------------------------------------------------------------
	///  AccessNumber         |  optional       |
	///  AddressInfoStatus    |  optional       |
	///  AddressInfoType      |  optional       |
	///  AddressType          |  mandatory      |
	///  AgentID              |  optional       |
	///  AgentWorkMode        |  optional       |
	///  ANI                  |  optional       |
	///  ApplicationName      |  mandatory      |
	///  CallID               |  optional       |
	///  CallInfoType         |  optional       |
	///  CallState            |  optional       |
	///  CallType             |  mandatory      |
	///  Capabilities         |  mandatory      |
	///  Cause                |  optional       |
	///  ClientID             |  optional       |
	///  CollectedDigits      |  optional       |
	///  ConnID               |  mandatory      |
	///  CustomerID           |  optional       |
	///  DNIS                 |  optional       |
	///  ErrorCode            |  mandatory      |
	///  ErrorMessage         |  optional       |
	///  Extensions           |  optional       |
	///  FileHandle           |  optional       |
	///  FirstTransferConnID  |  optional       |
	///  ForwardMode          |  mandatory      |
	///  HomeLocation         |  optional       |
	///  LastCollectedDigit   |  optional       |
	///  LastTransferConnID   |  optional       |
	///  Location             |  optional       |
	///  LocationInfoType     |  optional       |
	///  MakeCallType         |  mandatory      |
	///  MonitorNextCallType  |  optional       |
	/// X NetworkCallID       |  optional       |  imd |
	/// X NetworkCallState    |  optional       |  imd |
	///  NetworkDestDN        |  optional       |
	///  NetworkDestState     |  optional       |
	///  NetworkNodeID        |  optional       |
	///  NetworkOrigDN        |  optional       |
	///  NetworkPartyRole     |  mandatory      |
	///  OtherDN              |  optional       |
	///  OtherDNRole          |  mandatory      |
	///  OtherQueue           |  optional       |
	///  OtherTrunk           |  optional       |
	///  Place                |  optional       |
	///  PreviousConnID       |  optional       |
	///  PrivateMsgID         |  optional       |
	///  Reasons              |  optional       |
	/// X RefCallUuid         |  optional       |  imd |
	/// X ReferenceID         |  mandatory      |
	///  RemoteDN             |  optional       |
	///  RegistrationCode     |  optional       |
	///  RouteType            |  mandatory      |
	///  Reliability          |  optional       |
	///  ServerRole           |  optional       |
	///  ServerVersion        |  optional       |
	///  ServerStartTime      |  optional       |
	///  ServerXCapabilities  |  optional       |
	///  SessionID            |  optional       |
	///  ThirdPartyDN         |  optional       |
	///  ThirdPartyDNRole     |  mandatory      |
	///  ThirdPartyQueue      |  optional       |
	///  ThirdPartyTrunk      |  optional       |
	///  ThisDN               |  optional       |
	///  ThisDNRole           |  mandatory      |
	///  ThisQueue            |  optional       |
	///  ThisTrunk            |  optional       |
	///  Timeout              |  optional       |
	///  TransferConnID       |  optional       |
	///  TransferredNetworkCallID |  optional       |
	///  TransferredNetworkNodeID |  optional       |
	///  TreatmentParameters  |  optional       |
	///  TreatmentType        |  optional       |
	///  UserData             |  optional       |
	///  UserEvent            |  optional       |
	///  XReferenceID         |  optional       |
	/// X CallUuid            |  optional       |  imd |
	/// X NewCallUuid         |  optional       |  imd |
	/// X OriginalCallUuid    |  optional       |  imd |
	/// X PartyUuid           |  optional       |  imd |
	///  MediaType            |  optional       |
	///  LocalCallType        |  optional       |
	///  PropagatedCallType   |  optional       |
	///  SubscriptionID       |  optional       |
	///  CallHistory          |  optional       |
	///  EventSequenceNumber  |  mandatory      |
	/// ------------------------------------------------------------
	/// DATA TYPES: short, int, long, short[], int[], long[], string, string[], KeyValueCollection, KeyValueList
	/// </remarks>
	[Serializable]
	abstract public class EventMuteOff : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		/// <summary>
		/// This mirrors EventMuteOn except for this name, the id below and the EventMuteOffData
		/// factories. Keep edits to either class matched in the other. Instances come only from the
		/// Create overloads, because the class is abstract and its constructor is internal.
		/// </summary>
		public const string MessageName = "EventMuteOff" ;
		/// <summary>
		/// Id always returns this constant. It differs from EventMuteOn's 145, which is what lets
		/// Id separate an unmute from a mute.
		/// </summary>
		public const int    MessageId   = 146 ;
		/// <summary>
		/// Never assigned in this class, so Endpoint returns null unless a derived class sets it.
		/// As an instance field of a [Serializable] type, it takes part in runtime serialization.
		/// </summary>
		protected Endpoint  end_point;
		/// <summary>
		/// Written only by the constructor, which sets it to 0. ProtocolId returns it unchanged.
		/// </summary>
		protected int protId;
		/// <summary>
		/// The abstract declarations do not check which fields the table marks mandatory. Such
		/// checks, if any, live in EventMuteOffData.
		/// </summary>
		public abstract string AccessNumber { get; set; }
		public abstract int AddressInfoStatus { get; set; }
		public abstract AddressInfoType AddressInfoType { get; set; }
		public abstract AddressType AddressType { get; set; }
		public abstract string AgentID { get; set; }
		public abstract AgentWorkMode AgentWorkMode { get; set; }
		public abstract string ANI { get; set; }
		public abstract string ApplicationName { get; set; }
		public abstract int CallID { get; set; }
		public abstract CallInfoType CallInfoType { get; set; }
		public abstract int CallState { get; set; }
		public abstract CallType CallType { get; set; }
		public abstract EventMask Capabilities { get; set; }
		public abstract Cause Cause { get; set; }
		public abstract int ClientID { get; set; }
		public abstract string CollectedDigits { get; set; }
		public abstract ConnectionId ConnID { get; set; }
		public abstract string CustomerID { get; set; }
		public abstract string DNIS { get; set; }
		public abstract int ErrorCode { get; set; }
		public abstract string ErrorMessage { get; set; }
		public abstract KeyValueCollection Extensions { get; set; }
		public abstract int FileHandle { get; set; }
		public abstract ConnectionId FirstTransferConnID { get; set; }
		public abstract ForwardMode ForwardMode { get; set; }
		public abstract string HomeLocation { get; set; }
		public abstract int LastCollectedDigit { get; set; }
		public abstract ConnectionId LastTransferConnID { get; set; }
		public abstract string Location { get; set; }
		public abstract LocationInfoType LocationInfoType { get; set; }
		public abstract MakeCallType MakeCallType { get; set; }
		public abstract MonitorNextCallType MonitorNextCallType { get; set; }
		/// <summary>
		/// A long, unlike TransferredNetworkCallID, which is an int. Moving a value between the two
		/// needs an explicit cast.
		/// </summary>
		public abstract long NetworkCallID { get; set; }
		public abstract NetworkCallState NetworkCallState { get; set; }
		public abstract string NetworkDestDN { get; set; }
		public abstract NetworkDestState NetworkDestState { get; set; }
		public abstract int NetworkNodeID { get; set; }
		public abstract string NetworkOrigDN { get; set; }
		public abstract NetworkPartyRole NetworkPartyRole { get; set; }
		public abstract string OtherDN { get; set; }
		public abstract DNRole OtherDNRole { get; set; }
		public abstract string OtherQueue { get; set; }
		public abstract int OtherTrunk { get; set; }
		public abstract string Place { get; set; }
		public abstract ConnectionId PreviousConnID { get; set; }
		public abstract int PrivateMsgID { get; set; }
		public abstract KeyValueCollection Reasons { get; set; }
		public abstract string RemoteDN { get; set; }
		public abstract int ReferenceID { get; set; }
		public abstract ServerRole RegistrationCode { get; set; }
		public abstract RouteType RouteType { get; set; }
		public abstract ServerRole ServerRole { get; set; }
		public abstract string ServerVersion { get; set; }
		public abstract string ServerXCapabilities { get; set; }
		public abstract int SessionID { get; set; }
		public abstract string ThirdPartyDN { get; set; }
		public abstract DNRole ThirdPartyDNRole { get; set; }
		public abstract string ThirdPartyQueue { get; set; }
		public abstract int ThirdPartyTrunk { get; set; }
		public abstract string ThisDN { get; set; }
		public abstract DNRole ThisDNRole { get; set; }
		public abstract string ThisQueue { get; set; }
		public abstract int ThisTrunk { get; set; }
		public abstract int Timeout { get; set; }
		public abstract ConnectionId TransferConnID { get; set; }
		public abstract int TransferredNetworkCallID { get; set; }
		public abstract int TransferredNetworkNodeID { get; set; }
		public abstract KeyValueCollection TreatmentParameters { get; set; }
		public abstract TreatmentType TreatmentType { get; set; }
		public abstract KeyValueCollection UserData { get; set; }
		public abstract int UserEvent { get; set; }
		public abstract int XReferenceID { get; set; }
		public abstract string CallUuid { get; set; }
		public abstract string NewCallUuid { get; set; }
		public abstract string OriginalCallUuid { get; set; }
		public abstract string PartyUuid { get; set; }
		public abstract string RefCallUuid { get; set; }
		public abstract Reliability Reliability { get; set; }
		public abstract long ServerStartTime { get; set; }
		public abstract long EventSequenceNumber { get; set; }
		public abstract MediaType MediaType { get; set; }
		public abstract CallType LocalCallType { get; set; }
		public abstract CallType PropagatedCallType { get; set; }
		public abstract string SubscriptionID { get; set; }
		public abstract CallHistoryInfo CallHistory { get; set; }
		/// <summary>
		/// Time does not appear in the field table. The Create overloads that accept a time
		/// argument set it.
		/// </summary>
		public abstract TimeStamp Time { get; set; }
		/// <summary>
		/// Constant for every instance, independent of field contents.
		/// </summary>
		public string Name
		{
			get { return MessageName ; }
		} 
		public int Id
		{
			get { return MessageId ; }
		}
		/// <summary>
		/// Named access to fields. The accepted names and the behaviour for an unknown name are set
		/// by the concrete class, and Contains checks for a name before use.
		/// </summary>
		public abstract object this [ string name] { get; set; }
		public abstract bool Contains( string name);
		public override string ToString()
		{
			// Always passes true for both hide and truncate. Use the two-argument overload for any
			// other combination.
			return ToString(true, true);
		}
		public abstract string ToString(Boolean hide, Boolean truncate);

		/// <summary>
		/// Virtual, so a derived class may override what is returned.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get {
				return end_point;
			}
		}

		/// <summary>
		/// Evaluated once per instance, before the constructor body runs. Later reassignment of
		/// TServerProtocolFactory.protocolDescription does not reach instances already created, and
		/// a null there at construction time makes ProtocolDescription return null.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		public ProtocolDescription ProtocolDescription
		{ 
			get { 
	    		    return protocolDescr; 
    		        } 		        
		}
		/// <summary>
		/// Returns protId, which starts at 0 from the constructor.
		/// </summary>
		public int ProtocolId
		{
			get {
			    return protId;
			}
		}

		/// <summary>
		/// Internal, so only derived types with access to internal members, such as
		/// EventMuteOffData, can call it. The explicit 0 matches the int default.
		/// </summary>
		internal EventMuteOff()
		{protId = 0;}

		/// <summary>
		/// Creates a new instance of EventMuteOff class.
		/// </summary>
		/// <param name="accessNumber">Optional parameter</param>
		/// <param name="addressInfoStatus">Optional parameter</param>
		/// <param name="addressInfoType">Optional parameter</param>
		/// <param name="addressType">Mandatory parameter</param>
		/// <param name="agentID">Optional parameter</param>
		/// <param name="agentWorkMode">Optional parameter</param>
		/// <param name="aNI">Optional parameter</param>
		/// <param name="applicationName">Mandatory parameter</param>
		/// <param name="callID">Optional parameter</param>
		/// <param name="callInfoType">Optional parameter</param>
		/// <param name="callState">Optional parameter</param>
		/// <param name="callType">Mandatory parameter</param>
		/// <param name="capabilities">Mandatory parameter</param>
		/// <param name="cause">Optional parameter</param>
		/// <param name="clientID">Optional parameter</param>
		/// <param name="collectedDigits">Optional parameter</param>
		/// <param name="connID">Mandatory parameter</param>
		/// <param name="customerID">Optional parameter</param>
		/// <param name="dNIS">Optional parameter</param>
		/// <param name="errorCode">Mandatory parameter</param>
		/// <param name="errorMessage">Optional parameter</param>
		/// <param name="extensions">Optional parameter</param>
		/// <param name="fileHandle">Optional parameter</param>
		/// <param name="firstTransferConnID">Optional parameter</param>
		/// <param name="forwardMode">Mandatory parameter</param>
		/// <param name="homeLocation">Optional parameter</param>
		/// <param name="lastCollectedDigit">Optional parameter</param>
		/// <param name="lastTransferConnID">Optional parameter</param>
		/// <param name="location">Optional parameter</param>
		/// <param name="locationInfoType">Optional parameter</param>
		/// <param name="makeCallType">Mandatory parameter</param>
		/// <param name="monitorNextCallType">Optional parameter</param>
		/// <param name="networkCallID">Optional parameter</param>
		/// <param name="networkCallState">Optional parameter</param>
		/// <param name="networkDestDN">Optional parameter</param>
		/// <param name="networkDestState">Optional parameter</param>
		/// <param name="networkNodeID">Optional parameter</param>
		/// <param name="networkOrigDN">Optional parameter</param>
		/// <param name="networkPartyRole">Mandatory parameter</param>
		/// <param name="otherDN">Optional parameter</param>
		/// <param name="otherDNRole">Mandatory parameter</param>
		/// <param name="otherQueue">Optional parameter</param>
		/// <param name="otherTrunk">Optional parameter</param>
		/// <param name="place">Optional parameter</param>
		/// <param name="previousConnID">Optional parameter</param>
		/// <param name="privateMsgID">Optional parameter</param>
		/// <param name="reasons">Optional parameter</param>
		/// <param name="remoteDN">Optional parameter</param>
		/// <param name="registrationCode">Optional parameter</param>
		/// <param name="routeType">Mandatory parameter</param>
		/// <param name="serverRole">Optional parameter</param>
		/// <param name="serverVersion">Optional parameter</param>
		/// <param name="serverXCapabilities">Optional parameter</param>
		/// <param name="sessionID">Optional parameter</param>
		/// <param name="thirdPartyDN">Optional parameter</param>
		/// <param name="thirdPartyDNRole">Mandatory parameter</param>
		/// <param name="thirdPartyQueue">Optional parameter</param>
		/// <param name="thirdPartyTrunk">Optional parameter</param>
		/// <param name="thisDN">Optional parameter</param>
		/// <param name="thisDNRole">Mandatory parameter</param>
		/// <param name="thisQueue">Optional parameter</param>
		/// <param name="thisTrunk">Optional parameter</param>
		/// <param name="timeout">Optional parameter</param>
		/// <param name="transferConnID">Optional parameter</param>
		/// <param name="transferredNetworkCallID">Optional parameter</param>
		/// <param name="transferredNetworkNodeID">Optional parameter</param>
		/// <param name="treatmentParameters">Optional parameter</param>
		/// <param name="treatmentType">Optional parameter</param>
		/// <param name="userData">Optional parameter</param>
		/// <param name="userEvent">Optional parameter</param>
		/// <param name="xReferenceID">Optional parameter</param>
		/// <param name="callUuid">Optional parameter</param>
		/// <param name="newCallUuid">Optional parameter</param>
		/// <param name="originalCallUuid">Optional parameter</param>
		/// <param name="partyUuid">Optional parameter</param>
		/// <param name="refCallUuid">Optional parameter</param>
		/// <param name="reliability">Optional parameter</param>
		/// <param name="serverStartTime">Optional parameter</param>
		/// <param name="eventSequenceNumber">Mandatory parameter</param>
		/// <param name="mediaType">Optional parameter</param>
		/// <param name="localCallType">Optional parameter</param>
		/// <param name="propagatedCallType">Optional parameter</param>
		/// <param name="subscriptionID">Optional parameter</param>
		/// <param name="callHistory">Optional parameter</param>
		/// <param name="time">Timestamp when it is serialized in AbstractMessageBody. Optional parameter</param>
		/// <returns></returns>
		public static EventMuteOff Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Arguments are passed by position to the EventMuteOffData constructor, so their order
			// must match it exactly. Adjacent ints, strings, ServerRole and CallType arguments can
			// be exchanged without a compile error, and the values would land in the wrong fields.
			return new EventMuteOffData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time) ;
		}

		/// <summary>
		/// Creates a new empty instance of EventMuteOff class
		/// </summary>
		/// <returns></returns>
		public static EventMuteOff Create()
		{
			// Every field takes the default EventMuteOffData gives it.
			return new EventMuteOffData() ;
		}

		/// <summary>
		/// Creates a new instance of EventMuteOff class. All mandatory parameters
		/// are initialized. Optional parameters are set to null or empty values.
		/// </summary>
		/// <param name="time">Timestamp when message serialized</param>
		/// <returns></returns>
		public static EventMuteOff Create( TimeStamp time)
		{
			// Only the timestamp is passed. The remaining fields are left to the EventMuteOffData
			// constructor that takes a TimeStamp.
			return new EventMuteOffData(time) ;
		}
	} // class EventMuteOff
}
