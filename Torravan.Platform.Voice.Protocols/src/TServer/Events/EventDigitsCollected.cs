using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	#region EventDigitsCollected declaration

	/// <summary>
	/// Abstract event message for collected caller digits. It has the same structure as
	/// EventVoiceFileEndPlay. Instances come only from Create, which returns an
	/// EventDigitsCollectedData.
	/// </summary>
	[Serializable]
	public abstract class EventDigitsCollected : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
		#region Constants

		/// <summary>
		/// Name and Id come from these constants and are the same for every instance.
		/// </summary>
		public const string MessageName = "EventDigitsCollected";
		/// <summary>
		/// Message id 84 has to stay distinct from the other TServer event ids, such as 83 for
		/// EventVoiceFileEndPlay.
		/// </summary>
		public const int MessageId = 84;

		#endregion Constants

		#region Member Variables

		/// <summary>
		/// Derived classes set this field. The base class never assigns it, so Endpoint returns
		/// null until a subclass does.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Until a derived class assigns this field, ProtocolId returns zero.
		/// </summary>
		protected int protId;
		/// <summary>
		/// A field initializer assigns the shared TServer protocol description to every instance at
		/// construction.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

		#endregion Member Variables

		#region Constructors

		/// <summary>
		/// The constructor is internal, so subclassing is limited to this assembly. Callers use
		/// Create.
		/// </summary>
		internal EventDigitsCollected()
		{
		}

		#endregion Constructors

		#region Properties

		// -----------------------------------------------------------------
		#region IMessage interface implementation

		#region IMessage.Name property

		public string Name
		{
			get
			{
				// This returns the fixed constant, not per-instance state.
				return MessageName;
			}
		}

		#endregion IMessage.Name property

		#region IMessage.Id property

		public int Id
		{
			get
			{
				// This returns the fixed MessageId constant.
				return MessageId;
			}
		}

		#endregion IMessage.Id property

		#region IMessage.ToString() methods

		public override string ToString()
		{
			// The default ToString passes hide and truncate as true, so default output takes the
			// masking and shortening path.
			return ToString(true, true);
		}

		#endregion IMessage.ToString() methods

		#endregion IMessage interface implementation

		// -----------------------------------------------------------------

		public abstract CallHistoryInfo CallHistory { get;set; }

		/// <summary>
		/// These attributes are abstract. The concrete data class decides how they are stored and
		/// what they default to.
		/// </summary>
		public abstract string CallUuid { get;set; }

		public abstract int ClientID { get;set; }

		public abstract long EventSequenceNumber { get;set; }

		public abstract KeyValueCollection Extensions { get;set; }

		public abstract CallType LocalCallType { get;set; }

		public abstract MediaType MediaType { get;set; }

		public abstract string NewCallUuid { get;set; }

		public abstract string OriginalCallUuid { get;set; }

		public abstract string PartyUuid { get;set; }

		public abstract CallType PropagatedCallType { get;set; }

		public abstract string RefCallUuid { get;set; }

		public abstract ServerRole RegistrationCode { get;set; }

		public abstract Reliability Reliability { get;set; }

		public abstract long ServerStartTime { get;set; }

		public abstract string SubscriptionID { get;set; }

		public abstract TimeStamp Time { get;set; }

		/// <summary>
		/// This indexer gives access to attributes by name, in addition to the typed properties.
		/// </summary>
		public abstract object this[string name] { get;set; }

		// -----------------------------------------------------------------
		#region TServerEvent derivates properties

		/// <summary>
		/// Defines the related TServer phone number that was dialed.
		/// </summary>
		public abstract string AccessNumber { get; set; }

		/// <summary>
		/// Provides the status of the notification, indicating conditions pertinent to the interpretation of the values in the AddressIndication (TAddressInfo) parameter.
		/// </summary>
		public abstract int AddressInfoStatus { get; set; }

		/// <summary>
		/// Defines whether a TAddressInfo structure represents a regular telephone number or a more general address, such as a SIP URI.
		/// </summary>
		public abstract AddressInfoType AddressInfoType { get; set; }

		/// <summary>
		/// Specifies that the address is a network address.
		/// </summary>
		public abstract AddressType AddressType { get; set; }

		/// <summary>
		/// Specifies the agent's personal login ID.
		/// </summary>
		public abstract string AgentID { get; set; }

		/// <summary>
		/// Specifies the ACD Position work mode.
		/// </summary>
		public abstract AgentWorkMode AgentWorkMode { get; set; }

		/// <summary>
		/// Specifies the Automatic Number Identification (ANI).
		/// </summary>
		public abstract string ANI { get; set; }

		/// <summary>
		/// Defines the application name as it is stored in the Configuration Layer.
		/// </summary>
		public abstract string ApplicationName { get; set; }

		/// <summary>
		/// CallID is an int, while NetworkCallID is a long.
		/// </summary>
		public abstract int CallID { get; set; }

		/// <summary>
		/// Defines how to interpret the UUID strings in CallID, PreviousCallID, OriginalCallID, ParentCallID, or ChildCallID of a TCallInfo structure.
		/// </summary>
		public abstract CallInfoType CallInfoType { get; set; }

		/// <summary>
		/// The state of the call.
		/// </summary>
		public abstract int CallState { get; set; }

		/// <summary>
		/// Defines whether the call is a regular call, an outbound call, an internal call, or an external consultation call.
		/// </summary>
		public abstract CallType CallType { get; set; }

		public abstract EventMask Capabilities { get; set; }

		/// <summary>
		/// Indicates the reason for changing the DN's call state.
		/// </summary>
		public abstract Cause Cause { get; set; }

		/// <summary>
		/// CollectedDigits holds the full digit string as text. LastCollectedDigit is a separate
		/// int.
		/// </summary>
		public abstract string CollectedDigits { get; set; }

		public abstract ConnectionId ConnID { get; set; }

		public abstract string CustomerID { get; set; }

		public abstract string DNIS { get; set; }

		public abstract int ErrorCode { get; set; }

		public abstract string ErrorMessage { get; set; }

		/// <summary>
		/// Defines the media file descriptor.
		/// </summary>
		public abstract int FileHandle { get; set; }

		public abstract ConnectionId FirstTransferConnID { get; set; }

		/// <summary>
		/// Defines the call forward type.
		/// </summary>
		public abstract ForwardMode ForwardMode { get; set; }

		public abstract string HomeLocation { get; set; }

		/// <summary>
		/// This int is stored apart from CollectedDigits. Nothing shown keeps the two consistent
		/// with each other.
		/// </summary>
		public abstract int LastCollectedDigit { get; set; }

		public abstract ConnectionId LastTransferConnID { get; set; }

		public abstract string Location { get; set; }

		/// <summary>
		/// Defines whether the directory number in a TLocationInfo structure represents the logged-in directory number, primary directory number, or secondary directory number of the agent or place.
		/// </summary>
		public abstract LocationInfoType LocationInfoType { get; set; }

		/// <summary>
		/// Defines the call initiation type.
		/// </summary>
		public abstract MakeCallType MakeCallType { get; set; }

		/// <summary>
		/// Defines the call monitoring type.
		/// </summary>
		public abstract MonitorNextCallType MonitorNextCallType { get; set; }

		/// <summary>
		/// Contains the NetworkCallID (Call ID) value.
		/// </summary>
		public abstract long NetworkCallID { get; set; }

		/// <summary>
		/// Contains the state of a network call.
		/// </summary>
		public abstract NetworkCallState NetworkCallState { get; set; }

		/// <summary>
		/// Contains the dialed number associated with the call.
		/// </summary>
		public abstract string NetworkDestDN { get; set; }

		/// <summary>
		/// Contains the state of the called party on the network.
		/// </summary>
		public abstract NetworkDestState NetworkDestState { get; set; }

		/// <summary>
		/// NetworkNodeID is an int, whereas NetworkCallID is a long.
		/// </summary>
		public abstract int NetworkNodeID { get; set; }

		/// <summary>
		/// Contains the calling party's number on the network.
		/// </summary>
		public abstract string NetworkOrigDN { get; set; }

		/// <summary>
		/// Defines the role of a network party that is to be notified.
		/// </summary>
		public abstract NetworkPartyRole NetworkPartyRole { get; set; }

		public abstract string OtherDN { get; set; }

		/// <summary>
		/// Specifies the type of other destination role.
		/// </summary>
		public abstract DNRole OtherDNRole { get; set; }

		public abstract string OtherQueue { get; set; }

		public abstract int OtherTrunk { get; set; }

		public abstract string Place { get; set; }

		public abstract ConnectionId PreviousConnID { get; set; }

		/// <summary>
		/// Defines private error code.
		/// </summary>
		public abstract int PrivateMsgID { get; set; }

		/// <summary>
		/// Provides reason information in an extensible format, that is, as a collection of key-value pairs.
		/// </summary>
		public abstract KeyValueCollection Reasons { get; set; }

		public abstract string RemoteDN { get; set; }

		public abstract int ReferenceID { get; set; }

		public abstract RouteType RouteType { get; set; }

		/// <summary>
		/// Defines the server role.
		/// </summary>
		public abstract ServerRole ServerRole { get; set; }

		/// <summary>
		/// Provides the server version.
		/// </summary>
		public abstract string ServerVersion { get; set; }

		/// <summary>
		/// Provides an extensible list of capabilities implemented by the server.
		/// </summary>
		public abstract string ServerXCapabilities { get; set; }

		public abstract int SessionID { get; set; }

		public abstract string ThirdPartyDN { get; set; }

		/// <summary>
		/// Specifies the type of third party destination role.
		/// </summary>
		public abstract DNRole ThirdPartyDNRole { get; set; }

		public abstract string ThirdPartyQueue { get; set; }

		public abstract int ThirdPartyTrunk { get; set; }

		public abstract string ThisDN { get; set; }

		/// <summary>
		/// Specifies the type of this destination role.
		/// </summary>
		public abstract DNRole ThisDNRole { get; set; }

		public abstract string ThisQueue { get; set; }

		public abstract int ThisTrunk { get; set; }

		public abstract int Timeout { get; set; }

		public abstract ConnectionId TransferConnID { get; set; }

		/// <summary>
		/// TransferredNetworkCallID is an int, unlike the long NetworkCallID, so a larger id does
		/// not fit.
		/// </summary>
		public abstract int TransferredNetworkCallID { get; set; }

		public abstract int TransferredNetworkNodeID { get; set; }

		/// <summary>
		/// Provides information required to recreate the treatment activity that is taking place on the connection.
		/// </summary>
		public abstract KeyValueCollection TreatmentParameters { get; set; }

		/// <summary>
		/// Defines the treatment type.
		/// </summary>
		public abstract TreatmentType TreatmentType { get; set; }

		/// <summary>
		/// Contains user-defined data that is passed to a server that handles the call in an extensible format, that is, as a collection of key-value pairs.
		/// </summary>
		public abstract KeyValueCollection UserData { get; set; }

		/// <summary>
		/// Contains ICON event code.
		/// </summary>
		public abstract int UserEvent { get; set; }

		public abstract int XReferenceID { get; set; }

		#endregion TServerEvent derivates properties

		#endregion Properties

		/// <summary>
		/// Checks if certain attribute is set
		/// </summary>
		/// <returns>'true' if attribute contains in the message</returns>
		public abstract bool Contains(string name);

		/// <summary>
		/// Returns a text representation of the message with some notes (optionaly)
		/// </summary>
		/// <param name="hide">Notice with the personal data (<c>ANI</c>, <c>DNIS</c>, <c>Phone</c>, <c>OtherDn</c>, <c>ThisDn</c>, <c>ThirdPartyDn</c> and other sensitive data).</param>
		/// <param name="truncate">Notice some sort of attributes (<c>UserData</c> as one example)</param>
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// Returns the endpoint (local address) of the message
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get
			{
				// This returns the stored endpoint, which is null if a derived class never set
				// one.
				return end_point;
			}
		}

		/// <summary>
		/// Returns the protocol descriptor with what the message is created from
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get
			{
				// This is the shared TServer protocol description assigned at construction.
				return protocolDescr;
			}
		}

		/// <summary>
		/// Returns <see cref="ProtocolDescription.ProtocolID"/> with what message was created from
		/// </summary>
		public int ProtocolId
		{
			get
			{
				// This stays zero unless a derived class assigns protId.
				return protId;
			}
		}

		#region Create(...) methods

		/// <summary>
		/// Creates instance of <c>EventDigitsCollected</c>
		/// </summary>
		public static EventDigitsCollected Create()
		{
			// This returns an empty message whose attributes all take the data class defaults.
			return new EventDigitsCollectedData();
		}

		/// <summary>
		/// Creates instance of <c>EventDigitsCollected</c>
		/// </summary>
		/// <returns><c>EventDigitsCollected</c> Message</returns>
		/// <param name="accessNumber">Defines the related TServer phone number that was dialed.</param>
		/// <param name="addressInfoStatus">Provides the status of the notification, indicating conditions pertinent to the interpretation of the values in the AddressIndication (TAddressInfo) parameter.</param>
		/// <param name="addressInfoType">Defines whether a TAddressInfo structure represents a regular telephone number or a more general address, such as a SIP URI.</param>
		/// <param name="addressType">Specifies that the address is a network address.</param>
		/// <param name="agentID">Specifies the agent's personal login ID.</param>
		/// <param name="agentWorkMode">Specifies the ACD Position work mode.</param>
		/// <param name="aNI">Specifies the Automatic Number Identification (ANI).</param>
		/// <param name="applicationName">Defines the application name as it is stored in the Configuration Layer.</param>
		/// <param name="callInfoType">Defines how to interpret the UUID strings in CallID, PreviousCallID, OriginalCallID, ParentCallID, or ChildCallID of a TCallInfo structure.</param>
		/// <param name="callState">The state of the call.</param>
		/// <param name="callType">Defines whether the call is a regular call, an outbound call, an internal call, or an external consultation call.</param>
		/// <param name="cause">Indicates the reason for changing the DN's call state.</param>
		/// <param name="customerID">Defines the customer's identifier.</param>
		/// <param name="fileHandle">Defines the media file descriptor.</param>
		/// <param name="forwardMode">Defines the call forward type.</param>
		/// <param name="locationInfoType">Defines whether the directory number in a TLocationInfo structure represents the logged-in directory number, primary directory number, or secondary directory number of the agent or place.</param>
		/// <param name="makeCallType">Defines the call initiation type.</param>
		/// <param name="monitorNextCallType">Defines the call monitoring type.</param>
		/// <param name="networkCallState">Contains the state of a network call.</param>
		/// <param name="networkDestDN">Contains the dialed number associated with the call.</param>
		/// <param name="networkDestState">Contains the state of the called party on the network.</param>
		/// <param name="networkOrigDN">Contains the calling party's number on the network.</param>
		/// <param name="networkPartyRole">Defines the role of a network party that is to be notified.</param>
		/// <param name="otherDNRole">Specifies the type of other destination role.</param>
		/// <param name="privateMsgID">Defines private error code.</param>
		/// <param name="reasons">Provides reason information in an extensible format, that is, as a collection of key-value pairs.</param>
		/// <param name="registrationCode">Specifies server role</param>
		/// <param name="routeType">Defines the routing type.</param>
		/// <param name="serverRole">Defines the server role.</param>
		/// <param name="serverVersion">Provides the server version.</param>
		/// <param name="serverXCapabilities">Provides an extensible list of capabilities implemented by the server.</param>
		/// <param name="thirdPartyDNRole">Specifies the type of third party destination role.</param>
		/// <param name="thisDNRole">Specifies the type of this destination role.</param>
		/// <param name="treatmentParameters">Provides information required to recreate the treatment activity that is taking place on the connection.</param>
		/// <param name="treatmentType">Defines the treatment type.</param>
		/// <param name="userData">Contains user-defined data that is passed to a server that handles the call in an extensible format, that is, as a collection of key-value pairs.</param>
		/// <param name="userEvent">Contains ICON event code.</param>
		/// <param name="callUuid">This TAttribute must be passed as a required extension attribute when making a consultation or a transfer call.</param>
		/// <param name="newCallUuid">New UUID used in EventQueued on BargeIn or if the TACW attribute is set to 40 to signal when a new call ID has been issued for ACW.</param>
		/// <param name="originalCallUuid">Unique identity of the original call.</param>
		/// <param name="partyUuid">Party UUID can be associated with a device and it equals to: [RefCallUuid + "." + CallUuid + ":" + AppDBID].</param>
		/// <param name="refCallUuid">Reference Call UUID is a UUID created by TServer for its clients during new call initiation.</param>
		/// <param name="serverStartTime">Provides the epoch time in seconds of start time (epoch) on the server.</param>
		/// <param name="eventSequenceNumber">Provides the sequence number of the event.</param>
		/// <param name="mediaType">Defines the media type of the call.</param>
		/// <param name="localCallType">Indicates how the CTI client's parties are connected locally.</param>
		/// <param name="propagatedCallType">Indicates how the parties that are both on the CTI client link and on other TServers are connected.</param>
		/// <param name="subscriptionID">Subscriber service instance identifier.</param>
		/// <param name="callHistory">Specifies the list of the recent DN's callID history records.</param>
		/// <param name="time">Event time stamp.</param>
		/// <param name="callID">Defines the call identifier.</param>
		/// <param name="capabilities">Provides an extensible list of capabilities implemented by the server.</param>
		/// <param name="clientID">Represents a Client ID.</param>
		/// <param name="collectedDigits">Contains digits collected during a call treatment.</param>
		/// <param name="connID">Defines the connection ID for this call.</param>
		/// <param name="dNIS">Specifies the Dialed Number Identification.</param>
		/// <param name="errorCode">Defines failed request error code.</param>
		/// <param name="errorMessage">Defines failed request error message.</param>
		/// <param name="extensions">Represents user extensions sent via generated TEvent.</param>
		/// <param name="firstTransferConnID">Defines the old connection ID of the parent call.</param>
		/// <param name="homeLocation">Specifies the address of DN.</param>
		/// <param name="lastCollectedDigit">Contains last digit collected during a call treatment.</param>
		/// <param name="lastTransferConnID">Defines a connection ID for inbound call.</param>
		/// <param name="location">Specifies the place to which the agent belongs.</param>
		/// <param name="networkCallID">Contains the NetworkCallID (Call ID) value.</param>
		/// <param name="networkNodeID">Defines the routing point ID.</param>
		/// <param name="otherDN">Defines the dialed destination DN.</param>
		/// <param name="otherQueue">Contains the ACD queue associated with the otherDN.</param>
		/// <param name="otherTrunk">Specifies the trunk number related to the otherDN.</param>
		/// <param name="place">Specifies the place where the agent is logged in.</param>
		/// <param name="previousConnID">Defines the connection ID for this call.</param>
		/// <param name="remoteDN">Defines the remote DN that caused the DN's call state to change.</param>
		/// <param name="referenceID">Defines a reference id (if it was provided).</param>
		/// <param name="sessionID">Contains the SessionID value.</param>
		/// <param name="thirdPartyDN">Defines the Third Party DN.</param>
		/// <param name="thirdPartyQueue">Contains the ACD queue associated with the thirdPartyDN.</param>
		/// <param name="thirdPartyTrunk">Specifies the trunk number related to the thirdPartyDN.</param>
		/// <param name="thisDN">Defines the source DN.</param>
		/// <param name="thisQueue">Contains the ACD queue associated with the thisDN.</param>
		/// <param name="thisTrunk">Specifies the trunk number related to the thisDN.</param>
		/// <param name="timeout">Indicates a timeout in seconds (timeout value) after which the ICON considers that it has not received a response from the TServer.</param>
		/// <param name="transferConnID">Defines a connection ID of a third-party call for two-step transfer.</param>
		/// <param name="transferredNetworkCallID">Contains the transferred NetworkCallID (Call ID) value.</param>
		/// <param name="transferredNetworkNodeID">Defines the NetworkNodeID of transferred call.</param>
		/// <param name="xReferenceID">Defines a reference ID of the transferred call.</param>
		public static EventDigitsCollected Create(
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
			TimeStamp time)
		{
			// The values are passed positionally, in the same order as the parameters. If the
			// order gets out of step, same-typed values end up in the wrong attributes without any
			// compile error. The documented referenceID is not among the parameters.
			return new EventDigitsCollectedData(
				accessNumber,
				addressInfoStatus,
				addressInfoType,
				addressType,
				agentID,
				agentWorkMode,
				aNI,
				applicationName,
				callID,
				callInfoType,
				callState,
				callType,
				capabilities,
				cause,
				clientID,
				collectedDigits,
				connID,
				customerID,
				dNIS,
				errorCode,
				errorMessage,
				extensions,
				fileHandle,
				firstTransferConnID,
				forwardMode,
				homeLocation,
				lastCollectedDigit,
				lastTransferConnID,
				location,
				locationInfoType,
				makeCallType,
				monitorNextCallType,
				networkCallID,
				networkCallState,
				networkDestDN,
				networkDestState,
				networkNodeID,
				networkOrigDN,
				networkPartyRole,
				otherDN,
				otherDNRole,
				otherQueue,
				otherTrunk,
				place,
				previousConnID,
				privateMsgID,
				reasons,
				remoteDN,
				registrationCode,
				routeType,
				serverRole,
				serverVersion,
				serverXCapabilities,
				sessionID,
				thirdPartyDN,
				thirdPartyDNRole,
				thirdPartyQueue,
				thirdPartyTrunk,
				thisDN,
				thisDNRole,
				thisQueue,
				thisTrunk,
				timeout,
				transferConnID,
				transferredNetworkCallID,
				transferredNetworkNodeID,
				treatmentParameters,
				treatmentType,
				userData,
				userEvent,
				xReferenceID,
				callUuid,
				newCallUuid,
				originalCallUuid,
				partyUuid,
				refCallUuid,
				reliability,
				serverStartTime,
				eventSequenceNumber,
				mediaType,
				localCallType,
				propagatedCallType,
				subscriptionID,
				callHistory,
				time);
		}

		/// <summary>
		/// Creates instance of <c>EventDigitsCollected</c>
		/// </summary>
		public static EventDigitsCollected Create(TimeStamp time)
		{
			// Only the time stamp is set here. The other attributes keep the data class defaults.
			return new EventDigitsCollectedData(time);
		}

		#endregion Create(...) methods
	}

	#endregion EventDigitsCollected declaration
}
