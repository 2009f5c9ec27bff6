/*
 * Defines the abstract message type for the T-Server event named EventPartyChanged, with id 68,
 * and exposes every attribute of the event as an abstract read-write property, along with a
 * by-name indexer and a Contains check. Code outside this assembly gets instances only from the
 * static Create overloads, which all return the concrete EventPartyChangedData type. An instance
 * can be empty, hold only a time stamp, or be filled by position from a long argument list. Name
 * and Id answer from the constants, while Endpoint, ProtocolId and ProtocolDescription read
 * protected fields that a derived type may also set. Plain ToString defers to the abstract
 * two-flag overload.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Events
{
    /// <summary>
    /// T-Server send this event to the client. This event is stateful.
    /// For client to receive this event it should register for this event type using one of known methods.
    /// Field <code>XXX</code> is valid only when it is present in the current event. 
    /// </summary>
    [Serializable]
    public abstract class EventPartyChanged
        : AbstractMessageBase
        , IMessage
        , IProtocolDescriptionSupport
        , TServerEvent
    {
        #region Constant

        /// <summary>
        /// Both are compile-time constants, so the Name and Id properties report the same values on
        /// every instance. Const values are also copied into referencing assemblies when those
        /// assemblies are compiled, so changing one here requires rebuilding any caller that uses
        /// it.
        /// </summary>
        public const string MessageName = "EventPartyChanged";
        public const int MessageId = 68;

        #endregion
        #region Data

        /// <summary>
        /// Nothing in this class assigns end_point, so it stays null unless a derived type sets it,
        /// and the Endpoint getter returns it as stored.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// protId defaults to 0 until a derived type assigns it, and ProtocolId exposes it
        /// read-only.
        /// </summary>
        protected int protId;

        #endregion

        #region Properties

        /// <summary>
        /// Every property in this region is abstract with get and set, so storage, defaults and any
        /// record of which fields were received belong to the concrete type returned by Create. A
        /// value-typed property such as AddressInfoStatus must still return an int when the event
        /// carried no such field, so a 0 on its own does not show the field was sent.
        /// </summary>
        public abstract string AccessNumber
        {
            get; set;
        }

        public abstract int AddressInfoStatus
        {
            get; set;
        }

        public abstract AddressInfoType AddressInfoType
        {
            get; set;
        }

        public abstract AddressType AddressType
        {
            get; set;
        }

        public abstract string AgentID
        {
            get; set;
        }

        public abstract AgentWorkMode AgentWorkMode
        {
            get; set;
        }

        public abstract string ANI
        {
            get; set;
        }

        public abstract string ApplicationName
        {
            get; set;
        }

        public abstract int CallID
        {
            get; set;
        }

        public abstract CallInfoType CallInfoType
        {
            get; set;
        }

        public abstract int CallState
        {
            get; set;
        }

        public abstract CallType CallType
        {
            get; set;
        }

        public abstract EventMask Capabilities
        {
            get; set;
        }

        public abstract Cause Cause
        {
            get; set;
        }

        public abstract int ClientID
        {
            get; set;
        }

        public abstract string CollectedDigits
        {
            get; set;
        }

        public abstract ConnectionId ConnID
        {
            get; set;
        }

        public abstract string CustomerID
        {
            get; set;
        }

        public abstract string DNIS
        {
            get; set;
        }

        public abstract int ErrorCode
        {
            get; set;
        }

        public abstract string ErrorMessage
        {
            get; set;
        }

        /// <summary>
        /// Extensions, like the other KeyValueCollection properties, is a reference type, so its
        /// getter can yield null where the derived type stores nothing. The declaration here adds
        /// no null handling.
        /// </summary>
        public abstract KeyValueCollection Extensions
        {
            get; set;
        }

        public abstract int FileHandle
        {
            get; set;
        }

        public abstract ConnectionId FirstTransferConnID
        {
            get; set;
        }

        public abstract ForwardMode ForwardMode
        {
            get; set;
        }

        public abstract string HomeLocation
        {
            get; set;
        }

        public abstract int LastCollectedDigit
        {
            get; set;
        }

        public abstract ConnectionId LastTransferConnID
        {
            get; set;
        }

        public abstract string Location
        {
            get; set;
        }

        public abstract LocationInfoType LocationInfoType
        {
            get; set;
        }

        public abstract MakeCallType MakeCallType
        {
            get; set;
        }

        public abstract MonitorNextCallType MonitorNextCallType
        {
            get; set;
        }

        /// <summary>
        /// NetworkCallID is declared long, whereas TransferredNetworkCallID further down is int.
        /// Copying a value from this property into that one needs an explicit narrowing cast, which
        /// truncates values outside the int range, or throws for them in a checked context.
        /// </summary>
        public abstract long NetworkCallID
        {
            get; set;
        }

        public abstract NetworkCallState NetworkCallState
        {
            get; set;
        }

        public abstract string NetworkDestDN
        {
            get; set;
        }

        public abstract NetworkDestState NetworkDestState
        {
            get; set;
        }

        public abstract int NetworkNodeID
        {
            get; set;
        }

        public abstract string NetworkOrigDN
        {
            get; set;
        }

        public abstract NetworkPartyRole NetworkPartyRole
        {
            get; set;
        }

        public abstract string OtherDN
        {
            get; set;
        }

        public abstract DNRole OtherDNRole
        {
            get; set;
        }

        public abstract string OtherQueue
        {
            get; set;
        }

        public abstract int OtherTrunk
        {
            get; set;
        }

        public abstract string Place
        {
            get; set;
        }

        public abstract ConnectionId PreviousConnID
        {
            get; set;
        }

        public abstract int PrivateMsgID
        {
            get; set;
        }

        public abstract KeyValueCollection Reasons
        {
            get; set;
        }

        public abstract string RemoteDN
        {
            get; set;
        }

        /// <summary>
        /// ReferenceID has no matching parameter in the long Create overload. An event built that
        /// way keeps the concrete type's default here until this setter or the indexer assigns it.
        /// </summary>
        public abstract int ReferenceID
        {
            get; set;
        }

        /// <summary>
        /// RegistrationCode has the same ServerRole type as the ServerRole property, and their
        /// Create parameters sit two places apart. Passing those two arguments in swapped order
        /// therefore compiles and quietly fills the wrong fields.
        /// </summary>
        public abstract ServerRole RegistrationCode
        {
            get; set;
        }

        public abstract RouteType RouteType
        {
            get; set;
        }

        public abstract ServerRole ServerRole
        {
            get; set;
        }

        public abstract string ServerVersion
        {
            get; set;
        }

        public abstract string ServerXCapabilities
        {
            get; set;
        }

        public abstract int SessionID
        {
            get; set;
        }

        public abstract string ThirdPartyDN
        {
            get; set;
        }

        public abstract DNRole ThirdPartyDNRole
        {
            get; set;
        }

        public abstract string ThirdPartyQueue
        {
            get; set;
        }

        public abstract int ThirdPartyTrunk
        {
            get; set;
        }

        public abstract string ThisDN
        {
            get; set;
        }

        public abstract DNRole ThisDNRole
        {
            get; set;
        }

        public abstract string ThisQueue
        {
            get; set;
        }

        public abstract int ThisTrunk
        {
            get; set;
        }

        public abstract int Timeout
        {
            get; set;
        }

        public abstract ConnectionId TransferConnID
        {
            get; set;
        }

        public abstract int TransferredNetworkCallID
        {
            get; set;
        }

        public abstract int TransferredNetworkNodeID
        {
            get; set;
        }

        public abstract KeyValueCollection TreatmentParameters
        {
            get; set;
        }

        public abstract TreatmentType TreatmentType
        {
            get; set;
        }

        public abstract KeyValueCollection UserData
        {
            get; set;
        }

        public abstract int UserEvent
        {
            get; set;
        }

        public abstract int XReferenceID
        {
            get; set;
        }

        /// <summary>
        /// This attribute contains a universally unique identifier for the call.
        /// </summary>
        public abstract string CallUuid
        {
            get; set;
        }
        
        /// <summary>
        /// A universally unique identifier for the call.
        /// When the call is transferred or joined to another party, he new call is created in the same way as every new call. 
        /// </summary>
        public abstract string NewCallUuid
        {
            get; set;
        }
        
        /// <summary>
        /// This attribute contains the universally unique identifier that was assigned to the call after it was initially established.
        /// </summary>
        public abstract string OriginalCallUuid
        {
            get; set;
        }
        
        /// <summary>
        /// This attribute contains a universally unique identifier for the call participant originating the current event
        /// </summary>
        public abstract string PartyUuid
        {
            get; set;
        }
        
        /// <summary>
        /// This attribute contains a universally unique identifier for the consultation call (that is, the other leg on the call).
        /// </summary>
        public abstract string RefCallUuid
        {
            get; set;
        }
        
        /// <summary>
        /// This attribute contains the value of the Reliability attribute that Server has assigned to the event (EventRinging,EventDialing). 
        /// </summary>
        public abstract Reliability Reliability
        {
            get; set;
        }
        
        /// <summary>
        /// This parameter contains the time when current T-Server instance was started.
        /// </summary>
        public abstract long ServerStartTime
        {
            get; set;
        }
        
        /// <summary>
        /// This attribute contains the ordinal number of the notification that Server sends to its clients. 
        /// The first event Server sends has the number 0. 
        /// </summary>
        public abstract long EventSequenceNumber
        {
            get; set;
        }
        
        /// <summary>
        /// This attribute contains the value of the media type  the current event refers to.
        /// </summary>
        public abstract MediaType MediaType
        {
            get; set;
        }
        
        /// <summary>
        /// This attribute contains the value of the call type the current event refers to in the local data network. 
        /// </summary>
        public abstract CallType LocalCallType
        {
            get; set;
        }
        
        /// <summary>
        /// This attribute contains the value of the call type  passed to external destinations (out of the local data network).
        /// </summary>
        public abstract CallType PropagatedCallType
        {
            get; set;
        }
        
        /// <summary>
        /// This parameter identifies the subscription information a client has passed to T-Server. 
        /// </summary>
        public abstract string SubscriptionID
        {
            get; set;
        }
        
        /// <summary>
        /// Call History Info
        /// </summary>
        public abstract CallHistoryInfo CallHistory
        {
            get; set;
        }

        /// <summary>
        /// Time is the one property the Create(TimeStamp) overload fills, and it is also the last
        /// argument of the long overload.
        /// </summary>
        public abstract TimeStamp Time
        {
            get; set;
        }

        /// <summary>
        /// The indexer reads and writes attributes by name rather than through the typed
        /// properties. Because it is abstract, the names it accepts and what it does with an
        /// unknown name are decided entirely by the derived type.
        /// </summary>
        public abstract object this[string name]
        {
            get; set;
        }
        
        #endregion

        /// <summary>
        /// Contains takes an attribute name, as the indexer does. The summary above says a field is
        /// valid only when present, and value-typed properties cannot show absence themselves.
        /// Callers that must tell a sent zero from a missing field therefore depend on the derived
        /// type's implementation of this check.
        /// </summary>
        public abstract bool Contains(string name);

        public abstract string ToString(bool hide, bool truncate);

        /// <summary>
        /// Overriding object.ToString to call the two-flag overload with both flags true means
        /// string interpolation, logging and any other implicit ToString use get that variant.
        /// Callers who want another combination must call the overload directly.
        /// </summary>
        public override string ToString()
        {
            return ToString(true, true);
        }

        /// <summary>
        /// The internal constructor stops types outside this assembly from deriving, which leaves
        /// the Create overloads below as the only way for external code to obtain an instance.
        /// </summary>
        internal EventPartyChanged()
        {
        }

        /// <summary>
        /// Each call returns a new EventPartyChangedData built with no arguments, so every property
        /// starts at the concrete type's default.
        /// </summary>
        public static EventPartyChanged Create()
        {
            return new EventPartyChangedData();
        }

        /// <summary>
        /// Arguments are forwarded by position to the EventPartyChangedData constructor, so adding,
        /// removing or reordering a parameter here must be mirrored there. Many neighbouring
        /// parameters share a type: callType, localCallType and propagatedCallType are all
        /// CallType, and many strings and ints sit side by side, so a swap compiles without any
        /// warning.
        /// </summary>
        public static EventPartyChanged Create(string accessNumber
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
			, TimeStamp time)
        {
            // The forwarded list follows the parameter list above one for one and ends with time.
            // The compiler checks only types here, so reviewing a change means comparing both
            // lists name by name.
            return new EventPartyChangedData(accessNumber, addressInfoStatus, addressInfoType, addressType, agentID, agentWorkMode, aNI, applicationName, callID, callInfoType, callState, callType
				, capabilities, cause, clientID, collectedDigits, connID, customerID, dNIS, errorCode, errorMessage, extensions, fileHandle, firstTransferConnID, forwardMode, homeLocation, lastCollectedDigit
				, lastTransferConnID, location, locationInfoType, makeCallType, monitorNextCallType, networkCallID, networkCallState, networkDestDN, networkDestState, networkNodeID, networkOrigDN, networkPartyRole
				, otherDN, otherDNRole, otherQueue, otherTrunk, place, previousConnID, privateMsgID, reasons, remoteDN, registrationCode, routeType, serverRole, serverVersion, serverXCapabilities, sessionID, thirdPartyDN
				, thirdPartyDNRole, thirdPartyQueue, thirdPartyTrunk, thisDN, thisDNRole, thisQueue, thisTrunk, timeout, transferConnID, transferredNetworkCallID, transferredNetworkNodeID, treatmentParameters, treatmentType, userData, userEvent
				, xReferenceID, callUuid, newCallUuid, originalCallUuid, partyUuid, refCallUuid, reliability, serverStartTime, eventSequenceNumber, mediaType, localCallType, propagatedCallType, subscriptionID, callHistory, time);
        }

        /// <summary>
        /// Builds an event that carries only its time stamp. The remaining attributes can then be
        /// set through the typed properties or the indexer.
        /// </summary>
        public static EventPartyChanged Create(TimeStamp time)
        {
            return new EventPartyChangedData(time);
        }

        #region Properties

        /// <summary>
        /// Name and Id ignore instance state and return the constants, so they work on any
        /// instance, including one made by the parameterless Create.
        /// </summary>
        public string Name
        {
            get
            {
                return MessageName;
            }
        }

        public int Id
        {
            get
            {
                return MessageId;
            }
        }

        /// <summary>
        /// Endpoint is virtual, so a derived type may compute its value instead of returning
        /// end_point. The base getter returns null when nothing has assigned the field.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            get
            {
                return end_point;
            }
        }

        /// <summary>
        /// Returns the reference that the protocolDescr initializer captured when this instance was
        /// constructed, unless a derived type has reassigned it. A later reassignment of the
        /// factory's static field therefore does not reach instances that already exist.
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            get
            {
                return protocolDescr;
            }
        }

        public int ProtocolId
        {
            get
            {
                return protId;
            }
        }

        /// <summary>
        /// The initializer runs on every construction, before any constructor body, and stores the
        /// reference held by TServerProtocolFactory.protocolDescription at that moment. Reading
        /// that static field also triggers the factory type's static initialization if it has not
        /// already run.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

        #endregion
    }

}
