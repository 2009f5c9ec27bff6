using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Abstract base for the abandoned-call event. Instances come only from the Create factories,
	/// which return EventAbandonedData, because the constructor is internal. Callers work through
	/// this type, so adding an abstract member here forces a matching change in the concrete class.
	/// </summary>
	[Serializable()]
	public abstract class EventAbandoned : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		#region class constants
		/// <summary>
		/// This message name.
		/// </summary>
		public const string MessageName = "EventAbandoned";
		/// <summary>
		/// This message id.
		/// </summary>
		public const int MessageId = 59;
		#endregion
		/// <summary>
		/// Gets message name.
		/// </summary>
		/// <value>Message EventAbandoned</value>
		public string Name
		{
			// Always returns the constant MessageName, whatever the instance holds. Code that
			// dispatches on the name can depend on it staying "EventAbandoned".
			get { return MessageName; }
		}

		/// <summary>
		/// Gets message Id.
		/// </summary>
		/// <value>Message ID is 59</value>
		public int Id
		{
			// Always returns the constant MessageId, 59. This id must not collide with that of any
			// other event in the protocol; EventRinging uses 60.
			get { return MessageId; }
		}

		/// <summary>
		/// Left unset by this class. The Endpoint property returns it unchanged, so it stays null
		/// until a derived class assigns it.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Left unset by this class. ProtocolId returns it as is, so it reads zero until a derived
		/// class assigns it.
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
		/// Both flags are passed straight to the concrete class, which decides their meaning. The
		/// parameterless ToString always calls this overload with both set to true.
		/// </summary>
		public abstract string ToString(bool hide, bool truncate);
		/// <summary>
		/// Initialised from a static of the protocol factory whenever an instance is created. Every
		/// event therefore shares the same description object unless a derived class replaces it.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
		/// <summary>
		/// Internal so that code outside this assembly cannot derive from the event. New instances
		/// have to come from the Create methods.
		/// </summary>
		internal EventAbandoned()
		{
		}

		/// <summary>
 		/// Factory method to create a new instance of EventAbandoned message 
		/// </summary>
		/// <returns>An instance of the EventAbandoned message</returns>
		public static EventAbandoned Create()
		{
			// Returns an instance with no attributes set. Contains is expected to report false for
			// every name until values are assigned.
			return new EventAbandonedData();
		}

		/// <summary>
 		/// Factory method to create a new instance of EventAbandoned message 
		/// </summary>
		/// <returns>An instance of the EventAbandoned message</returns>
		public static EventAbandoned Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
		{
			// Every argument is passed through in declared order. Many neighbouring parameters
			// share a type (string, int, ConnectionId, KeyValueCollection), so reordering them
			// here or in the data constructor still compiles but silently swaps values.
			return new EventAbandonedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
		}

		/// <summary>
		/// Convenience factory method.
		/// </summary>
		/// <param name="time">Mandatory TimeStamp attribute</param>
		public static EventAbandoned Create(TimeStamp time)
		{
			// Sets only the time attribute, which its parameter comment marks as mandatory. Every
			// other attribute stays unset.
			return new EventAbandonedData(time);
		}

		/// <summary>
		/// Calls ToString(true, true), so the default text output always applies both the hide and
		/// truncate options. Call the two-argument overload directly to choose other settings.
		/// </summary>
		public override string ToString()
		{
			return this.ToString(true, true);
		}
		
		/// <summary>
		/// Virtual, so a derived class may replace where the endpoint comes from. The base version
		/// just returns end_point, which can be null.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}
		
		/// <summary>
		/// Returns the protocolDescr field. This is the shared factory description unless a derived
		/// class reassigned the field.
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}
		
		/// <summary>
		/// Returns protId directly and performs no lookup. Zero means the field was never assigned.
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
