using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;


namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>Event Structure
	/// 
	/// Provides notification, from a telephone network switch or from T-Server, that a message has been stored in a subscriber’s mailbox.
	/// Sent to: Those client applications that have registered for this type of event.
	/// Calls Affected: Informational.
	/// </summary>
	[Serializable]
	public abstract class EventMessageWaitingOn : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{
        /// <summary>
        /// Gets the name of this type of message.
        /// </summary>
	    public const string MessageName = "EventMessageWaitingOn";

        /// <summary>
        /// Gets the code of this type of message.
        /// </summary>
        public const int MessageId = 90;

        /// <summary>
        /// The source (or destination) addressing information,
        /// in the form of "host:port", to (or from) which this protocol
        /// message is being sent (or received).
        /// <seealso cref="IProtocolDescriptionSupport.Endpoint"/>
        /// </summary>
        protected Endpoint end_point;

        /// <summary>
        /// The protocol ID of this message.
        /// </summary>
        protected int protId = 0;

        // =================================
        // public access
        // =================================

		public abstract string AccessNumber { get; set; }

		/// <summary>
		/// This is an int status code, while AddressInfoType below is an enum; the two are set
		/// independently.
		/// </summary>
		public abstract int AddressInfoStatus { get; set; }

		public abstract AddressInfoType AddressInfoType { get; set; }

		public abstract AddressType AddressType { get; set; }

		/// <summary>
		/// Gets or sets Always provided in English.
		/// </summary>
		public abstract string AgentID { get; set; }

		public abstract AgentWorkMode AgentWorkMode { get; set; }

		/// <summary>
		/// Gets or sets Always provided in English.
		/// </summary>
		public abstract string ANI { get; set; }

		/// <summary>
		/// Gets or sets Always provided in English.
		/// </summary>
		public abstract string ApplicationName { get; set; }

		/// <summary>
		/// CallID is an int, but NetworkCallID further down is a long and TransferredNetworkCallID
		/// is an int, so the network IDs cannot be copied into one another without a range check.
		/// </summary>
		public abstract int CallID { get; set; }

		public abstract CallInfoType CallInfoType { get; set; }

		public abstract int CallState { get; set; }

		/// <summary>
		/// The same CallType enum also types LocalCallType and PropagatedCallType below; all three
		/// are separate values.
		/// </summary>
		public abstract CallType CallType { get; set; }

		public abstract EventMask Capabilities { get; set; }

		public abstract Cause Cause { get; set; }

		public abstract int ClientID { get; set; }

		public abstract string CollectedDigits { get; set; }

		/// <summary>
		/// ConnID, FirstTransferConnID, LastTransferConnID, PreviousConnID and TransferConnID all
		/// share the ConnectionId type, so the compiler cannot catch one being passed for another.
		/// </summary>
		public abstract ConnectionId ConnID { get; set; }

		/// <summary>
		/// Gets or sets Always provided in English.
		/// </summary>
		public abstract string CustomerID { get; set; }

		/// <summary>
		/// Gets or sets Always provided in English.
		/// </summary>
		public abstract string DNIS { get; set; }

		/// <summary>
		/// Gets or sets A Return/Result Code, TCommon.
		/// </summary>
		public abstract int ErrorCode { get; set; }

		/// <summary>
		/// Gets or sets Supplements the ErrorCode attribute.
		/// </summary>
		public abstract string ErrorMessage { get; set; }

		/// <summary>
		/// Gets or sets All key-value pair(s) extensions.
		/// </summary>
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
		/// This is a long, while TransferredNetworkCallID is an int; a value above Int32.MaxValue
		/// fits here but not there.
		/// </summary>
		public abstract long NetworkCallID { get; set; }

		public abstract NetworkCallState NetworkCallState { get; set; }

		public abstract string NetworkDestDN { get; set; }

		public abstract NetworkDestState NetworkDestState { get; set; }

		public abstract int NetworkNodeID { get; set; }

		public abstract string NetworkOrigDN { get; set; }

		public abstract NetworkPartyRole NetworkPartyRole { get; set; }

		/// <summary>
		/// Gets or sets Typically, the queue number.
		/// </summary>
		public abstract string OtherDN { get; set; }

		public abstract DNRole OtherDNRole { get; set; }

		public abstract string OtherQueue { get; set; }

		public abstract int OtherTrunk { get; set; }

		public abstract string Place { get; set; }

		public abstract ConnectionId PreviousConnID { get; set; }

		public abstract int PrivateMsgID { get; set; }

		/// <summary>
		/// Gets or sets This may be Checkin, CheckOut, BreakIn, and others.
		/// </summary>
		public abstract KeyValueCollection Reasons { get; set; }

		public abstract string RemoteDN { get; set; }

		/// <summary>
		/// ReferenceID and XReferenceID are separate int attributes; setting one leaves the other
		/// unchanged.
		/// </summary>
		public abstract int ReferenceID { get; set; }

		/// <summary>
		/// Gets or sets The client type specified during registration.
		/// </summary>
		public abstract ServerRole RegistrationCode { get; set; }

		/// <summary>
		/// RegistrationCode and ServerRole both use the ServerRole enum but are distinct
		/// attributes.
		/// </summary>
		public abstract RouteType RouteType { get; set; }

		/// <summary>
		/// Gets or sets Identifies the role (Primary or Backup) that was assigned to the server processing the request.
		/// </summary>
		public abstract ServerRole ServerRole { get; set; }

		/// <summary>
		/// Gets or sets T-Server version.
		/// </summary>
		public abstract string ServerVersion { get; set; }

		public abstract string ServerXCapabilities { get; set; }

		public abstract int SessionID { get; set; }

		public abstract string ThirdPartyDN { get; set; }

		public abstract DNRole ThirdPartyDNRole { get; set; }

		public abstract string ThirdPartyQueue { get; set; }

		public abstract int ThirdPartyTrunk { get; set; }

		/// <summary>
		/// Gets or sets Always provided in English.
		/// </summary>
		public abstract string ThisDN { get; set; }

		public abstract DNRole ThisDNRole { get; set; }

		/// <summary>
		/// Gets or sets Typically, the queue number.
		/// </summary>
		public abstract string ThisQueue { get; set; }

		public abstract int ThisTrunk { get; set; }

		/// <summary>
		/// Gets or sets The requested timeout for a request, in seconds. A value of 0 (zero) specifies an infinite request. Refer to the <code>request-timeout</code> option description in the <i>Framework 6.1 Configuration Options Reference Manual</i> for the range of allowed values.
		/// </summary>
		public abstract int Timeout { get; set; }

		public abstract ConnectionId TransferConnID { get; set; }

		/// <summary>
		/// This is an int, narrower than the long NetworkCallID.
		/// </summary>
		public abstract int TransferredNetworkCallID { get; set; }

		public abstract int TransferredNetworkNodeID { get; set; }

		/// <summary>
		/// Gets or sets String values are always provided in English. The <code>RouteRequest</code> request passes values to a routing strategy as strings.
		/// </summary>
		public abstract KeyValueCollection TreatmentParameters { get; set; }

		public abstract TreatmentType TreatmentType { get; set; }

		/// <summary>
		/// Gets or sets The request (or event) specific data.
		/// </summary>
		public abstract KeyValueCollection UserData { get; set; }

		/// <summary>
		/// Gets or sets The type of the message.
		/// </summary>
		public abstract int UserEvent { get; set; }

		public abstract int XReferenceID { get; set; }
        /// <summary>
        /// Gets or sets {as normal call}
        /// The unique call identifier
        /// string, Optional
        /// T-Server/SIP ONLY
        /// </summary>
        public abstract string CallUuid { get; set; }
        /// <summary>
        /// Gets or sets {as normal call}
        /// If updated, the new value of the unique call identifier
        /// string, Optional
        /// T-Server/SIP ONLY
        /// </summary>
        public abstract string NewCallUuid { get; set; }
        /// <summary>
        /// Gets or sets {as normal call}
        /// The unique identifier of the previous (parent) call from which the current call was received.
        /// string, Optional
        /// T-Server/SIP ONLY
        /// </summary>
        public abstract string OriginalCallUuid { get; set; }
        /// <summary>
        /// Gets or sets {as normal party}
        /// The unique party related identifier 
        /// string
        /// T-Server/CTI only
        /// </summary>
        public abstract string PartyUuid { get; set; }
        /// <summary>
        /// Gets or sets {as normal call}
        /// The reference call identifier.
        /// string
        /// T-Server/CTI only
        /// </summary>
        public abstract string RefCallUuid { get; set; }

        /// <summary>
        /// Gets or sets The event reliability
        /// Reliability, Optional
        /// T-Server/CTI only
        /// </summary>
        public abstract Reliability Reliability { get; set; }
        /// <summary>
        /// Gets or sets {as in RegisterClient}
        /// T-Server/CTI only
        /// </summary>
        public abstract long ServerStartTime { get; set; }
        /// <summary>
        /// Gets or sets {as in RegisterClient}
        /// unsigned, Optional
        /// T-Server/CTI only
        /// </summary>
        public abstract long EventSequenceNumber { get; set; }
        /// <summary>
        /// Gets or sets {as in RegisterClient}
        /// T-Server/CTI only
        /// </summary>
        public abstract MediaType MediaType { get; set; }
        /// <summary>
        /// Gets or sets {as in RegisterClient}
        /// Conditional on AUDIOCALLTYPE, DIGITALDEVICECALLTYPE, VOICEMAILBOX, CONTFAX, MEETINGROOM
        /// T-Server/CTI only
        /// </summary>
        public abstract CallType LocalCallType { get; set; }
        /// <summary>
        /// Gets or sets {as in RegisterClient}
        /// Conditional on AUDIOCALLTYPE, DIGITALDEVICECALLTYPE, VOICEMAILBOX, CONTFAX, MEETINGROOM
        /// T-Server/CTI only
        /// </summary>
        public abstract CallType PropagatedCallType { get; set; }
        /// <summary>
        /// Gets or sets 
        /// Conditional on SUBSCRIPTIONID
        /// T-Server/CTI only
        /// </summary>
        public abstract string SubscriptionID { get; set; }
        /// <summary>
        /// Gets or sets 
        /// As in RegisterClient
        /// T-Server/CTI only
        /// </summary>
        public abstract CallHistoryInfo CallHistory { get; set; }

        /// <summary>
        /// Gets or sets 
        /// As in RegisterClient
        /// </summary>
        public abstract TimeStamp Time { get; set; }

        #region Custom Attributes 

        /// <summary>
        /// Gets or sets arbitrary object/pair.
        /// </summary>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Checks availability of a specific custom attribute.
        /// </summary>
        public abstract bool Contains(string name);        
        #endregion

        /// <summary>
        /// ToString()
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);

        /// <summary>
        /// The ProtocolDescription for this class of message.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServer.TServerProtocolFactory.protocolDescription;

		#region Instance Creation

        /// <summary>
        /// This class could not be accessed from outside.
        /// </summary>
		internal EventMessageWaitingOn()
		{
		}

		/// <summary>
		/// Creates a new instance of message EventMessageWaitingOn by calling this method.
		/// </summary>
		public static EventMessageWaitingOn Create()
		{
			// The constructor is internal, so only types in this assembly can derive from this
			// class; callers outside get instances only through these factories, which always
			// return EventMessageWaitingOnData.
			return new EventMessageWaitingOnData();
		}

        /// <summary>
		/// Creates a new instance of message EventMessageWaitingOn by calling this method.
        /// </summary>
		public static EventMessageWaitingOn Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
        {
			// Arguments go to the data constructor by position, in the same order as this
			// signature. Many neighbours share a type (the string DN and queue fields, the int
			// trunk and ID fields, the three CallType values), so a swap compiles and silently
			// fills the wrong attribute. Keep both lists in step when adding or reordering
			// attributes.
			return new EventMessageWaitingOnData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
        }

        /// <summary>
		/// Creates a new instance of message EventMessageWaitingOn by calling this method.
        /// </summary>
        public static EventMessageWaitingOn Create(TimeStamp time)
        {
			// This overload sets only the event time; every other attribute keeps whatever default
			// EventMessageWaitingOnData gives it.
			return new EventMessageWaitingOnData(time);
        }
        #endregion

        #region Properties

	    /// <summary>
        /// Gets the name of this type of message.
        /// </summary>
        public string Name
        {
            get 
            { 
                // This returns the MessageName constant. Because it is a const, its value is
                // compiled into any assembly that reads MessageName directly, so a change takes
                // effect there only after that assembly is rebuilt.
                return MessageName; 
            }
        }

        /// <summary>
        /// Gets the code of this type of message.
        /// </summary>
        public int Id
        {
            get 
            { 
                // This returns the fixed code 90, which identifies this message type for the class
                // as a whole. It must stay unique among the protocol's messages
                // (EventForwardCancel uses 89), and like MessageName it is inlined into callers at
                // compile time.
                return MessageId; 
            }
        }

        /// <summary>
        /// Gets the string representation.
        /// </summary>
        public override string ToString()
        {
            // The parameterless override always passes true for both hide and truncate, so default
            // logging goes through the hiding and truncating path.
            return ToString(true, true);
        }

		/// <summary>
        /// Gets the source (or destination) addressing information,
        /// in the form of "host:port", to (or from) which this protocol
        /// message is being sent (or received).
        /// <seealso cref="IProtocolDescriptionSupport"/>
        /// </summary>
        public virtual Endpoint Endpoint
        {
            get
            {
                // This returns the protected field as is. It stays null until a subclass assigns
                // it, and being virtual, a subclass may supply the value another way.
                return end_point;
            }
        }

        /// <summary>
        /// Gets the description of the protocol for this message.
        /// <seealso cref="IProtocolDescriptionSupport"/>
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            get
            {
                // This value comes from a field initializer, which runs before any constructor, so
                // every instance starts with the one description held by TServerProtocolFactory.
                return protocolDescr;
            }
        }

        /// <summary>
        /// Gets the unique ID of the protocol.
        /// </summary>
        public int ProtocolId
        {
            get
            {
                // This returns protId, which is 0 unless a subclass assigns it. Zero therefore
                // means the ID was never set.
                return protId;
            }
        }

        #endregion
	}
}
