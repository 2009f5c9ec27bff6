#pragma warning disable 1591

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	using System;
	
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	/// <summary>
	/// This event is generated to indicate that the agent's phone is no longer in DND mode.
	/// </summary>
	[Serializable]
	public abstract class EventDNDOff : AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent {

		#region Constants

        /// <summary>
        /// Wire-level name of this event. Name returns it, so changing it changes what every
        /// instance reports as its name.
        /// </summary>
        public const string MessageName = "EventDNDOff";

		/// <summary>
		/// Numeric identifier of this event within the protocol. Id returns it, and it must stay
		/// distinct from other events' ids, such as 77 for EventDNDOn.
		/// </summary>
		public const int MessageId = 78;

		#endregion

		#region Fields

        /// <summary>
        /// Every instance takes the protocol description shared through the factory's static field
        /// when it is constructed. Instances do not get their own copy.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
		/// <summary>
		/// Read through the virtual Endpoint property, so a derived class can set this field or
		/// override the property.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Returned unchanged by ProtocolId. It stays at the int default of 0 unless a derived
		/// class assigns it.
		/// </summary>
		protected int	protId;

		#endregion

        #region Constructors
        
        /// <summary>
        /// The constructor is internal, so only types in this assembly can derive from this class.
        /// Outside code has to obtain instances through the Create overloads.
        /// </summary>
        internal EventDNDOff()
        {
        }
        #endregion
    
		#region Factory methods

        /// <summary>
        /// Creates a new instance of EventDNDOff
        /// </summary>
        public static EventDNDOff Create()
        {
            // Returns the concrete EventDNDOffData type with no values supplied. Callers fill in
            // properties afterwards through the setters or the indexer.
            return new EventDNDOffData();
        }
        
        /// <summary>
        /// Creates a new instance of EventDNDOff
        /// </summary>
        /// <param name="accessNumber">Copies value from AccessNumber tag.</param>
        /// <param name="addressInfoStatus">Copies value from AddressInfoStatus tag.</param>
        /// <param name="addressInfoType">Copies value from AddressInfoType tag.</param>
        /// <param name="addressType">Copies value from AddressType tag.</param>
        /// <param name="agentID">Copies value from AgentID tag.</param>
        /// <param name="agentWorkMode">Copies value from AgentWorkMode tag.</param>
        /// <param name="aNI">Copies value from ANI tag.</param>
        /// <param name="applicationName">Copies value from ApplicationName tag.</param>
        /// <param name="callID">Copies value from CallID tag.</param>
        /// <param name="callInfoType">Copies value from CallInfoType tag.</param>
        /// <param name="callState">Copies value from CallState tag.</param>
        /// <param name="callType">Copies value from CallType tag.</param>
        /// <param name="capabilities">Copies value from Capabilities tag.</param>
        /// <param name="cause">Copies value from Cause tag.</param>
        /// <param name="clientID">Copies value from ClientID tag.</param>
        /// <param name="collectedDigits">Copies value from CollectedDigits tag.</param>
        /// <param name="connID">Copies value from ConnID tag.</param>
        /// <param name="customerID">Copies value from CustomerID tag.</param>
        /// <param name="dNIS">Copies value from DNIS tag.</param>
        /// <param name="errorCode">Copies value from ErrorCode tag.</param>
        /// <param name="errorMessage">Copies value from ErrorMessage tag.</param>
        /// <param name="extensions">Copies value from Extensions tag.</param>
        /// <param name="fileHandle">Copies value from FileHandle tag.</param>
        /// <param name="firstTransferConnID">Copies value from FirstTransferConnID tag.</param>
        /// <param name="forwardMode">Copies value from ForwardMode tag.</param>
        /// <param name="homeLocation">Copies value from HomeLocation tag.</param>
        /// <param name="lastCollectedDigit">Copies value from LastCollectedDigit tag.</param>
        /// <param name="lastTransferConnID">Copies value from LastTransferConnID tag.</param>
        /// <param name="location">Copies value from Location tag.</param>
        /// <param name="locationInfoType">Copies value from LocationInfoType tag.</param>
        /// <param name="makeCallType">Copies value from MakeCallType tag.</param>
        /// <param name="monitorNextCallType">Copies value from MonitorNextCallType tag.</param>
        /// <param name="networkCallID">Copies value from NetworkCallID tag.</param>
        /// <param name="networkCallState">Copies value from NetworkCallState tag.</param>
        /// <param name="networkDestDN">Copies value from NetworkDestDN tag.</param>
        /// <param name="networkDestState">Copies value from NetworkDestState tag.</param>
        /// <param name="networkNodeID">Copies value from NetworkNodeID tag.</param>
        /// <param name="networkOrigDN">Copies value from NetworkOrigDN tag.</param>
        /// <param name="networkPartyRole">Copies value from NetworkPartyRole tag.</param>
        /// <param name="otherDN">Copies value from OtherDN tag.</param>
        /// <param name="otherDNRole">Copies value from OtherDNRole tag.</param>
        /// <param name="otherQueue">Copies value from OtherQueue tag.</param>
        /// <param name="otherTrunk">Copies value from OtherTrunk tag.</param>
        /// <param name="place">Copies value from Place tag.</param>
        /// <param name="previousConnID">Copies value from PreviousConnID tag.</param>
        /// <param name="privateMsgID">Copies value from PrivateMsgID tag.</param>
        /// <param name="reasons">Copies value from Reasons tag.</param>
        /// <param name="remoteDN">Copies value from RemoteDN tag.</param>
        /// <param name="registrationCode">Copies value from RegistrationCode tag.</param>
        /// <param name="routeType">Copies value from RouteType tag.</param>
        /// <param name="serverRole">Copies value from ServerRole tag.</param>
        /// <param name="serverVersion">Copies value from ServerVersion tag.</param>
        /// <param name="serverXCapabilities">Copies value from ServerXCapabilities tag.</param>
        /// <param name="sessionID">Copies value from SessionID tag.</param>
        /// <param name="thirdPartyDN">Copies value from ThirdPartyDN tag.</param>
        /// <param name="thirdPartyDNRole">Copies value from ThirdPartyDNRole tag.</param>
        /// <param name="thirdPartyQueue">Copies value from ThirdPartyQueue tag.</param>
        /// <param name="thirdPartyTrunk">Copies value from ThirdPartyTrunk tag.</param>
        /// <param name="thisDN">Copies value from ThisDN tag.</param>
        /// <param name="thisDNRole">Copies value from ThisDNRole tag.</param>
        /// <param name="thisQueue">Copies value from ThisQueue tag.</param>
        /// <param name="thisTrunk">Copies value from ThisTrunk tag.</param>
        /// <param name="timeout">Copies value from Timeout tag.</param>
        /// <param name="transferConnID">Copies value from TransferConnID tag.</param>
        /// <param name="transferredNetworkCallID">Copies value from TransferredNetworkCallID tag.</param>
        /// <param name="transferredNetworkNodeID">Copies value from TransferredNetworkNodeID tag.</param>
        /// <param name="treatmentParameters">Copies value from TreatmentParameters tag.</param>
        /// <param name="treatmentType">Copies value from TreatmentType tag.</param>
        /// <param name="userData">Copies value from UserData tag.</param>
        /// <param name="userEvent">Copies value from UserEvent tag.</param>
        /// <param name="xReferenceID">Copies value from XReferenceID tag.</param>
        /// <param name="callUuid">Copies value from CallUuid tag.</param>
        /// <param name="newCallUuid">Copies value from NewCallUuid tag.</param>
        /// <param name="originalCallUuid">Copies value from OriginalCallUuid tag.</param>
        /// <param name="partyUuid">Copies value from PartyUuid tag.</param>
        /// <param name="refCallUuid">Copies value from RefCallUuid tag.</param>
        /// <param name="reliability">Copies value from Reliability tag.</param>
        /// <param name="serverStartTime">Copies value from ServerStartTime tag.</param>
        /// <param name="eventSequenceNumber">Copies value from EventSequenceNumber tag.</param>
        /// <param name="mediaType">Copies value from MediaType tag.</param>
        /// <param name="localCallType">Copies value from LocalCallType tag.</param>
        /// <param name="propagatedCallType">Copies value from PropagatedCallType tag.</param>
        /// <param name="subscriptionID">Copies value from SubscriptionID tag.</param>
        /// <param name="callHistory">Copies value from CallHistory tag.</param>
        /// <param name="time">Copies value from Time tag.</param>
        public static EventDNDOff Create(string accessNumber, int addressInfoStatus, AddressInfoType addressInfoType, AddressType addressType, string agentID, AgentWorkMode agentWorkMode, string aNI, string applicationName, int callID, CallInfoType callInfoType, int callState, CallType callType, EventMask capabilities, Cause cause, int clientID, string collectedDigits, ConnectionId connID, string customerID, string dNIS, int errorCode, string errorMessage, KeyValueCollection extensions, int fileHandle, ConnectionId firstTransferConnID, ForwardMode forwardMode, string homeLocation, int lastCollectedDigit, ConnectionId lastTransferConnID, string location, LocationInfoType locationInfoType, MakeCallType makeCallType, MonitorNextCallType monitorNextCallType, long networkCallID, NetworkCallState networkCallState, string networkDestDN, NetworkDestState networkDestState, int networkNodeID, string networkOrigDN, NetworkPartyRole networkPartyRole, string otherDN, DNRole otherDNRole, string otherQueue, int otherTrunk, string place, ConnectionId previousConnID, int privateMsgID, KeyValueCollection reasons, string remoteDN, ServerRole registrationCode, RouteType routeType, ServerRole serverRole, string serverVersion, string serverXCapabilities, int sessionID, string thirdPartyDN, DNRole thirdPartyDNRole, string thirdPartyQueue, int thirdPartyTrunk, string thisDN, DNRole thisDNRole, string thisQueue, int thisTrunk, int timeout, ConnectionId transferConnID, int transferredNetworkCallID, int transferredNetworkNodeID, KeyValueCollection treatmentParameters, TreatmentType treatmentType, KeyValueCollection userData, int userEvent, int xReferenceID, string callUuid, string newCallUuid, string originalCallUuid, string partyUuid, string refCallUuid, Reliability reliability, long serverStartTime, long eventSequenceNumber, MediaType mediaType, CallType localCallType, CallType propagatedCallType, string subscriptionID, CallHistoryInfo callHistory, TimeStamp time)
        {
            // Arguments are passed by position to the EventDNDOffData constructor. Many neighbours
            // share a type (int, string, ConnectionId, DNRole, CallType, KeyValueCollection), so
            // reordering either list still compiles but silently moves values into the wrong
            // properties. Keep this order in step with the constructor.
            return new EventDNDOffData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
        }
        
        /// <summary>
        /// Shortcut for an event that carries only its timestamp. Every other property keeps
        /// whatever EventDNDOffData gives it by default.
        /// </summary>
        public static EventDNDOff Create(TimeStamp time)
        {
            return new EventDNDOffData(time);
        }
		#endregion
        #region Public properties

        /// <summary>
        /// Always returns the MessageName constant, whatever the concrete type holds.
        /// </summary>
        public String Name
        {
            get
            {
                return MessageName;
            }
        }
        
        /// <summary>
        /// Always returns the MessageId constant, 78.
        /// </summary>
        public int Id
        {
            get
            {
                return MessageId;
            }
        }

		#endregion

		#region Public methods

		/// <summary>
		/// The default text form passes hide = true and truncate = true. Plain ToString calls, such
		/// as those made by logging, get sensitive values hidden and long values shortened. Call
		/// ToString(false, false) explicitly to see everything.
		/// </summary>
		public override String ToString()
		{
			return ToString(true, true);
		}
		#endregion

		#region Public properties

		#region ITMessage8
        
		/// <summary>
		/// Virtual so a derived class can supply the endpoint by some other means than the
		/// end_point field.
		/// </summary>
		public virtual Endpoint Endpoint
		{
			get { return end_point; }
		}
        
		#endregion
    
        #region IProtocolDescriptionSupport implementation
        
        /// <summary>
        /// Hands out the description read from the factory at construction time.
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            get { return protocolDescr; }
        }

        /// <summary>
        /// Exposes protId, which this class only reads.
        /// </summary>
        public int ProtocolId
        {
            get { return protId; }
        }
        
		#endregion

        #region Abstract members
        
        public abstract string AccessNumber
        {
        	get;
			set;
        }


        public abstract int AddressInfoStatus
        {
        	get;
			set;
        }


        public abstract AddressInfoType AddressInfoType
        {
        	get;
			set;
        }


        public abstract AddressType AddressType
        {
        	get;
			set;
        }


        public abstract string AgentID
        {
        	get;
			set;
        }


        public abstract AgentWorkMode AgentWorkMode
        {
        	get;
			set;
        }


        public abstract string ANI
        {
        	get;
			set;
        }


        public abstract string ApplicationName
        {
        	get;
			set;
        }


        public abstract int CallID
        {
        	get;
			set;
        }


        public abstract CallInfoType CallInfoType
        {
        	get;
			set;
        }


        public abstract int CallState
        {
        	get;
			set;
        }


        public abstract CallType CallType
        {
        	get;
			set;
        }


        public abstract EventMask Capabilities
        {
        	get;
			set;
        }


        public abstract Cause Cause
        {
        	get;
			set;
        }


        public abstract int ClientID
        {
        	get;
			set;
        }


        public abstract string CollectedDigits
        {
        	get;
			set;
        }


        public abstract ConnectionId ConnID
        {
        	get;
			set;
        }


        public abstract string CustomerID
        {
        	get;
			set;
        }


        public abstract string DNIS
        {
        	get;
			set;
        }


        public abstract int ErrorCode
        {
        	get;
			set;
        }


        public abstract string ErrorMessage
        {
        	get;
			set;
        }


        public abstract KeyValueCollection Extensions
        {
        	get;
			set;
        }


        public abstract int FileHandle
        {
        	get;
			set;
        }


        public abstract ConnectionId FirstTransferConnID
        {
        	get;
			set;
        }


        public abstract ForwardMode ForwardMode
        {
        	get;
			set;
        }


        public abstract string HomeLocation
        {
        	get;
			set;
        }


        public abstract int LastCollectedDigit
        {
        	get;
			set;
        }


        public abstract ConnectionId LastTransferConnID
        {
        	get;
			set;
        }


        public abstract string Location
        {
        	get;
			set;
        }


        public abstract LocationInfoType LocationInfoType
        {
        	get;
			set;
        }


        public abstract MakeCallType MakeCallType
        {
        	get;
			set;
        }


        public abstract MonitorNextCallType MonitorNextCallType
        {
        	get;
			set;
        }


        /// <summary>
        /// A long, whereas TransferredNetworkCallID is an int. Values do not carry over between the
        /// two without a range check.
        /// </summary>
        public abstract long NetworkCallID
        {
        	get;
			set;
        }


        public abstract NetworkCallState NetworkCallState
        {
        	get;
			set;
        }


        public abstract string NetworkDestDN
        {
        	get;
			set;
        }


        public abstract NetworkDestState NetworkDestState
        {
        	get;
			set;
        }


        public abstract int NetworkNodeID
        {
        	get;
			set;
        }


        public abstract string NetworkOrigDN
        {
        	get;
			set;
        }


        public abstract NetworkPartyRole NetworkPartyRole
        {
        	get;
			set;
        }


        public abstract string OtherDN
        {
        	get;
			set;
        }


        public abstract DNRole OtherDNRole
        {
        	get;
			set;
        }


        public abstract string OtherQueue
        {
        	get;
			set;
        }


        public abstract int OtherTrunk
        {
        	get;
			set;
        }


        public abstract string Place
        {
        	get;
			set;
        }


        public abstract ConnectionId PreviousConnID
        {
        	get;
			set;
        }


        public abstract int PrivateMsgID
        {
        	get;
			set;
        }


        public abstract KeyValueCollection Reasons
        {
        	get;
			set;
        }


        public abstract string RemoteDN
        {
        	get;
			set;
        }


        /// <summary>
        /// Not among the parameters of the full Create overload, so it is not set at creation. It
        /// is distinct from XReferenceID.
        /// </summary>
        public abstract int ReferenceID
        {
        	get;
			set;
        }


        /// <summary>
        /// Typed as ServerRole, the same type as ServerRole below. Take care not to mix the two
        /// when assigning.
        /// </summary>
        public abstract ServerRole RegistrationCode
        {
        	get;
			set;
        }


        public abstract RouteType RouteType
        {
        	get;
			set;
        }


        public abstract ServerRole ServerRole
        {
        	get;
			set;
        }


        public abstract string ServerVersion
        {
        	get;
			set;
        }


        public abstract string ServerXCapabilities
        {
        	get;
			set;
        }


        public abstract int SessionID
        {
        	get;
			set;
        }


        public abstract string ThirdPartyDN
        {
        	get;
			set;
        }


        public abstract DNRole ThirdPartyDNRole
        {
        	get;
			set;
        }


        public abstract string ThirdPartyQueue
        {
        	get;
			set;
        }


        public abstract int ThirdPartyTrunk
        {
        	get;
			set;
        }


        public abstract string ThisDN
        {
        	get;
			set;
        }


        public abstract DNRole ThisDNRole
        {
        	get;
			set;
        }


        public abstract string ThisQueue
        {
        	get;
			set;
        }


        public abstract int ThisTrunk
        {
        	get;
			set;
        }


        public abstract int Timeout
        {
        	get;
			set;
        }


        public abstract ConnectionId TransferConnID
        {
        	get;
			set;
        }


        /// <summary>
        /// An int, unlike NetworkCallID, which is a long.
        /// </summary>
        public abstract int TransferredNetworkCallID
        {
        	get;
			set;
        }


        public abstract int TransferredNetworkNodeID
        {
        	get;
			set;
        }


        public abstract KeyValueCollection TreatmentParameters
        {
        	get;
			set;
        }


        public abstract TreatmentType TreatmentType
        {
        	get;
			set;
        }


        public abstract KeyValueCollection UserData
        {
        	get;
			set;
        }


        public abstract int UserEvent
        {
        	get;
			set;
        }


        public abstract int XReferenceID
        {
        	get;
			set;
        }


        public abstract string CallUuid
        {
        	get;
			set;
        }


        public abstract string NewCallUuid
        {
        	get;
			set;
        }


        public abstract string OriginalCallUuid
        {
        	get;
			set;
        }


        public abstract string PartyUuid
        {
        	get;
			set;
        }


        public abstract string RefCallUuid
        {
        	get;
			set;
        }


        public abstract Reliability Reliability
        {
        	get;
			set;
        }


        /// <summary>
        /// A long, the same type as EventSequenceNumber. Keep the two apart when assigning.
        /// </summary>
        public abstract long ServerStartTime
        {
        	get;
			set;
        }


        public abstract long EventSequenceNumber
        {
        	get;
			set;
        }


        public abstract MediaType MediaType
        {
        	get;
			set;
        }


        public abstract CallType LocalCallType
        {
        	get;
			set;
        }


        public abstract CallType PropagatedCallType
        {
        	get;
			set;
        }


        public abstract string SubscriptionID
        {
        	get;
			set;
        }


        public abstract CallHistoryInfo CallHistory
        {
        	get;
			set;
        }


        /// <summary>
        /// The only value the Create(TimeStamp) overload supplies.
        /// </summary>
        public abstract TimeStamp Time
        {
        	get;
			set;
        }
        
        #region indexer
        
        /// <summary>
        /// Name-based access to the same values the typed properties expose. What a name maps to,
        /// and how an unknown name is handled, is decided by the concrete type.
        /// </summary>
        public abstract object this[string name]
        {
            get;
            set;
        }
        
        /// <summary>
        /// Lets a caller check whether a name is present before reading it through the indexer.
        /// </summary>
        public abstract bool Contains(string name);
        #endregion

        /// <summary>
        /// hide asks for sensitive values to be hidden, and truncate asks for long values to be
        /// shortened. The parameterless ToString passes true for both.
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);
        
		#endregion

        #endregion
	}
}
#pragma warning restore 1591
