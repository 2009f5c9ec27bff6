using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
	/// <summary>
	/// Agent is not ready to receive or process calls at this time.
	/// </summary>; 
	[Serializable]
	public abstract class EventAgentNotReady : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, IMessage, IProtocolDescriptionSupport, TServerEvent
	{ 
        #region MessageId
        /// <summary>
        /// The name is a compile-time constant, so it is copied into any assembly that references
        /// it. Renaming it needs those callers rebuilt, or they keep the old text. Name returns
        /// this constant, so every instance reports the same name.
        /// </summary>
        public const string MessageName = "EventAgentNotReady";
		/// <summary>
		/// This numeric id, 76, tells this event apart from EventAgentReady, which uses 75. It must
		/// stay unique among the protocol's messages. Like the name, it is a const that gets copied
		/// into callers at build time.
		/// </summary>
		public const int MessageId      = 76;


        #endregion

        #region protected members

        /// <summary>
        /// Backs the Endpoint property. Nothing in this class assigns it, so Endpoint returns null
        /// until a derived type sets it.
        /// </summary>
        protected Endpoint  end_point;
        /// <summary>
        /// Backs ProtocolId. Nothing in this class assigns it, so it reads 0 until a derived type
        /// sets it.
        /// </summary>
        protected int       protId;

        #endregion

        #region Public properties

        /// <summary>
        /// If non-zero, the value of the DNIS associated with a trunk-side address.
        /// </summary>
        public abstract System.String AccessNumber
        { get ; set  ; }

        /// <summary>
        /// The status of the address. If DM_AddressInfo is included in this event, one of the following values must be included in addressInfoStatus: 
        /// </summary>
        public abstract System.Int32 AddressInfoStatus
        { get ; set  ; }

        /// <summary>
        /// The type of the address. If DM_AddressInfo, one of the following values must be included in addressInfoType: 
        /// </summary>
        public abstract AddressInfoType AddressInfoType
        { get ; set  ; }

        /// <summary>
        /// The type of address.
        /// </summary>
        public abstract AddressType AddressType
        { get ; set  ; }

        /// <summary>
        /// The Agent's ID.
        /// </summary>
        public abstract System.String AgentID
        { get ; set  ; }

        /// <summary>
        /// Specifies Agent's work mode.
        /// </summary>
        public abstract AgentWorkMode AgentWorkMode
        { get ; set  ; }

        /// <summary>
        /// The string value of the ANI.
        /// </summary>
        public abstract System.String ANI
        { get ; set  ; }

        /// <summary>
        /// Client's application name.
        /// </summary>
        public abstract System.String ApplicationName
        { get ; set  ; }

        /// <summary>
        /// Unique identifier of a call.
        /// </summary>
        public abstract System.Int32 CallID
        { get ; set  ; }

        /// <summary>
        /// Specifies the type of call-status information that is stored in the UserData extension of the event. This parameter is effective only if the ScopeObjects parameter includes \207CALL\207.
        /// </summary>
        public abstract CallInfoType CallInfoType
        { get ; set  ; }

        /// <summary>
        /// The state of the call from a switch perspective.
        /// </summary>
        public abstract System.Int32 CallState
        { get ; set  ; }

        /// <summary>
        /// Specifies the classification of the call based on the origin, destination, and location of the parties to the call. This key is present in all TEvent calls that represent call establishment in any phase (alerting, connected, held, and so on), as well as for TNetworkCallStatus and TReferCall. It is also present in TRouteRequest, and in TRouteUsed. In all other events, the CallType attribute is return valued VoiceCallTypeUndefined.
        /// </summary>
        public abstract CallType CallType
        { get ; set  ; }

        /// <summary>
        /// Descrbes the telephony capabilities supported by the Tserver. It is a bitwise flag of the following values:	PartyChangeConference = 1	TSRVCPartyChangeConference	PartyDeleteConference = 1	TSRVCPartyDeleteConference	PartyChangeCall = 2	TSRVCReserved1302	PartyDeleteCall = 2	TSRVCReserved1303	ErrorWrongCall = 4	TSRVCWrongCall	Reserved	TSRVCReserved1305	Reserved	TSRVCReserved1306	Reserved	TSRVCReserved1307	Reserved	TSRVCReserved1308	Reserved	TSRVCReserved1309
        /// </summary>
        public abstract EventMask Capabilities
        { get ; set  ; }

        /// <summary>
        /// This key often indicates that the call was initiated internally. For example, a value of CauseException indicates that an exception occurred within CTI Server AND A value of CauseCapacityExceeded indicates that the capacity of ACD is exceeded.
        /// </summary>
        public abstract Cause Cause
        { get ; set  ; }

        /// <summary>
        /// Client's ID assigned by Tserver.
        /// </summary>
        public abstract System.Int32 ClientID
        { get ; set  ; }

        /// <summary>
        /// The digits that have been collected so far.
        /// </summary>
        public abstract System.String CollectedDigits
        { get ; set  ; }

        /// <summary>
        /// The connection id of the call. Unlike most of the attributes, it is a ConnectionId
        /// object rather than a primitive.
        /// </summary>
        public abstract ConnectionId ConnID
        { get ; set  ; }

        /// <summary>
        /// The value of the CustomerID as defined in the applicable annex of the URS or Outbound Contact configuration database.
        /// </summary>
        public abstract System.String CustomerID
        { get ; set  ; }

        /// <summary>
        /// If non-zero, the value of the DNIS.
        /// </summary>
        public abstract System.String DNIS
        { get ; set  ; }

        /// <summary>
        /// Value of error code.
        /// </summary>
        public abstract System.Int32 ErrorCode
        { get ; set  ; }

        /// <summary>
        /// Text of error message.
        /// </summary>
        public abstract System.String ErrorMessage
        { get ; set  ; }

        /// <summary>
        /// Contains any extensions (see 3.1), if present in the event.
        /// </summary>
        public abstract KeyValueCollection Extensions
        { get ; set  ; }

        /// <summary>
        /// A unique identifier, assigned by the Tserver, for an open-file event
        /// </summary>
        public abstract System.Int32 FileHandle
        { get ; set  ; }

        /// <summary>
        /// Identifies the first consultation call that is being created for a party.
        /// &lt;br/&gt;In contrast to the TConsultation acknowledgment event, this event is associated with the connection id of the original call, so the consultation call's attributes can be distributed to designated parties.
        /// </summary>
        public abstract ConnectionId FirstTransferConnID
        { get ; set  ; }

        /// <summary>
        /// Specifies the ForwardTo (SCF) function to be performed for a routing target.
        /// </summary>
        public abstract ForwardMode ForwardMode
        { get ; set  ; }

        /// <summary>
        /// Specifies the home location of the agent
        /// </summary>
        public abstract System.String HomeLocation
        { get ; set  ; }

        /// <summary>
        /// The last digit that has been collected.
        /// </summary>
        public abstract System.Int32 LastCollectedDigit
        { get ; set  ; }

        /// <summary>
        /// Specifies the telephone connection that was active for a party on the previous call before this party transferred that call.
        /// </summary>
        public abstract ConnectionId LastTransferConnID
        { get ; set  ; }

        /// <summary>
        /// Additional call-related location information.
        /// </summary>
        public abstract System.String Location
        { get ; set  ; }

        /// <summary>
        /// Specifies the type of information that is stored in the Location attribute.
        /// </summary>
        public abstract LocationInfoType LocationInfoType
        { get ; set  ; }

        /// <summary>
        /// Specifies the full range of ways in which calls can be made by using T-Server.
        /// </summary>
        public abstract MakeCallType MakeCallType
        { get ; set  ; }

        /// <summary>
        /// Specifies how a second monitor point at a DN should be set up. When monitoring is started from a DN using the TStartMonitoring request with this attribute, T-Server moves the highest-priority call at the monitored DN to the Conference or Network Conference state and joins the monitor.
        /// </summary>
        public abstract MonitorNextCallType MonitorNextCallType
        { get ; set  ; }

        /// <summary>
        /// The unique Network Call ID assigned by the network switch to the call being distributed. If a strategy is being distributed, the TNetworkCallStatus event is returned with the total number of calls being distributed. The precise number of calls being distributed is known after the strategy has finished. Identifies the immediate point in the call network from which a call is distributed. It is used to identify the Network Node ID for a distribution follow-up recovery of the call.
        /// </summary>
        public abstract System.Int64 NetworkCallID
        { get ; set  ; }

        /// <summary>
        /// State of network call.
        /// </summary>
        public abstract NetworkCallState NetworkCallState
        { get ; set  ; }

        /// <summary>
        /// Specifies the digits that the network switch dialed to distribute a call to the current target.
        /// </summary>
        public abstract System.String NetworkDestDN
        { get ; set  ; }

        /// <summary>
        /// Specifies the state of a routing target at the time that T-Server reports it. If set to RemoteReady, the routing target is ready to route calls but did not confirm that. If set to RemoteNotReady, the routing target is not ready to route calls but did not confirm that. If set to Ready, the routing target is ready to route calls and confirmed that.
        /// </summary>
        public abstract NetworkDestState NetworkDestState
        { get ; set  ; }

        /// <summary>
        /// Identifies the original Network Node ID for a distribution follow-up recovery of the call.
        /// </summary>
        public abstract System.Int32 NetworkNodeID
        { get ; set  ; }

        /// <summary>
        /// Specifies the digits that dialed into the switch's call party network.
        /// </summary>
        public abstract System.String NetworkOrigDN
        { get ; set  ; }

        /// <summary>
        /// Specifies the role this T-Server plays in the call network.
        /// </summary>
        public abstract NetworkPartyRole NetworkPartyRole
        { get ; set  ; }

        /// <summary>
        /// Specifies the other connected party
        /// </summary>
        public abstract System.String OtherDN
        { get ; set  ; }

        /// <summary>
        /// Specifies the role configured for the other directory number associated with the call.
        /// </summary>
        public abstract DNRole OtherDNRole
        { get ; set  ; }

        /// <summary>
        /// If a routing target, the queue of the other party on the call.
        /// </summary>
        public abstract System.String OtherQueue
        { get ; set  ; }

        /// <summary>
        /// Specifies a trunk number between the network switch and customer premises equipment (CPE). If a trunk between the network switch and CPE is used by more than one DN, T-Server returns OtherTrunk, which indicates a trunk on which the call presently resides. In a call from the network switch to CPE, this value represents the destination of the call; in any other type of call, it represents the origin of the call.
        /// </summary>
        public abstract System.Int32 OtherTrunk
        { get ; set  ; }

        /// <summary>
        /// The value of the virtual Place to which the agent has logged in.
        /// </summary>
        public abstract System.String Place
        { get ; set  ; }

        /// <summary>
        /// A ConnectionId, like ConnID, TransferConnID, FirstTransferConnID and LastTransferConnID.
        /// </summary>
        public abstract ConnectionId PreviousConnID
        { get ; set  ; }

        /// <summary>
        /// The value of the message to be received by TR/CIM, will be used to notify the caller that the agent has logged out.
        /// </summary>
        public abstract System.Int32 PrivateMsgID
        { get ; set  ; }

        /// <summary>
        /// Contains information about the reasons for an agent's state that was set before an unprocessed event or was changed during the call. The reasons can include an agent's IVR actions.
        /// </summary>
        public abstract KeyValueCollection Reasons
        { get ; set  ; }

        /// <summary>
        /// If non-zero, the value of the DNIS for a remote DN.
        /// </summary>
        public abstract System.String RemoteDN
        { get ; set  ; }

        /// <summary>
        /// Contains the value of the ReferenceID attribute from a received message.
        /// </summary>
        public abstract System.Int32 ReferenceID
        { get ; set  ; }

        /// <summary>
        /// Registration status of this client.
        /// </summary>
        public abstract ServerRole RegistrationCode
        { get ; set  ; }

        /// <summary>
        /// Specifies the routing mode of the routing point.
        /// </summary>
        public abstract RouteType RouteType
        { get ; set  ; }

        /// <summary>
        /// Server's role.
        /// </summary>
        public abstract ServerRole ServerRole
        { get ; set  ; }

        /// <summary>
        /// Server's version.
        /// </summary>
        public abstract System.String ServerVersion
        { get ; set  ; }

        /// <summary>
        /// X-capabilities stored in the Tserver.
        /// </summary>
        public abstract System.String ServerXCapabilities
        { get ; set  ; }

        /// <summary>
        /// Server's session ID. Setting this value to zero indicates that T-Server is requesting registration of a client.
        /// </summary>
        public abstract System.Int32 SessionID
        { get ; set  ; }

        /// <summary>
        /// Specifies the directory number of the party at another connection.
        /// </summary>
        public abstract System.String ThirdPartyDN
        { get ; set  ; }

        /// <summary>
        /// Specifies the role configured for the third-party directory number associated with the call.
        /// </summary>
        public abstract DNRole ThirdPartyDNRole
        { get ; set  ; }

        /// <summary>
        /// If a routing target, the queue of the third party on the call.
        /// </summary>
        public abstract System.String ThirdPartyQueue
        { get ; set  ; }

        /// <summary>
        /// Specifies a trunk number between the network switch and customer premises equipment (CPE). If a trunk between the network switch and CPE is used by more than one DN, T-Server returns ThirdPartyTrunk, which indicates a trunk on which the call presently resides. In a call from the network switch to CPE, this value represents the destination of the call; in any other type of call, it represents the origin of the call.
        /// </summary>
        public abstract System.Int32 ThirdPartyTrunk
        { get ; set  ; }

        /// <summary>
        /// Specifies the directory number associated with the call.
        /// </summary>
        public abstract System.String ThisDN
        { get ; set  ; }

        /// <summary>
        /// Specifies the role configured for the directory number.
        /// </summary>
        public abstract DNRole ThisDNRole
        { get ; set  ; }

        /// <summary>
        /// If a routing target, the queue of this party on the call.
        /// </summary>
        public abstract System.String ThisQueue
        { get ; set  ; }

        /// <summary>
        /// Specifies a trunk number between the network switch and customer premises equipment (CPE). If a trunk between the network switch and CPE is used by more than one DN, T-Server returns ThisTrunk, which indicates a trunk on which the call presently resides. In a call to the switch, this value represents the origin of the call; in any other type of call, it represents the destination of the call.
        /// </summary>
        public abstract System.Int32 ThisTrunk
        { get ; set  ; }

        /// <summary>
        /// General timeout value. Measured in milliseconds for TSetLocalControl and in seconds for TSetInputRequest. This value can also be set in T-Server for RequestGetCTAAgentMessages request.
        /// </summary>
        public abstract System.Int32 Timeout
        { get ; set  ; }

        /// <summary>
        /// A ConnectionId, like ConnID and PreviousConnID.
        /// </summary>
        public abstract ConnectionId TransferConnID
        { get ; set  ; }

        /// <summary>
        /// Specifies the NetworkCallID of the call when the call has been transferred over the network.
        /// </summary>
        public abstract System.Int32 TransferredNetworkCallID
        { get ; set  ; }

        /// <summary>
        /// Specifies the NetworkCallID of the call when the call has been transferred over the network.
        /// </summary>
        public abstract System.Int32 TransferredNetworkNodeID
        { get ; set  ; }

        /// <summary>
        /// Specifies the parameters for the treatment to be performed. Contains key-value pairs described in the T-Server chapter.
        /// </summary>
        public abstract KeyValueCollection TreatmentParameters
        { get ; set  ; }

        /// <summary>
        /// Specifies how to treat a party who is being made to wait in queue.
        /// </summary>
        public abstract TreatmentType TreatmentType
        { get ; set  ; }

        /// <summary>
        /// Contains force-typed data that is being exchanged between client applications.
        /// </summary>
        public abstract KeyValueCollection UserData
        { get ; set  ; }

        /// <summary>
        /// Contains the value of the UserEvent field from a received message.
        /// </summary>
        public abstract System.Int32 UserEvent
        { get ; set  ; }

        /// <summary>
        /// Specifies the ReferenceID of the current connection ID that is being replaced by a new call.
        /// </summary>
        public abstract System.Int32 XReferenceID
        { get ; set  ; }

        /// <summary>
        /// The call UUID is carried as a string here, separately from the ConnectionId attributes.
        /// </summary>
        public abstract System.String CallUuid
        { get ; set  ; }

        public abstract System.String NewCallUuid
        { get ; set  ; }

        public abstract System.String OriginalCallUuid
        { get ; set  ; }

        public abstract System.String PartyUuid
        { get ; set  ; }

        public abstract System.String RefCallUuid
        { get ; set  ; }

        /// <summary>
        /// Typed as Reliability. Its values are defined by that enumeration type.
        /// </summary>
        public abstract Reliability Reliability
        { get ; set  ; }

        /// <summary>
        /// A 64-bit value, like NetworkCallID and EventSequenceNumber, so it is not limited to the
        /// Int32 range used by the other numeric attributes.
        /// </summary>
        public abstract System.Int64 ServerStartTime
        { get ; set  ; }

        /// <summary>
        /// A 64-bit value, so reading it into an int can overflow.
        /// </summary>
        public abstract System.Int64 EventSequenceNumber
        { get ; set  ; }

        public abstract MediaType MediaType
        { get ; set  ; }

        /// <summary>
        /// Shares the CallType type with CallType and PropagatedCallType. The three are separate
        /// attributes that can differ on the same message.
        /// </summary>
        public abstract CallType LocalCallType
        { get ; set  ; }

        public abstract CallType PropagatedCallType
        { get ; set  ; }

        public abstract System.String SubscriptionID
        { get ; set  ; }

        /// <summary>
        /// Typed as CallHistoryInfo rather than a key-value collection.
        /// </summary>
        public abstract CallHistoryInfo CallHistory
        { get ; set  ; }

        /// <summary>
        /// The only value taken by the single-argument Create overload.
        /// </summary>
        public abstract TimeStamp Time
        { get ; set  ; }

        /// <summary>
        /// Gives access to attributes by name as object, so callers must cast the result. Contains
        /// takes the same kind of name and can be checked before reading.
        /// </summary>
        public abstract Object this[System.String name]
        { get ; set  ; }

        #endregion

        /// <summary>
        /// Checks whether the message contains an attribute with the given name.
        /// </summary>
        public abstract bool Contains(System.String name);

        /// <summary>
        /// Returns printable presentation of the message.
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);

        /// <summary>
        /// This runs as a field initializer for every instance, so all instances point at the one
        /// description held by TServerProtocolFactory. That factory must be usable before the first
        /// message of this type is constructed.
        /// </summary>
        protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

        #region Constructors

        /// <summary>
        /// Internal, so only code in this assembly can derive from the class. Outside callers have
        /// to go through the Create overloads.
        /// </summary>
        internal EventAgentNotReady() { }

        /// <summary>
        /// Creates a new empty message
        /// </summary>
        public static EventAgentNotReady Create()
        {
			// Returns the concrete EventAgentNotReadyData typed as the abstract base. Callers
			// never see the concrete type.
			return new EventAgentNotReadyData();
        }

        /// <summary>
        /// Creates a new message
        /// </summary>
        /// <returns>Message EventAgentNotReady</returns>
        public static EventAgentNotReady Create
        ( 
			string accessNumber
			, int addressInfoStatus
			, AddressInfoType addressInfoType
			, AddressType addressType
			, string agentID
			, AgentWorkMode agentWorkMode
			, string aNI
			, string applicationName
			, int callID
			, CallInfoType callInfoType
			, int callState
			, CallType callType
			, EventMask capabilities
			, Cause cause
			, int clientID
			, string collectedDigits
			, ConnectionId connID
			, string customerID
			, string dNIS
			, int errorCode
			, string errorMessage
			, KeyValueCollection extensions
			, int fileHandle
			, ConnectionId firstTransferConnID
			, ForwardMode forwardMode
			, string homeLocation
			, int lastCollectedDigit
			, ConnectionId lastTransferConnID
			, string location
			, LocationInfoType locationInfoType
			, MakeCallType makeCallType
			, MonitorNextCallType monitorNextCallType
			, long networkCallID
			, NetworkCallState networkCallState
			, string networkDestDN
			, NetworkDestState networkDestState
			, int networkNodeID
			, string networkOrigDN
			, NetworkPartyRole networkPartyRole
			, string otherDN
			, DNRole otherDNRole
			, string otherQueue
			, int otherTrunk
			, string place
			, ConnectionId previousConnID
			, int privateMsgID
			, KeyValueCollection reasons
			, string remoteDN
			, ServerRole registrationCode
			, RouteType routeType
			, ServerRole serverRole
			, string serverVersion
			, string serverXCapabilities
			, int sessionID
			, string thirdPartyDN
			, DNRole thirdPartyDNRole
			, string thirdPartyQueue
			, int thirdPartyTrunk
			, string thisDN
			, DNRole thisDNRole
			, string thisQueue
			, int thisTrunk
			, int timeout
			, ConnectionId transferConnID
			, int transferredNetworkCallID
			, int transferredNetworkNodeID
			, KeyValueCollection treatmentParameters
			, TreatmentType treatmentType
			, KeyValueCollection userData
			, int userEvent
			, int xReferenceID
			, string callUuid
			, string newCallUuid
			, string originalCallUuid
			, string partyUuid
			, string refCallUuid
			, Reliability reliability
			, long serverStartTime
			, long eventSequenceNumber
			, MediaType mediaType
			, CallType localCallType
			, CallType propagatedCallType
			, string subscriptionID
			, CallHistoryInfo callHistory
			, TimeStamp time 
		)
        {
			// Arguments are passed by position, so their order must match the
			// EventAgentNotReadyData constructor exactly. Several neighbours share a type and
			// would compile silently if swapped. Examples are registrationCode and serverRole
			// (both ServerRole), the DNRole triples, and the many string and int attributes.
			// ReferenceID has no parameter here, so it is set only through its property.
			return new EventAgentNotReadyData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
        }

        /// <summary>
        /// Creates a new message
        /// </summary>
        /// <returns>Message EventAgentNotReady</returns>
        public static EventAgentNotReady Create
        (
			TimeStamp time
        )
        {
			// The lightest overload. It sets only Time and leaves every other attribute to the
			// EventAgentNotReadyData constructor.
			return new EventAgentNotReadyData(time);
        }

        #endregion

        #region Generic message properties

        /// <summary>
        /// Message Name.
        /// </summary>
        public string Name 
		{ 
			// Returns the per-type constant, so it does not vary between instances.
			get { return MessageName;} 
		}

        /// <summary>
        /// Message Id.
        /// </summary>
        public int Id 
		{ 
			// Returns the per-type constant, 76 for this event.
			get{ return MessageId;} 
		}

        /// <summary>
        /// Returns printable presentation of the message.
        /// </summary>
        public override string ToString()
        {
            // Delegates to the abstract overload with both flags set to true. Any output change
            // belongs in the derived type's ToString(bool, bool).
            return ToString(true, true);
        }

        /// <summary>
        /// Gets an Endpoint instance to which a message is associated.
        /// </summary>
        /// <returns>
        /// </returns>
        /// <remarks>
        /// 	<para>
        ///         <c>Endpoint</c> is a message source for a received message
        ///         and a message destination for a sent message.
        ///     </para>
        ///     <para>
        ///         Note: If not set, returns <c>null</c>.
        ///     </para>
        /// </remarks>
        public virtual Endpoint Endpoint
        {
            // Virtual, so a derived type may override this and ignore end_point.
            get { return end_point; }
        }

        /// <summary>
        /// Gets <c>ProtocolDescription</c> instance of the protocol the
        /// message belongs to.
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            // Returns the shared description assigned when the instance was constructed.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Gets the protocol ID.
        /// </summary>
        public int ProtocolId
        {
            // Returns protId as set by a derived type. It is 0 if it was never assigned.
            get { return protId; }
        }

        #endregion

    }
}
