using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Abstract base for the ringing event. It mirrors EventAbandoned member for member and differs
	/// only in name and id, so any change to one class usually has to be made in the other too.
	/// </summary>
	[Serializable()]
	public abstract class EventRinging : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		#region class constants
		/// <summary>
		/// This message name.
		/// </summary>
		public const string MessageName = "EventRinging";
		/// <summary>
		/// This message id.
		/// </summary>
		public const int MessageId = 60;
		#endregion
		/// <summary>
		/// Gets message name.
		/// </summary>
		/// <value>Message EventRinging</value>
		public string Name
		{
			// Always returns "EventRinging". Code that identifies this event by its name relies on
			// that exact string.
			get { return MessageName; }
		}

		/// <summary>
		/// Gets message Id.
		/// </summary>
		/// <value>Message ID is 60</value>
		public int Id
		{
			// Always returns 60, one more than EventAbandoned's 59. The id must stay unique among
			// the protocol's events.
			get { return MessageId; }
		}

		/// <summary>
		/// Not assigned in this class. Until a derived class sets it, Endpoint returns null.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Not assigned in this class. Until a derived class sets it, ProtocolId returns zero.
		/// </summary>
		protected int protId;
		/// <summary>
		/// Gets or sets the AccessNumber attribute value.
		/// </summary>
		public abstract string AccessNumber { get; set; }

		/// <summary>
		/// Gets or sets the AddressInfoStatus attribute value.
		/// </summary>
		public abstract int AddressInfoStatus { get; set; }

		/// <summary>
		/// Gets or sets the AddressInfoType attribute value.
		/// </summary>
		public abstract AddressInfoType AddressInfoType { get; set; }

		/// <summary>
		/// Gets or sets the AddressType attribute value.
		/// </summary>
		public abstract AddressType AddressType { get; set; }

		/// <summary>
		/// Gets or sets the AgentID attribute value.
		/// </summary>
		public abstract string AgentID { get; set; }

		/// <summary>
		/// Gets or sets the AgentWorkMode attribute value.
		/// </summary>
		public abstract AgentWorkMode AgentWorkMode { get; set; }

		/// <summary>
		/// Gets or sets the ANI attribute value.
		/// </summary>
		public abstract string ANI { get; set; }

		/// <summary>
		/// Gets or sets the ApplicationName attribute value.
		/// </summary>
		public abstract string ApplicationName { get; set; }

		/// <summary>
		/// Gets or sets the CallID attribute value.
		/// </summary>
		public abstract int CallID { get; set; }

		/// <summary>
		/// Gets or sets the CallInfoType attribute value.
		/// </summary>
		public abstract CallInfoType CallInfoType { get; set; }

		/// <summary>
		/// Gets or sets the CallState attribute value.
		/// </summary>
		public abstract int CallState { get; set; }

		/// <summary>
		/// Gets or sets the CallType attribute value.
		/// </summary>
		public abstract CallType CallType { get; set; }

		/// <summary>
		/// Gets or sets the Capabilities attribute value.
		/// </summary>
		public abstract EventMask Capabilities { get; set; }

		/// <summary>
		/// Gets or sets the Cause attribute value.
		/// </summary>
		public abstract Cause Cause { get; set; }

		/// <summary>
		/// Gets or sets the ClientID attribute value.
		/// </summary>
		public abstract int ClientID { get; set; }

		/// <summary>
		/// Gets or sets the CollectedDigits attribute value.
		/// </summary>
		public abstract string CollectedDigits { get; set; }

		/// <summary>
		/// Gets or sets the ConnID attribute value.
		/// </summary>
		public abstract ConnectionId ConnID { get; set; }

		/// <summary>
		/// Gets or sets the CustomerID attribute value.
		/// </summary>
		public abstract string CustomerID { get; set; }

		/// <summary>
		/// Gets or sets the DNIS attribute value.
		/// </summary>
		public abstract string DNIS { get; set; }

		/// <summary>
		/// Gets or sets the ErrorCode attribute value.
		/// </summary>
		public abstract int ErrorCode { get; set; }

		/// <summary>
		/// Gets or sets the ErrorMessage attribute value.
		/// </summary>
		public abstract string ErrorMessage { get; set; }

		/// <summary>
		/// Gets or sets the Extensions attribute value.
		/// </summary>
		public abstract KeyValueCollection Extensions { get; set; }

		/// <summary>
		/// Gets or sets the FileHandle attribute value.
		/// </summary>
		public abstract int FileHandle { get; set; }

		/// <summary>
		/// Gets or sets the FirstTransferConnID attribute value.
		/// </summary>
		public abstract ConnectionId FirstTransferConnID { get; set; }

		/// <summary>
		/// Gets or sets the ForwardMode attribute value.
		/// </summary>
		public abstract ForwardMode ForwardMode { get; set; }

		/// <summary>
		/// Gets or sets the HomeLocation attribute value.
		/// </summary>
		public abstract string HomeLocation { get; set; }

		/// <summary>
		/// Gets or sets the LastCollectedDigit attribute value.
		/// </summary>
		public abstract int LastCollectedDigit { get; set; }

		/// <summary>
		/// Gets or sets the LastTransferConnID attribute value.
		/// </summary>
		public abstract ConnectionId LastTransferConnID { get; set; }

		/// <summary>
		/// Gets or sets the Location attribute value.
		/// </summary>
		public abstract string Location { get; set; }

		/// <summary>
		/// Gets or sets the LocationInfoType attribute value.
		/// </summary>
		public abstract LocationInfoType LocationInfoType { get; set; }

		/// <summary>
		/// Gets or sets the MakeCallType attribute value.
		/// </summary>
		public abstract MakeCallType MakeCallType { get; set; }

		/// <summary>
		/// Gets or sets the MonitorNextCallType attribute value.
		/// </summary>
		public abstract MonitorNextCallType MonitorNextCallType { get; set; }

		/// <summary>
		/// Gets or sets the NetworkCallID attribute value.
		/// </summary>
		public abstract long NetworkCallID { get; set; }

		/// <summary>
		/// Gets or sets the NetworkCallState attribute value.
		/// </summary>
		public abstract NetworkCallState NetworkCallState { get; set; }

		/// <summary>
		/// Gets or sets the NetworkDestDN attribute value.
		/// </summary>
		public abstract string NetworkDestDN { get; set; }

		/// <summary>
		/// Gets or sets the NetworkDestState attribute value.
		/// </summary>
		public abstract NetworkDestState NetworkDestState { get; set; }

		/// <summary>
		/// Gets or sets the NetworkNodeID attribute value.
		/// </summary>
		public abstract int NetworkNodeID { get; set; }

		/// <summary>
		/// Gets or sets the NetworkOrigDN attribute value.
		/// </summary>
		public abstract string NetworkOrigDN { get; set; }

		/// <summary>
		/// Gets or sets the NetworkPartyRole attribute value.
		/// </summary>
		public abstract NetworkPartyRole NetworkPartyRole { get; set; }

		/// <summary>
		/// Gets or sets the OtherDN attribute value.
		/// </summary>
		public abstract string OtherDN { get; set; }

		/// <summary>
		/// Gets or sets the OtherDNRole attribute value.
		/// </summary>
		public abstract DNRole OtherDNRole { get; set; }

		/// <summary>
		/// Gets or sets the OtherQueue attribute value.
		/// </summary>
		public abstract string OtherQueue { get; set; }

		/// <summary>
		/// Gets or sets the OtherTrunk attribute value.
		/// </summary>
		public abstract int OtherTrunk { get; set; }

		/// <summary>
		/// Gets or sets the Place attribute value.
		/// </summary>
		public abstract string Place { get; set; }

		/// <summary>
		/// Gets or sets the PreviousConnID attribute value.
		/// </summary>
		public abstract ConnectionId PreviousConnID { get; set; }

		/// <summary>
		/// Gets or sets the PrivateMsgID attribute value.
		/// </summary>
		public abstract int PrivateMsgID { get; set; }

		/// <summary>
		/// Gets or sets the Reasons attribute value.
		/// </summary>
		public abstract KeyValueCollection Reasons { get; set; }

		/// <summary>
		/// Gets or sets the RemoteDN attribute value.
		/// </summary>
		public abstract string RemoteDN { get; set; }

		/// <summary>
		/// Gets or sets the ReferenceID attribute value.
		/// </summary>
		public abstract int ReferenceID { get; set; }

		/// <summary>
		/// Gets or sets the RegistrationCode attribute value.
		/// </summary>
		public abstract ServerRole RegistrationCode { get; set; }

		/// <summary>
		/// Gets or sets the RouteType attribute value.
		/// </summary>
		public abstract RouteType RouteType { get; set; }

		/// <summary>
		/// Gets or sets the ServerRole attribute value.
		/// </summary>
		public abstract ServerRole ServerRole { get; set; }

		/// <summary>
		/// Gets or sets the ServerVersion attribute value.
		/// </summary>
		public abstract string ServerVersion { get; set; }

		/// <summary>
		/// Gets or sets the ServerXCapabilities attribute value.
		/// </summary>
		public abstract string ServerXCapabilities { get; set; }

		/// <summary>
		/// Gets or sets the SessionID attribute value.
		/// </summary>
		public abstract int SessionID { get; set; }

		/// <summary>
		/// Gets or sets the ThirdPartyDN attribute value.
		/// </summary>
		public abstract string ThirdPartyDN { get; set; }

		/// <summary>
		/// Gets or sets the ThirdPartyDNRole attribute value.
		/// </summary>
		public abstract DNRole ThirdPartyDNRole { get; set; }

		/// <summary>
		/// Gets or sets the ThirdPartyQueue attribute value.
		/// </summary>
		public abstract string ThirdPartyQueue { get; set; }

		/// <summary>
		/// Gets or sets the ThirdPartyTrunk attribute value.
		/// </summary>
		public abstract int ThirdPartyTrunk { get; set; }

		/// <summary>
		/// Gets or sets the ThisDN attribute value.
		/// </summary>
		public abstract string ThisDN { get; set; }

		/// <summary>
		/// Gets or sets the ThisDNRole attribute value.
		/// </summary>
		public abstract DNRole ThisDNRole { get; set; }

		/// <summary>
		/// Gets or sets the ThisQueue attribute value.
		/// </summary>
		public abstract string ThisQueue { get; set; }

		/// <summary>
		/// Gets or sets the ThisTrunk attribute value.
		/// </summary>
		public abstract int ThisTrunk { get; set; }

		/// <summary>
		/// Gets or sets the Timeout attribute value.
		/// </summary>
		public abstract int Timeout { get; set; }

		/// <summary>
		/// Gets or sets the TransferConnID attribute value.
		/// </summary>
		public abstract ConnectionId TransferConnID { get; set; }

		/// <summary>
		/// Gets or sets the TransferredNetworkCallID attribute value.
		/// </summary>
		public abstract int TransferredNetworkCallID { get; set; }

		/// <summary>
		/// Gets or sets the TransferredNetworkNodeID attribute value.
		/// </summary>
		public abstract int TransferredNetworkNodeID { get; set; }

		/// <summary>
		/// Gets or sets the TreatmentParameters attribute value.
		/// </summary>
		public abstract KeyValueCollection TreatmentParameters { get; set; }

		/// <summary>
		/// Gets or sets the TreatmentType attribute value.
		/// </summary>
		public abstract TreatmentType TreatmentType { get; set; }

		/// <summary>
		/// Gets or sets the UserData attribute value.
		/// </summary>
		public abstract KeyValueCollection UserData { get; set; }

		/// <summary>
		/// Gets or sets the UserEvent attribute value.
		/// </summary>
		public abstract int UserEvent { get; set; }

		/// <summary>
		/// Gets or sets the XReferenceID attribute value.
		/// </summary>
		public abstract int XReferenceID { get; set; }

		/// <summary>
		/// Gets or sets the CallUuid attribute value.
		/// </summary>
		public abstract string CallUuid { get; set; }

		/// <summary>
		/// Gets or sets the NewCallUuid attribute value.
		/// </summary>
		public abstract string NewCallUuid { get; set; }

		/// <summary>
		/// Gets or sets the OriginalCallUuid attribute value.
		/// </summary>
		public abstract string OriginalCallUuid { get; set; }

		/// <summary>
		/// Gets or sets the PartyUuid attribute value.
		/// </summary>
		public abstract string PartyUuid { get; set; }

		/// <summary>
		/// Gets or sets the RefCallUuid attribute value.
		/// </summary>
		public abstract string RefCallUuid { get; set; }

		/// <summary>
		/// Gets or sets the Reliability attribute value.
		/// </summary>
		public abstract Reliability Reliability { get; set; }

		/// <summary>
		/// Gets or sets the ServerStartTime attribute value.
		/// </summary>
		public abstract long ServerStartTime { get; set; }

		/// <summary>
		/// Gets or sets the EventSequenceNumber attribute value.
		/// </summary>
		public abstract long EventSequenceNumber { get; set; }

		/// <summary>
		/// Gets or sets the MediaType attribute value.
		/// </summary>
		public abstract MediaType MediaType { get; set; }

		/// <summary>
		/// Gets or sets the LocalCallType attribute value.
		/// </summary>
		public abstract CallType LocalCallType { get; set; }

		/// <summary>
		/// Gets or sets the PropagatedCallType attribute value.
		/// </summary>
		public abstract CallType PropagatedCallType { get; set; }

		/// <summary>
		/// Gets or sets the SubscriptionID attribute value.
		/// </summary>
		public abstract string SubscriptionID { get; set; }

		/// <summary>
		/// Gets or sets the CallHistory attribute value.
		/// </summary>
		public abstract CallHistoryInfo CallHistory { get; set; }

		/// <summary>
		/// Gets or sets the Time attribute value.
		/// </summary>
		public abstract TimeStamp Time { get; set; }

		/// <summary>
		/// Index operator to access attributes by name
		/// </summary>
		public abstract object this[string name] { get; set; }

		/// <summary>
		/// Determines whether the specified attribute exist.
		/// </summary>
		/// <param name="name"> The attribute name.</param>		
		/// <returns>
		/// 	<c>true</c> if the attribute with the specified name is set; otherwise, <c>false</c>.
		/// </returns>
		public abstract bool Contains(string name);
		/// <summary>
		/// The concrete class gives both flags their meaning. The parameterless ToString passes
		/// true for both.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);
		/// <summary>
		/// Every instance receives the same static description from the protocol factory when it is
		/// constructed.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
		/// <summary>
		/// Internal so that outside assemblies cannot create subclasses. Callers have to use the
		/// Create methods.
		/// </summary>
		internal EventRinging()
		{
		}

		/// <summary>
 		/// Factory method to create a new instance of EventRinging message 
		/// </summary>
		/// <returns>An instance of the EventRinging message</returns>
		public static EventRinging Create()
		{
			// Returns an event with every attribute unset. Callers fill in values afterwards
			// through the properties or the indexer.
			return new EventRingingData();
		}

		/// <summary>
 		/// Factory method to create a new instance of EventRinging message 
		/// </summary>
		/// <returns>An instance of the EventRinging message</returns>
		public static EventRinging Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Arguments are forwarded in declared order. Neighbouring parameters of the same type
			// would still compile if swapped, so keep this order aligned with EventRingingData's
			// constructor.
			return new EventRingingData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}

		/// <summary>
		/// Convenience factory method.
		/// </summary>
		/// <param name="time">Mandatory TimeStamp attribute</param>
		public static EventRinging Create(TimeStamp time)
		{
			// Sets only the time attribute, which its parameter comment describes as mandatory.
			// All other attributes remain unset.
			return new EventRingingData(time);
		}

		/// <summary>
		/// Always calls ToString(true, true), so the default output applies both the hide and
		/// truncate options.
		/// </summary>
		public override string ToString()
		{
			return this.ToString(true, true);
		}
		
		/// <summary>
		/// Virtual, so a subclass may override it. The base version returns end_point, which may be
		/// null.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}
		
		/// <summary>
		/// Returns the shared factory description unless a subclass reassigned protocolDescr.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}
		
		/// <summary>
		/// Returns protId without checking it. A value of zero means it was never set.
		/// </summary>
		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}
	}
}
